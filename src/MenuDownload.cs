/*
 * A screen that waits a fixed number of frames and then moves to the Title menu. Open fills the
 * title text from master text data. Begin resets the frame counter and the close flag, and
 * OnUpdate counts frames until it requests the Title menu exactly once.
 */
using UnityEngine;
using UnityEngine.UI;
using App;

public class MenuDownload : MenuBehaviour
{
    private float m_ElapsedTime;
    private bool m_IsClose;

    [SerializeField]
    private Text m_TextTitle;

    //====================================================================================================
    // 基本メソッド
    //====================================================================================================
    public override void Open()
    {
        base.Open();

        DebugCommon.Log("MenuDownload Open!!");

        // UI部品生成
        this.m_TextTitle = MenuUtility.Find<Text>(this.gameObject, "TextTitle");
        this.m_TextTitle.text = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10002).Text;
    }

    public override void Begin()
    {
        base.Begin();

        this.m_ElapsedTime = 0;
        this.m_IsClose = false;
    }

    public override void Close()
    {
        base.Close();
    }

    public override void End()
    {
        base.End();


    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (!m_IsClose)
        {
            // This counts update calls, not seconds. The counter reaches 61 on the 61st OnUpdate
            // after Begin, which is the first value that passes the check below.
            this.m_ElapsedTime += 1;

            if (this.m_ElapsedTime > 60)
            {
                SingletonMonoBehaviour<MenuManager>.Instance.NextMenu(MenuId.Title);
                // Set after the request so that later frames do not call NextMenu again.
                m_IsClose = true;
            }
        }
    }

    public void OnPushGameStart()
    {
        DebugCommon.Log("OnPushGameStart");
    }
}
