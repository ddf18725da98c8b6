/*
 * Full-screen wardrobe dialog that lists the player's owned avatar parts by category, lets them be
 * put on a preview avatar, and on close asks whether to save changed outfits before sending the
 * changes to the server. Initialize runs once; the main setup happens in OnOpenAnimEnd, which
 * m_IsOpen guards so that only the first call builds the lists, tabs and banners. Taps go through
 * CordeTapAction, which either puts the part on directly or opens a confirmation window when it
 * would push out other worn parts. While m_IsSavingCorde is set, the close, save, bonus and shop
 * handlers return early. Closing with m_OpenShop set opens the shop dialog and passes it the same
 * banners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CordeWindowFullDialog : MenuDialogBase {
  [SerializeField]private Texture m_BackgroundTexture                   = null;
  [SerializeField]private GameObject m_FullDialogHeaderRoot             = null;
  [SerializeField]private GameObject m_FullDialogHeaderPrefab           = null;
  [SerializeField]private CordeAvatarPreview m_AvatarPreview            = null;
  [SerializeField]private CordeItemScroll m_Scroll                      = null;
  [SerializeField]private WearPartsListDisplay m_WearPartsListDisp      = null;
  [SerializeField]private CordeBonusListDisplay m_BonusListDisp         = null;
  [SerializeField]private MultiButton m_SaveButton                      = null;
  [SerializeField]private GameObject m_CategoryTabRoot                  = null;
  /// <summary>
  /// One display object per banner slot; banners beyond its length are not shown.
  /// </summary>
  [SerializeField]private GameObject[] m_BannerDisplayObjects           = new GameObject[2];

  private bool m_IsInitialized                                          = false;
  private List<CordeItemData> m_CordeDataList                           = null;
  private CordeCategoryTab[] m_CategoryTabList                          = null;
  private bool m_IsOpen                                                 = false;
  /// <summary>
  /// Set only by OnMoveToShop; Close reads it to decide whether the shop dialog opens next.
  /// </summary>
  private bool m_OpenShop                                               = false;
  private FullDialogHeaderController m_FullDialogHeaderController       = null;
  /// <summary>
  /// Set at the start of CloseFlow or after a confirmed save. A failed save request clears it;
  /// after a successful one, closing the save notice clears it.
  /// </summary>
  private bool m_IsSavingCorde                                          = false;
  /// <summary>
  /// Banner list received through SetCustomParam; shown on open and handed on to the shop dialog on
  /// close.
  /// </summary>
  private NWBannerGet.BannerInfo[] m_Banners                            = null;

  /// <summary>
  /// Category of the last filter chosen through a tab; Num means no filter. IsRemoveMultipleParts
  /// reads it.
  /// </summary>
  private AvatarDefs.Parts m_NowCategory = AvatarDefs.Parts.Num;

  protected override void Initialize(){
    // The guard makes this setup run only once per component, even if Initialize is reached again.
    if( m_IsInitialized )
      return;
    base.Initialize();

    if( m_WearPartsListDisp != null ){
      m_WearPartsListDisp.Setup();
    }

    if( m_BonusListDisp != null ){
      m_BonusListDisp.Initialize();
    }

    if( m_SaveButton != null ){
      // Save stays disabled until DispDataUpdate finds the preview differs from the stored avatar
      // data.
      m_SaveButton.enabled = false;
    }

    if( m_CategoryTabRoot != null ){
      m_CategoryTabList = m_CategoryTabRoot.GetComponentsInChildren<CordeCategoryTab>();
      foreach( var tab in m_CategoryTabList ){
        tab.Initialize(false);
      }
    }
    m_IsSavingCorde = false;

    m_IsInitialized = true;
  }
  
  public override void Open(object arg){
    base.Open( arg );
    CreateHeader();

    //フルスクリーン画像
    Color col1 = new Color(254f/255f,242f/255f,211f/255f);
    // The background texture is faded in with white and the two colours built here.
    Color col2 = new Color(1f,253f/255f,240f/255f);
    App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(true,m_BackgroundTexture,Color.white,col1,col2,0.5f);
  }
  
  public override void OnOpenAnimEnd(){
    base.OnOpenAnimEnd();

    // OnOpenAnimEnd can be reached again while the dialog is open; everything below runs only on
    // the first call.
    if( m_IsOpen ) return;

    if( m_AvatarPreview != null ){
      // The preview must be initialized before the bonus display and the item list read from it.
      m_AvatarPreview.Initialize( AvatarDataChangeCallback, false );
    }

    if( m_BonusListDisp != null ){
      m_BonusListDisp.UpdateDisplay(m_AvatarPreview);
    }

    // This must run before the tab loop, which reads m_CordeDataList to decide each tab's NEW
    // mark.
    LoadCordeDataList();
    //カテゴリーごとのタブの設定
    foreach( var tab in m_CategoryTabList ){
      bool hasNew = false;
      // A tab whose category is Num stands for all items and never gets a NEW mark.
      if( tab.CategoryType != AvatarDefs.Parts.Num ){
        hasNew = m_CordeDataList.Any(data => data.CordeData.CategoryId == tab.CategoryType && data.IsNew);
      }
      tab.Setup(LoadCordeDataList, hasNew);
    }
    StartCoroutine( LoadCordeDataCoroutine(m_CordeDataList.ToArray()));

    //バナー
    if( m_BannerDisplayObjects != null && m_BannerDisplayObjects.Length > 0 ){
      if( m_Banners != null && m_Banners.Length > 0 ){
        for(int i = 0; i < m_Banners.Length; i++ ){
          if( m_Banners[i] == null ) continue;
          if( i >= m_BannerDisplayObjects.Length ) break;        //banner数がm_BannerDisplayObjectsの数より大きかったら抜ける
          var display = m_BannerDisplayObjects[i].GetComponent<UIRawImageDownload>();
          if( display != null ){
            // The image URL is the network image base followed by the banner's image_path.
            display.SetTextureURL(NetWorkURL.GetURLBaseImage() + m_Banners[i].image_path);
            m_BannerDisplayObjects[i].SetActive(true);
          }
        }
      }else{
        // With no banners, every slot is hidden. With banners, slots beyond the banner count or
        // holding null entries are left unchanged.
        for(int i = 0; i < m_BannerDisplayObjects.Length; i++ ){
          m_BannerDisplayObjects[i].SetActive(false);
        }
      }
    }

    //今選択中のカテゴリを一番上にして表示する
    m_Scroll.SetScrollbarValue(0);

    m_IsOpen = true;

    // BGM Play
    App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmPlay("BGM_menu_06", 0.0f);

    //チュートリアルが進行中じゃない & 初回情報フラグが落ちていたら、ヤヨイの会話を開始する
    if( !App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.Corde) ){
      StartCoroutine( App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous( 600001 ) );
      //初回情報フラグをOFFにして、保存しておく
      App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[0] = true;
      App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
    }
  }

  public override object Close(){
    base.Close();
    //表示更新しておく
    m_AvatarPreview.SetActiveWearData();

    //閉じる時に次に移動する場所を指定する
    if( m_OpenShop ){
      CordeShopFullWindow.OpenParameter param = new CordeShopFullWindow.OpenParameter();
      param.Banners = m_Banners;

      // The banners travel to the shop dialog inside the shop's own OpenParameter.
      DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty,string.Empty,null,param,TextAnchor.UpperCenter);
      App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeShopFull,null,dialogParam,false);
    }
    //イメージの開放を行う
    for(int i = 0; i < m_BannerDisplayObjects.Length; i++ ){
      var display = m_BannerDisplayObjects[i].GetComponent<UIRawImageDownload>();
      if( display != null ){
        display.ReleaseRawImage();
      }
    }
    return null;
  }

  protected override void SetCustomParam(object arg){
    base.SetCustomParam(arg);

    // An argument of any other type leaves m_Banners unchanged.
    CordeWindowFullDialog.OpenParameter param = arg as CordeWindowFullDialog.OpenParameter;
    if( param == null ) return;

    m_Banners = param.Banners;
  }

  public override void OnAndroidBackButton(){
    base.OnAndroidBackButton();
    this.OnCloseButton();
  }

  /*****************************************private func***************************************/

  private void CreateHeader(){
    if( m_FullDialogHeaderRoot == null || m_FullDialogHeaderPrefab == null ) return;
    // The position and scale are read before reparenting and written back afterwards, because
    // assigning transform.parent keeps the world placement and so changes the local values.
    var go                          = GameObject.Instantiate(m_FullDialogHeaderPrefab);

    var pos                         = go.transform.localPosition;
    var localScale                  = go.transform.localScale;
    go.transform.parent             = m_FullDialogHeaderRoot.transform;
    go.transform.localPosition      = pos;
    go.transform.localScale         = localScale;
    
    m_FullDialogHeaderController = go.GetComponent<FullDialogHeaderController>();
    if( m_FullDialogHeaderController != null ){
      m_FullDialogHeaderController.Setup(FullDialogHeaderController.SelectType.KISEKAE,OnCloseButton,false);
      m_FullDialogHeaderController.SetVisibleParts(true,true,true);
    }
  }

  /// <summary>
  /// コーデのデータを読み込む全データ
  /// </summary>
  private void LoadCordeDataList(){
    // The list is rebuilt from the wardrobe data, skipping parts whose count is 0. Each item uses
    // CordeTapAction for taps and CordeLongPressAction for long presses.
    m_CordeDataList     = new List<CordeItemData>();
    var avatarItemsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsWardrobeDataList();
    foreach( var item in avatarItemsData ){
      if( item.Num == 0 ) continue;//所持数0だったら飛ばす

      var itemData         = new CordeItemData( item.MasterId, CordeTapAction, CordeLongPressAction, 0, MasterData.MasterCordeShopItemsData.ItemType.Single);
      itemData.IsNew       = item.IsNew;
      m_CordeDataList.Add( itemData );
    }
    //NEWフラグの書き込み
    App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.UpdateAvatarPartsDataState();
  }

  /// <summary>
  /// ボタン処理されたカテゴリを絞り込んで読み込む
  /// </summary>
  private void LoadCordeDataList(AvatarDefs.Parts partsId){
    // Does nothing until the full list has been built by the parameterless overload.
    if( m_CordeDataList == null ) return;

    if( partsId == AvatarDefs.Parts.Num ){//カテゴリなし
      StartCoroutine( LoadCordeDataCoroutine(m_CordeDataList.ToArray()));
    }
    else{
      // Only items whose CategoryId equals partsId are shown; m_CordeDataList itself stays
      // complete for the next tab.
      var filterData = m_CordeDataList.Where(data => (data.CordeData.CategoryId == partsId)).ToArray();
      StartCoroutine( LoadCordeDataCoroutine(filterData) );
    }

    m_NowCategory = partsId;
  }
  
  /// <summary>
  /// The scrollbar is set to 0 and one frame passes before the data loads. The preview's
  /// IsWearingCorde is passed for both of the scroll's checks.
  /// </summary>
  private IEnumerator LoadCordeDataCoroutine(CordeItemData[] dataList){
    if( m_Scroll != null ){
      m_Scroll.SetScrollbarValue(0);
      yield return null;
      m_Scroll.LoadData( dataList, m_AvatarPreview.IsWearingCorde, m_AvatarPreview.IsWearingCorde );
    }
  }

  /// <summary>
  /// アバターデータが変わったらこれが実行される
  /// </summary>
  private void AvatarDataChangeCallback(){
    DispDataUpdate();
  }

  private void CordeTapAction( CordeItemData setData ){
    if( setData == null ) return;

    // removeData is the part currently worn in the tapped item's category. Its rejected categories
    // are counted, skipping 0 and Face. With two or more counted, switching to a different part
    // needs confirmation. Example: {0, Face, X, Y} counts 2, so tapping another part of that
    // category opens the window, while tapping the worn part itself does not.
    var removeData           = m_AvatarPreview.GetSameCategoryData(setData.CordeData.CategoryId);
    bool isReplace           = false;
    if( removeData != null ){
      int replaceCount=0;
      for(int j=0;j<removeData.RejectCategoryId.Length;j++){
        if(removeData.RejectCategoryId[j]==0 || removeData.RejectCategoryId[j]==AvatarDefs.Parts.Face)continue;
        replaceCount++;
      }
      isReplace = removeData != null && replaceCount >= 2;

      if( isReplace ){
	isReplace = (removeData.Id != setData.CordeData.Id);
      }
    }

    // The window also opens when IsRemoveMultipleParts finds the new part would push out worn
    // parts. Otherwise the part is put on with no explicit removal.
    if( isReplace || IsRemoveMultipleParts(setData.CordeData) ){
      OpenCordePurgardeZoWindow( removeData, setData.CordeData );
    }else{
      CordeSelect( null, setData.CordeData );
    }
  }

  private void CordeLongPressAction(CordeItemData data){
    // The preview is hidden while the detail dialog is open and shown again in its close callback.
    if( m_AvatarPreview != null ){
      m_AvatarPreview.SetActive(false);
    }

    CordeDetailWindow.OpenParameter param = new CordeDetailWindow.OpenParameter();
    param.CordeId = data.CordeData.Id;

    DialogParameter.OpenParameter cordeDetailParam = new DialogParameter.OpenParameter(string.Empty,string.Empty,null,param,TextAnchor.UpperCenter);
    MenuDialogManager.OnDialogClose onClose = (object arg)=>{
      if( m_AvatarPreview != null ){
        m_AvatarPreview.SetActive(true);
      }
    };
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeDetail,onClose,cordeDetailParam,true);
  }

  /// <summary>
  /// A null part on either side is passed to SetCorde as id 0.
  /// </summary>
  private void CordeSelect(MasterData.MasterCordeData removeData, MasterData.MasterCordeData setData){
    int removeId = 0;
    int setId    = 0;
    if( removeData != null ) removeId = removeData.Id;
    if( setData != null ) setId = setData.Id;
    m_AvatarPreview.SetCorde( removeId, setId, true );
    DispDataUpdate();
  }

  /// <summary>
  /// Counts how many of the part's rejected categories hold a worn part (id &gt; 0). The result is
  /// true when the part rejects at least two categories and one or more of them is worn. With
  /// exactly one worn, it is false if that worn part is this same part, or if it sits in the
  /// current filter category. Example: 2 rejected categories with 2 worn returns true at once, and
  /// a single rejected category always gives false.
  /// </summary>
  private bool IsRemoveMultipleParts( MasterData.MasterCordeData cordeData ){ 
    int totalCategoryCount = cordeData.RejectCategoryId.Length;
    int wearingCategoryCount = 0;
    foreach( var cate in cordeData.RejectCategoryId ){
      if( m_AvatarPreview.GetCordeId(cate) > 0 ){
        wearingCategoryCount++;
      }
    }
    if( wearingCategoryCount == 1 ){
      foreach( var cate in cordeData.RejectCategoryId ){
        if( m_AvatarPreview.GetCordeId(cate) == cordeData.Id ){
          return false;//上書きする衣装と同じだった場合はfalseになる
        }
        if( m_AvatarPreview.GetCordeId(cate) > 0 && cate == m_NowCategory ){
          return false;//置き換えの衣装と今選択してるカテゴリが同じだったらfalse
        }
      }
    }
    return totalCategoryCount >= 2 && wearingCategoryCount >= 1;
  }

  /// <summary>
  /// Refreshes every view that depends on the preview. Save is enabled only while the preview
  /// differs from some stored avatar data.
  /// </summary>
  private void DispDataUpdate(){
    if( m_WearPartsListDisp != null ){
      m_WearPartsListDisp.UpdatePartsName(m_AvatarPreview.PreviewAvatar);
    }
    if( m_BonusListDisp != null ){
      m_BonusListDisp.UpdateDisplay(m_AvatarPreview);
    }
    if( m_Scroll != null ){
      m_Scroll.UpdateItems();
    }
    if( m_SaveButton != null ){
      m_SaveButton.enabled = m_AvatarPreview.IsDifferentAnyAvatarData();
    }
  }

  /// <summary>
  /// Runs the two save prompts in turn, each waiting for its answer and request. It then sends the
  /// wear change if the selected set number changed, and only after that closes the dialog. Setting
  /// m_IsSavingCorde first stops a second close or shop tap from starting another flow.
  /// </summary>
  private IEnumerator CloseFlow(){
    m_IsSavingCorde = true;

    //プリセットの選択状態が別に保存状態と異なっているなら、確認ウィンドウを呼んで保存するか問う
    if( m_AvatarPreview.IsDefferentOtherAvatarData() ){
      yield return StartCoroutine( OpenOtherAvatarSaveCheckWidnow() );
    }
    //今のアバターの状態が、保存されている状態と異なっているなら、確認ウィンドウを呼んで保存するか問う
    if( m_AvatarPreview.IsDefferentNowAvatarData() ){
      yield return StartCoroutine( OpenNowAvatarSaveCheckWindow() );
    }
    //WearingDataが変わっていたら通信してWear情報を保存しておく
    if( m_AvatarPreview.NotMatchWithWearingDataNum() ){
      // The selected number is stored locally before the request reports it.
      m_AvatarPreview.SaveSelectedAvatarDataNum();
      yield return StartCoroutine( RequesCordeChangeAPI() );
    }

    if( App.SingletonMonoBehaviour<GameSceneController>.Instance != null){
      App.SingletonMonoBehaviour<GameSceneController>.Instance.ChangetoDefaultBGM();
    }
    
    //閉じる前の処理が終わった
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    // Fades out the background that Open faded in.
    App.SingletonMonoBehaviour<GameMenuController>.Instance.FullScreenImageSetFade(false,0.5f);

    if( App.SingletonMonoBehaviour<GameSceneController>.Instance != null){
      App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
    }
  }

  private void OpenCordePurgardeZoWindow( MasterData.MasterCordeData removeData, MasterData.MasterCordeData setData ){
    CordeChangardeZoWindow.OpenParameter param = new CordeChangardeZoWindow.OpenParameter();
    param.SetData                              = setData;
    param.RemoveDeta                           = removeData;
    // Gives the window a lookup for the id worn in any category.
    param.GetAvatarPartsId                     = m_AvatarPreview.GetCordeId;

    DialogParameter.OpenParameter purgeDialogParam = new DialogParameter.OpenParameter(string.Empty,string.Empty,null,param,TextAnchor.UpperCenter);
    MenuDialogManager.OnDialogClose onClose = (object arg)=>{
      m_AvatarPreview.SetActive(true);
      var result = arg as CordeChangardeZoWindow.CloseParameter;
      // The preview is shown again whatever the answer; only Yes performs the swap, removing
      // removeData and putting on setData.
      if( result.Result != DialogParameter.ResultType.Yes ) return;  //はいを押していなかったら普通に進む処理
      CordeSelect(removeData,setData);
    };
    m_AvatarPreview.SetActive(false);
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeChengardeZo,onClose,purgeDialogParam,true);
  }

  private void OpenSaveNoticeWindow(){
    MenuDialogDecide.OpenParameter windowParam  = new MenuDialogDecide.OpenParameter();
    windowParam.ButtonName                      = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Global,103,true );

    string text                                 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home,805001,true );
    DialogParameter.OpenParameter dialogParam   = new DialogParameter.OpenParameter(string.Empty,text,null,windowParam,TextAnchor.UpperCenter);
    MenuDialogManager.OnDialogClose onClose     = (object arg)=>{
      // After a successful save, closing this notice is what clears m_IsSavingCorde.
      m_IsSavingCorde = false;
    };
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart,onClose,dialogParam,false);
  }

  public IEnumerator OpenOtherAvatarSaveCheckWidnow(){
    bool isOpen = true;
    bool isChange = false;
    string title              = "きせかえ保存確認";
    // These texts are written here directly rather than taken from master text; {0} receives the
    // set numbers.
    string message            = "{0}のきせかえセットが保存されていません。\n保存しますか？";
    int[] numList = m_AvatarPreview.GetOtherChangeAvatarDataNumList();
    string numMessage = string.Empty;
    // Numbers are shown starting from 1 and joined with a separator. Example: numList {0, 2} gives
    // "1と3".
    for( int i = 0; i < numList.Length; i ++ ){
      numMessage+= (numList[i]+1).ToString();
      if( i < numList.Length-1 ){
        numMessage += "と";
      }
    }
    message = string.Format(message,numMessage);
    System.Action<object> callback = (object arg)=>{
      DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
      if( closeParam != null && closeParam.Result == DialogParameter.ResultType.Yes ){
        m_AvatarPreview.SaveOtherAvatarData();
        isChange = true;
      }
      isOpen = false;
    };
    App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenYesNoWindow( title, message, callback );

    // Polls each frame until the Yes/No callback clears isOpen; the request is sent only after a
    // Yes.
    while( isOpen ){
      yield return null;
    }
    //リクエスト送信
    if( isChange ){
      yield return StartCoroutine( RequestAvatarDataChangeAPI() );
    }
  }

  private IEnumerator OpenNowAvatarSaveCheckWindow(){
    bool isOpen = true;
    bool isChange = false;
    string title              = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home,810001,true );
    string message            = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home,810002,true );
    System.Action<object> callback = (object arg)=>{
      DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
      if( closeParam != null && closeParam.Result == DialogParameter.ResultType.Yes ){
        m_AvatarPreview.SaveNowAvatarData();
        isChange = true;
      }
      isOpen = false;
    };
    App.SingletonMonoBehaviour<GameMenuController>.Instance.OpenYesNoWindow( title, message, callback );

    while( isOpen ){
      yield return null;
    }
    //リクエスト送信
    if( isChange ){
      yield return StartCoroutine( RequestAvatarDataChangeAPI() );
    }
  }

  private void OpenCordeBonusDetailWindow(){
    CordeBonusDetailWindow.OpenParameter param = new CordeBonusDetailWindow.OpenParameter();
    param.Avatar                               = m_AvatarPreview;
    param.Parent                               = this.gameObject;
    DialogParameter.OpenParameter bonusParam   = new DialogParameter.OpenParameter(string.Empty,string.Empty,null,param,TextAnchor.UpperCenter);
    MenuDialogManager.OnDialogClose onClose    = (object arg)=>{
      m_AvatarPreview.SetActive(true);
    };
    m_AvatarPreview.SetActive(false);
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.CordeBonusDitail,onClose,bonusParam,true);
  }

  /// <summary>
  /// Saves all preview data locally, then sends the set change. A result code of 0 opens the save
  /// notice, and closing it clears m_IsSavingCorde. Any other code, or a handle of 0, clears the
  /// flag at once.
  /// </summary>
  private IEnumerator RequestCordeSetChangeAPI(){
    //調整を保存
    m_AvatarPreview.SaveAllAvatarData();
    //通信
    int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeSetChange());
    // A handle of 0 means no request was issued, so nothing is awaited.
    if( handle != 0 ){
      while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) ){
        yield return null;
      }
      NetworkRequestCordeSetChange res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestCordeSetChange;
      Debug.Log("CordeChange Result:"+res.response.result_code);
      if( res.response.result_code == 0 ){
        OpenSaveNoticeWindow();
      }else{
        m_IsSavingCorde = false;
      }
    }
    else{
      m_IsSavingCorde = false;
    }
    yield return null;
  }

  /// <summary>
  /// Sends the same set-change request as RequestCordeSetChangeAPI, but without saving locally
  /// first or touching m_IsSavingCorde; the result is only logged.
  /// </summary>
  private IEnumerator RequestAvatarDataChangeAPI(){
    //通信
    int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeSetChange());
    if( handle != 0 ){
      while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) ){
        yield return null;
      }
      NetworkRequestCordeSetChange res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestCordeSetChange;
      Debug.Log("CordeChange Result:"+res.response.result_code);
    }
    yield return null;
  }

  /// <summary>
  /// Sends the wear-change request; the result code is only logged.
  /// </summary>
  private IEnumerator RequesCordeChangeAPI(){
    //通信
    int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeChange());
    if( handle != 0 ){
      while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) ){
        yield return null;
      }
      NetworkRequestCordeChange res = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestCordeChange;
      Debug.Log("CordeChange Result:"+res.response.result_code);
    }
    yield return null;
  }

  /*****************************************event***************************************/
  public void OnCloseButton(){
    if( m_IsSavingCorde ) return;//保存中だったら処理しない

    // Closing does nothing until the open setup in OnOpenAnimEnd has finished.
    if( !m_IsOpen ) return;
    StartCoroutine( CloseFlow() );
  }

  public void OnSaveButton(){
    if( m_IsSavingCorde ) return;

    MenuDialogTwoButtons.OpenParameter yesNoParam = new MenuDialogTwoButtons.OpenParameter();
    yesNoParam.Parent = this.gameObject;
    yesNoParam.YesButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101, true);
    yesNoParam.NoButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102, true);

    string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.Home,804001,true );

    DialogParameter.OpenParameter dialogParam = new DialogParameter.OpenParameter(string.Empty, text, null, yesNoParam, TextAnchor.UpperCenter);
    MenuDialogManager.OnDialogClose onClose = (object arg) =>
    {
      var param = arg as MenuDialogTwoButtons.CloseParameter;
      if( param != null && param.Result == DialogParameter.ResultType.Yes ){
        // Set before the request starts so the other buttons are blocked while it runs. The Save
        // button is refreshed straight away, before the request returns.
        m_IsSavingCorde = true;
        //コーデ保存通信
        StartCoroutine( RequestCordeSetChangeAPI() );
        if( m_SaveButton != null ){
          m_SaveButton.enabled = m_AvatarPreview.IsDifferentAnyAvatarData();
        }
      }
    };
    App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.YesNo, onClose, dialogParam,false);
  }

  public void OnCordeBonusDetailButton(){
    if( m_IsSavingCorde ) return;

    OpenCordeBonusDetailWindow();
  }

  public void OnMoveToShop(){
    if( m_IsSavingCorde ) return;
    // Close reads this flag to open the shop once the dialog has closed.
    m_OpenShop = true;
    StartCoroutine( CloseFlow() );
  }

  /////////////////////////////////////////////////////////////////////////////////////////////
  /////////////////////////////////////////////////////////////////////////////////////////////
  public class OpenParameter : DialogParameter.OpenParameter {
    /// <summary>
    /// Carries the banner list into SetCustomParam; the base parameters get an empty title and
    /// message.
    /// </summary>
    public NWBannerGet.BannerInfo[] Banners = null;
    public OpenParameter():base(string.Empty,string.Empty,null,null,TextAnchor.UpperCenter){}
  }
}
