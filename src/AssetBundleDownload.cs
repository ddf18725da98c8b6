/*
 * Copies asset bundles from StreamingAssets into the install directory as a coroutine, driven by a
 * JSON list of bundles. DownLoadStart reads the new list and compares it with the copy saved at
 * the last run. It queues every bundle whose file is missing, fails its SHA1 check or changed
 * version, then writes each one and deletes files that only the old list named. Finally it saves a
 * list file and the usable version. Callers poll IsDone, Error, DownloadNum and DownloadMax while
 * it runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// AssetBundleをダウンロードするクラス
/// DLが必要なAssetBundleをリスト化したJsonのパラメータを見て不足分をDLして書き込む
/// その際、リストにあり、保存先に残っているAssetBundleで不要なものは削除する
/// </summary>
public class AssetBundleDownload
{
	/// <summary>
	/// ダウンロード対象ファイルがすべてダウンロードされたかどうか（ここが破綻していると正常に動かないのでデバッグ必須）
	/// </summary>
	public bool IsDone { get; private set; }

	/// <summary>
	/// ダウンロードの過程でエラーが発生したかどうか
	/// </summary>
	public bool Error { get; private set; }
	
	/// <summary>
	/// ダウンロード完了したファイルの数
	/// </summary>
	public int DownloadNum { get; private set; }
	
	/// <summary>
	/// ダウンロード対象ファイルの数 = ダウンロードファイル格納リストのサイズ
	/// </summary>
	public int DownloadMax { get; private set; }

	/// <summary>
	/// 使用可能になったアセットバンドルの更新バージョン
	/// </summary>
	public int LoadedVersion { get; private set; }
	
	// ファイル書き込み完了成功フラグ
	private bool m_WriteResult;

	// ファイル書き込み処理コルーチン
	private IEnumerator m_Updater;

	/// <summary>
	/// Shape of the list file read and written with JsonUtility, so field names must match the JSON
	/// keys exactly.
	/// </summary>
	[System.Serializable]
	public class AbList
	{
		// アセットバンドルバージョン.
		public int assetVersion;
		// アセットバンドルリスト.
		public List<AssetInfo> assetInfos = new List<AssetInfo>();

		[System.Serializable]
		public class AssetInfo
		{
			// アセットバンドル名.
			public string assetname;
			/// <summary>
			/// assetPath is where the bundle is read from under StreamingAssets, while assetname is
			/// the file name it is saved under, so the two can differ.
			/// </summary>
			public string assetPath;
			public int version;
			/// <summary>
			/// hash is compared as a string with ResourceUtil.EncodingSHA1 of the saved file's
			/// bytes.
			/// </summary>
			public string hash = string.Empty;
		}
	}

	/// <summary>
	/// Bookkeeping for one entry of the previous list: its version, whether its file should be
	/// deleted at the end, and its index in prevAbListData.assetInfos so that entry can be patched
	/// after a successful write.
	/// </summary>
	public class PrevAbList
	{
		public int Version;
		public bool Delete;
		public int ArrayIndex;
	}

	public IEnumerator DownLoadStart()
	{
		// IsDone is cleared first so a poller sees false until one of the exit points sets it
		// true; Error is not cleared here.
		IsDone = false;

		StorageFileIO jsonFileIO = new StorageFileIO();
		string jsonFileName = "ablist.json";

		string jsonPath = "file://" + Application.streamingAssetsPath;
		Debug.Log("AccessPass:"+jsonPath);

		byte[] jsonRespons = new byte[1];

		//===============================================
		// DLするアセットバンドルが載ったJsonをダウンロードして解析する
		//===============================================
		MenuIndicator indicator = null;
		
		NWFileDownload nwFileDownload = NetWorkHelper.Instance.GetNWClass<NWFileDownload>();
		nwFileDownload.Connect (jsonPath + "/" + jsonFileName, null, null);
		while(!nwFileDownload.isDone()) {
			yield return null;
		}
		// If the list itself cannot be fetched, the coroutine ends with IsDone and Error set, and
		// nothing on disk or in LoadedVersion changes.
		if(nwFileDownload.isError()) {
			IsDone = true;
			Error = true;
			yield break;
		}
		Debug.Log("DownLoad!!");
		
		jsonRespons = nwFileDownload.m_ResponsData.data;
		
		AbList prevAbListData = null;
		jsonFileIO.SetPathDir(AssetBundleAddress.GetInstallTargetPath());
		// A missing saved list means a first install, which sends control to the full-download
		// branch below.
		if(jsonFileIO.IsExist(jsonFileName))
		{
			byte[] readData = jsonFileIO.Read(jsonFileName); //前のjsonを読み込む
			prevAbListData = JsonUtility.FromJson<AbList>(jsonFileIO.ConvertByteToString(readData));
		}
		
		AbList abListData = JsonUtility.FromJson<AbList>(Encoding.UTF8.GetString(jsonRespons));
		
		// 差分ファイルが無いので、必要なアセットバンドルのダウンロードはこれでおしまい
		if ( prevAbListData != null && prevAbListData.assetVersion == abListData.assetVersion )
		{
			// Equal assetVersion values end the run with no hash checks, no deletions and no
			// version save.
			IsDone = true;
			yield break;
		}
		
		Dictionary<string, PrevAbList> prevAbListDic = null;
		
		List<AbList.AssetInfo> downloadList = new List<AbList.AssetInfo>();
		
		List<AbList.AssetInfo> assetInfoList = new List<AbList.AssetInfo>();
		List<AbList.AssetInfo> prevAssetInfoList = new List<AbList.AssetInfo>();
		
		AbList.AssetInfo assetInfo = new AbList.AssetInfo();
		
		AbList.AssetInfo abInfo = new AbList.AssetInfo();
		
		PrevAbList prevAb = new PrevAbList();
		PrevAbList prevData = new PrevAbList();
		
		int i = 0;
		
		indicator = null;
		// The indicator covers only list building, where every HashCheck reads a whole file; it is
		// hidden at 246, before the downloads start.
		if ( MenuSysManager.Instance != null ){
			indicator = MenuSysManager.Instance.GetIndicator();
			if (indicator != null) {
				indicator.Show(MenuIndicator.Types.Processing);
			}
		}
		
		// 差分ファイルが無いので、一気にアセットバンドルをDLする
		if ( prevAbListData == null)
		{
			// With no previous list, each entry is queued unless a file of that name already
			// exists with a matching hash, so a half-finished first install resumes without
			// recopying good files.
			LoadedVersion = abListData.assetVersion;
			
			assetInfoList = abListData.assetInfos;
			
			for(i = 0; i < assetInfoList.Count; i++)
			{
				assetInfo = assetInfoList[i];
				abInfo = new AbList.AssetInfo();
				
				abInfo.assetname = assetInfo.assetname;
				abInfo.assetPath = assetInfo.assetPath;
				abInfo.version = assetInfo.version;
				abInfo.hash = assetInfo.hash;
				
				// すでにファイルがあって正常ならDLするリストからはずしていく
				if ( HashCheck(AssetBundleAddress.GetInstallTargetPath(),abInfo.assetname,abInfo.hash) == true ) continue;
				
				downloadList.Add(abInfo);
			}
			 
		}
		else	// 差分ファイルがあるので、それを見て必要な分だけDLする
		{
			// LoadedVersion starts at the old version and moves to the new one at 230 only if the
			// new list has entries.
			LoadedVersion = prevAbListData.assetVersion;
			
			// 今のも含む前のダウンロードファイルのリストを作る
			prevAbListDic = new Dictionary<string, PrevAbList>();
			prevAssetInfoList = prevAbListData.assetInfos;
			
			// Every old entry starts marked for deletion; the name is the key, so for a duplicate
			// name the last entry's index and version win.
			for(i = 0; i < prevAssetInfoList.Count; i++)
			{
				assetInfo = prevAssetInfoList[i];
				prevAb = new PrevAbList();
				prevAb.ArrayIndex = i;
				prevAb.Delete  = true;
				prevAb.Version = assetInfo.version;
				prevAbListDic[assetInfo.assetname] = prevAb;
			}
			
			// 今までのやり方ではそのリリースに合ったAbandleしか無いので、リストだけ上書きして減ったファイルの削除が出来ていなかった
			// 今のも含む前のリストを使って差分リストを作る
			
			// 新しく取得したダウンロードファイルのリスト
			assetInfoList = abListData.assetInfos;
			DebugCommon.Log(assetInfoList.Count);
			
			for(i = 0; i < assetInfoList.Count; i++)
			{
				assetInfo = assetInfoList[i];
				abInfo = new AbList.AssetInfo();
				
				abInfo.assetname = assetInfo.assetname;
				abInfo.assetPath = assetInfo.assetPath;
				abInfo.version = assetInfo.version;
				abInfo.hash = assetInfo.hash;
				
				bool addFlag = true;
				
				// ファイルが存在して、正常で、前と同じバージョンならDLリストに追加しない
				if ( HashCheck(AssetBundleAddress.GetInstallTargetPath(), abInfo.assetname,abInfo.hash) && prevAbListDic.ContainsKey(abInfo.assetname) &&  prevAbListDic[abInfo.assetname].Version == abInfo.version )
				{
					// An entry is skipped only if all three hold: the file's hash matches, the old
					// list has the name, and the versions are equal. Version 3 in both with a
					// matching hash is skipped; 3 against 4 is downloaded anyway.
					addFlag = false;
				}
				
				//前に使われていたアセットバンドルなので、消さないでおいて置く
				if ( prevAbListDic.ContainsKey(abInfo.assetname) )
				{
					// Any name that is still listed is kept on disk, whether or not it is
					// downloaded again.
					prevData = prevAbListDic[abInfo.assetname];
					prevData.Delete = false;
					prevAbListDic[abInfo.assetname] = prevData;
				}
				
				//DLリストに追加
				if ( addFlag )
				{
					downloadList.Add(abInfo);
				}
				
			}
			
			// 今回のリストにあるファイルが一つも無かった場合はAssetVersionを上書きしない
			if( assetInfoList.Count > 0 )
			{
				LoadedVersion = abListData.assetVersion;
			}
		}   // 差分ファイルがあるので、それを見て必要な分だけDLする
		
		StorageFileIO assetBundleFileIO = new StorageFileIO();

		assetBundleFileIO.SetPathDir(AssetBundleAddress.GetInstallTargetPath());

		DebugCommon.Log("SaveBundlePath:" + AssetBundleAddress.GetInstallTargetPath());
		
		string strMovieFileName = "openingmovie.mp4";
		
		String write_path =  AssetBundleAddress.GetInstallTargetPath()+ "/" + strMovieFileName;
		
		string strURL = NetWorkURL.GetURLBaseMovie() + "/" + strMovieFileName;
		
		if (indicator != null) {
			indicator.Hide(MenuIndicator.Types.Processing);
		}
		
		// DownloadNum is bumped on failed fetches as well, so it reaches DownloadMax when the loop
		// ends.
		DownloadMax = downloadList.Count;
		DownloadNum = 0;
		
		for(i = 0; i < downloadList.Count; i++)
		{
			string downloadPath = "file://" + Application.streamingAssetsPath + "/";
			DebugCommon.Log(downloadPath+downloadList[i].assetPath);
			
			NWFileDownload nwAssetBundle = NetWorkHelper.Instance.GetNWClass<NWFileDownload>();
			nwAssetBundle.Connect (downloadPath+downloadList[i].assetPath, null, null);
			
			while(!nwAssetBundle.isDone()) {
				
				yield return null;
			}
			// A failed fetch sets Error and moves on, so the remaining bundles are still tried.
			if(nwAssetBundle.isError()) {
				Error = true;
				DebugCommon.LogError("Response error");
				DownloadNum++;
				continue;
			}
			
			assetBundleFileIO.WriteAsync(downloadList[i].assetname,nwAssetBundle.m_ResponsData.data);
			// The write result is only read after IsWriteAsync clears.
			while(assetBundleFileIO.IsWriteAsync) {
				yield return null;
			}
			
			yield return null;
			
			DownloadNum++;
			
			// ファイルの書き込み成功失敗をチェック。エラーの場合は次のファイルへ進む
			if(assetBundleFileIO.IsWriteSuccess == false )
			{
				Error = true;
				Debug.LogError("Write error");
				continue;
			}
			
			// 差分ファイルがある場合は、アセットバンドル名と、ハッシュ値を最新の物に書き換える
			if ( prevAbListData != null )
			{
				//変更リストにあるので、書き換え
				if ( prevAbListDic.ContainsKey(downloadList[i].assetname) == true)
				{
					// Only successful writes are folded into the old list, so if an error occurs
					// the list saved at 341 names just the bundles actually on disk.
					prevData = prevAbListDic[downloadList[i].assetname];
					prevAbListData.assetInfos[prevData.ArrayIndex].assetname = downloadList[i].assetname;
					prevAbListData.assetInfos[prevData.ArrayIndex].assetPath = downloadList[i].assetPath;
					prevAbListData.assetInfos[prevData.ArrayIndex].version = downloadList[i].version;
					prevAbListData.assetInfos[prevData.ArrayIndex].hash = downloadList[i].hash;
				}
				else // 新しく追加ファイルが出来た場合は、新しいファイルを追加
				{
					assetInfo = new AbList.AssetInfo();
					assetInfo.assetname = downloadList[i].assetname;
					assetInfo.assetPath = downloadList[i].assetPath;
					assetInfo.version = downloadList[i].version;
					assetInfo.hash = downloadList[i].hash;
					prevAbListData.assetInfos.Add(assetInfo);
				}
			}
			yield return null;
		} // ダウンロード分のアセットバンドルのDL終了
		
		// .json内に含まれていないAssetBundleは削除
		if ( prevAbListDic != null )
		{
			// Deletion runs after the loop even when Error is set, and only for files that exist.
			foreach (var p in prevAbListDic)
			{
				if ( p.Value.Delete == true && assetBundleFileIO.IsExist(p.Key) == true )
				{
					assetBundleFileIO.Delete(p.Key);
					DebugCommon.Log("Delete File : " + p.Key);
				}
			}
		}
		
		if ( Error == false )
		{
			//アセットバンドルのダウンロードにエラーが無い場合のみjsonを書き込む
			jsonFileIO.WriteAsync(jsonFileName, jsonRespons);
			while(jsonFileIO.IsWriteAsync) {
				yield return null;
			}
		}
		else
		{
			// After an error on a first install no list is saved, so the next run repeats the full
			// path and its hash checks skip the files that made it.
			if ( prevAbListData != null )
			{
				//アセットバンドルのダウンロードにエラーがあった場合は新しいjsonで上書きせず、更新済みの前のリストを書き込む
				string json = JsonUtility.ToJson(prevAbListData);
				jsonFileIO.WriteAsync(jsonFileName, jsonFileIO.ConvertStringToByte(json));
				while(jsonFileIO.IsWriteAsync) {
					yield return null;
				}
			}
		}
		
		// Only a positive version is stored; for example a first install of a list with
		// assetVersion 5 stores 5.
		if (LoadedVersion > 0)
		{
			//使用可能になったバージョンをローカルに書き込んで保存する
			UserDataManager.Instance.SetLocalAssetBundleVersion( LoadedVersion);
		}
		
		IsDone = true;
	}
	
	// ファイルに書き込めたかどうか
	private void OnSuccess()
	{
		// 成功
		m_WriteResult = true;
	}
	
	// ファイルの書き込みに失敗した場合
	private void OnFailure()
	{
		UnityEngine.Debug.LogError("OnFailure");
		// 失敗
		m_WriteResult = false;
	}
	
	/// <summary>
	/// Reads the whole file synchronously and returns true only if it is non-empty and its SHA1
	/// string equals the listed hash exactly, including case.
	/// </summary>
	private bool HashCheck(string path,string filename,string hash)
	{
		
		bool result = false;
		
		StorageFileIO ioSystem = new StorageFileIO();
		ioSystem.SetPathDir(path);
		
		if ( ioSystem.IsExist( filename) != false )
		{
			byte [] data = ioSystem.Read( filename );
			
			if ( data.Length > 0 && hash == ResourceUtil.EncodingSHA1( data ) )
			{
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Results of HashCheckAsync, which sets them when it finishes; nothing resets them between
	/// runs.
	/// </summary>
	private bool m_IsHashOk = false;
	private bool m_IsHashCheckEnd = false;
	/// <summary>
	/// Same check as HashCheck but with ReadAsync polled each frame; a failed read counts as a
	/// mismatch.
	/// </summary>
	private IEnumerator HashCheckAsync(string path, string filename, string hash)
	{
		bool result = false;
		
		StorageFileIO fileIO = new StorageFileIO();
		
		fileIO.SetPathDir(path);
		
		if ( fileIO.IsExist( filename) != false )
		{
			fileIO.ReadAsync(filename);
			while(fileIO.IsReadAsync) {
				yield return null;
			}
			
			if ( fileIO.IsReadSuccess ) {
				
				byte [] data = fileIO.GetReadData();
				
				if ( data.Length > 0 && hash == ResourceUtil.EncodingSHA1( data ) )
				{
					result = true;
				}
			}
		}
		m_IsHashOk = result;
		m_IsHashCheckEnd = true;
		yield return null;
	}
}
