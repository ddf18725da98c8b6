/*
 * Image that shows the icon for a reward item type. Fixed-name types and the id-derived crystal
 * and board names are applied by name through ImageSelector. Deco parts and character cordes copy
 * the sprite and material from a prefab fetched from ResourceManager. Unknown types disable the
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

[RequireComponent(typeof(Image))]
public class MissionItemIcon : ImageSelector
{
	void Start ()
	{
	}

	public void ChangeImageFormType(GameDefs.RewardItemType type, int id)
	{
		switch(type)
		{
		case GameDefs.RewardItemType.Coin:			ChangeImageFromCommon("Icon_gold");	break;
		case GameDefs.RewardItemType.Apple:			ChangeImageFromCommon("Icon_apple");	break;
		case GameDefs.RewardItemType.Diamond:		ChangeImageFromCommon("Icon_coin");	break;
		case GameDefs.RewardItemType.Dice:			ChangeImageFromCommon("Icon_stamina");	break;
		case GameDefs.RewardItemType.GachaTicket:	ChangeImageFromCommon("Icon_ticket");	break;
		// The name is derived from the id. If MenuUtility returns null, the Image is disabled.
		case GameDefs.RewardItemType.Crystal:		ChangeImageFromCommon(MenuUtility.GetCrystalImageName(id));	break;
		case GameDefs.RewardItemType.Board:			ChangeImageFromCommon(MenuUtility.GetBoardItemImageName(id));	break;
		// The building image name with "UiImage" appended is looked up inside the deco bundle.
		case GameDefs.RewardItemType.DecoParts:		ChangeImageFromResource("GameMenuDecoResource", MenuUtility.GetBuildingImageName(id) + "UiImage");	break;
		case GameDefs.RewardItemType.CharaCorde:	ChangeImageFromResource("GameMenuAvatarResource", MenuUtility.GetCordeImageName(id));	break;
		default:									ChangeImageFromCommon(null);	break;
		}
	}

	/// <summary>
	/// The Image is re-enabled before Apply, because an earlier call may have disabled it, and a
	/// null name disables it.
	/// </summary>
	private void ChangeImageFromCommon(string name)
	{
		if(name != null)
		{
			Image image = this.GetComponent<Image>();
			if(image != null)
				image.enabled = true;

			this.Apply(name);
		}
		else
		{
			Image image = this.GetComponent<Image>();
			if(image != null)
				image.enabled = false;
		}
	}

	private void ChangeImageFromResource(string bandleName, string name)
	{
		Image image = this.GetComponent<Image>();
		if(image != null)
		{
			// A missing bundle name or resource name hides the Image.
			if(name == null || bandleName == null)
			{
				image.enabled = false;
				return;
			}

			image.enabled = true;

			GameObject obj = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, bandleName, name) as GameObject;
			// If the resource is not found, the Image stays enabled and keeps its previous sprite.
			if(obj != null)
			{
				Image resImage = obj.GetComponent<Image>();
				image.sprite = resImage.sprite;
				image.material = resImage.material;
			}
		}
	}
}
