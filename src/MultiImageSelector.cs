/*
 * Sets the sprite and material of the Image on the same GameObject from a name, choosing the
 * source by m_DataType. For DecoAndItem it tries the serialized item sheet, then a loaded crystal
 * sheet, then prefabs named name+"IUiImage" and name+"UiImage", and finally a dummy prefab. For
 * GlobalShop it tries the item sheet, then a global shop sheet; AvatarParts loads a prefab named
 * exactly name. A sprite-sheet match also switches the Image between Simple and Sliced to fit
 * whether the sprite has a border. The two-argument Apply stores the type first, so later
 * one-argument calls keep using it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

/// <summary>
/// ゲーム画像読み込みクラス
/// </summary>
[RequireComponent(typeof(Image))]
public class MultiImageSelector : MonoBehaviour
{
	/// <summary>
	/// 読み込むデータのタイプ
	/// </summary>
	public enum DataType
	{
		DecoAndItem,
		AvatarParts,
		GlobalShop,
		// Named by callers; Apply loads nothing for these.
		Chara,
		CharaCorde,
		ChServant,
		DecoParts,
		Cache,
		MENU,
		STAMINA,
		SPRITE,
		TEXTURE,
	}
	
	/// <summary>
	/// アイテム画像集
	/// </summary>
	[SerializeField]
	private FenreTec.Spritesheet m_ItemCollection;

	[SerializeField]
	private FenreTec.Spritesheet m_GlobalShopCollection;

	/// <summary>
	/// 読み込むデータのタイプ
	/// </summary>
	[SerializeField]
	private DataType		  m_DataType;


	void Start()
	{
		
	}

	public void Apply(string name)
	{
		// RequireComponent keeps an Image on this object, so a null here only returns and nothing
		// changes.
		Image image = GetComponent<UnityEngine.UI.Image>();
		if(image == null)
		{
			return;	
		}

		if (m_DataType == DataType.DecoAndItem) 
		{
			//スプライトシートを使用する場合
			if (m_ItemCollection != null)
			{
				// The first source that contains the name wins; returning here keeps later sources
				// from being consulted.
				if (m_ItemCollection.Contains(name) == true)
				{
					image.sprite = m_ItemCollection[name];
                    // A material is assigned only when the sheet has one; otherwise the Image
                    // keeps its current material.
                    if (m_ItemCollection.material)
                    {
                        image.material = m_ItemCollection.material;
                    }
                    // A sprite with a border turns Simple into Sliced, and a borderless one turns
                    // Sliced into Simple; Tiled and Filled are left as they are.
                    if (image.hasBorder)
                    {
                        if (image.type == Image.Type.Simple)
                        {
                            image.type = Image.Type.Sliced;
                        }
                    }
                    else
                    {
                        if (image.type == Image.Type.Sliced)
                        {
                            image.type = Image.Type.Simple;
                        }
                    }

                    return;
				}
			}

            // The second source is fetched through ResourceManager on every call that misses the
            // serialized sheet.
            FenreTec.Spritesheet spriteSheet = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", "CrystalSpritesheet") as FenreTec.Spritesheet;
            if (spriteSheet != null)
            {
                if (spriteSheet.Contains(name) == true)
                {
                    image.sprite = spriteSheet[name];
                    if (spriteSheet.material)
                    {
                        image.material = spriteSheet.material;
                    }
                    if (image.hasBorder)
                    {
                        if (image.type == Image.Type.Simple)
                        {
                            image.type = Image.Type.Sliced;
                        }
                    }
                    else
                    {
                        if (image.type == Image.Type.Sliced)
                        {
                            image.type = Image.Type.Simple;
                        }
                    }

                    return;
                }
			}
            
            //ゲーム内で認知されてるデコレーションアイコンの場合
            GameObject mprefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", name+"IUiImage") as GameObject;

            if (mprefab != null)
            {
                Image get_image = mprefab.GetComponent<UnityEngine.UI.Image>();

                //アイテム画像の読み込み
                image.sprite = get_image.sprite ;

                //アイテム画像の素材の適用
                Material itemMaterial = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", get_image.material.name + "_UI") as Material;
                if (itemMaterial != null)
                {
                    //GUI適用素材がある場合
                    image.material = itemMaterial;
                }
                else
                {
                    //通常素材
                    image.material = get_image.material ;
                }
            }
            else
            {
                mprefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", name + "UiImage") as GameObject;

                if (mprefab != null)
                {
                    Image get_image = mprefab.GetComponent<UnityEngine.UI.Image>();

                    //アイテム画像の読み込み
                    image.sprite = get_image.sprite;

                    //アイテム画像の素材の適用
                    Material itemMaterial = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", get_image.material.name + "_UI") as Material;
                    if (itemMaterial != null)
                    {
                        //GUI適用素材がある場合
                        image.material = itemMaterial;
                    }
                    else
                    {
                        //通常素材
                        image.material = get_image.material;
                    }
                }
                else
                {
                    // After the log, the dummy prefab's sprite and material are applied directly,
                    // with no "_UI" material lookup.
                    Debug.Log("GetResource Fail:"+name);
                    //ハードコード対応　ダミーを入れる
                    mprefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", "DUMMY_1X1UiImage") as GameObject;

                    Image get_image = mprefab.GetComponent<UnityEngine.UI.Image>();

                    //アイテム画像の読み込み
                    image.sprite = get_image.sprite;
                    image.material = get_image.material;
                }
            }
        }
		else if( m_DataType == DataType.AvatarParts )
		{
			//マルチアバター顔パーツ用
			GameObject mprefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuAvatarResource", name) as GameObject;
			//ゲーム内で認知されてるデコレーションアイコンの場合
			if(mprefab != null)
			{
				Image get_image = mprefab.GetComponent<UnityEngine.UI.Image>();

				//アバターパーツ画像の読み込み
				image.sprite = get_image.sprite ;

				//アバターパーツ画像の素材の適用
				image.material = get_image.material ;
			}
			else
			{
				Debug.Log("GetResource Fail:"+name);
			}
	
		}
        else if (m_DataType == DataType.GlobalShop)
        {
            //スプライトシートを使用する場合
            if (m_ItemCollection != null)
            {
                // GlobalShop's first lookup uses the same m_ItemCollection sheet as DecoAndItem.
                if (m_ItemCollection.Contains(name) == true)
                {
                    image.sprite = m_ItemCollection[name];
                    if (m_ItemCollection.material)
                    {
                        image.material = m_ItemCollection.material;
                    }
                    if (image.hasBorder)
                    {
                        if (image.type == Image.Type.Simple)
                        {
                            image.type = Image.Type.Sliced;
                        }
                    }
                    else
                    {
                        if (image.type == Image.Type.Sliced)
                        {
                            image.type = Image.Type.Simple;
                        }
                    }

                    return;
                }
            }

            // If neither sheet contains the name, the Image is left unchanged and nothing is
            // logged.
            FenreTec.Spritesheet spriteSheet = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameMenuDecoResource", "GlobalShopSpritesheet") as FenreTec.Spritesheet;
            if (spriteSheet != null)
            {
                if (spriteSheet.Contains(name) == true)
                {
                    image.sprite = spriteSheet[name];
                    if (spriteSheet.material)
                    {
                        image.material = spriteSheet.material;
                    }
                    if (image.hasBorder)
                    {
                        if (image.type == Image.Type.Simple)
                        {
                            image.type = Image.Type.Sliced;
                        }
                    }
                    else
                    {
                        if (image.type == Image.Type.Sliced)
                        {
                            image.type = Image.Type.Simple;
                        }
                    }

                    return;
                }
            }
        }
    }
	
	
	public void Apply(DataType type, string name)
	{
		// The type is stored on the component, so it also applies to any later Apply(name) call.
		m_DataType = type;
		Apply(name);
	}


	// Update is called once per frame
	void Update () 
	{
	
	}
}
