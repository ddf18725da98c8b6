/*
 * Drives the startup asset step as a state machine that a caller advances by calling Update once
 * per frame until it returns true. From INIT it creates a downloader and steps its enumerator one
 * MoveNext per Update. If the downloader yields no enumerator, it goes straight to loading the
 * asset bundle list. While downloading, it opens a progress dialog the first time the download
 * total is above zero and clears the Common and Game master data. A failed download shows a
 * confirm dialog, and closing that dialog restarts the download from scratch; success moves on to
 * pumping the resource manager's list loader until it ends, which sets DONE.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// 起動IN遷移をコントロールするコントローラー
/// </summary>
public class AssetLoadingController
{
    public enum LOADSTEP
    {
        INIT,
        DOWNLOAD,
        ASSETLISTLOAD,
        RETRY,
        DONE,
    }

    /// <summary>
    /// Starts at INIT, the enum's first member and so the field's default, which makes the first
    /// Update begin the download.
    /// </summary>
    LOADSTEP m_Step;

    AssetBundleDownload m_AssetBundleDownload;
    /// <summary>
    /// True once the progress dialog has been opened for the current download attempt. It is
    /// cleared on both success and failure, so a retried download opens the dialog again.
    /// </summary>
    bool m_ShowProgress;

    /// <summary>
    /// Stepped by hand in UpdateDownload rather than run as a coroutine. Yielded values are never
    /// read, so each MoveNext advances only this enumerator by one step.
    /// </summary>
    IEnumerator m_Enumerator;
    IEnumerator m_Enumerator2;

    /// <summary>
    /// Reported by IsNeedDownloadFinishAnimation; it reflects only the latest attempt, being true
    /// when that attempt opened the progress dialog.
    /// </summary>
    bool m_IsNeedDownloadFinishAnimation;

    /// <summary>
    /// リトライの確認の完了フラグ
    /// </summary>
    bool m_IsConfirmRetry;




    /// <summary>
    /// 更新.
    /// </summary>
    /// <returns>ロード完了したかどうか</returns>
    public bool Update()
    {
        // Each case does one step of work per call. DONE is the only state that returns true;
        // every other path falls through to false.
        switch (m_Step)
        {
            //------------------------------------------------------
            // ダウンロード開始
            //------------------------------------------------------
            case LOADSTEP.INIT:
                StartDownload();
                break;
            //------------------------------------------------------
            // ダウンロード更新
            //------------------------------------------------------
            case LOADSTEP.DOWNLOAD:
                UpdateDownload();
                break;
            //------------------------------------------------------
            // ロード待ち
            //------------------------------------------------------
            case LOADSTEP.ASSETLISTLOAD:
                WaitAssetListLoad();
                break;

            //------------------------------------------------------
            // リトライ
            //------------------------------------------------------
            case LOADSTEP.RETRY:     
                WaitForRetry();
                break;

            //------------------------------------------------------
            // アセットロード完了
            //------------------------------------------------------
            case LOADSTEP.DONE:
                return true;
        }

        return false;
    }




    /// <summary>
    /// ダウンロード開始.
    /// </summary>
    void StartDownload()
    {
        // A fresh downloader is made on every call, so a retry starts from new state rather than
        // from the failed attempt's.
        m_AssetBundleDownload = new AssetBundleDownload();
        if (m_AssetBundleDownload != null)
        {
            m_Enumerator = m_AssetBundleDownload.DownLoadStart();
            if (m_Enumerator != null)
            {
                m_Step = LOADSTEP.DOWNLOAD;
                return;
            }
        }

        //ダウンロードする必要がないのでアセットロードに移行.
        StartAssetListLoad();
    }




    /// <summary>
    /// ダウンロードの更新
    /// </summary>
    void UpdateDownload()
    {
        // Rechecked every frame until DownloadMax is positive, so a total that only appears after
        // a few MoveNext steps still opens the dialog.
        if (!m_ShowProgress)
        {
            if (m_AssetBundleDownload.DownloadMax > 0)
            {
                m_ShowProgress = true;

                var dialogParameter = new AbDownloadWindow.OpenParameter();
                // The dialog polls these lambdas, so it reads live counts from the current
                // downloader rather than a snapshot.
                dialogParameter.ABMaxAmountCallback = () =>
                    {
                        return m_AssetBundleDownload.DownloadMax;
                    };
                dialogParameter.ABCurrentAmountCallback = () =>
                    {
                        return m_AssetBundleDownload.DownloadNum;
                    };

                var baseParameter = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, dialogParameter, TextAnchor.UpperCenter);
                App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.AbDownload, null, baseParameter);

                m_IsNeedDownloadFinishAnimation = true;

                // マスターデータのリセット.
                if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
                {
                    // Runs once per attempt that opens the dialog, and in the same frame, before
                    // the enumerator is stepped again.
                    App.SingletonMonoBehaviour<MasterDataManager>.Instance.Reset(MasterDataManager.DataCategory.Common);
                    App.SingletonMonoBehaviour<MasterDataManager>.Instance.Reset(MasterDataManager.DataCategory.Game);
                }
            }
            else
            {
                m_IsNeedDownloadFinishAnimation = false;
            }
        }


        // A null or finished enumerator falls through to the IsDone check. Once exhausted,
        // MoveNext keeps returning false, so an attempt that ends without IsDone stays in DOWNLOAD
        // and rechecks IsDone each frame.
        if (m_Enumerator != null && m_Enumerator.MoveNext())
        {
            return;
        }

        bool isDone = m_AssetBundleDownload.IsDone;
        if (isDone)
        {
            if (m_AssetBundleDownload.Error)
            {
                m_ShowProgress = false;

                //リトライの確認の完了フラグを初期化しておく
                m_IsConfirmRetry = false;

                //確認のダイアログを出す
                OpenRetryDialog();
            }
            else
            {
                m_ShowProgress = false;
                StartAssetListLoad();
            }
        }
    }

    /// <summary>
    /// リトライ確認のダイアログを出す
    /// </summary>
    void OpenRetryDialog()
    {
        //動的に言語を取得する
        string headerText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Title, 10016);
        string bodyText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Title, 10017);

        var param = new MenuDialogDecide.OpenParameter();
        param.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

        var dpar = new DialogParameter.OpenParameter(headerText, bodyText, null, param, TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose retryCheck = (arg) =>
        {
            //OnDialogCloseではフラグを変えるだけ、「再ダウンロード」の処理は「Update()」にて行う
            m_IsConfirmRetry = true;
        };

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, retryCheck, dpar, true);

        // Switching to RETRY makes Update poll WaitForRetry each frame until the dialog's close
        // callback raises the flag.
        m_Step = LOADSTEP.RETRY;
    }

    /// <summary>
    /// リトライする
    /// </summary>
    void WaitForRetry()
    {
        if (m_IsConfirmRetry)
        {
            // StartDownload sets m_Step anew, to DOWNLOAD or to ASSETLISTLOAD when there is
            // nothing to fetch, so the flag is cleared only after the new attempt is set up.
            StartDownload();
            m_IsConfirmRetry = false;
        }
    }




    void StartAssetListLoad()
    {
        // Same pattern as the download: WaitAssetListLoad steps this loader once per Update.
        m_Enumerator2 = App.SingletonMonoBehaviour<ResourceManager>.Instance.LoadAssetBundleList();
        m_Step = LOADSTEP.ASSETLISTLOAD;
    }

    void WaitAssetListLoad()
    {
        // A null loader ends the step at once; otherwise DONE is set on the first frame that
        // MoveNext returns false.
        if (m_Enumerator2 != null && m_Enumerator2.MoveNext())
        {
            return;
        }

        m_Step = LOADSTEP.DONE;
    }


    /// <summary>
    /// ロード完了かどうか
    /// </summary>
    public bool IsLoadEnd()
    {
        // Gives the same answer as Update's return value without advancing any state.
        if (m_Step == LOADSTEP.DONE)
        {
            return true;
        }

        return false;
    }


    public bool IsNeedDownloadFinishAnimation()
    {
        if (m_IsNeedDownloadFinishAnimation)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
