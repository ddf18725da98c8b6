/*
 * Batches decoration harvests into server requests. AddQueue validates a decoration from the own
 * map or from the loaded other user's data, adds its NowResource to a per-item pending total, and
 * enqueues it. Update hands the whole queue to one Sender coroutine in three cases: after 0.5
 * seconds without a new add, at 30 entries, or on a flush, and never while a send is running.
 * Sender applies items and mission counts on success, restores earlier harvest times on failure,
 * and reduces the pending totals either way. AddQueuesAutoHarvest sends its own batch, and Update
 * pauses while that runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 回収キャスト管理
/// </summary>
public class DecoHarvestCastManager : App.SingletonMonoBehaviour<DecoHarvestCastManager>
{
	/// <summary>
	/// Seconds a non-empty queue must go without a new AddQueue before it is sent.
	/// </summary>
	private const float CastInterval = 0.5f;
	/// <summary>
	/// At this queue length the batch is sent on the next Update, however recent the last add was.
	/// </summary>
	private const int MaxQueueingSize = 30;

	private float m_IdleTimer = 0f;
	private Queue<SendingInfo> m_StockQueue = new Queue<SendingInfo>();

	/// <summary>
	/// Set by AddQueue and cleared by every Update, so any add restarts the idle timer.
	/// </summary>
	private bool m_Busy = false;
	/// <summary>
	/// Set by FlushQueue only when the queue has entries, and cleared by Update even when a send
	/// was already running. AutoHarvestSender waits for it to clear.
	/// </summary>
	private bool m_Flush = false;
	/// <summary>
	/// True from the moment Update starts Sender until Sender finishes, which blocks a second batch
	/// from starting.
	/// </summary>
	private bool m_IsSending;
	private int m_SendingCount;

	/// <summary>
	/// Harvest item id mapped to the amount queued or in flight. AddQueue adds to it, Sender
	/// subtracts with a floor of zero, and Initialize clears it.
	/// </summary>
	private Dictionary<int, int> m_CountDict = new Dictionary<int, int>();

	/// <summary>
	/// True while the AutoHarvestSender request is in progress; Update returns early during that
	/// time.
	/// </summary>
	private bool m_IsKaritoriSending = false;
	/// <summary>
	/// Reset when AddQueuesAutoHarvest is called, and set only after a successful auto batch.
	/// </summary>
	private bool m_IsKaritoriSuccess = false;

	public bool IsKaritoriSuccess
	{
		get
		{
			return m_IsKaritoriSuccess;
		}
	}

	/// <summary>
	/// フラッシュ中か
	/// </summary>
	public bool IsFlushing
	{
		get
		{
			// Does not cover an ordinary Sender batch that is already in progress.
			if (m_IsKaritoriSending || m_Flush)
			{
				return true;
			}
			return false;
		}
	}

	private void Start()
	{
		Initialize();
	}

	private void Update()
	{
		if (m_IsKaritoriSending)
		{
			return;
		}
		if (m_Busy || m_StockQueue.Count == 0 )
		{
			// Frames with a new add, or with nothing queued, restart the count.
			m_IdleTimer = 0f;
		}
		else
		{
			m_IdleTimer += Time.deltaTime;
		}

		m_Busy = false;

		// Example: a single add followed by no more adds sends once about 0.5 seconds of frames
		// have passed. Thirty adds within one frame send on the next Update.
		if (m_Flush || m_IdleTimer >= CastInterval || m_StockQueue.Count >= MaxQueueingSize)
		{
			if (!m_IsSending)
			{
				SendingInfo[] sendingInfo = new SendingInfo[] { };
				
				// 送信開始してから発生したキューイングは次の送信に回す
				lock (m_StockQueue)
				{
					sendingInfo = m_StockQueue.ToArray();
					m_SendingCount = sendingInfo.Length;
					m_StockQueue.Clear();
				}

				m_IsSending = true;
				StartCoroutine(Sender(sendingInfo));
				m_IdleTimer = 0f;
			}
			// Clearing the flag while a send runs leaves the remaining entries waiting for the
			// timer or the size limit.
			m_Flush = false;
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Initialize()
	{
		// The sending and auto-harvest flags are not reset. A Sender already running still
		// finishes, and its subtractions skip item ids that are no longer present.
		m_IdleTimer = 0f;
		m_Busy = false;
		m_Flush = false;
		m_StockQueue.Clear();
		m_CountDict.Clear();
	}

	/// <summary>
	/// フラッシュ！
	/// </summary>
	public void FlushQueue()
	{
		// An empty queue sets no flag, so AutoHarvestSender does not wait on a flush that would
		// send nothing.
		if( m_StockQueue.Count > 0 )
		{
			m_Flush = true;
		}
	}

	/// <summary>
	/// キャストを追加する
	/// </summary>
	public bool AddQueue( int uniqueId )
	{
		UserDecopartsData decoData = null;
		// Missing data or zero resource returns false with nothing queued. On another user's map,
		// the id is added to HarvestedDecoID before queuing, and Sender may remove it again on
		// failure.
		if( GameSceneController.Instance.IsNowMyMap )
		{
			decoData = UserDataManager.Instance.Items.GetDecopartsData( uniqueId );
			if( decoData == null ) return false;
			if( decoData.NowResource == 0 ) return false;
		}
		else
		{
			OtherUserData friendData = GameSceneController.Instance.GetNowUserData();
			if( friendData != null )
			{
				decoData = friendData.GetDecopartsData( uniqueId );
				if( decoData == null ) return false;
				if( decoData.NowResource == 0 ) return false;
				friendData.HarvestedDecoID.Add( uniqueId );
			}
		}

		// When no friend data is loaded, decoData stays null and nothing is queued.
		if( decoData == null ) return false;
		if( !m_CountDict.ContainsKey( decoData.MasterData.HarvestItemId ) )
		{
			m_CountDict.Add( decoData.MasterData.HarvestItemId, 0 );
		}
		// Example: two decorations for the same item holding 3 and 5 give a total of 8 until their
		// batch completes.
		m_CountDict[decoData.MasterData.HarvestItemId] += decoData.NowResource;

		// 任意アイテム数を加算して送信を遅らせる
		m_StockQueue.Enqueue( new SendingInfo( uniqueId , decoData.MasterData.HarvestItemId , decoData.NowResource , decoData.BeforeHarvest ) );
		// Continuous adds keep resetting the timer, so the batch then goes out only when it
		// reaches 30 entries or on a flush.
		m_Busy = true;
		return true;
	}

	/// <summary>
	/// キューイングされているアイテム個数を得る
	/// </summary>
	/// <param name="itemId">Item I.
	/// </param>
	/// <returns>The queueing item count.</returns>
	public int GetQueueingItemCount( int itemId )
	{
		// Item ids that are not pending return 0.
		int ret = 0;
		if( m_CountDict.ContainsKey( itemId ) )
		{
			ret = m_CountDict[ itemId ];
		}
		return ret;
	}

	/// <summary>
	/// 送信
	/// </summary>
	private IEnumerator Sender( SendingInfo[] sendList )
	{
		bool isSuccess = false;
		bool isFatal = false;

		// Only the unique ids go to the server; the other snapshot fields are kept for the result
		// handling below.
		int[] sendIdList = new int[sendList.Length];
		// 送信パラメータ作成
		for( int i=0; i<sendList.Length; i++ )
		{
			sendIdList[i] = sendList[i].UniqueID;
		}

		// 送信
		if( GameSceneController.Instance.IsNowMyMap )
		{
			int handle = NetworkManager.Instance.Request( new NetworkRequestDecoHarvest( sendIdList , false ) );
			// A handle of 0 leaves isSuccess and isFatal false, so the failure branch rolls the
			// batch back.
			if ( handle != 0 )
			{
				while ( !NetworkManager.Instance.RequestIsDone( handle ) )
				{
					yield return null;
				}

				NetworkRequestDecoHarvest res = NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestDecoHarvest;
				if( res.response.result_code == NetWorkError.ErrorStatus.Success )
				{
					isSuccess = true;
				}
				else if( (int)res.response.result_code >= 10000 || res.response.result_code == NetWorkError.ErrorStatus.Invalid_Unique_Id )
				{
					// 致命的なエラー
					//	タイトルに戻すので値は保証しない、処理続行が致命的であってはならない
					isFatal = true;
				}
			}
		}
		else
		{
			string userId = GameSceneController.Instance.NowLoadedUserId;
			// An empty user id skips the request, so the batch is rolled back as a failure.
			if( userId != string.Empty )
			{
				int handle = NetworkManager.Instance.Request( new NetworkRequestFriendDecoHarvest( userId , sendIdList) );
				
				if ( handle != 0 )
				{
					while ( !NetworkManager.Instance.RequestIsDone( handle ) )
					{
						yield return null;
					}
					
					NetworkRequestFriendDecoHarvest res = 
						NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestFriendDecoHarvest;
					
					if( res.response.result_code == NetWorkError.ErrorStatus.Success )
					{
						isSuccess = true;
						
						// 収穫時間更新
						OtherUserData friendData = GameSceneController.Instance.GetNowUserData();
						if( friendData != null )
						{
							GameMenuController game = App.SingletonMonoBehaviour<GameMenuController>.Instance;
							game.UpdateDataDisplay();
							
							if( App.SingletonMonoBehaviour<MissionManager>.Instance != null )
							{
								App.SingletonMonoBehaviour<MissionManager>.Instance.SetCount_Custom( 7000508 , 1 );
							}
						}
					}
					else if( (int)res.response.result_code >= 10000 )
					{
						// 致命的なエラー
						//	タイトルに戻すので値は保証しない、処理続行が致命的であってはならない
						isFatal = true;
					}
				}
			}
		}
		
		// Pending totals are reduced per entry while countDict collects per-item sums for the
		// mission call. Crystal and event point amounts are added to the inventory here, while
		// coin and apple amounts only update mission counts.
		if( isSuccess )
		{
			// ミッション進行
			MissionManager.Instance.AddCount_HarvestFromDeco( sendIdList );
			
			Dictionary<int,int> countDict = new Dictionary<int, int>();
			
			for( int i=0; i<sendList.Length; i++ )
			{
				int itemID		= sendList[i].HarvestItemID;
				int resource	= sendList[i].NowResource;
				
				// 送信済みデータは削除する
				if( !countDict.ContainsKey( itemID ) )
				{
					countDict.Add( itemID , 0 );
				}
				countDict[itemID] += resource;

				if( m_CountDict.ContainsKey( itemID ) )
				{
					m_CountDict[itemID] -= resource;
					if( m_CountDict[itemID] < 0 )
					{
						m_CountDict[itemID] = 0;
					}
				}

				// 収穫アイテムの反映処理（ミッション追加）
				MenuDefs.ItemType itemType = MenuUtility.GetItemType( itemID );
				switch( itemType )
				{
				case MenuDefs.ItemType.Coin:
					MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Coin , 0 , resource );
					break;
				case MenuDefs.ItemType.Apple:
					MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Apple , 0 , resource );
					break;
				case MenuDefs.ItemType.Crystal:
					UserDataManager.Instance.Items.AddCrystalData( itemID , resource );
					MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Crystal , itemID , resource );
					break;
				case MenuDefs.ItemType.EventPoint:
					UserDataManager.Instance.Items.AddEventPointData( itemID , resource );
					MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.EventPoint , itemID , resource );
					break;
				}
			}
			
			// 集計済みアイテムでミッション進行
			MissionManager.Instance.AddCount_HarvestResource( countDict );
		}
		else
		{
			// Failure reduces the pending totals the same way. It restores BeforeHarvest only when
			// the stored value is later than the value captured at queue time.
			for( int i=0; i<sendList.Length; i++ )
			{
				int itemId		= sendList[i].HarvestItemID;
				int resource	= sendList[i].NowResource;

				if( m_CountDict.ContainsKey( itemId ) )
				{
					m_CountDict[itemId] -= resource;
					if( m_CountDict[itemId] < 0 )
					{
						m_CountDict[itemId] = 0;
					}
				}
				
				// 失敗時は前の時間で上書き
				UserDecopartsData decoData = null;
				if( GameSceneController.Instance.IsNowMyMap )
				{
					decoData = UserDataManager.Instance.Items.GetDecopartsData( sendList[i].UniqueID );
					if( decoData != null && decoData.BeforeHarvest > sendList[i].BeforeHarvest )
					{
						decoData.BeforeHarvest = sendList[i].BeforeHarvest;
					}
				}
				else
				{
					OtherUserData friendData = GameSceneController.Instance.GetNowUserData();
					if( friendData != null )
					{
						decoData = friendData.GetDecopartsData( sendList[i].UniqueID );
						if( decoData != null && decoData.BeforeHarvest > sendList[i].BeforeHarvest )
						{
							decoData.BeforeHarvest = sendList[i].BeforeHarvest;

							// The id is removed from HarvestedDecoID only when the time was rolled
							// back.
							friendData.HarvestedDecoID.Remove( sendList[i].UniqueID );
						}
					}
				}
			}
		}

		// Cleared before the fatal branch, so Update may start another batch.
		m_IsSending = false;

		// ヘッダのディスプレイ更新
		HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
		if(header != null)
		{
			header.UpdateUserDataDisplay( AreaDefs.Region.Non );
		}

		if( isFatal )
		{
			// タイトルに戻るので人がいる表示ににする
			MenuSysManager.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
			GameSceneController.Instance.GotoTitle();
			// The coroutine waits here and never finishes after GotoTitle is called.
			while( true )
			{
				yield return null;
			}
		}

		yield return null;
	}

	/// <summary>
	/// オートハーベストアイテムをキュー送信列へ登録する
	/// </summary>
	/// <param name="uniqueIds"></param>
	public void AddQueuesAutoHarvest( int[] uniqueIds )
	{
		// Anything already queued is flushed first, so it goes out in the ordinary batch.
		m_IsKaritoriSuccess = false;
		FlushQueue();
		StartCoroutine( AutoHarvestSender( uniqueIds ) );
	}

	private IEnumerator AutoHarvestSender( int[] sendList )
	{
		// Waits until Update has consumed the flush. This does not wait for a Sender batch that is
		// already in progress.
		while( m_Flush )
		{
			yield return null;
		}

		m_IsKaritoriSending = true;

		// Sends the same request type as Sender for the own map, with true as the second argument,
		// whichever map is loaded.
		int handle = NetworkManager.Instance.Request( new NetworkRequestDecoHarvest( sendList , true ) );
		if ( handle != 0 )
		{
			while ( !NetworkManager.Instance.RequestIsDone( handle ) )
			{
				yield return null;
			}

			NetworkRequestDecoHarvest res = NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestDecoHarvest;
			if( res.response.result_code == NetWorkError.ErrorStatus.Success )
			{
				// ミッション進行
				MissionManager.Instance.AddCount_HarvestFromDeco( sendList );

				Dictionary<int,int> countDict = new Dictionary<int, int>();

				for( int i=0; i<sendList.Length; i++ )
				{
					UserDecopartsData decoData = null;
					// Amounts come from the decoration data as it stands after the response;
					// entries that are missing or hold zero resource are skipped.
					if( GameSceneController.Instance.IsNowMyMap )
					{
						decoData = UserDataManager.Instance.Items.GetDecopartsData( sendList[i] );
					}
					else
					{
						OtherUserData friendData = GameSceneController.Instance.GetNowUserData();
						if( friendData != null )
						{
							decoData = friendData.GetDecopartsData( sendList[i] );
						}
					}
					if( decoData == null ) continue;
					if( decoData.NowResource == 0 ) continue;
					
					if( !countDict.ContainsKey( decoData.MasterData.HarvestItemId ) )
					{
						countDict.Add( decoData.MasterData.HarvestItemId , 0 );
					}
					countDict[decoData.MasterData.HarvestItemId] += decoData.NowResource;
				}
				
				// 集計済みアイテムでミッション進行
				lock( countDict )
				{
					MissionManager.Instance.AddCount_HarvestResource( countDict );

					foreach( System.Collections.Generic.KeyValuePair<int,int> pair in countDict )
					{
						// 収穫アイテムの反映処理
						MenuDefs.ItemType itemType = MenuUtility.GetItemType( pair.Key );
						switch( itemType )
						{
						case MenuDefs.ItemType.Coin:
							MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Coin , 0 , pair.Value );
							break;
						case MenuDefs.ItemType.Apple:
							MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Apple , 0 , pair.Value );
							break;
						case MenuDefs.ItemType.Crystal:
							UserDataManager.Instance.Items.AddCrystalData( pair.Key , pair.Value );
							MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.Crystal , pair.Key , pair.Value );
							break;
						case MenuDefs.ItemType.EventPoint:
							UserDataManager.Instance.Items.AddEventPointData( pair.Key , pair.Value );
							MissionManager.Instance.AddCount_Get_Delay( MissionDefs.ItemType.EventPoint , pair.Key , pair.Value );
							break;
						}
					}
				}
				HeaderController header = MenuManager.Instance.GetHeader<HeaderController>();
				if(header != null)
				{
					header.UpdateUserDataDisplay( AreaDefs.Region.Non );
				}

				// A failed response or a zero handle leaves the flag false and does no rollback or
				// fatal handling.
				m_IsKaritoriSuccess = true;
			}
		}

		m_IsKaritoriSending = false;
		
		yield return null;
	}

	/// <summary>
	/// キュー送信情報
	/// </summary>
	private class SendingInfo
	{
		/// <summary>
		/// Snapshot taken at queue time. NowResource feeds the pending totals and rewards, and
		/// BeforeHarvest is what a failed send restores.
		/// </summary>
		public int UniqueID;
		public int HarvestItemID;
		public int NowResource;
		public long BeforeHarvest;

		public SendingInfo( int uniqueId , int itemId , int resource , long beforeTime )
		{
			UniqueID = uniqueId;
			HarvestItemID = itemId;
			NowResource = resource;
			BeforeHarvest = beforeTime;
		}
	}
}
