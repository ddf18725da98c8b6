/*
 * Drives an avatar preview for outfit editing. It builds the avatar prefab once and copies the
 * profile's wear sets into a local working array. The caller can then put items on or take them
 * off and step between sets with the previous and next buttons. The local array holds edits until
 * a Save method writes sets back to the profile held by UserDataManager, and the comparison
 * methods check the local sets against the profile's m_Wears to report unsaved changes. Initialize
 * must run first, because most other methods read m_Avatar or the local list without null checks.
 * Point, series and bonus queries wrap the avatar's current nowSetparts in a temporary
 * UserAvatarWearSetData and let it compute the values.
 */
using FenreTec;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CordeAvatarPreview : MonoBehaviour
{
    /// <summary>
    /// アバター本体.
    /// </summary>
    [SerializeField]
    GameObject m_AvatarPrefab;
    /// <summary>
    /// アバター生成先.
    /// </summary>
    [SerializeField]
    GameObject m_AvatarRoot;

    /// <summary>
    /// One icon per wear set. Its length also bounds m_SelectDataId in UpdateSelectData, so the
    /// number of icons set in the inspector decides how far the previous and next buttons can step.
    /// </summary>
    [SerializeField]
    ImageSelector[] m_IconList;

    /// <summary>
    /// Format strings that take a 1-based set number. Set index 0 formats to Num_corde01a when
    /// active and Num_corde01b when inactive.
    /// </summary>
    private const string ActiveIconName = @"Num_corde0{0}a";
    private const string InactiveIconName = @"Num_corde0{0}b";

    /// <summary>
    /// プレビュー用のアバター情報.
    /// </summary>
    public AvatarCordeSelector PreviewAvatar { get { return m_Avatar; } }
    /// <summary>
    /// Created once by Initialize and kept for later calls. The Animator on the same object is
    /// cached in m_AvatarCtrl so that wearing motions can be triggered.
    /// </summary>
    AvatarCordeSelector m_Avatar;
    Animator m_AvatarCtrl;

    /// <summary>
    /// 現在選択中の着せ替えデータ.
    /// </summary>
    int m_SelectDataId;

    /// <summary>
    /// Working copies of the profile's wear sets, with three slots. Edits reach them through
    /// OnBeforeButton, OnNextButton and IsDifferentAnyAvatarData, and reach the profile only
    /// through the Save methods.
    /// </summary>
    UserAvatarWearSetData[] m_LocalWearSetDataList;

    /// <summary>
    /// Invoked by UpdateSelectData after the avatar has been redressed, so the caller can refresh
    /// anything that reads from this preview.
    /// </summary>
    System.Action m_UpdateCallback;

    /// <summary>
    /// Builds the avatar on the first call only, then reloads the selected index and fresh local
    /// sets from the profile, so calling it again discards unsaved local edits. When dispDefault is
    /// true, the avatar ends up dressed in the profile's default wears, but the local sets are
    /// still loaded from the wear sets.
    /// </summary>
    public void Initialize(System.Action updateCallback, bool dispDefault = false)
    {
        UserProfileData profile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
        // Without a profile nothing is set up and the preview stays uninitialised.
        if (profile == null)
        {
            return;
        }

        m_UpdateCallback = updateCallback;

        if (m_Avatar == null)
        {
            // The avatar is placed at the root's origin, and every child is moved onto the root's
            // layer.
            GameObject avatarObject = MenuUtility.CreateObject(m_AvatarPrefab, m_AvatarRoot.transform, Vector3.zero);
            MenuUtility.SetLayerChildren(avatarObject, m_AvatarRoot.layer);

            m_Avatar = avatarObject.GetComponent<AvatarCordeSelector>();
            m_AvatarCtrl = avatarObject.GetComponent<Animator>();
        }

        m_SelectDataId = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear;

        m_LocalWearSetDataList = new UserAvatarWearSetData[3];
        for (int wearSetNum = 0; wearSetNum < App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears.Length; ++wearSetNum)
        {
            // Each slot gets a new UserAvatarWearSetData holding the PartsList of the profile set
            // with the same index.
            m_LocalWearSetDataList[wearSetNum] = new UserAvatarWearSetData();
            m_LocalWearSetDataList[wearSetNum].PartsList = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[wearSetNum].PartsList;
        }

        if(m_Avatar != null)
        {
            // Gives the avatar the selected set's wears and the profile defaults before any
            // dressing happens.
            m_Avatar.Initialize(m_LocalWearSetDataList[m_SelectDataId].m_Wears, profile.m_DefaultWears.m_Wears);
        }

        // Clamps the index to the icon range, dresses the avatar with the selected set, fires the
        // update callback and refreshes the set icons.
        UpdateSelectData();

        // Dresses the avatar a second time after UpdateSelectData. With dispDefault, the default
        // wears replace the set that was just shown.
        var avatarParam = new AvatarCordeSelector.AvatarCustomParam(m_LocalWearSetDataList[m_SelectDataId]);
        if (dispDefault)
        {
            avatarParam = new AvatarCordeSelector.AvatarCustomParam(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears);
        }
        
        m_Avatar.CustomSelector(avatarParam);

        // Reapplied after dressing so that every child object present at this point carries the
        // root's layer.
        MenuUtility.SetLayerChildren(m_Avatar.gameObject, m_AvatarRoot.layer);
    }

    public void SetActive(bool isActive)
    {
        if(m_Avatar != null)
        {
            m_Avatar.gameObject.SetActive(isActive);
        }        
    }

    /// <summary>
    /// Toggles setId on the avatar: if it is already worn it is taken off, otherwise it is put on.
    /// A positive removeId that differs from setId is removed first, while a removeId of 0 or below
    /// is ignored. Example: with removeId 5 and setId 8 not worn, 5 is removed and 8 is set. With
    /// removeId 8 and setId 8 worn, 8 is simply removed.
    /// </summary>
    public void SetCorde(int removeId,int setId, bool playMotion = true)
    {        
        if(m_Avatar == null)
        {
            return;
        }

        // 装着してたものと装着するものが違っていたら一旦外す
        if(removeId > 0 && removeId != setId)
        {
            m_Avatar.PartsRemove(removeId);
        }

        // 装着解除
        if(IsWearingCorde(setId))
        {
            m_Avatar.PartsRemove(setId);
        }
        else
        {
            m_Avatar.PartsSet(setId);
        }

        // Parts that were just set also get the root's layer.
        MenuUtility.SetLayerChildren(m_Avatar.gameObject, m_AvatarRoot.layer);

        // 装着モーション
        if (playMotion)
        {
            PlayWearingMotion();
        }        
    }

    public void PlayWearingMotion()
    {
        // Random.Range with int bounds excludes the upper bound, so num is 1, 2 or 3 and the
        // trigger is Coord01, Coord02 or Coord03.
        int num = UnityEngine.Random.Range(1, 4);
        if(m_AvatarCtrl != null)
        {
            m_AvatarCtrl.SetTrigger(@"Coord0" + num);
        }        
    }

    /// <summary>
    /// Uses the enum value as an index into nowSetparts to return the item id in the slot for the
    /// six wearable categories. Any other category, such as Num, returns 0.
    /// </summary>
    public int GetCordeId(AvatarDefs.Parts type)
    {
        switch(type)
        {
            case AvatarDefs.Parts.Head:
            case AvatarDefs.Parts.Eyeware:
            case AvatarDefs.Parts.Tops:
            case AvatarDefs.Parts.Bottom:
            case AvatarDefs.Parts.Hand:
            case AvatarDefs.Parts.Accessary:
                return m_Avatar.nowSetparts[(int)type];                
            default:
                return 0;
        }
    }

    public bool IsWearingCorde(int cordeId)
    {
        // Ids of 0 or below mean nothing is worn and return false. For other ids, the result is
        // true if any slot of nowSetparts holds the id.
        if(cordeId <= 0)
        {
            return false;
        }

        foreach(int wearId in m_Avatar.nowSetparts)
        {
            if(wearId == cordeId)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 読込時のセット値と一致しているか
    /// </summary>
    /// <returns>読込時と値が違っている</returns>
    public bool NotMatchWithWearingDataNum()
    {
        // Compares the local index, which the previous and next buttons change, with the index
        // saved in the profile.
        return m_SelectDataId != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear;
    }

    public void SaveSelectedAvatarDataNum()
    {
        // Writes only the index. Set contents are saved by the other Save methods.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = m_SelectDataId;
    }

    /// <summary>
    /// Writes every local set back through the profile's AvatarWearSet but leaves m_SelectedWear
    /// unchanged. The selected slot holds the avatar's live parts only if a button handler or
    /// IsDifferentAnyAvatarData copied them in beforehand.
    /// </summary>
    public void SaveAllAvatarData()
    {
        if(m_LocalWearSetDataList == null)
        {
            return;
        }

        for(int i = 0; i < m_LocalWearSetDataList.Length; i++)
        {
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearSet(i, m_LocalWearSetDataList[i].PartsList);
        }
    }

    /// <summary>
    /// Writes only the selected set, because the loop skips every other slot, and then the selected
    /// index. It saves the local copy, so the avatar's current parts must already have been copied
    /// into it.
    /// </summary>
    public void SaveNowAvatarData()
    {
        if (m_LocalWearSetDataList == null)
        {
            return;
        }

        for (int i = 0; i < m_LocalWearSetDataList.Length; i++)
        {
            if(i != m_SelectDataId)
            {
                continue;
            }

            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearSet(i, m_LocalWearSetDataList[i].PartsList);
        }

        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = m_SelectDataId;
    }

    /// <summary>
    /// The complement of SaveNowAvatarData: it writes every set except the selected one, then the
    /// selected index.
    /// </summary>
    public void SaveOtherAvatarData()
    {
        if (m_LocalWearSetDataList == null)
        {
            return;
        }

        for (int i = 0; i < m_LocalWearSetDataList.Length; i++)
        {
            if (i == m_SelectDataId)
            {
                continue;
            }

            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearSet(i, m_LocalWearSetDataList[i].PartsList);
        }

        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_SelectedWear = m_SelectDataId;
    }

    /// <summary>
    /// Copies the entries at indices 0 and 2 of the avatar's current slots into the profile's
    /// default wears and into each saved wear set, leaving the other entries as they were. It edits
    /// the profile directly and does not touch the local working copies.
    /// </summary>
    public void SaveNowAvatarFaceAndHairData()
    {
        if (PreviewAvatar.nowSetparts == null)
        {
            return;
        }
        
        int[] partsList = PreviewAvatar.nowSetparts;
        
        int[] defaultParts = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears.PartsList;
        // Only indices 2 and 0 are overwritten; every other default entry keeps its value.
        defaultParts[2] = partsList[2];
        defaultParts[0] = partsList[0];
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_DefaultWears.PartsList = defaultParts;

        for (int i = 0; i < m_LocalWearSetDataList.Length; i++)
        {
            int[] wearParts = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearGet(i);
            wearParts[2] = partsList[2];
            wearParts[0] = partsList[0];
            App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearSet(i, wearParts);
        }
    }

    public void SetActiveWearData()
    {
        // Hands the local selected index to the profile's AvatarWearChange.
        App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearChange(m_SelectDataId);
    }

    /// <summary>
    /// First stores the avatar's live parts in the selected local slot, so the check includes the
    /// latest edits. It then returns true at the first position where any local set differs from
    /// the profile's m_Wears set with the same index.
    /// </summary>
    public bool IsDifferentAnyAvatarData()
    {
        if (m_LocalWearSetDataList == null)
        {
            return false;
        }

        m_LocalWearSetDataList[m_SelectDataId].PartsList = m_Avatar.nowSetparts;

        for (int dataId = 0; dataId < m_LocalWearSetDataList.Length; dataId++)
        {
            for (int i = 0; i < m_LocalWearSetDataList[dataId].PartsList.Length; i++)
            {
                if (m_LocalWearSetDataList[dataId].PartsList[i] != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[dataId].PartsList[i])
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks only the selected slot, through IsDefferentAvatarData. Unlike
    /// IsDifferentAnyAvatarData, it does not pull in the avatar's live parts first.
    /// </summary>
    public bool IsDefferentNowAvatarData()
    {
        if (m_LocalWearSetDataList == null)
        {
            return false;
        }
        
        for (int dataId = 0; dataId < m_LocalWearSetDataList.Length; dataId++)
        {
            if(dataId != m_SelectDataId)
            {
                continue;
            }

            if(IsDefferentAvatarData(dataId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks every slot except the selected one and returns true on the first set that differs.
    /// </summary>
    public bool IsDefferentOtherAvatarData()
    {
        if (m_LocalWearSetDataList == null)
        {
            return false;
        }

        for (int dataId = 0; dataId < m_LocalWearSetDataList.Length; dataId++)
        {
            if (dataId == m_SelectDataId)
            {
                continue;
            }

            if (IsDefferentAvatarData(dataId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares one local set element by element with the profile set of the same index, and a
    /// negative index gives false. The loop follows the local list's length, so the profile set
    /// must be at least as long.
    /// </summary>
    bool IsDefferentAvatarData(int dataId)
    {
        if (dataId < 0)
        {
            return false;
        }

        for (int i = 0; i < m_LocalWearSetDataList[dataId].PartsList.Length; i++)
        {
            if (m_LocalWearSetDataList[dataId].PartsList[i] != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[dataId].PartsList[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Lists, in ascending order, the indices of the non-selected sets whose parts differ from the
    /// profile, and the inner break adds each index only once. Example: with set 1 selected and
    /// only set 2 changed, the result is {2}. Returns an empty array when the local list was never
    /// filled.
    /// </summary>
    public int[] GetOtherChangeAvatarDataNumList()
    {
        if (m_LocalWearSetDataList == null)
        {
            return new int[0];
        }

        List<int> changeDataIdList = new List<int>();

        for (int dataId = 0; dataId < m_LocalWearSetDataList.Length; dataId++)
        {
            if(dataId == m_SelectDataId)
            {
                continue;
            }

            for (int i = 0; i < m_LocalWearSetDataList[dataId].PartsList.Length; i++)
            {
                if (m_LocalWearSetDataList[dataId].PartsList[i] != App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Wears[dataId].PartsList[i])
                {
                    changeDataIdList.Add(dataId);
                    break;
                }
            }
        }

        int[] changeDataIdArray = changeDataIdList.ToArray();
        changeDataIdList.Clear();
        changeDataIdList = null;

        return changeDataIdArray;
    }
    
    /// <summary>
    /// 指定した部位と競合する装備を返します.
    /// </summary>
    public MasterData.MasterCordeData GetSameCategoryData(AvatarDefs.Parts category)
    {
        int[] setPartsArray = m_Avatar.nowSetparts;

        // card_icon.prefab or Avatar.cs の GetMasterCordeData と合わせる
        AvatarDefs.Parts[] priorityOrder = new AvatarDefs.Parts[] 
        {
            AvatarDefs.Parts.Bottom,
            AvatarDefs.Parts.Head,
            AvatarDefs.Parts.Eyeware,
            AvatarDefs.Parts.Tops,
            AvatarDefs.Parts.Hand,
            AvatarDefs.Parts.Accessary,
        };

        // Returns the first worn item, in this order, whose RejectCategoryId contains the
        // category. Empty slots and ids without master data are skipped, and null means no worn
        // item conflicts. Example: if both the Bottom and the Head item conflict, the Bottom item
        // is returned.
        for (int i = 0; i < priorityOrder.Length; ++i)
        {
            int cordeId = setPartsArray[(int)priorityOrder[i]];
            if (cordeId <= 0)
            {
                continue;
            }
            MasterData.MasterCordeData cordeData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(cordeId);
            if(cordeData == null)
            {
                continue;
            }
            foreach(AvatarDefs.Parts categoryId in cordeData.RejectCategoryId)
            {
                if (categoryId != category)
                {
                    continue;
                }
                return cordeData;
            }
        }

        return null;
    }

    /// <summary>
    /// 現在選択中の着せ替えセットに対する着せ替えセット識別子を取得
    /// </summary>
    public int GetSeriseId()
    {
        // A throwaway set wraps the current slots, so the series is computed without touching the
        // local or profile data.
        UserAvatarWearSetData userAvatar = new UserAvatarWearSetData() { PartsList = m_Avatar.nowSetparts };
        return userAvatar.GetSeriesId();
    }

    /// <summary>
    /// 現在装備中のコルデのポイント合計
    /// </summary>
    public int GetTotalCordePoint()
    {
        UserAvatarWearSetData userAvatar = new UserAvatarWearSetData();
        userAvatar.PartsList = m_Avatar.nowSetparts;
        // The return value of GetNormalBonus is discarded, and the total is read from
        // dressingPoint afterwards, so this call must come first.
        userAvatar.GetNormalBonus();
        return userAvatar.dressingPoint;
    }

    /// <summary>
    /// 現在選択中の着せ替えセットのノーマルボーナスを取得
    /// </summary>
    public int[] GetNormalBonus()
    {
        UserAvatarWearSetData userAvatar = new UserAvatarWearSetData() { PartsList = m_Avatar.nowSetparts };
        return userAvatar.GetNormalBonus();
    }

    /// <summary>
    /// 現在選択中の着せ替えセット自体のイベントボーナスを取得
    /// </summary>
    public MasterData.MasterCordeData[] GetEventBonusCorde()
    {
        UserAvatarWearSetData userAvatar = new UserAvatarWearSetData() { PartsList = m_Avatar.nowSetparts };
        return userAvatar.GetEventBonusCorde();
    }
    /// <summary>
    /// Uses the description text as a format string, with the target name as {0} and the value as
    /// {1}. Only the crystal and event-point bonus types have a target name, and both look it up in
    /// the crystal name category. For any other type the name stays empty and an empty string is
    /// returned. An empty string is also returned when the bonus id has no master data or the
    /// description is empty.
    /// </summary>
    public string GetEventBonusText(int bonusId,int value)
    {
        var eveBonusData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeEventBonusData(bonusId);
        if(eveBonusData != null)
        {
            string textTemp = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, eveBonusData.DescriptionId);
            string targetName = string.Empty;
            switch(eveBonusData.BonusType)
            {
                case AvatarDefs.EventBonusType.CrystalGet:
                    targetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, eveBonusData.TargetId);
                    break;
                case AvatarDefs.EventBonusType.EventPointGet:
                    targetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, eveBonusData.TargetId);
                    break;
                default:
                    break;
            }

            string valueStr = value.ToString();

            string bonusText = string.Empty;

            if (!string.IsNullOrEmpty(textTemp)
                && !string.IsNullOrEmpty(targetName)
                && !string.IsNullOrEmpty(valueStr))
            {
                bonusText = string.Format(textTemp, targetName, valueStr);
            }

            return bonusText;
        }
        
        return string.Empty;
    }

    /// <summary>
    /// 指定したセット名のイベントボーナステキストを取得
    /// </summary>
    public string GetEventBonusText(MasterData.MasterCordeData[] dataList)
    {
        if (dataList == null)
        {
            return string.Empty;
        }

        // Groups the items by EventBonusId, and the ContainsKey check makes sure each id is
        // grouped only once. Example: items with bonus ids 3, 5, 3 give a group of two items for 3
        // and a group of one item for 5.
        Dictionary<int, MasterData.MasterCordeData[]> collectDataList = new Dictionary<int, MasterData.MasterCordeData[]>();

        for (int i = 0; i < dataList.Length; i++)
        {
            if(collectDataList.ContainsKey(dataList[i].EventBonusId))
            {
                continue;
            }

            int bonusId = dataList[i].EventBonusId;
            MasterData.MasterCordeData[] tempDataList = dataList.Where(item => item.EventBonusId == bonusId).ToArray();

            collectDataList.Add(bonusId, tempDataList);
        }

        // Keeps the text of the largest group. Because the skip test is strictly less-than, a
        // group of equal size met later replaces an earlier one: groups of sizes 2, 1 and 2 yield
        // the third group's text. Empty input returns an empty string.
        string bonusTxt = string.Empty;
        int bestNum = 0;

        foreach (var targetList in collectDataList.Values.ToArray())
        {
            if (targetList.Length < bestNum)
            {
                continue;
            }

            bestNum = targetList.Length;
            bonusTxt = GetEventBonusTextFromArray(targetList);
        }

        return bonusTxt;
    }

    /// <summary>
    /// Takes the bonus master data from the first item of the group, and fills {1} with the sum of
    /// every item's EventBonusParam. Example: params of 5, 5 and 10 fill {1} with 20. Returns an
    /// empty string when the group is empty or the master data or description text is missing.
    /// </summary>
    string GetEventBonusTextFromArray(MasterData.MasterCordeData[] dataList)
    {
        if (dataList == null || dataList.Length <= 0)
        {
            return string.Empty;
        }

        var evebonusData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeEventBonusData(dataList[0].EventBonusId);

        if (evebonusData == null)
        {
            return string.Empty;
        }

        string summaryTemp = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeBonus, evebonusData.DescriptionId);

        if (summaryTemp == null)
        {
            return string.Empty;
        }

        string target = GetEventBonusTargetName(evebonusData);

        int num = 0;
        for (int i = 0; i < dataList.Length; i++)
        {
            num += dataList[i].EventBonusParam;
        }

        return string.Format(summaryTemp, target, num);
    }
    /// <summary>
    /// Uses the same lookup as the single-bonus overload: both known bonus types read from the
    /// crystal name category, and any other type yields an empty string.
    /// </summary>
    string GetEventBonusTargetName(MasterData.MasterCordeEventBonusData data)
    {
        string targetName = string.Empty;

        switch (data.BonusType)
        {
            case AvatarDefs.EventBonusType.CrystalGet:
                targetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.TargetId);
                break;
            case AvatarDefs.EventBonusType.EventPointGet:
                targetName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.TargetId);
                break;
            default:
                break;
        }
        
        return targetName;
    }
    
    /// <summary>
    /// Clamps m_SelectDataId to the range 0 to icon count minus 1, so the buttons stop at the ends
    /// instead of wrapping; with three icons, index 3 after Next becomes 2. With no icons it
    /// returns before doing anything. Otherwise it dresses the avatar with the selected local set,
    /// calls the update callback, sets every icon to its inactive name and then sets the selected
    /// icon to its active name.
    /// </summary>
    void UpdateSelectData()
    {
        if (m_IconList == null || m_IconList.Length <= 0)
        {
            return;
        }

        if (m_SelectDataId < 0)
        {
            m_SelectDataId = 0;
        }

        if (m_SelectDataId >= m_IconList.Length)
        {
            m_SelectDataId = m_IconList.Length - 1;
        }

        var avatarParam = new AvatarCordeSelector.AvatarCustomParam(m_LocalWearSetDataList[m_SelectDataId]);
        m_Avatar.CustomSelector(avatarParam);

        MenuUtility.SetLayerChildren(m_Avatar.gameObject, m_AvatarRoot.layer);

        if (m_UpdateCallback != null)
        {
            m_UpdateCallback();
        }

        string strIconName = string.Empty;

        for (int i = 0; i < m_IconList.Length; i++)
        {
            // The set number in the name is 1-based, so icon index 1 gets Num_corde02b.
            strIconName = string.Format(InactiveIconName, (i + 1));

            if (m_IconList[i] != null)
            {
                m_IconList[i].Apply(strIconName);
            }
        }

        strIconName = string.Format(ActiveIconName, (m_SelectDataId + 1));
        if (m_IconList[m_SelectDataId] != null)
        {
            m_IconList[m_SelectDataId].Apply(strIconName);
        }
    }

    /// <summary>
    /// Saves the avatar's live parts into the current slot before moving, so edits to the set being
    /// left are kept locally. UpdateSelectData then clamps the new index and dresses the avatar
    /// with that set.
    /// </summary>
    public void OnBeforeButton()
    {
        m_LocalWearSetDataList[m_SelectDataId].PartsList = m_Avatar.nowSetparts;

        m_SelectDataId--;

        UpdateSelectData();
    }


    /// <summary>
    /// Works like OnBeforeButton but moves forward. At the last set the index is clamped back, and
    /// the same set is shown again.
    /// </summary>
    public void OnNextButton()
    {
        m_LocalWearSetDataList[m_SelectDataId].PartsList = m_Avatar.nowSetparts;

        m_SelectDataId++;

        UpdateSelectData();
    }
}
