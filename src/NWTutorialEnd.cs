/*
 * Tells the server the tutorial has ended, sending only the common fields that SendDataCommon
 * fills, and keeps the reply's Status for response_code. Connect stores the empty SendData and the
 * callbacks. The base Post then sets the path, serializes the body in SetPost and starts the
 * request, and GetReturnData parses the reply only on the success path.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.Networking;

public class NWTutorialEnd : NetWorkBase
{
    #region 定数
    #endregion 定数

	#region 変数

    // 送信データ
    private SendData m_SendData;
    // 取得情報
    [SerializeField] private Response m_Response;

    #endregion 変数

	#region プロパティ
    public int response_code
    {
        get { return m_Response.Status ; }
    }
    #endregion プロパティ

	#region メソッド
    protected override void SetRequestAPI()
    {
        m_RequestAPI = "tutorial/end";
    }

    protected override void SetPost()
    {
        m_SendData.password = UserDataManager.Instance.AccessPassword;

        // JSON化
        m_PostData = JsonUtility.ToJson(m_SendData);
    }

    // Response情報のDeseriarize
    protected override void GetReturnData()
    {
        base.GetReturnData();
        m_Response = JsonUtility.FromJson<Response>(m_JsonText);
    }

    // ネットワーク接続
    public NWTutorialEnd Connect(
        SendData 	                sendData,
        System.Action<NetWorkError.ErrorStatus,NetWorkBase > 	onSuccess = null,
		System.Action<NetWorkError.ErrorStatus,string ,NetWorkBase >	    	onFailure = null
    )
    {
        // パラメータ保存
        m_SendData = sendData;

        // コールバック設定
        SetAction( onSuccess , onFailure );

		// 送信
		Post();

        return this;
    }
    #endregion メソッド

    #region サブクラス

    [System.Serializable]
    public class SendData : NetWorkBase.SendDataCommon
    {
        /// <summary>
        /// Has no fields of its own, but the base constructor still runs and fills the identifiers,
        /// version and device details.
        /// </summary>
        public 	SendData( )
        {
        }
    }

    [System.Serializable]
	public class Response
	{
		public int		Status;
	}
    #endregion サブクラス
}
