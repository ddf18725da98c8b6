/*
 * Downloads a file at a URL into memory as a byte array. Connect sets a timeout of 900, registers
 * the callbacks and starts a coroutine that sends a UnityWebRequest GET and polls it once per
 * frame. The coroutine sets the network state to CONNECT and tracks progress. It ends in one of
 * three ways: a timeout, a request error, or a finished body, which is copied into
 * m_ResponsData.data and reported as success only when it is non-empty. A second overload runs the
 * same steps over a WWW object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NWFileDownload : NetWorkBase {
	[Serializable]
	public class ResponsData
	{
		// 取得データ
		public byte[] data;
	}

	[SerializeField]
	public ResponsData m_ResponsData = new ResponsData();

	public NWFileDownload Connect(string fileUrl, Action<NetWorkError.ErrorStatus, NetWorkBase> onSuccess = null, Action<NetWorkError.ErrorStatus, string, NetWorkBase> onFailure = null)
	{
		SetTimeOut (900f);
		SetAction(onSuccess, onFailure);

		StartCoroutine(IRequestSyncDownload(UnityWebRequest.Get(fileUrl)));
		
		return this;
	}

	protected IEnumerator IRequestSyncDownload( WWW www){

		float timeOutTime = Time.time + m_TimeOut ;
		m_NetWorkState = NETWORK_STATE.CONNECT ;
		m_Progress = 0f;

		do {
			if( timeOutTime < Time.time ){
				DebugCommon.Log( "TimeOut" );
				www.Dispose();
				m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
				m_NetWorkState = NETWORK_STATE.DONE ;

				m_ResponseCode = (int)m_ResponseCodeTimeOut;
				OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);
				 
				yield break;
			}
			yield return null;
			m_Progress = www.progress;
		} while (!www.isDone && string.IsNullOrEmpty(www.error) );
		// 通信成功
		m_ResponseCode = GetResponseCode(www);
		DebugCommon.Log( "WWW ResponsCode:" + m_ResponseCode );

		//通信中のエラー報告
		if( !string.IsNullOrEmpty(www.error) ){
            DebugCommon.LogError(string.Format("WWWError : \n{0}", www.error ) );
			www.Dispose();
			m_ErrorStatus = NetWorkError.ErrorStatus.UNITY_ERROR;
			m_NetWorkState = NETWORK_STATE.DONE ;
			OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);
			yield break;
		}

		DebugCommon.Log("============= WWW =============");

		// 取得データ
		m_ResponsData.data = www.bytes;

		if( m_ResponsData.data.Length > 0 ){
			m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
			OnSuccess( m_ErrorStatus, this);
		}else{
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN_ERROR;
			NetWorkError.DispErrorLog(m_ErrorStatus);
			OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);
		}

		// 処理終了
		m_NetWorkState = NETWORK_STATE.DONE ;
		www.Dispose();
	}

	protected IEnumerator IRequestSyncDownload( UnityWebRequest www){
		
		// The deadline is m_TimeOut seconds after the start, since Time.time counts seconds. For
		// example, with m_TimeOut at 900 and a start at Time.time 10, the request times out once
		// Time.time goes past 910.
		float timeOutTime = Time.time + m_TimeOut ;
		m_NetWorkState = NETWORK_STATE.CONNECT ;
		m_Progress = 0f;
		www.Send();
		do {
			// The deadline is checked before each yield. On a timeout the request is disposed, the
			// timeout response code is recorded and OnFailure is called, and no data is read.
			if( timeOutTime < Time.time ){
				DebugCommon.Log( "TimeOut" );
				www.Dispose();
				m_ErrorStatus = NetWorkError.ErrorStatus.TIMEOUT;
				m_NetWorkState = NETWORK_STATE.DONE ;

				m_ResponseCode = (int)m_ResponseCodeTimeOut;
				OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);

				yield break;
			}
			yield return null;
			m_Progress = www.downloadProgress;
		} while (!www.isDone && string.IsNullOrEmpty(www.error) );
		// 通信成功
		m_ResponseCode = (int)www.responseCode;
		DebugCommon.Log( "UnityWebRequest ResponsCode:" + m_ResponseCode );

		//通信中のエラー報告
		if( !string.IsNullOrEmpty(www.error) ){
			DebugCommon.LogError( string.Format("WWWError : \n{0}", www.error ) );
			www.Dispose();
			m_ErrorStatus = NetWorkError.ErrorStatus.UNITY_ERROR;
			m_NetWorkState = NETWORK_STATE.DONE ;
			OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);
			yield break;
		}

		DebugCommon.Log("============= WWW =============");

		// 取得データ
		m_ResponsData.data = www.downloadHandler.data;

		// A finished request with an empty body is not a success: it is reported through OnFailure
		// with UNKNOWN_ERROR.
		if( m_ResponsData.data.Length > 0 ){
			m_ErrorStatus = NetWorkError.ErrorStatus.SUCCESS;
			OnSuccess( m_ErrorStatus, this);
		}else{
			m_ErrorStatus = NetWorkError.ErrorStatus.UNKNOWN_ERROR;
			NetWorkError.DispErrorLog(m_ErrorStatus);
			OnFailure( m_ErrorStatus, NetWorkError.GetErrorMessage(m_ErrorStatus, string.Empty), this);
		}

		// 処理終了
		m_NetWorkState = NETWORK_STATE.DONE ;
		www.Dispose();
	}
}
