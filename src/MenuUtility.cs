/*
 * Static helpers for building menu screens, with no fields or shared state of their own. One group
 * walks a GameObject hierarchy to set layers, colors, alpha, button state, text and active flags,
 * either on every descendant or on descendants with a given name. Another group classifies numeric
 * item ids by range in GetItemType and GetRewardItemType. The name, icon and amount methods switch
 * on those results and read the MasterDataManager and UserDataManager singletons, so the ranges
 * and codes must stay in step across them. InsertDataToText expands bracket tags in text through
 * the two GetDataText overloads, and the remaining coroutines play or skip Animator states before
 * running a callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuUtility
{
	/// <summary>
	/// Returns null when baseObject is null. Both parenting branches keep the world pose, which is
	/// why local scale and position are overwritten right after; rotation is left as parenting set
	/// it, and localPosition defaults to zero.
	/// </summary>
	public static GameObject CreateObject(UnityEngine.Object baseObject, Transform parent, Vector3 localPosition = default(Vector3))
	{
		if (baseObject == null)
		{
			return null;
		}

		GameObject obj = UnityEngine.Object.Instantiate(baseObject) as GameObject;

		if (obj.GetComponent<RectTransform>() != null)
		{
			obj.GetComponent<RectTransform>().SetParent(parent);
		}
		else
		{
			obj.transform.parent = parent;
		}
		
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = localPosition;

		return obj;
	}
	
	/// <summary>
	/// Sets target and, by recursion over its Transform children, every descendant, including
	/// inactive ones, because Transform enumeration lists all children.
	/// </summary>
	public static void SetLayerChildren(GameObject target, int layer)
	{
		target.layer = layer;
		foreach(Transform n in target.transform)
		{
			SetLayerChildren(n.gameObject, layer);
		}
	}

	// Animatorコンポーネントを探して再生を止める
	public static void SetAnimPauseChildren(GameObject target, float time = 0f)
	{
		Animator animator = target.GetComponent<Animator>();
		if(animator != null)
		{
			// Speed 0 freezes the Animator and forcing normalized time pins the current state at
			// that point, so time 0 shows its start and 1 its end.
			animator.speed = 0f;
			animator.ForceStateNormalizedTime(time);
		}
		
		foreach(Transform n in target.transform)
		{
			SetAnimPauseChildren(n.gameObject, time);
		}
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、キャンバスのセットアップを行う
	/// </summary>
	public static void SetChildrenCanvasSetup(GameObject obj)
	{
		// Passing true includes scalers on inactive objects, and obj's own scaler is returned too.
		UnityEngine.UI.CanvasScaler[] components = obj.GetComponentsInChildren<UnityEngine.UI.CanvasScaler>(true);

		foreach (UnityEngine.UI.CanvasScaler c in components)
		{
			// Below the base aspect the scaler matches width (0); at or above it, it matches
			// height (1).
			if (iPhoneScreen.CurrentAspect() < iPhoneScreen.BaseAspect())
			{
				c.matchWidthOrHeight = 0f;
			}
			else
			{
				c.matchWidthOrHeight = 1f;
			}
			
			c.gameObject.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、ボタンをすべて操作不可もしくはその逆にする
	/// </summary>
	public static void SetChildrenButtonInteractable(GameObject obj, bool enable)
	{
		// Without the includeInactive flag only buttons on active objects are found, so buttons
		// under inactive objects keep their state.
		UnityEngine.UI.Button[] components = obj.GetComponentsInChildren<UnityEngine.UI.Button>();
		foreach (UnityEngine.UI.Button c in components)
		{
			c.interactable = enable;
		}
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、ボタンのenableを設定する
	/// </summary>
	public static void SetChildrenButtonEnable(GameObject obj, bool enable)
	{
		// This toggles the Button component's enabled flag rather than interactable; as above,
		// buttons on inactive objects are not reached.
		UnityEngine.UI.Button[] components = obj.GetComponentsInChildren<UnityEngine.UI.Button>();
		foreach (UnityEngine.UI.Button c in components)
		{
			c.enabled = enable;
		}
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、テキストとイメージの輝度を下げる（disable時用）
	/// </summary>
	public static void SetChildrenImageAndTextToneDown(GameObject obj, bool idToneDown)
	{
		// The three-argument Color constructor sets alpha to 1, so every Image and Text becomes
		// opaque 50% grey, replacing both tint and transparency.
		SetChildrenImageAndTextColor(obj, new Color(0.5f, 0.5f, 0.5f));
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、テキストとイメージの色を設定する
	/// </summary>
	public static void SetChildrenImageAndTextColor(GameObject obj, Color col)
	{
		// Passing true, together with GetComponentsInChildren also returning obj's own components,
		// covers obj and every descendant, active or not.
		UnityEngine.UI.Image[] images = obj.GetComponentsInChildren<UnityEngine.UI.Image>(true);
		foreach (UnityEngine.UI.Image c in images)
		{
			c.color = col;
		}

		UnityEngine.UI.Text[] texts = obj.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		foreach (UnityEngine.UI.Text c in texts)
		{
			c.color = col;
		}
	}

	/// <summary>
	/// 子孫オブジェクトをさかのぼり、テキストとイメージのアルファ値を設定する
	/// </summary>
	public static void SetChildrenImageAndTextAlpha(GameObject obj, float a)
	{
		UnityEngine.UI.Image[] images = obj.GetComponentsInChildren<UnityEngine.UI.Image>(true);
		foreach (UnityEngine.UI.Image c in images)
		{
			// Only alpha is replaced: a = 0.5 on red (1,0,0,1) gives (1,0,0,0.5).
			Color col = c.color;
			col.a = a;
			c.color = col;
		}
		
		UnityEngine.UI.Text[] texts = obj.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		foreach (UnityEngine.UI.Text c in texts)
		{
			Color col = c.color;
			col.a = a;
			c.color = col;
		}
	}

	/// <summary>
	/// 自身と子孫オブジェクトのテキストとイメージの色を設定する
	/// </summary>
	public static void SetMyselfAndChildrenImageAndTextColor(GameObject obj, Color col)
	{
		UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
		if (image != null)
		{
			image.color = col;
		}
		
		UnityEngine.UI.Text text = obj.GetComponent<UnityEngine.UI.Text>();
		if (text != null)
		{
			text.color = col;
		}

		SetChildrenImageAndTextColor(obj, col);
	}
	
	/// <summary>
	/// 自身と子孫オブジェクトのテキストとイメージのアルファ値を設定する
	/// </summary>
	public static void SetMyselfAndChildrenImageAndTextColor(GameObject obj, float a)
	{
		// Same shape as the Color overload, but only alpha changes and RGB is kept; it ends by
		// delegating to SetChildrenImageAndTextAlpha.
		UnityEngine.UI.Image image = obj.GetComponent<UnityEngine.UI.Image>();
		if (image != null)
		{
			Color col = image.color;
			col.a = a;
			image.color = col;
		}
		
		UnityEngine.UI.Text text = obj.GetComponent<UnityEngine.UI.Text>();
		if (text != null)
		{
			Color col = text.color;
			col.a = a;
			text.color = col;
		}
		
		SetChildrenImageAndTextAlpha(obj, a);
	}

	/// <summary>
	/// 再帰的にレイヤーを設定する
	/// </summary>
	public static void SetMyselfAndChildrenLayer(GameObject gameObject, int layerNo)
	{
		gameObject.layer = layerNo;
		foreach (Transform n in gameObject.transform)
		{
			SetMyselfAndChildrenLayer(n.gameObject, layerNo);
		}
	}

	/// <summary>
	/// Depth-first over descendants of gameObject, which is never itself tested; every descendant
	/// whose name matches gets SetActive(sw). The recursive call runs before the check, so matches
	/// nested inside a match are still visited.
	/// </summary>
	public static void SetActive(GameObject gameObject, string name, bool sw)
	{
		if (gameObject == null)
		{
			DebugCommon.LogWarning("GameObject is null");
			return;
		}

		foreach (Transform n in gameObject.transform)
		{
			SetActive(n.gameObject, name, sw);

			if (n.name == name)
			{
				n.gameObject.SetActive(sw);
			}
		}

	}
	
	/// <summary>
	/// Same traversal as SetActive; every descendant with a matching name has its Text replaced,
	/// and matches without a Text component are skipped.
	/// </summary>
	public static void SetText(GameObject gameObject, string name, string text)
	{
		if (gameObject == null)
		{
			DebugCommon.LogWarning("GameObject is null");
			return;
		}

		foreach (Transform n in gameObject.transform)
		{
			SetText(n.gameObject, name, text);

			if (n.name == name)
			{
				UnityEngine.UI.Text textComponent = n.GetComponent<UnityEngine.UI.Text>();
				if(textComponent != null)
				{
					textComponent.text = text;
				}
			}
		}
	}
	
	/// <summary>
	/// Same traversal; Class can be any Selectable subtype, and a matching child lacking that
	/// component is left alone.
	/// </summary>
	public static void SetInteractive<Class>(GameObject gameObject, string name, bool sw) where Class : UnityEngine.UI.Selectable
	{
		if (gameObject == null)
		{
			DebugCommon.LogWarning("GameObject is null");
			return;
		}

		foreach (Transform n in gameObject.transform)
		{
			SetInteractive<Class>(n.gameObject, name, sw);

			if (n.name == name)
			{
				Class selectable = n.GetComponent<Class>();
				if (selectable != null)
				{
					selectable.interactable = sw;
				}
			}
		}
	}
	
	/// <summary>
	/// Without includeInactive, this searches gameObject itself and its active descendants only,
	/// returning the first component whose object name matches, or null.
	/// </summary>
	public static Class Find<Class>(GameObject gameObject, string name) where Class : UnityEngine.Object
	{
		if (gameObject == null)
		{
			DebugCommon.LogWarning("GameObject is null");
			return null;
		}
		
		Class[] components = gameObject.transform.GetComponentsInChildren<Class>();
		
		for (int i = 0; i < components.Length; i++)
		{
			if (components[i].name == name)
			{
				return components[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Same search as Find but collects every match; it returns an empty list when none match and
	/// null only for a null gameObject.
	/// </summary>
	public static List<Class> FindList<Class>(GameObject gameObject, string name) where Class : UnityEngine.Object
	{
		if (gameObject == null)
		{
			DebugCommon.LogWarning("GameObject is null");
			return null;
		}
		
		Class[] components = gameObject.transform.GetComponentsInChildren<Class>();
		
		List<Class> list = new List<Class>();

		for (int i = 0; i < components.Length; i++)
		{
			if (components[i].name == name)
			{
				list.Add(components[i]);
			}
		}
		
		return list;
	}
	

	/// <summary>
	/// KIND is never returned by RadianToDirection4.
	/// </summary>
	public enum DIRECTION_4
	{
		UP, DOWN, LEFT, RIGHT, KIND
	}

	/// <summary>
	/// 4方向それぞれ90度の範囲で絶対値度数法から4方向に変換する
	/// </summary>
	public static DIRECTION_4 RadianToDirection4(float radian)
	{
		// Bands are (-45,45] RIGHT, (-135,-45] DOWN, (45,135] UP, and everything else LEFT. So 90
		// gives UP, -45 DOWN, and 180, -180 and 270 all give LEFT.
		DIRECTION_4 retDirecction = DIRECTION_4.UP;

		if (radian > -45f && radian <= 45f)
		{
			retDirecction = DIRECTION_4.RIGHT;
		}
		else if (radian <= -45f && radian > -135f)
		{
			retDirecction = DIRECTION_4.DOWN;
		}
		else if (radian > 45f && radian <= 135f)
		{
			retDirecction = DIRECTION_4.UP;
		}
		else
		{
			retDirecction = DIRECTION_4.LEFT;
		}

		return retDirecction;
	}
	
	public static void SetMyselfAndChildTk2DColor(GameObject gameObject, Color color)
	{
		tk2dBaseSprite[] baseSprite = gameObject.GetComponentsInChildren<tk2dBaseSprite>();
		for (int i = 0; i < baseSprite.Length; i++)
		{
			baseSprite[i].color = color;
		}
	}

	#region コンテンツテキスト

	// 文言(全メニュー共通)
	static string GetDataText(string type)
	{
		// Only NAME is known. Any other type yields an empty string, which InsertDataToText
		// inserts as-is, so an unknown tag like [XYZ] disappears.
		string text = string.Empty;
		switch(type)
		{
		case "NAME":
			text = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName;
			break;
		default:
			text = string.Empty;
			break;
		}
		
		return text;
	}

	// 文言
	static string GetDataText(string type, string strId)
	{
		int id = 0;
		// A non-numeric id is returned unchanged, so [GL:abc] becomes "abc".
		if(int.TryParse(strId, out id) == false)
		{
			return strId;
		}
		string text = string.Empty;

		// GL and IT both read Global text. DE, CR and CI fetch the master record first and use its
		// NameId, leaving text empty when the record is missing.
		switch(type)
		{
		case "GL":
			text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, id, true);
			break;
		case "IT":
			text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, id, true);
			break;
		case "DE":
		{
			MasterData.MasterDecopartsData masterDecoData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(id);
			if (masterDecoData != null)
			{
				text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, masterDecoData.NameId, true);
			}
			break;
		}
		case "CR":
		{
			MasterData.MasterCrystalData masterCrystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(id);
			if (masterCrystalData != null)
			{
				text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, masterCrystalData.NameId, true);
			}
			break;
		}
		case "CI":
		{
			MasterData.MasterCityData masterCityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(id);
			if (masterCityData != null)
			{
				text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCityData.NameId, true);
			}
			break;
		}
		case "AR":
		{
			// World and id are joined as digits, not added: world 2 with id 15 gives "215", then
			// name id 215.
			int nameId = int.Parse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld.ToString() + id.ToString());
			text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.AreaName, nameId, true);
			break;
		}
		case "MTN":
		{
			MasterData.MasterMissionData mission = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(id);
			if (mission != null)
			{
				// City targets read the city name; other targets go through GetItemName, so
				// TargetTableId is classified by GetItemType's ranges.
				if (mission.TargetType == MissionDefs.ItemType.City)
				{
					MasterData.MasterCityData masterCityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(mission.TargetTableId);
					if (masterCityData != null)
					{
						text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCityData.NameId, true);
					}
				}
				else
				{
					text = GetItemName(mission.TargetTableId);
				}
			}
			break;
		}
		case "MTV":
		{
			MasterData.MasterMissionData mission = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(id);
			
			if (mission != null)
			{
				text = mission.TargetValue.ToString();
			}
			break;
		}
		default:
			break;
		}
		
		// Any empty result, whether from an unknown type or a missing record, falls back to the
		// raw id text, so [ZZ:5] becomes "5".
		if (string.IsNullOrEmpty(text))
		{
			return strId;
		}
		
		return text;
	}

	// 文言中のタグ [TYPE] / [TYPE:ID] を GetDataText の結果に置き換える
	public static string InsertDataToText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		// Tag letters must be uppercase. Group 2 succeeds whenever a colon is present, so "[GL:]"
		// reaches the two-argument overload with an empty id, fails TryParse and is removed. Tags
		// like [gl:1] are left untouched, and "Hi [NAME]" becomes "Hi " plus the user name.
		return System.Text.RegularExpressions.Regex.Replace(text, @"\[([A-Z]+)(?::([^\]]*))?\]",
			m => m.Groups[2].Success ? GetDataText(m.Groups[1].Value, m.Groups[2].Value) : GetDataText(m.Groups[1].Value));
	}
	
	public static string GetValidColorText (int value)
	{
		// Unity rich-text markup, which renders as a color only on Text with rich text enabled.
		return "<color=green>" + value + "</color>";
	}

	public static string GetInvalidColorText(int value)
	{
		return "<color=red>" + value + "</color>";
	}
	
	#endregion

	#region Item

	public static string GetBuildingImageName(int id)
	{
		// D7 pads to seven digits: 300001 gives "DCP0300001".
		return "DCP" + id.ToString("D7");
	}

	public static string GetBoardItemImageName(int id)
	{
		return "Item_" + id;
	}

	public static string GetItemIconImageName(int id)
	{
		return "Icon_possess_" + id;
	}

	public static string GetCrystalImageName(int id)
	{
		return "Crystal_" + id;
	}

	public static string GetCordeImageName(int id)
	{
		return "AVT" + id;
	}
	
	public static string GetEventPointImageName (int id)
	{
		return "Event_" + id;
	}
	
	public static MenuDefs.ItemType GetItemType(int id)
	{
		// Checks run in order, so equality with a MenuDefs id or 100004 wins over the ranges
		// below. For other ids, 250000 gives Building, 450000 Crystal, 700000 EventPoint and
		// 1000000 Corde, while anything above 6999999 falls through to Building.
		if (id < 100001)
		{
			return MenuDefs.ItemType.None;
		}
		else if (id == MenuDefs.IdCoin)
		{
			return MenuDefs.ItemType.Coin;
		}
		else if (id == MenuDefs.IdApple)
		{
			return MenuDefs.ItemType.Apple;
		}
		else if (id == MenuDefs.IdGem)
		{
			return MenuDefs.ItemType.Gem;
		}
		else if (id == MenuDefs.IdFriendPoint)
		{
			return MenuDefs.ItemType.FriendPoint;
		}
		else if (id == 100004)
		{
			return MenuDefs.ItemType.Stamina;
		}
		else if (id <= 199999)
		{
			return MenuDefs.ItemType.BoardItem;
		}
		else if (id <= 399999)
		{
			return MenuDefs.ItemType.Building;
		}
		else if (id <= 499999)
		{
			return MenuDefs.ItemType.Crystal;
		}
		else if (id <= 899999)
		{
			return MenuDefs.ItemType.EventPoint;
		}
		else if (id <= 6999999)
		{
			return MenuDefs.ItemType.Corde;
		}
		else
		{
			return MenuDefs.ItemType.Building;
		}
	}

	public static string GetItemImageName(int id)
	{
		MenuDefs.ItemType type = GetItemType(id);
		
		// FriendPoint and None have no case and return an empty string.
		switch(type)
		{
		case MenuDefs.ItemType.Apple:
			return "Icon_apple";
		case MenuDefs.ItemType.Coin:
			return "Icon_gold";
		case MenuDefs.ItemType.Gem:
			return "Icon_coin";
		case MenuDefs.ItemType.Stamina:
			return "Icon_stamina";
		case MenuDefs.ItemType.BoardItem:
			return GetBoardItemImageName(id);
		case MenuDefs.ItemType.Crystal:
			return GetCrystalImageName(id);
		case MenuDefs.ItemType.Corde:
			return GetCordeImageName(id);
		case MenuDefs.ItemType.Building:
			return GetBuildingImageName(id);
		case MenuDefs.ItemType.EventPoint:
			return GetEventPointImageName(id);
		default:
			return string.Empty;
		}
	}

	public static string GetItemName(int id)
	{
		MenuDefs.ItemType type = GetItemType(id);

		// The five currency-like types read fixed Global text ids; None and any other unlisted
		// type return the id as text.
		switch (type)
		{
		case MenuDefs.ItemType.Apple:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002, true);
		case MenuDefs.ItemType.Coin:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001, true);
		case MenuDefs.ItemType.Gem:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003, true);
		case MenuDefs.ItemType.Stamina:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100011, true);
		case MenuDefs.ItemType.FriendPoint:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100061, true);
		case MenuDefs.ItemType.BoardItem:
			return GetBoardItemName(id);
		case MenuDefs.ItemType.Crystal:
			return GetCrystalName(id);
		case MenuDefs.ItemType.Building:
			return GetBuildingName(id);
		case MenuDefs.ItemType.Corde:
			return  GetCordeName(id);
		case MenuDefs.ItemType.EventPoint:
			return GetEventPointName(id);
		default:
			return id.ToString();
		}
	}

	public static int GetItemAmount(int id)
	{
		// Returns 0 before any lookup when either singleton instance is missing.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance == null || App.SingletonMonoBehaviour<MasterDataManager>.Instance == null)
		{
			return 0;
		}

		// This switch uses GetRewardItemType's numeric codes, not MenuDefs.ItemType.
		int type = GetRewardItemType(id);
		
		int amount = 0;
		
		switch(type)
		{
		case 1:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
			break;
		case 2:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
			break;
		case 3:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			break;
		case 4:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
			break;
		case 12:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ticket;
			break;
		case 13:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_RecoveryTicket;
			break;
		case 14:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint;
			break;
		case 5:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalNum(id);
			break;
		case 6:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum(id);
			break;
		case 7:
			amount = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecoPartsNum(id, 0);
			break;
		case 8:
			UserAvatarItemData data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsData(id, true);
			// Avatar parts count as present or absent only: 1 when the data exists, 0 otherwise.
			if (data != null)
			{
				amount = 1;
			}
			break;
		default:
			break;
		}
		
		return amount;
	}

	public static string GetRewardItemImageName(int type, int id)
	{
		// Unlike GetItemImageName, an unknown code returns the id as text rather than an empty
		// string.
		switch (type)
		{
		case 1:
			return "Icon_gold";
		case 2:
			return "Icon_apple";
		case 3:
			return "Icon_coin";
		case 4:
			return "Icon_stamina";
		case 12:
			return "Icon_ticket";
		case 13:
			return "Item_100004";
		case 14:
			return "Icon_friendP";
		case 5:
			return GetCrystalImageName(id);
		case 6:
			return GetBoardItemImageName(id);
		case 7:
			return GetBuildingImageName(id);
		case 8:
			return GetCordeImageName(id);
		default:
			return id.ToString();
		}
		
	}

	public static string GetRewardItemName(int id)
	{
		// Classifies first, then delegates; callers that already know the code can call the
		// two-argument overload directly.
		int type = GetRewardItemType(id);
		
		return GetRewardItemName(type, id);
	}

	public static string GetRewardItemName(int type, int id)
	{
		// Codes without a case, including 0 for ids below 100001, return the id as text.
		switch(type)
		{
		case 1:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001, true);
		case 2:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002, true);
		case 3:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003, true);
		case 4:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100011, true);
		case 12:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100051, true);
		case 13:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004, true);
		case 14:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100061, true);
		case 5:
			return GetCrystalName(id);
		case 6:
			return GetBoardItemName(id);
		case 7:
			return GetBuildingName(id);
		case 8:
			return GetCordeName(id);
		default:
			return id.ToString();
		}
	}

	/// <summary>
	/// Numeric codes match the cases in GetItemAmount, GetRewardItemImageName and
	/// GetRewardItemName. This mapping differs from GetItemType: Stamina (100004) maps to 13,
	/// and 500000–6999999 map to 8.
	/// </summary>
	public static int GetRewardItemType(int id)
	{
		// A result of 0 for ids below 100001 sends the three switches on this code to their
		// default branch.
		if (id < 100001)
		{
			return 0;
		}
		else if (id == MenuDefs.IdCoin)
		{
			return 1;
		}
		else if (id == MenuDefs.IdApple)
		{
			return 2;
		}
		else if (id == MenuDefs.IdGem)
		{
			return 3;
		}
		else if (id == MenuDefs.IdFriendPoint)
		{
			return 14;
		}
		else if (id == 100004)
		{
			return 13;
		}
		else if (id <= 199999)
		{
			return 6;
		}
		else if (id <= 399999)
		{
			return 7;
		}
		else if (id <= 499999)
		{
			return 5;
		}
		else if (id <= 6999999)
		{
			return 8;
		}
		else
		{
			return 7;
		}
	}

	private static string GetBoardItemName(int id)
	{
		MasterData.MasterBoardItemData boardItem = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterBoarditemData(id);

		// A missing record falls back to the id as text; GetCrystalName and GetCordeName follow
		// the same pattern.
		if (boardItem == null)
		{
			return id.ToString();
		}

		return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, boardItem.NameId, true);
	}

	private static string GetCrystalName(int id)
	{
		MasterData.MasterCrystalData crystal = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(id);

		if (crystal == null)
		{
			return id.ToString();
		}
		return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, crystal.NameId, true);
	}

	private static string GetBuildingName(int id)
	{
		// Ids 300001–399999 skip the deco table and read character text at id plus
		// DecoDataDisplay.CharacterIdConvertValue. Other building ids, such as 250000 or those
		// above 6999999, use the deco record's NameId, or the id text when it is missing.
		if (300001 <= id && id <= 399999)
		{
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CharacterName, id + DecoDataDisplay.CharacterIdConvertValue, true);
		}
		
		MasterData.MasterDecopartsData deco = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(id);
		if (deco == null)
		{
			return id.ToString();
		}
		return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, deco.NameId, true);
	}
	
	private static string GetCordeName(int id)
	{
		MasterData.MasterCordeData corde = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(id);
		
		if (corde == null)
		{
			return id.ToString();
		}
		
		return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, corde.NameId, true);
	}
	
	private static string GetEventPointName(int id)
	{
		// The id indexes the CrystalName category directly, with no master record lookup, and
		// falls back to the id text when the result is empty.
		string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, id, true);
		
		if (string.IsNullOrEmpty(name))
		{
			return id.ToString();
		}
		
		return name;
	}

	#endregion

	#region OtherItems

	public static string GetDecoPartsCategoryName(DecopartsDefs.Category category)
	{
		// Text ids do not follow the case order: Art reads 901015, Landmark 901016 and Leisure
		// 901017. Unlisted categories give an empty string.
		switch(category)
		{
		case DecopartsDefs.Category.All:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901010, true);
		case DecopartsDefs.Category.House:			
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901011, true);
		case DecopartsDefs.Category.Shop:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901012, true);
		case DecopartsDefs.Category.Living:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901013, true);
		case DecopartsDefs.Category.Ride:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901014, true);
		case DecopartsDefs.Category.Leisure:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901017, true);
		case DecopartsDefs.Category.Art:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901015, true);
		case DecopartsDefs.Category.Landmark:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901016, true);
		default:
			return string.Empty;
		}
	}

	public static string GetGachaCurrencyIconName(GachaDefs.CurrencyType type)
	{
		// Currency types other than the three listed give an empty name.
		switch (type)
		{
		case GachaDefs.CurrencyType.Gem:
			return "Icon_coin";
		case GachaDefs.CurrencyType.Ticket:
			return "Icon_ticket";
		case GachaDefs.CurrencyType.FriendPoint:
			return "Icon_friendP";
		default:
			return string.Empty;
		}
	}

	public static string GetPaymentTypeIconName(MenuDefs.PaymentType type)
	{
		// Every payment type other than Gold gets the coin icon.
		if (type == MenuDefs.PaymentType.Gold)
		{
			return "Icon_gold";
		}
		else
		{
			return "Icon_coin";
		}
	}
	#endregion

	#region Animation
	// アニメーション再生
	public static System.Collections.IEnumerator PlayAnimation(Animator anim, int hashId, Action callback = null)
	{
		// Play without a time does not restart a state already playing. The one-frame wait lets
		// the Animator apply the Play before WaitForAnimation on layer 0 begins. The callback
		// still runs when anim or its controller is null.
		if (anim != null && anim.runtimeAnimatorController != null)
		{
			anim.Play(hashId);
			yield return null;
			yield return new WaitForAnimation(anim, 0);
		}
		
		if (callback != null)
		{
			callback();
		}
	}

	// 一番最初から
	public static System.Collections.IEnumerator PlayAnimationFromTop(Animator anim, int hashId, Action callback = null)
	{
		if (anim != null && anim.runtimeAnimatorController != null)
		{
			// Layer 0 at normalized time 0 restarts the state even when it is already playing.
			anim.Play(hashId, 0, 0f);
			yield return null;
			yield return new WaitForAnimation(anim, 0);
		}
		
		if (callback != null)
		{
			callback();
		}
	}

	// アニメーションスキップ
	public static System.Collections.IEnumerator SkipAnimationToEnd(Animator anim, int hashId, Action callback = null)
	{
		if (anim != null && anim.runtimeAnimatorController != null)
		{
			// Jumps to normalized time 1 and waits one frame so the end pose is applied, then
			// calls back without waiting for any animation.
			anim.Play(hashId, 0, 1f);
			yield return null;
		}
		
		if (callback != null)
		{
			callback();
		}
	}
	#endregion
	
	
	/// <summary>
	/// テキストのサイズを文字数から最初に計算し、画面幅に対しての幅が何％であるかを求める。
	/// </summary>
	public static System.Collections.IEnumerator SetTextAndRowSize(UnityEngine.UI.Text text, int widthCharaMax, string message)
	{
		if (text == null)
		{
			yield break;
		}
		
		// A single full-width space is the measuring glyph; the frame wait lets layout compute its
		// preferredWidth.
		string tempFont = "　";
		text.text = tempFont;
		yield return null;
		
		// The box width becomes glyph width times widthCharaMax, and x scale is multiplied by old
		// width over new width to keep the on-screen width. For example, glyph 20, max 10 and
		// field 160 give width 200 and scale.x times 0.8.
		float textSize = text.preferredWidth * widthCharaMax;
		float fieldSize = text.rectTransform.sizeDelta.x;
		
		Vector2 size = text.rectTransform.sizeDelta;
		size.x = textSize;
		text.rectTransform.sizeDelta = size;
		
		Vector3 scale = text.transform.localScale;
		scale.x = scale.x * (fieldSize / textSize);
		text.transform.localScale = scale;
		
		text.text = message;
	}

	public static int GetCordeShopItemState(CordeItemData data)
	{
		if (data == null)
		{
			return 99;
		}

		// Flags are checked New, Sale, Limited in that order, so an item both new and on sale
		// reports 1; null or no flag gives 99.
		if (data.IsNew)
		{
			return 1;
		}

		if (data.IsSale)
		{
			return 2;
		}

		if (data.IsLimited)
		{
			return 3;
		}

		return 99;
	}
	/// <summary>
	/// Same priority and codes as the CordeItemData overload, applied to the master shop record.
	/// </summary>
	public static int GetCordeShopItemState(MasterData.MasterCordeShopItemsData data)
	{
		if (data == null)
		{
			return 99;
		}
		
		if (data.IsNew)
		{
			return 1;
		}
		
		if (data.IsSale)
		{
			return 2;
		}
		
		if (data.IsLimited)
		{
			return 3;
		}
		
		return 99;
	}

}
