/*
 * Keeps the player's mission list in step with play and with the server. OpenCheck walks each
 * category, hides expired time-limited entries, and fills free slots up to a cap taken from the
 * player's level row. It draws new missions from master rows whose level, time and unlock
 * conditions hold, registers each with the server, and reorders the list so high-importance
 * missions come first. Gameplay events enter through the AddCount_ methods, which raise
 * CurrentValue of matching uncleared missions via AddWorkValue and then call AchievementCheck to
 * clamp, clear and batch changed registered missions into one update request. RewardReceive claims
 * a cleared mission, raises the player's level as far as experience allows, reruns OpenCheck and
 * saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;

//
// ミッションマネージャークラス
//
public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
	// ミッション同期中フラグ
	bool m_HasUpdateHandle = false;
	// ミッション登録中フラグ
	bool m_HasRegistHandle = false;
	// ミッション登録完了コールバック
	public System.Action FinishMissionRegistCallback;
	
	// 登録済のキャラクターミッション要求
	bool[] m_RequestCommonCharacterMissionByCharacter = new bool[System.Enum.GetValues(typeof(MissionDefs.MissionCharacterID)).Length];
	
	// 登録済の期間限定共通ミッション要求
	bool m_RequestCommonLimitedMission = false;
    
	// ミッション登録通信中カウント
	private int m_MissionRegistingCount = 0;
    
	// ミッション同期通信中カウント
	private int m_MissionUpdatingCount = 0;
	
	//---------------------------------------------------------------
	// ミッション後処理待ちタイマー
	//---------------------------------------------------------------
	private float               m_MissionUpdateDelayTimer = 0;
	// 更新ディレイ中かの判定フラグ
	private bool                m_IsMissionUpdateDelay       = false;
	

    /// <summary>
    /// 初期化
    /// </summary>
	void Start () 
	{
	}
    
	// Update is called once per frame
	void Update () 
	{
		//ミッションチェック待ち
		if( m_IsMissionUpdateDelay )
		{
			// A delay armed by AddCount_Get_Delay is counted down by frame time; the check fires
			// on the first frame the timer is at or below zero. Example: 0.5 s at about 60 fps
			// takes roughly 30 frames.
			if (m_MissionUpdateDelayTimer > 0.0f)
			{
				m_MissionUpdateDelayTimer -= Time.deltaTime;
			}
			else
			{
				// The flag is cleared before the check. StartCoroutine runs
				// RequestMissionUpdateAPI up to its first yield, so when something is sent the
				// update counter is already raised and IsMissionUpdating reports no gap.
				m_IsMissionUpdateDelay = false;
				AchievementCheck();
			}
		}
	}
    

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Characters for saved common character missions are placed first, so OpenCheck and
		// MapCharacterController.Initialize see them when the list is rebuilt.
		ResumeCommonCharacterMission();
		
		// ミッションチェック
		OpenCheck();
	}
	
	//------------------------------------------------------------------------
	// 期間限定イベント
	// イベント中のイベントを呼び出したらイベントコミュニティ系ミッションを復活
	// そうでないならイベントコミュニティ系ミッションを削除
	//------------------------------------------------------------------------
	public IEnumerator LimitedEventStartup()
	{	
		// Without user data there is nothing to reconcile, and the coroutine ends at once.
		if (SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			yield break;
		}

		// 期間限定イベント中判定
		if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetIsNowLimitedEventOpen())
		{
			// 他のユーザーの期間限定コミュニティイベントミッションデータの削除
			yield return StartCoroutine( SingletonMonoBehaviour<UserDataManager>.Instance.Mission.DeleteOutOfDateEventMissionFlow(true) );
			
			//自分の期間限定コミュニティイベントミッション再生成判定
			SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RefleshSpanEventCommonMission();
		}
		else //期間限定イベント外
		{
			// 期間限定コミュニティイベントミッションがあるなら消す
			yield return StartCoroutine( SingletonMonoBehaviour<UserDataManager>.Instance.Mission.DeleteOutOfDateEventMissionFlow(false) );
			
			// Outside the event, the local span event common missions are dropped only after the
			// deletion flow coroutine has finished.
			SingletonMonoBehaviour<UserDataManager>.Instance.Mission.DeleteAllSpanEventCommonMission();
		}
		
		// Waits one more frame before the caller's yield resumes.
		yield return null;
	}

	/// <summary>
	/// ローカル登録済みのキャラクターミッションキャラクターを配置
	/// </summary>
	void ResumeCommonCharacterMission()
	{
		//すでにユーザーデータが取得されている場合
		if (SingletonMonoBehaviour<UserDataManager>.Instance != null)
		{
			// Each MissionCharacterID value is read back by position, and the saved mission id is
			// fetched for it. A character is placed only when an id was saved (greater than zero)
			// and no user mission with that id exists yet.
			System.Array characters = System.Enum.GetValues(typeof(MissionDefs.MissionCharacterID));
			int id = 0; 
			for (int charaId = 0, max = characters.Length; charaId < max; charaId++)
			{
				id = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetCommonCharacterMissionId((int)characters.GetValue(charaId));
				if (id > 0 && SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(id) == null)
				{
					SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(id);
				}
			}
		}
	}
    

    /// <summary>
    /// ミッションチェック
    /// </summary>
	public void OpenCheck()
	{
		// The outer loop casts each index from zero up to the count of Category names to Category.
		// It therefore reaches every category only when the enum's values run from zero with no
		// gaps.
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;
		
		for (int categoryID = 0; categoryID < System.Enum.GetNames(typeof(MissionDefs.Category)).Length; categoryID++)
		{
			// A category whose display list comes back null gets no refill, reorder or check pass.
			UserMissionData.UserMissionInfo[] displayList = data.GetCurrentDisplayList((MissionDefs.Category)categoryID);
			
			if (displayList == null)
			{
				continue;
			}
			
			// Event missions are refilled only while a limited event is open. Inside the event,
			// CheckEventCommonMissions runs before any slot is counted.
			if ((MissionDefs.Category)categoryID == MissionDefs.Category.Event)
			{
				//期間限定イベント中
				if (SingletonMonoBehaviour<UserDataManager>.Instance != null && !SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetIsNowLimitedEventOpen())
				{
					continue;
				}
				
				//イベントコミュニティスパンミッション判定
				SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckEventCommonMissions();
			}

			// レベル制限を超えているかどうかをチェック
			bool is_remake = false;
			// A visible time-limited mission whose end time has passed is hidden and given
			// ListIndex 0. The list is then fetched again so the free-slot count below is taken
			// from the refreshed list.
			for (int i=0; i<displayList.Length; i++)
			{
				if (displayList[i].MasterData.UnlockTimeUsed)
				{
					System.DateTime unlockEndTime = displayList[i].MasterData.UnlockEndTime;
					if (SingletonMonoBehaviour<InGameDateTime>.Instance.now > unlockEndTime)
					{
						// ミッションレベル制限
						displayList[i].IsVisible = false;
						displayList[i].ListIndex = 0;
						is_remake = true;
					}
				}
			}
			// The refreshed list is renumbered 0..n-1 in the order it is returned.
			if (is_remake)
			{
				// 並びなおす
				displayList = data.GetCurrentDisplayList((MissionDefs.Category)categoryID);
				for (int i=0; i<displayList.Length; i++)
				{
					displayList[i].ListIndex = i;
				}
			}
			// 現在の数を見て上限にいっていなかったらミッションを登録
			int missionMax = 4;
			// The cap defaults to 4 and is replaced by MissionMax from the row for the current
			// level when that row exists. Example: cap 5 with 3 shown leaves two slots to fill.
			int userLevel = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel;
			MasterData.MasterPlayerLevelData playerLevelData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userLevel);
			if (playerLevelData != null)
			{
				missionMax = playerLevelData.MissionMax;
			}
			// A full category is skipped here, including its reorder,
			// MapCharacterController.Initialize and AchievementCheck.
			if (displayList.Length >= missionMax)
			{
				//規定数いっぱいやで
				continue;
			}
			// 表示できるミッションを抽選

			// まずは数を見る
			int registCount = missionMax - displayList.Length;
			// いまから登録できそうなミッションを列挙
			// masterデータで登録できる条件
			// ・現在のレベルが規定レベル内
			// ・存在している
			// ・条件を満たしている
			// 重要ミッション
			List<int> importanceMissions = new List<int>();
			// 週替りミッションかどうか
			List<int> limitedMissions = new List<int>();
			// 放置ミッション
			List<int> candidateMissions = new List<int>();

			// 共通キャラクターミッション用
			List<int> commonCharacterMissions = new List<int>();
			
			// Every master row in the category is tested in turn. A row survives only if the
			// player level lies within UnlockLevelMin..UnlockLevelMax inclusive and, when
			// UnlockTimeUsed is set, the in-game time lies within its start and end.
			MasterData.MasterMissionData[] masterDatas = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategory((MissionDefs.Category)categoryID);
			for (int i=0; i<masterDatas.Length; i++)
			{
				//レベル登録できないものは登録しない
				if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel < masterDatas[i].UnlockLevelMin || SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel > masterDatas[i].UnlockLevelMax)
				{
					continue;
				}
				
				// ON/OFFを指定できるので終了時、開始時のマスターデータがあるかチェックする
				if (masterDatas[i].UnlockTimeUsed)
				{
					System.DateTime unlockStartTime = masterDatas[i].UnlockStartTime;
					System.DateTime unlockEndTime = masterDatas[i].UnlockEndTime;
					System.DateTime now = SingletonMonoBehaviour<InGameDateTime>.Instance.now;
					// Both ends of the window are inclusive: a time equal to the start or the end
					// still passes.
					if (now < unlockStartTime || now > unlockEndTime)
					{
						// 時間が合わないので登録しない
						continue;
					}
				}
				
				// A row the user already holds is never tested against its unlock conditions. If
				// visible, its character is placed again when it still has one and is uncleared.
				// If hidden with the reward taken, it is dropped for good. If hidden without the
				// reward, it becomes a candidate and is reset in place further down.
				UserMissionData.UserMissionInfo userData = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(masterDatas[i].Id);
				if (userData != null)
				{	// ユーザーデータで既に登録されているのかを判定
					if (userData.IsVisible)
					{	// ユーザーデータで登録されているならキャラクター配置に成功したか確認
						if (userData.MasterData != null)
						{
							if (userData.MasterData.AppearCharacter > 0 && userData.IsClear == false)
							{
								// ローカルでデータが残っていた時用に配置しておく(起動時のみ有効
								SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(userData.Id); // データ再生用
							}
						}
						continue;
					}
					else
					{
						if (userData.IsRewardReceived)
						{
							continue;
						}
						
						Debug.Log ("Mission in UserData not Activated " + userData.Id );
    		            
						candidateMissions.Add(masterDatas[i].Id);
    		            continue;
					}
				}
				// 数が合うか
				// 依存ミッションがあるかなどを確認
				bool unlocked = true;
				// All conditions must hold, and the loop stops at the first failure. For the
				// numeric types, a positive Value is a minimum and a negative Value is a maximum
				// of -Value. Example: Level -10 unlocks while level ≤ 10, and Level 10 unlocks
				// from level 10 on.
				for (int j=0; j<masterDatas[i].UnlockDataList.Length; j++)
				{
					MasterData.UnlockData unlock = masterDatas[i].UnlockDataList[j];
					switch (unlock.Type)
					{
					// For a dependent mission, a negative Value unlocks only until that mission's
					// reward is taken. Any other Value needs the reward already taken.
					case MissionDefs.UnlockType.Mission:
						UserMissionData.UserMissionInfo missionData = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(unlock.TableId);
						if(unlock.Value < 0)
						{	// クリアしていると役目終わり
							if (missionData != null && missionData.IsRewardReceived)
							{
								unlocked = false;
							}
						}
						else
						{
							if (missionData == null || !missionData.IsRewardReceived)
							{
								unlocked = false;
							}
						}
						break;
					
					// Only the sign of Value matters here. A positive Value needs at least one of
					// the part owned, and a negative Value needs none owned.
					case MissionDefs.UnlockType.DecoParts:
						int decoNum = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecoPartsNum( unlock.TableId, 0 );
						if (unlock.Value < 0)
						{	// 所持数が０以下になったら除外されるようにスイッチ
							if (decoNum > 0)
							{
								unlocked = false;
							}
						}
						else
						{
							if (decoNum <= 0)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.Level:
						if (unlock.Value < 0)
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel > -unlock.Value)
							{
								unlocked = false;
							}
						}
						else
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel < unlock.Value)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.Coin:
						if (unlock.Value < 0)
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin > -unlock.Value)
							{
								unlocked = false;
							}
						}
						else
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin < unlock.Value)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.Apple:
						if (unlock.Value < 0)
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple > -unlock.Value)
							{
								unlocked = false;
							}
						}
						else
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple < unlock.Value)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.Diamond:
					// Both Diamond and Money are tested against the same gem balance.
					case MissionDefs.UnlockType.Money:
						if (unlock.Value < 0)
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem > -unlock.Value)
							{
								unlocked = false;
							}
						}
						else
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem < unlock.Value)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.HappyPoint:
					case MissionDefs.UnlockType.HappyPointHokkaido:
					case MissionDefs.UnlockType.HappyPointTohoku:
					case MissionDefs.UnlockType.HappyPointKanto:
					case MissionDefs.UnlockType.HappyPointChubu:
					case MissionDefs.UnlockType.HappyPointKinki:
					case MissionDefs.UnlockType.HappyPointChugoku:
					case MissionDefs.UnlockType.HappyPointShikoku:
					case MissionDefs.UnlockType.HappyPointKyusyu:
						// pointRegion indexes m_HappyPoint: 0 for the plain type, and 1 to 8 for
						// the regional types, which also force world 1. The plain type uses
						// TableId as the world, with 0 meaning 1.
						int pointRegion = 0;
						int worldId = unlock.TableId;
						if (worldId == 0)
						{	// 地方指定なしは探索地方
							worldId = 1;
						}
						switch (unlock.Type)
						{
						case MissionDefs.UnlockType.HappyPointHokkaido:
							pointRegion = 1;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointTohoku:
							pointRegion = 2;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointKanto:
							pointRegion = 3;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointChubu:
							pointRegion = 4;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointKinki:
							pointRegion = 5;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointChugoku:
							pointRegion = 6;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointShikoku:
							pointRegion = 7;
							worldId = 1;
							break;
						case MissionDefs.UnlockType.HappyPointKyusyu:
							pointRegion = 8;
							worldId = 1;
							break;
						}
						
						// The points are compared only when the player is in that world. In any
						// other world this condition never blocks. Example: HappyPointKanto with
						// Value 500 needs m_HappyPoint[3] ≥ 500 while in world 1, and passes
						// elsewhere.
						if (worldId == SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld)
						{
							if (unlock.Value < 0)
							{
								if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[pointRegion] > -unlock.Value)
								{
									unlocked = false;
								}
							}
							else
							{
								if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[pointRegion] < unlock.Value)
								{
									unlocked = false;
								}
							}
						}
						break;
						
					case MissionDefs.UnlockType.CharacterMission:
						if (unlock.Value < 0)
						{
							// Here TableId is passed to CharacterMissionCountGet, and the same
							// sign rule applies to the count it returns.
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CharacterMissionCountGet(unlock.TableId) > -unlock.Value)
							{
								unlocked = false;
							}
						}
						else
						{
							if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CharacterMissionCountGet(unlock.TableId) < unlock.Value)
							{
								unlocked = false;
							}
						}
						break;
					
					case MissionDefs.UnlockType.None:
						break;
					
					// An unknown unlock type is logged and keeps the row locked.
					default:
						Debug.LogWarning("Unknown Mission Unlock Type! ID:"+masterDatas[i].Id);
						unlocked = false;
						break;
					}
					
					if (!unlocked)
					{
						break;
					}
				}
				if (unlocked)
				{
					// Unlocked character-category rows never join the three registration lists. A
					// Unique row only has its character placed, and a Common row starts or rotates
					// the common character missions.
					if (masterDatas[i].Category == MissionDefs.Category.Character)	// 候補のキャラクターを配置
					{
						if (masterDatas[i].SubCategory == MissionDefs.SubCategory.Unique)
						{	// 個別キャラはここで配置
							SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(masterDatas[i].Id);
						}
						else if(masterDatas[i].SubCategory == MissionDefs.SubCategory.Common)
						{	// 共通ミッションキャラクターはここで始動
							System.Array characters = System.Enum.GetValues(typeof(MissionDefs.MissionCharacterID));
							int oldId = 0; 
							int totalMaxCharacters = characters.Length;
							int charaId = 0;
                            int getCharacterId = 0;

							// ゲーム開始時はロード時に始動
							if ( SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsCommonCharacterMissionBegin)
							{
								DropAllCommonCharacterMission();
								for (charaId = 0; charaId < totalMaxCharacters; charaId++)
								{
                                    getCharacterId = (int)characters.GetValue(charaId);
                                    
									// 候補をチョイス
									oldId = ChooseNewCommonCharacterMissionID(oldId, getCharacterId);
									if (oldId > 0)
									{
										SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(oldId);
										// ミッションが一新されたのを記録(保存はしていない)
										SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetCommonCharacterMissionId(oldId, getCharacterId);
									}
								}

								// すでにミッションの削除や配置を実施して次回も行われることがないと記録
								SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsCommonCharacterMissionBegin = false;
								SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
							}
							else
							{	// ダイアログ拡張時にロード
								// Only characters flagged by RequestCommonCharacterMission are
								// rotated: their current mission is deleted locally and on the
								// server, a new one is picked and placed, and the flag is cleared.
								// The index here must line up with the enum position used when the
								// flag was set.
								bool saveRequest = false;
								for (charaId = 0; charaId < totalMaxCharacters; charaId++)
								{
									// 再登録を求められたものだけ切り替える
									if (m_RequestCommonCharacterMissionByCharacter[charaId])
									{
                                        getCharacterId = (int)characters.GetValue(charaId);
                                        oldId = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetCommonCharacterMissionId(getCharacterId);
										// 古ーいやつ捨てる
										DeleteOldCommonCharacterMission(oldId);
										// 候補をチョイス
										oldId = ChooseNewCommonCharacterMissionID(oldId, getCharacterId);
										if (oldId > 0)
										{
											SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(oldId);
											// ミッションが一新されたのを記録(保存はしていない)
											SingletonMonoBehaviour<UserDataManager>.Instance.Profile.SetCommonCharacterMissionId(oldId, getCharacterId);
										}

										// 保存と要求状態を解除
										m_RequestCommonCharacterMissionByCharacter[charaId] = false;
										saveRequest = true;
									}
								}

								// The save happens once after the loop, and only if at least one
								// character was rotated.
								if (saveRequest)
								{
									// セーブしておく
									SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
								}
							}
						}
					}
					else if(masterDatas[i].Category == MissionDefs.Category.Event
						 && masterDatas[i].SubCategory == MissionDefs.SubCategory.Common)
					{
						//イベントコミュニティミッション
						
						bool has_save = false;
						
						//今だとスパンを次に開放あるかチェック
						if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckAndOpenSpanEventCommonMissions(masterDatas[i].Id))
						{
							// Opening the next span, drawing a lottery and deleting old entries
							// each mark a save. Any lottery ids join limitedMissions, so they are
							// registered below like other time-limited missions.
							has_save = true;
						}
						
						//コミュニティミッションの抽選が済んでいないなら抽選する
						if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.IsNeedLotteryEventCommonMission())
						{
							int[] new_ids = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckAndLotteryEventCommonMissions();
							limitedMissions.AddRange(new_ids);
							
							if (new_ids.Length > 0)
							{
								has_save = true;
							}
						}
						
						//コミュニティミッションの削除
						if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.IsNeedDeleteEventCommonMission())
						{
							int[] delete_ids = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckAndGetDeleteMissionIds();
							
							DeleteOldCommonLimitedMission(delete_ids);
							
							if (delete_ids.Length > 0)
							{
								has_save = true;
							}
						}
						
						//保存
						if (has_save)
						{
							SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
						}

					}
					else if (masterDatas[i].Importance == MissionDefs.Importance.High)
					{	// 重要ミッションはここで回収
						// The remaining unlocked rows are sorted into three lists: high
						// importance, then time-limited, then the rest as candidates. That order
						// sets their priority when slots are filled.
						importanceMissions.Add(masterDatas[i].Id);
					}
					else if (masterDatas[i].UnlockTimeUsed)
					{	// 週替りミッションはここで回収
						limitedMissions.Add(masterDatas[i].Id);
					}
					else
					{
						candidateMissions.Add(masterDatas[i].Id);
					}
				}
			}
			
			// Existing entries are renumbered so that new entries continue from the current count.
			int newListIndex = 0;
			for (int i=0; i<displayList.Length; i++)
			{
				displayList[i].ListIndex = newListIndex;
				newListIndex++;
			}

			MasterData.MasterMissionData masterData;
			// Important missions are placed first, then time-limited ones, then candidates. Each
			// loop stops once newListIndex reaches the cap. Example: cap 4, 2 shown, 1 important
			// and 3 candidates gives the important one index 2 and the first candidate index 3;
			// the others wait for a later pass.
			for (int i=0; i<importanceMissions.Count && newListIndex < missionMax; i++)
			{
				// 高重要度ミッションを登録
				data.MissionAdd(importanceMissions[i], GetBaseValue(importanceMissions[i]), true, newListIndex++);
				masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(importanceMissions[i]);
				if (masterData.AppearCharacter > 0)
				{
					SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(importanceMissions[i]); // データ再生用
				}
				Debug.Log ("impotant mission resister id:" + importanceMissions[i].ToString () + " value: " + GetBaseValue (importanceMissions[i]).ToString ());
				// ミッション登録
				StartCoroutine(RequestMissionRegistAPI(importanceMissions[i], GetBaseValue(importanceMissions[i])));
			}
			for (int i=0; i<limitedMissions.Count && newListIndex < missionMax; i++)
			{
				data.MissionAdd(limitedMissions[i], GetBaseValue(limitedMissions[i]), true, newListIndex++);
				masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(limitedMissions[i]);
				if (masterData.AppearCharacter > 0)
				{
					SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(limitedMissions[i]); // データ再生用
				}
				Debug.Log ("limited mission resister id:" + limitedMissions[i].ToString () + " value: " + GetBaseValue (limitedMissions[i]).ToString ());
				// ミッション登録
				StartCoroutine(RequestMissionRegistAPI(limitedMissions[i], GetBaseValue(limitedMissions[i])));
			}
			for (int i=0; i<candidateMissions.Count && newListIndex < missionMax; i++)
			{
				Debug.Log ("Stacked Candidate id : " + candidateMissions[i].ToString ());
				// A candidate already held in user data came from the hidden-but-unclaimed branch
				// above.
				UserMissionData.UserMissionInfo userData = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(candidateMissions[i]);
				if (userData == null)
				{
					// 候補者を登録
					data.MissionAdd(candidateMissions[i], GetBaseValue(candidateMissions[i]), true, newListIndex++);
					masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(candidateMissions[i]);
					if (masterData.AppearCharacter > 0)
					{
						SingletonMonoBehaviour<MapCharacterController>.Instance.SetNewMapCharacter(candidateMissions[i]); // データ再生用
					}
					Debug.Log ("candidate mission resister id:" + candidateMissions[i].ToString () + " value: " + GetBaseValue (candidateMissions[i]).ToString ());
					// ミッション登録
					StartCoroutine(RequestMissionRegistAPI(candidateMissions[i], GetBaseValue(candidateMissions[i])));

				}
				else
				{
					// The existing entry is reactivated in place, with its progress reset to zero
					// and its base value taken afresh. No register request is queued for it.
					Debug.Log ("Already Exist Candidate ID : " + candidateMissions[i].ToString ());
					{
						userData.IsClear 				= false;				// クリアフラグ
						userData.IsRewardReceived 		= false;				// 報酬受取り済みか
						userData.IsVisible 				= true;					// 表示するかどうか
						userData.IsNew 					= true;					// 未読フラグ
						userData.IsNotice 				= true;					// 通知フラグ
						userData.ListIndex 				= newListIndex++;		// データリスト並び順					
						userData.CurrentValue = 0;
						userData.BaseValue = GetBaseValue(candidateMissions[i]);
				        userData.RegestTime = SingletonMonoBehaviour<InGameDateTime>.Instance.now.ToString();
					}
				}
			}
			
			//----------
			
			// 一覧を所得（ リストが更新されてる可能性があるので）
			displayList = data.GetCurrentDisplayList((MissionDefs.Category)categoryID);
			// 配列順を見てない順（-1）にする
			for (int i=0; i<displayList.Length; i++)
			{
				displayList[i].ListIndex = -1;
			}
			
			// リストを入れ替えて見る順番に変える
			newListIndex = 0;
			// High-importance missions take the first indexes, and every other entry follows in
			// list order. Example: [A normal, B high, C normal] becomes B 0, A 1, C 2.
			for (int i=0; i<displayList.Length; i++)
			{
				MasterData.MasterMissionData missionData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(displayList[i].Id);
				if (missionData.Importance == MissionDefs.Importance.High)
				{	// 重要ミッションを上に並び変える
					displayList[i].ListIndex = newListIndex++;
				}
			}
			// それ以外のやつを見せる
			for (int i=0; i<displayList.Length; i++)
			{
				if( displayList[i].ListIndex == -1)
				{	// 見る順番が有効かチェック
					displayList[i].ListIndex = newListIndex++;
				}
			}
			
			// ミッションを登録したおかげでキャラを動かしたいのでキャラクターデータを再チェック
			SingletonMonoBehaviour<MapCharacterController>.Instance.Initialize();
			
			// ミッションチェック
			AchievementCheck();
		}
	}
    

    /// <summary>
    /// ミッション登録
    /// </summary>
	IEnumerator RequestMissionRegistAPI(int missionID, int baseValue)
	{
		// The counter is raised before waiting, so IsMissionRegisting reports queued requests as
		// well as those in flight. Requests wait on the shared flag and are sent one after
		// another.
		m_MissionRegistingCount++;
		// 本サーバーとの通信中であれば終了するまで待つ
		while (m_HasRegistHandle)
		{
			yield return null;
		}
			
		// 同期の通信要求
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMissionRegist(missionID, baseValue));
		// API共通化に伴いエラーチェック削除
		if (handle != 0)
		{
			// 共有
			// ハンドルで保持
			m_HasRegistHandle = true;
			
			// レスポンスが来るまで待つ
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			
			//通信完了
			NetworkRequestMissionRegist req = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMissionRegist;
			if (req != null)
			{
				Debug.Log("MissionRegist Result:" + req.response.result_code);
				// After a short pause the progress check runs, so the newly registered mission can
				// report its value at once. Then the badge is refreshed and the optional callback
				// is fired.
				if (req.response.result_code == NetworkDefine.APIRESULT_CD_OK)
				{
					// ミッションチェック
					yield return new WaitForSeconds(0.2f);
					AchievementCheck();
					
					//ミッションBadge更新
					UpdateMissionBadge();
					
					// API完了コールバック
					if (FinishMissionRegistCallback != null)
					{
						FinishMissionRegistCallback();
					}
				}
			}
			else
			{
				Debug.LogWarning("RequestMissionRegistAPI something wrong!! ID:" + missionID.ToString() +" Val" + baseValue.ToString()); 
			}
			
			//////////////// ＡＰＩ共通 /////////////////
						
			Debug.Log("Regist Fin...Destroy handle: " + handle);
			// The handle is destroyed and the flag released whether or not the request succeeded,
			// so the next queued request can go out.
			SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			// 開放
			m_HasRegistHandle = false;
		}
		
		
		// The counter is not allowed to go below zero; an already-zero count is logged and left at
		// zero.
		if (m_MissionRegistingCount > 0)
		{
			m_MissionRegistingCount--;
			Debug.Log("Now Registing Count........: " + m_MissionRegistingCount);
		}
		else
		{
			m_MissionRegistingCount = 0;
			Debug.LogWarning("Registing count invalid!");
		}
	
		yield return null;
	}
    
    /// <summary>
    /// ミッション登録通信中か
    /// </summary>
    /// <returns><c>true</c>, if mission registing was ised, <c>false</c> otherwise.</returns>
    public bool IsMissionRegisting()
    {
    	// True while any register coroutine is waiting or in flight.
    	if (m_MissionRegistingCount > 0)
    	{
			return true;
    	}
    	else
    	{
	    	return false;
    	}
    }
    

    /// <summary>
    /// アチーブメント要素チェック
    /// </summary>
	public void AchievementCheck()
	{
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;

		// The whole display list is checked here, across all categories.
		UserMissionData.UserMissionInfo[] displayList = data.GetCurrentDisplayList();
		List<NWMissionUpdate.MissionSendInfo> sendList = new List<NWMissionUpdate.MissionSendInfo>();
		
		for (int i=0; i<displayList.Length; i++)
		{
			string idString = displayList[i].Id.ToString();

			// Cleared, reward-taken and master-less entries are left untouched and are not
			// considered for sending.
			if (displayList[i].IsClear)
			{	// クリア済ミッションはチェック無し
				Debug.Log("Cleared Mission. ID:"+idString);
				continue;
			}
			if (displayList[i].IsRewardReceived)
			{	// 報酬受取り済みミッションはチェック無し
				Debug.Log("Rewarded Mission ID:"+idString);
				continue;
			}
			
			if (displayList[i].MasterData == null)
			{
				Debug.LogWarning("MasterData is not found!! ID: "+idString);
				continue;
			}
			
			
			// Kinds that measure a live state (held, built, level, delivery, development) raise
			// CurrentValue to the live value from GetBaseValue but never lower it. Counted kinds
			// keep what AddWorkValue accumulated. Every branch then clamps at TargetValue, clears,
			// and marks the entry dirty if it rose past OldValue.
			switch (displayList[i].MasterData.TargetKind)
			{
			case MissionDefs.TargetKind.Have:
			case MissionDefs.TargetKind.Build:
			case MissionDefs.TargetKind.BuildRare1:
			case MissionDefs.TargetKind.BuildRare2:
			case MissionDefs.TargetKind.BuildRare3:
			case MissionDefs.TargetKind.BuildRare4:
			case MissionDefs.TargetKind.BuildRare5:
				switch(displayList[i].MasterData.TargetType)
				{
				case MissionDefs.ItemType.Coin:
				case MissionDefs.ItemType.Apple:
				case MissionDefs.ItemType.DiamondFree:
				case MissionDefs.ItemType.DiamondPay:
				case MissionDefs.ItemType.DiamondBoth:
				case MissionDefs.ItemType.Dice:
				case MissionDefs.ItemType.Crystal:
				case MissionDefs.ItemType.Board:
				case MissionDefs.ItemType.DecoParts:
				case MissionDefs.ItemType.CharaCord:
				case MissionDefs.ItemType.HappyPoint:
				case MissionDefs.ItemType.HappyPointHokkaido:
				case MissionDefs.ItemType.HappyPointTohoku:
				case MissionDefs.ItemType.HappyPointKanto:
				case MissionDefs.ItemType.HappyPointChubu:
				case MissionDefs.ItemType.HappyPointKinki:
				case MissionDefs.ItemType.HappyPointChugoku:
				case MissionDefs.ItemType.HappyPointShikoku:
				case MissionDefs.ItemType.HappyPointKyusyu:
				case MissionDefs.ItemType.DecoPartsOnHokkaido:
				case MissionDefs.ItemType.DecoPartsOnTohoku:
				case MissionDefs.ItemType.DecoPartsOnKanto:
				case MissionDefs.ItemType.DecoPartsOnChubu:
				case MissionDefs.ItemType.DecoPartsOnKinki:
				case MissionDefs.ItemType.DecoPartsOnChugoku:
				case MissionDefs.ItemType.DecoPartsOnShikoku:
				case MissionDefs.ItemType.DecoPartsOnKyusyu:
				case MissionDefs.ItemType.FriendPoint:
				case MissionDefs.ItemType.EventPoint:
					// Example: a Have Coin mission with target 1000, current 300 and 1200 coins
					// held becomes 1200, is clamped to 1000, is cleared and is marked dirty. An
					// item type outside this list leaves the entry unchanged.
					if(displayList[i].CurrentValue < GetBaseValue(displayList[i].Id) )
					{
						displayList[i].CurrentValue = GetBaseValue(displayList[i].Id);
					}
					// 達成率を求める
					if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
					{	// クリア
						displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
						Debug.Log("Try to Clear Mission....");
						data.MissionClear(displayList[i].Id, true);
					}
					if (displayList[i].CurrentValue > displayList[i].OldValue)
					{
						displayList[i].IsDirty = true;
					}
					break;
				}
				break;
			// These kinds are counted by AddWorkValue, so only the clamp, clear and dirty steps
			// apply.
			case MissionDefs.TargetKind.Get:
			case MissionDefs.TargetKind.Used:
			case MissionDefs.TargetKind.Give:
			case MissionDefs.TargetKind.Buy:
			case MissionDefs.TargetKind.ArriveMulti:
			case MissionDefs.TargetKind.Cloth:
			case MissionDefs.TargetKind.Harvest:
			case MissionDefs.TargetKind.ScreenShot:
			case MissionDefs.TargetKind.Gacha:
			case MissionDefs.TargetKind.Stop:
			case MissionDefs.TargetKind.Custom:
			case MissionDefs.TargetKind.BuyRare1:
			case MissionDefs.TargetKind.BuyRare2:
			case MissionDefs.TargetKind.BuyRare3:
			case MissionDefs.TargetKind.BuyRare4:
			case MissionDefs.TargetKind.BuyRare5:
			case MissionDefs.TargetKind.Exchange:
			case MissionDefs.TargetKind.BuildCombo:
				// 達成率を求める
				if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
				{	// クリア
					displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
					Debug.Log("Try to Clear Mission....");
					data.MissionClear(displayList[i].Id, true);
				}
				if (displayList[i].CurrentValue > displayList[i].OldValue)
				{
					displayList[i].IsDirty = true;
				}
				break;
			case MissionDefs.TargetKind.Arrive:
				// チェックポイントはここで回収
				if (displayList[i].MasterData.TargetType == MissionDefs.ItemType.CheckPoint)
				{
					// A checkpoint arrival takes the current lap count when it is higher. Other
					// arrival types rely on counts added by AddCount_Arrive.
					int nowCheckPoint = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowCheckPointLaps();
					if(displayList[i].CurrentValue < nowCheckPoint )
					{
						displayList[i].CurrentValue = nowCheckPoint;
					}
				}
				else
				{
					// 都市はアクション時に回収
				}
				// 達成率を求める
				if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
				{	// クリア
					displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
					Debug.Log("Try to Clear Mission....");
					data.MissionClear(displayList[i].Id, true);
				}
				if (displayList[i].CurrentValue > displayList[i].OldValue)
				{
					displayList[i].IsDirty = true;
				}
				break;
			case MissionDefs.TargetKind.Level:
				if (displayList[i].CurrentValue < GetBaseValue(displayList[i].Id) )
				{
					displayList[i].CurrentValue = GetBaseValue(displayList[i].Id);
				}
				// 達成率を求める
				if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
				{	// クリア
					displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
					Debug.Log("Try to Clear Mission....");
					data.MissionClear(displayList[i].Id, true);
				}
				if (displayList[i].CurrentValue > displayList[i].OldValue)
				{
					displayList[i].IsDirty = true;
				}
				break;
			// Delivery missions read the live delivery value through GetBaseValue, while
			// DeliveryRel ones only use what AddCount_Delivery added.
			case MissionDefs.TargetKind.Delivery:
				switch(displayList[i].MasterData.TargetType)
				{
				case MissionDefs.ItemType.Coin:
				case MissionDefs.ItemType.Apple:
				case MissionDefs.ItemType.DiamondFree:
				case MissionDefs.ItemType.DiamondPay:
				case MissionDefs.ItemType.DiamondBoth:
				case MissionDefs.ItemType.Dice:
				case MissionDefs.ItemType.Crystal:
				case MissionDefs.ItemType.Board:
				case MissionDefs.ItemType.DecoParts:
				case MissionDefs.ItemType.FriendPoint:
				case MissionDefs.ItemType.EventPoint:
					if(displayList[i].CurrentValue < GetBaseValue(displayList[i].Id) )
					{
						displayList[i].CurrentValue = GetBaseValue(displayList[i].Id);
					}
					// 達成率を求める
					if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
					{	// クリア
						displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
						Debug.Log("Try to Clear Mission....");
						data.MissionClear(displayList[i].Id, true);
					}
					if (displayList[i].CurrentValue > displayList[i].OldValue)
					{
						displayList[i].IsDirty = true;
					}
					break;
				}
				break;
				
			case MissionDefs.TargetKind.DeliveryRel:
				switch(displayList[i].MasterData.TargetType)
				{
				case MissionDefs.ItemType.Coin:
				case MissionDefs.ItemType.Apple:
				case MissionDefs.ItemType.DiamondFree:
				case MissionDefs.ItemType.DiamondPay:
				case MissionDefs.ItemType.DiamondBoth:
				case MissionDefs.ItemType.Dice:
				case MissionDefs.ItemType.Crystal:
				case MissionDefs.ItemType.Board:
				case MissionDefs.ItemType.DecoParts:
				case MissionDefs.ItemType.FriendPoint:
				case MissionDefs.ItemType.EventPoint:
					// 達成率を求める
					if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
					{	// クリア
						displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
						Debug.Log("Try to Clear Mission....");
						data.MissionClear(displayList[i].Id, true);
					}
					if (displayList[i].CurrentValue > displayList[i].OldValue)
					{
						displayList[i].IsDirty = true;
					}
					break;
				}
				break;
				
			// A development mission moves only when its target type is World. GetBaseValue returns
			// zero unless its target world is the one being played.
			case MissionDefs.TargetKind.Development:
				// 発展度ミッションはここで回収
				if (displayList[i].MasterData.TargetType == MissionDefs.ItemType.World)
				{
					if(displayList[i].CurrentValue < GetBaseValue(displayList[i].Id) )
					{
						displayList[i].CurrentValue = GetBaseValue(displayList[i].Id);
					}
					// 達成率を求める
					if (displayList[i].CurrentValue >= displayList[i].MasterData.TargetValue)
					{	// クリア
						displayList[i].CurrentValue = displayList[i].MasterData.TargetValue;
						Debug.Log("Try to Clear Mission....");
						data.MissionClear(displayList[i].Id, true);
					}
					if (displayList[i].CurrentValue > displayList[i].OldValue)
					{
						displayList[i].IsDirty = true;
					}
				}
				break;
			}
		}

		// 整理が必要なものを抽出
		for (int i=0; i<displayList.Length; i++)
		{
			// 登録済でデータに差分アリの場合
			if (displayList[i].IsRegisted && displayList[i].IsDirty)
			{
				NWMissionUpdate.MissionSendInfo sendData = new NWMissionUpdate.MissionSendInfo();
				sendData.mission_id = displayList[i].Id;
				sendData.current_value = displayList[i].CurrentValue;
				Debug.Log("mission update id:" + displayList[i].Id.ToString() + " value: " + displayList[i].CurrentValue.ToString ());
				sendList.Add(sendData);

				displayList[i].OldValue = displayList[i].CurrentValue;
				displayList[i].IsDirty = false;
			}
		}
		
		
		// 送信者が存在する場合
		if (sendList.Count > 0)
		{
			try
			{
				StartCoroutine(RequestMissionUpdateAPI(sendList.ToArray()));
                SingletonMonoBehaviour<NetworkManager>.Instance.NetworkObjectsDumping();
            }
            catch (System.NullReferenceException)
            {
                Debug.LogWarning("res handle Null ReferenceException !!!!");
                SingletonMonoBehaviour<NetworkManager>.Instance.NetworkObjectsDumping();
            }
		}
	}
	
	/// <summary>
	/// API通知ミッション情報をサーバーに通知
	/// </summary>
	IEnumerator RequestMissionUpdateAPI(NWMissionUpdate.MissionSendInfo[] sendInfo)
	{
		// This mirrors the register coroutine with its own counter and flag, so updates queue
		// behind one another but not behind registrations.
		m_MissionUpdatingCount++;
		// 本サーバーとの通信中であれば終了するまで待つ
		while (m_HasUpdateHandle)
		{
			yield return null;
		}
			
		// 同期の通信要求
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMissionUpdate(sendInfo));
		
		if (handle != 0)
		{
			// 共有
			// ハンドルで保持
			m_HasUpdateHandle = true;
			
			// レスポンスが来るまで待つ
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			
			//通信完了
			NetworkRequestMissionUpdate req = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMissionUpdate;
			if (req != null)
			{
				Debug.Log("MissionUpdate Result:" + req.response.result_code);
				// Only a successful update refreshes the badge.
				if (req.response.result_code == NetworkDefine.APIRESULT_CD_OK)
				{
					//ミッションBadge更新
					UpdateMissionBadge();
				}
			}
			
            //////////////// ＡＰＩ共通 /////////////////
			
			Debug.Log("Update Fin...Destroy handle: " + handle);
			// The handle is released and the flag cleared on every outcome once a request was
			// made.
			SingletonMonoBehaviour<NetworkManager>.Instance.Destroy(handle);
			// 開放
			m_HasUpdateHandle = false;
		}
		
		if (m_MissionUpdatingCount > 0)
		{
			m_MissionUpdatingCount--;
			Debug.Log("Now Updating Count........: " + m_MissionUpdatingCount);
		}
		else
		{
			m_MissionUpdatingCount = 0;
			Debug.LogWarning("Updating count invalid!");
		}
		
		yield return null;
	}
    
	/// <summary>
	/// ミッション情報を同期通信中か
	/// </summary>
	/// <returns><c>true</c>, if mission updating was ised, <c>false</c> otherwise.</returns>
	public bool IsMissionUpdating()
	{
		// A pending delayed check counts as updating, even before any request exists.
		if (m_MissionUpdatingCount > 0 || m_IsMissionUpdateDelay)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	    
    public bool RewardReceive(int missionId)
    {
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;

		// A missing entry or one without master data is refused.
		UserMissionData.UserMissionInfo missionData = data.MissionGet(missionId);
		if (missionData == null)
		{
			return false;
		}
		if (missionData.MasterData == null)
		{
			return false;
		}
		
		// A time-limited mission past its end time is hidden here, so the visibility test below
		// refuses it.
		if (missionData.MasterData.UnlockTimeUsed)
		{
			System.DateTime unlockEndTime = missionData.MasterData.UnlockEndTime;
			if (SingletonMonoBehaviour<InGameDateTime>.Instance.now > unlockEndTime)
			{
				// ミッションレベル制限
				missionData.IsVisible = false;
				missionData.ListIndex = 0;
			}
		}

		if (!missionData.IsVisible)
		{
			return false;
		}
		if (!missionData.IsClear)
		{
			return false;
		}

		// The reward is marked and the entry is hidden with index 0, which frees a slot for the
		// OpenCheck call below.
		data.MissionRewardReceive(missionId, true);
		
		// 表示がなくなるのでリストから外す
		data.MissionDisplay(missionId, false, 0);
		
		//ユーザーのレベルごとスタミナを更新
		UserProfileData userData = SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
		if(userData != null)
		{
			//達成度登録前のレベルを保存しておく
			userData.m_UserLevelBeforeAdd = userData.m_UserLevel;
			
			// レベル加算
			while (userData.m_UserLevel < 99)
			{	// 上限チェック
				// Levels are added one at a time up to 99, while the next level's row needs no
				// more experience than the player has. Each step sets the new stamina cap.
				// Example: level 5 with 250 exp, level 6 needing 200 and level 7 needing 300 ends
				// at level 6.
				MasterData.MasterPlayerLevelData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterPlayerLevelData(userData.m_UserLevel + 1);
				// A missing level row stops the loop before the level is raised.
				if (masterData == null)
				{
					break;
				}
				if (masterData != null)
				{
					if (masterData.Exp > userData.m_NowExp)
					{	// 経験値が経験が足りていないときは終了
						break;
					}
				}
				userData.m_UserLevel++;
				userData.m_MaxMove = masterData.Stamina;
				userData.LevelUpMoveNum(userData.m_MaxMove);
			}
		}
		
		
		// アチーブメントチェック
		OpenCheck();
		
		// ユーザーデータを保存
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
		
		return true; // 報酬を受け取ることが出来たよ
	}


	/// <summary>
	/// お知らせ状態を見てメニューのお知らせを表示・解除する
	/// </summary>
    public void UpdateMissionBadge()
    {
    	// まだ作られていなかったら何もしない
		if (GameMenuController.Instance == null)
		{
			// Nothing happens until the menu exists.
			return;
		}
		
		// ミッションはみたらリセットになった。タブに来てもらわないとわりと起きないかも
		GameMenuController.Instance.SetGlobalMenuNoticeMark(MenuDefs.GlobalMenuType.Mission,  SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck() );

		// 報酬受け取りが溜まっていたらお知らせ表示するなら入れる
		bool isReward = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CanRewardCheck();
		// The mark set from NoticeCheck is forced on when any reward can be claimed, so it shows
		// if either test is true.
		if ( isReward )
		{
			GameMenuController.Instance.SetGlobalMenuNoticeMark( MenuDefs.GlobalMenuType.Mission, true );
		}
    }
	
	/// <summary>
	/// ミッションのタブを開いたイベントを通知する
	/// 各タブとミッションカテゴリーの不一致を直す
	/// </summary>
	public void ResetNoticeViaChangeMissionTab(MissionDefs.Category category)
	{
		// Main and Character share one tab. Both notices are reset locally, but only a Main reset
		// is sent to the server.
		if (MissionDefs.Category.Main == category)
		{	// メインタブ系への入り口は２つあるのと、ミッション実装開始時はメイン一つだったのを拡張しただけなのでメインとキャラクターは併合扱い
			if ( SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck( MissionDefs.Category.Main ) ||
				 SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck( MissionDefs.Category.Character ) )
			{	// みていなければリクエストをサーバーに送る
				SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeReset( MissionDefs.Category.Main );
				SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeReset( MissionDefs.Category.Character );
				StartCoroutine( RequestMissionResetCategoryAPI( MissionDefs.Category.Main ) );
			}
		}
		else
		{
			// Other categories send a request only when their notice was set.
			if ( SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeCheck( category ) )
			{	// みていなければリクエストをサーバーに送る
				SingletonMonoBehaviour<UserDataManager>.Instance.Mission.NoticeReset( category );
				StartCoroutine( RequestMissionResetCategoryAPI( category ) );
			}
		}
	}
	/// <summary>
	/// This request has no queue flag or counter, so IsMissionUpdating and IsMissionRegisting do
	/// not see it. The result is only logged.
	/// </summary>
	private IEnumerator RequestMissionResetCategoryAPI( MissionDefs.Category category )
	{
		// 同期の通信要求
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestMissionCategoryReset((int)category));
		if (handle != 0)
		{
			// レスポンスが来るまで待つ
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestMissionCategoryReset req = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestMissionCategoryReset;
			Debug.Log("MissionCategoryReset Result:" + req.response.result_code);
		}
		yield return null;
	}
    
    /// <summary>
    /// 基礎値を返す
    /// </summary>
    public int GetBaseValue(int missionId)
    {
		// The base value is the live measure a mission starts from, and AchievementCheck reuses it
		// for state kinds. Kinds with no case, such as Used, Buy, Arrive and Stop, stay 0, so they
		// count only what is added after registration.
		int result = 0;
		
		MasterData.MasterMissionData masterData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData(missionId);
		if (masterData != null)
		{
			switch(masterData.TargetKind)
			{
			case MissionDefs.TargetKind.Used:
				// 初期は貯めた分をゼロ扱いにする
				break;
				
			case MissionDefs.TargetKind.Get:
				// 初期は所持分をもとに計算
				result = GetTargetValue( masterData.TargetType, masterData.TargetTableId, 0, 0 );
				break;
			
			case MissionDefs.TargetKind.Have:
				// 初期は所持分をもとに計算
				result = GetTargetValue( masterData.TargetType, masterData.TargetTableId, 0, masterData.TargetWorld );
				break;
			
			case MissionDefs.TargetKind.Level:
				// 初期値はレベルチェックする
				switch(masterData.TargetType)
				{
				case MissionDefs.ItemType.None:
					// With no target type, the base is the player's level.
					result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel;
					break;
					
				case MissionDefs.ItemType.City:
					// とりあえず現在の探索地方をチェック
					GridPanel[] grids = SingletonMonoBehaviour<FieldMapController>.Instance.SearchAllStationGrids();
					if (grids.Length > 0)
					{
						for (int i=0; i<grids.Length; i++)
						{
							if (masterData.TargetTableId != 0 && grids[i].Data.eventParamId != masterData.TargetTableId)
							{	// イベントIDが未指定以外で一致していないとダメ
								continue;
							}
							
							UserBoardRouteData routeData = SingletonMonoBehaviour<UserDataManager>.Instance.Board.FindRouteData(grids[i].Data.routeId);
							if (routeData != null)
							{
								if (result < routeData.Level)
								{
									result = routeData.Level;
								}
							}
						}
					}
					break;
					
				case MissionDefs.ItemType.DecoParts:
					// マスターIDから覚醒度チェック（初期値はマックス
					UserDecopartsData[] decoDatas = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataListMasterID(masterData.TargetTableId);
					// DecoParts takes the highest level among owned parts of that master id, or 0
					// when none are owned.
					if (decoDatas.Length > 0)
					{
						result = decoDatas[0].Level;
						for ( int i=1; i<decoDatas.Length; i++)
						{
							if (result < decoDatas[i].Level)
							{
								result = decoDatas[i].Level;
							}
						}
					}
					break;
				}
				break;
			
			case MissionDefs.TargetKind.Build:
			case MissionDefs.TargetKind.BuildRare1:
			case MissionDefs.TargetKind.BuildRare2:
			case MissionDefs.TargetKind.BuildRare3:
			case MissionDefs.TargetKind.BuildRare4:
			case MissionDefs.TargetKind.BuildRare5:
				// ノーマルならレア度指定はないので与える
				int buildRare = 0;
				switch (masterData.TargetKind)
				{
				case MissionDefs.TargetKind.BuildRare1:
					buildRare = 1;
					break;
				case MissionDefs.TargetKind.BuildRare2:
					buildRare = 2;
					break;
				case MissionDefs.TargetKind.BuildRare3:
					buildRare = 3;
					break;
				case MissionDefs.TargetKind.BuildRare4:
					buildRare = 4;
					break;
				case MissionDefs.TargetKind.BuildRare5:
					buildRare = 5;
					break;
				}
				if(masterData.TargetType == MissionDefs.ItemType.DecoParts)
				{
					// ワールド初期配置を考慮したデフォルトの計算に変更
					if (masterData.TargetWorld == 0)
					{	// どこでもデコパーツは保管武器に置いた総数から現在の未配置数を引く
						// With no target world, the placed count is the total owned minus those
						// not placed. Example: 10 owned with 3 unplaced gives 7.
						result = GetTargetValue( MissionDefs.ItemType.DecoParts, masterData.TargetTableId, buildRare, 0 ) - SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetUnusedDecoPartsNum( masterData.TargetTableId, 0, buildRare );
					}
					else
					{	// 指定ワールドに配置してある部品の数
						// With a target world, the count is the parts placed in that world, with
						// no region filter.
						result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( (masterData.TargetWorld == 0 ? 1 : masterData.TargetWorld ), AreaDefs.Region.Non, masterData.TargetTableId, buildRare );
					}
				}
				else
				{
					result = GetTargetValue( masterData.TargetType, masterData.TargetTableId, buildRare, 0 );
				}
				break;
				
				
			case MissionDefs.TargetKind.BuyRare1:
				break;
				
			case MissionDefs.TargetKind.BuyRare2:
				break;
				
			case MissionDefs.TargetKind.BuyRare3:
				break;
				
			case MissionDefs.TargetKind.BuyRare4:
				break;
				
			case MissionDefs.TargetKind.BuyRare5:
				break;
				
			case MissionDefs.TargetKind.Buy:
				// 初期値はありえない
				break;
				
			case MissionDefs.TargetKind.Arrive:
				break;
			case MissionDefs.TargetKind.ArriveMulti:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.Cloth:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.Harvest:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.ScreenShot:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.Gacha:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.Delivery:
				switch( masterData.TargetType )
				{
				case MissionDefs.ItemType.Coin:
					// お届けポイントの重複に対応しているのはコインのみ
					int tempValue, tempTime;
					// Coin, Apple and diamonds read delivery progress under fixed ids; 100001 and
					// 100002 are the same ids AddCount_HarvestResource maps to coin and apple. The
					// other types use TableId. The time output is ignored.
					SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowCheckPointDelivery(100001, out tempValue, out tempTime);
					result = tempValue;
					break;
					
				case MissionDefs.ItemType.Apple:
					int tempValue2, tempTime2;
					SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowCheckPointDelivery(100002, out tempValue2, out tempTime2);
					result = tempValue2;
					break;
					
				case MissionDefs.ItemType.DiamondFree:
				case MissionDefs.ItemType.DiamondPay:
				case MissionDefs.ItemType.DiamondBoth:
					int tempValue3, tempTime3;
					SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowCheckPointDelivery(100003, out tempValue3, out tempTime3);
					result = tempValue3;
					break;
					
				case MissionDefs.ItemType.Crystal:
				case MissionDefs.ItemType.Board:
				case MissionDefs.ItemType.DecoParts:
					// 残りはキャラクター依存モノ
				case MissionDefs.ItemType.CharaCord:
				case MissionDefs.ItemType.EventPoint:
					int tempValue4, tempTime4;
					SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowCheckPointDelivery(masterData.TargetTableId, out tempValue4, out tempTime4);
					result = tempValue4;
					break;
				}
				break;
			case MissionDefs.TargetKind.Development:
				if ( masterData.TargetType == MissionDefs.ItemType.World)
				{
					// Development count is read only when the target world is the one being
					// played; otherwise it stays 0.
					if ( masterData.TargetTableId == SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld )
					{	// 今のワールドデータに着いていないとその値は取得できないので、指定ワールドであり、残念ながら指定ワールドに行っていないとなる
						result = SingletonMonoBehaviour<UserDataManager>.Instance.Board.GetFieldDevelopmentCount();
					}
				}
				break;
			case MissionDefs.TargetKind.Stop:
				// 初期値はありえない
				break;
			case MissionDefs.TargetKind.Custom:
				// 初期値はありえないが、イベントでカスタマイズして初期化する
				break;
			}

		}
		
		return result;
    }
    

	/// <summary>
	/// 局面ミッションのタイプから該当の個数を返す
	/// </summary>
	private int GetTargetValue(MissionDefs.ItemType type, int masterID, int arg = 0, int worldID = 0)
	{
		// Returns how much of an item type the player holds now, and 0 for any type without a
		// case.
		int result = 0;

		switch (type)
		{
		case MissionDefs.ItemType.Coin:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
			break;
			
		case MissionDefs.ItemType.Apple:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple;
			break;
			
		case MissionDefs.ItemType.DiamondFree:
		case MissionDefs.ItemType.DiamondPay:
		case MissionDefs.ItemType.DiamondBoth:
			// Every diamond variant reads the same gem balance.
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
			break;
			
		case MissionDefs.ItemType.Dice:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove;
			break;
			
		case MissionDefs.ItemType.Crystal:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalNum( masterID );
			break;
			
		case MissionDefs.ItemType.Board:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum( masterID );
			break;
			
		case MissionDefs.ItemType.DecoParts:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecoPartsNum( masterID, arg );
			break;
		// 設定次第だがデコパーツ用
		case MissionDefs.ItemType.DecoPartsOnHokkaido:
			// The regional deco part counts always look in world 1, with the region given by the
			// type and arg passed on as the rarity.
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Hokkaido, masterID, arg );
			break;
		case MissionDefs.ItemType.DecoPartsOnTohoku:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Tohoku, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnKanto:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Kanto, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnChubu:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Chubu, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnKinki:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Kinki, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnChugoku:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Chugoku, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnShikoku:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Shikoku, masterID, arg  );
			break;
		case MissionDefs.ItemType.DecoPartsOnKyusyu:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetOnRegionDecoPartsNum( 1, AreaDefs.Region.Kyusyu, masterID, arg  );
			break;

		case MissionDefs.ItemType.CharaCord:
			UserAvatarItemData avatarItemData = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetAvatarPartsData( masterID, false );
			if (avatarItemData != null)
			{
				result = avatarItemData.Num;
			}
			break;
			
		case MissionDefs.ItemType.CharaLike:
			break;
			
		case MissionDefs.ItemType.HappyPoint:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null )
			{
				// Plain HappyPoint reads slot 0 only when the player is in the requested world,
				// where 0 means world 1. The regional types read slots 1 to 8 only in world 1.
				if ( worldID == 0  )
				{	// 地方指定なしは探索地方
					worldID = 1;
				}
				
				// あいまいな送信しかないので一致していなければ対象外
				if ( SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == worldID )
				{
					result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0];
				}
			}
			break;
			
		case MissionDefs.ItemType.HappyPointHokkaido:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[1];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointTohoku:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[2];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointKanto:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[3];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointChubu:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[4];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointKinki:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[5];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointChugoku:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[6];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointShikoku:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[7];
			}
			break;
			
		case MissionDefs.ItemType.HappyPointKyusyu:
			if ( SingletonMonoBehaviour<UserDataManager>.Instance != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile != null && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1 )
			{
				result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[8];
			}
			break;
			
		case MissionDefs.ItemType.FriendPoint:
			result = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FriendPoint;
			break;
			
		// イベントポインツ全般に対応したぜいたく仕様に変更
		case MissionDefs.ItemType.EventPoint:
			//デフォルトポイントの取得
			UserEventPointData itemData = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetEventPointData( masterID );
			if( itemData != null )
			{
				result = itemData.Num;
			}
			break;
		}
		
		return result;
	}
    

	/// <summary>
	/// 値を追加
	/// </summary>
	public void AddCount_Get(MissionDefs.ItemType type, int masterId, int addValue)
	{
		// The value is added and then checked at once. Every AddCount_ method below follows this
		// add-then-check pattern unless noted.
		AddWorkValue( MissionDefs.TargetKind.Get , type, masterId, addValue );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// 値を追加（遅延処理）
	/// </summary>
	public void AddCount_Get_Delay(MissionDefs.ItemType type, int masterId, int addValue)
	{
		// The check is deferred to Update instead. Each call restarts the 0.5 s timer, so a burst
		// of calls leads to a single check 0.5 s after the last one.
		AddWorkValue( MissionDefs.TargetKind.Get , type, masterId, addValue );

		//危険なので呼び出しを変更
		m_IsMissionUpdateDelay   = true;
		m_MissionUpdateDelayTimer = 0.5f;
	}
	
	/// <summary>
	/// 値を追加
	/// </summary>
	public void AddCount_Give(MissionDefs.ItemType type, int masterId, int addValue)
	{
		AddWorkValue( MissionDefs.TargetKind.Give , type, masterId, addValue );

		// ミッションチェック
		AchievementCheck();
	}
	

	/// <summary>
	/// 値を追加
	/// </summary>
	public void AddCount_Use(MissionDefs.ItemType type, int masterId, int addValue)
	{
		AddWorkValue( MissionDefs.TargetKind.Used , type, masterId, addValue );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// 値を追加
	/// </summary>
	public void AddCount_Buy(MissionDefs.ItemType type, int masterId, int addValue)
	{
		// A purchase also counts as a gain, so Get missions for the same item move too.
		AddWorkValue( MissionDefs.TargetKind.Buy , type, masterId, addValue );
		// 購入していることはすでに含まれているデータの所持が増えているんだから
		AddWorkValue( MissionDefs.TargetKind.Get , type, masterId, addValue );

		Debug.Log("===================AddCount_Buy: "+masterId);

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// The arrival counts twice, once under the city id and once under its region id. AddWorkValue
	/// ignores region ids 1 to 8 for missions with TableId 0, so those missions count each arrival
	/// only once.
	/// </summary>
	public void AddCount_Arrive(int masterId)
	{
		// 都市IDに到着した時の値を加算
		AddWorkValue( MissionDefs.TargetKind.Arrive, MissionDefs.ItemType.City, masterId, 1 );
		// 都市地方IDに到着した会場の値を加算
		MasterData.MasterCityData masterCityData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(masterId);
		AddWorkValue( MissionDefs.TargetKind.Arrive, MissionDefs.ItemType.City, (int)masterCityData.RegionId , 1 );
		
		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// Same double count as AddCount_Arrive, for the ArriveMulti kind.
	/// </summary>
	public void AddCount_ArriveMulti(int masterId)
	{
		// 都市IDに到着した時の値を加算
		AddWorkValue( MissionDefs.TargetKind.ArriveMulti , MissionDefs.ItemType.City, masterId, 1 );
		// 都市地方IDに到着した会場の値を加算
		MasterData.MasterCityData masterCityData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(masterId);
		AddWorkValue( MissionDefs.TargetKind.ArriveMulti , MissionDefs.ItemType.City, (int)masterCityData.RegionId , 1 );
		
		// ミッションチェック
		AchievementCheck();
	}

	/// <summary>
	/// Same double count as AddCount_Arrive, for the Stop kind.
	/// </summary>
	public void AddCount_Stop(int masterId)
	{
		// 都市IDに到着した時の値を加算
		AddWorkValue( MissionDefs.TargetKind.Stop , MissionDefs.ItemType.City, masterId, 1 );
		// 都市地方IDに到着した会場の値を加算
		MasterData.MasterCityData masterCityData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData(masterId);
		AddWorkValue( MissionDefs.TargetKind.Stop , MissionDefs.ItemType.City, (int)masterCityData.RegionId , 1 );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// ワールド切り替えイベントを通知
	/// </summary>
	public void AddCount_WorldChange(int worldId)
	{
		// ワールドIDに到着した時の値を加算
		AddWorkValue( MissionDefs.TargetKind.Arrive, MissionDefs.ItemType.World, worldId, 1 );
		
		// ミッションチェック
		AchievementCheck();
	}

	/// <summary>
	/// デコパーツ配置数の更新
	/// </summary>
	public void AddCount_Build(int masterId, int combo = 0)
	{
		// The combo size is passed as the value, and BuildCombo missions keep only the highest
		// value seen.
		AddWorkValue( MissionDefs.TargetKind.BuildCombo, MissionDefs.ItemType.DecoParts, masterId, combo );

		Debug.Log("===================AddCount_Build: "+masterId);

		// ミッションチェック
		AchievementCheck();
	}
	
	
	/// <summary>
	/// 着せ替え数の更新
	/// </summary>
	public void AddCount_Cloth(int masterId)
	{
		AddWorkValue( MissionDefs.TargetKind.Cloth , MissionDefs.ItemType.CharaCord, masterId, 1 );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// デコからのコレクト数の更新
	/// </summary>
	public void AddCount_HarvestFromDeco(int[] sourceUniqueID)
	{
		// Each source id is resolved from the player's own parts on their own map, or from the
		// shown user's parts when viewing another map. Ids that cannot be resolved are skipped,
		// and each resolved part adds 1 under its master id.
		for (int i=0; i<sourceUniqueID.Length; i++)
		{
			UserDecopartsData data = null;
			if (SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
			{
				data = SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(sourceUniqueID[i]);
			}
			else
			{
				OtherUserData userData = SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
				if (userData != null)
				{
					data = userData.GetDecopartsData(sourceUniqueID[i]);
				}
			}
			
			if (data == null)
			{
				continue;
			}
			
			AddWorkValue( MissionDefs.TargetKind.Harvest , MissionDefs.ItemType.DecoParts, data.MasterId, 1 );
		}

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// 資源からのコレクト数の更新
	/// </summary>
	public void AddCount_HarvestResource(Dictionary<int,int> resources)
	{
		// Resource ids map to item types by fixed ids and ranges. Ids matching none of them are
		// skipped. Example: 400123 counts as Crystal, while 100005 is ignored.
		foreach(KeyValuePair<int,int> kv in resources)
		{
			MissionDefs.ItemType type = MissionDefs.ItemType.None;
			switch(kv.Key)
			{
			case 100001:	// コイン
				type = MissionDefs.ItemType.Coin;
				break;

			case 100002:	// リンゴ
				type = MissionDefs.ItemType.Apple;
				break;

			case 100003:	// 無償ダイヤ
				type = MissionDefs.ItemType.DiamondFree;
				break;
			
			// default がぱっと正体不明の資源IDとなったため、該当の確定しているものが数字で
			// 明文化している都合より範囲指定を並べました
			default:
				if( kv.Key >= 100011 && kv.Key <= 199999 )
				{
					type = MissionDefs.ItemType.Board;
				}
				else if( kv.Key >= 400001 && kv.Key <= 499999 )
				{
					type = MissionDefs.ItemType.Crystal;
				}
				else if( kv.Key >= 50000001 && kv.Key <= 79999999 )
				{
					type = MissionDefs.ItemType.DecoParts;
				}
				else if( kv.Key >= 800001 && kv.Key <= 899999 )
				{
					// イベントポイント
					type = MissionDefs.ItemType.EventPoint;
				}
				break;
			}
			
			if( type != MissionDefs.ItemType.None )
			{
				Debug.Log("Resource Type:"+type+" ID:"+kv.Key+" Count:"+kv.Value);
				
				AddWorkValue( MissionDefs.TargetKind.Harvest , type, kv.Key, kv.Value );
			}
		}

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// スクリーンショットボタンを押した
	/// </summary>
	public void AddCount_ScreenShot()
	{
		// Adds 1 to screenshot missions, with no item or id to match.
		AddWorkValue( MissionDefs.TargetKind.ScreenShot , MissionDefs.ItemType.None, 0, 1 );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// ガチャを回した
	/// </summary>
	public void AddCount_Gacha(int count)
	{
		// The number of pulls is added as one value.
		AddWorkValue( MissionDefs.TargetKind.Gacha , MissionDefs.ItemType.None, 0, count );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// 1発大逆転
	/// </summary>
	public void AddCount_DiceShrow()
	{
		// Adds one Used count for Dice.
		AddWorkValue( MissionDefs.TargetKind.Used , MissionDefs.ItemType.Dice, 0, 1 );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// 交換所で交換回数
	/// </summary>
	public void AddCount_Exchange(MissionDefs.ItemType type, int masterId)
	{
		// Each exchange counts 1 under its item type and id.
		AddWorkValue( MissionDefs.TargetKind.Exchange, type, masterId, 1 );
		
		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// お届けミッションが来た
	/// </summary>
	public void AddCount_Delivery(MissionDefs.ItemType type, int masterId, int num)
	{
		// The delivered amount goes to DeliveryRel missions, which AchievementCheck checks without
		// reading a live value.
		AddWorkValue( MissionDefs.TargetKind.DeliveryRel , type, masterId, num );
		// ミッションチェック
		AchievementCheck();

	}
	
	/// <summary>
	/// ストップをしたチェックポイント数を増やす
	/// </summary>
	public void AddCount_StopCheckPoint(int masterId)
	{
		// Adds one Stop count under CheckPoint for the given id.
		AddWorkValue( MissionDefs.TargetKind.Stop , MissionDefs.ItemType.CheckPoint, masterId, 1 );

		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// ミッションの加算処理
	/// </summary>
	private void AddWorkValue(MissionDefs.TargetKind kind, MissionDefs.ItemType type, int masterId, int addValue)
	{
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;
		
		// Each uncleared display entry with master data is tested against a chain of filters, and
		// any failed filter skips it. Only the survivors are changed in the switch at the end.
		UserMissionData.UserMissionInfo[] displayList = data.GetCurrentDisplayList();
		for (int i=0; i<displayList.Length; i++)
		{
			if (displayList[i].IsClear)
			{	// クリア済みミッションは処理対象外
				continue;
			}
			if (displayList[i].MasterData == null)
			{
				continue;
			}
			
			// 購入だけは特定の達成条件だけ有効とする
			if (kind == MissionDefs.TargetKind.Buy)
			{	// 購入時に対応するターゲット設定ですね
				// A Buy event is accepted by Buy and BuyRare1..BuyRare5 missions. That range test
				// relies on the five rarity kinds being declared next to each other. Any other
				// event kind must match exactly.
				if (displayList[i].MasterData.TargetKind != MissionDefs.TargetKind.Buy &&
					(displayList[i].MasterData.TargetKind < MissionDefs.TargetKind.BuyRare1 ||
					displayList[i].MasterData.TargetKind > MissionDefs.TargetKind.BuyRare5)
				)
				{
					continue;
				}
			}
			else if (displayList[i].MasterData.TargetKind != kind)
			{	// ターゲット達成条件がことなる場合は処理対象外
				continue;
			}
			
			MissionDefs.ItemType lookType = displayList[i].MasterData.TargetType;
			// デコパーツ系
			if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Get ||
				displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Buy||
				displayList[i].MasterData.TargetKind >= MissionDefs.TargetKind.BuyRare1 &&
				displayList[i].MasterData.TargetKind <= MissionDefs.TargetKind.BuyRare5
			)
			{
				// For Get and Buy missions, a regional deco part target is matched as plain
				// DecoParts.
				if (lookType >= MissionDefs.ItemType.DecoPartsOnHokkaido && lookType <= MissionDefs.ItemType.DecoPartsOnKyusyu)
				{
					lookType = MissionDefs.ItemType.DecoParts;
				}
			}
			
			if (lookType != MissionDefs.ItemType.None)
			{
				// A free-diamond event counts toward DiamondFree and DiamondBoth missions, and a
				// paid one toward DiamondPay and DiamondBoth. Otherwise the types must match
				// exactly. A mission whose target type is None accepts any type.
				if (type == MissionDefs.ItemType.DiamondFree)
				{	// 無償ダイヤ判定
					switch (lookType)
					{
					case MissionDefs.ItemType.DiamondFree:
					case MissionDefs.ItemType.DiamondBoth:
						break;

					default:
						continue;
					}
				}
				else if (type == MissionDefs.ItemType.DiamondPay)
				{	// 有償ダイヤ判定
					switch (lookType)
					{
					case MissionDefs.ItemType.DiamondPay:
					case MissionDefs.ItemType.DiamondBoth:
						break;

					default:
						continue;
					}
				}
				else if (lookType != type)
				{	// ターゲットアイテムの種類が異なる場合は処理対象外
						continue;
				}
			}
			// 指定IDが対象のキャラクター系か
			if (lookType == MissionDefs.ItemType.DecoParts)
			{	// 部品検索
				// For deco parts, a TableId in 300001..399999 is compared with the event part's
				// CharacterID. Otherwise a TableId of 0 accepts any id and any other value must
				// equal the event id.
				if (displayList[i].MasterData.TargetTableId >= 300001 && displayList[i].MasterData.TargetTableId <= 399999)
				{
					MasterData.MasterDecopartsData masterDecopartsData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(masterId);
					if (masterDecopartsData == null || masterDecopartsData.CharacterID != displayList[i].MasterData.TargetTableId)
					{
						continue;
					}
				}
				else if (displayList[i].MasterData.TargetTableId != 0 && displayList[i].MasterData.TargetTableId != masterId)
				{
					continue;
				}
			}
			else if (displayList[i].MasterData.TargetTableId != 0 && displayList[i].MasterData.TargetTableId != masterId)
			{	// 特定アイテム判定、指定IDが存在しアイテムIDと異なる場合は処理対象外
				continue;
			}
			
			// 指定したエリアなら除外を判定する
			if (lookType == MissionDefs.ItemType.DecoParts)
			{
				if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Build ||
					displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuildCombo ||
					displayList[i].MasterData.TargetKind >= MissionDefs.TargetKind.BuildRare1 &&
						displayList[i].MasterData.TargetKind <= MissionDefs.TargetKind.BuildRare5
				)
				{	// デコパーツ配置系の抽出
					// Build-type deco missions with a target world count only in that world.
					int buildWorld = displayList[i].MasterData.TargetWorld;
					if (buildWorld != 0 && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != buildWorld)
					{	// ワールドが設定されていて、違うワールドでの配置なら無視
						continue;
					}
				}
			}
			
			// 拠点とらんぷぽいんつだったらワールド設定を探索地方に設定
			if (lookType >= MissionDefs.ItemType.HappyPointHokkaido && lookType <= MissionDefs.ItemType.HappyPointKyusyu)
			{	// 地方ポイント系でワールド指定が０じゃなかったら
				// Regional happy point and regional deco part missions count only in world 1.
				// Plain HappyPoint missions count only in their target world when one is set.
				if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != 1)
				{	// ワールドが探索出なければ無視
					continue;
				}
			}
			
			if (lookType == MissionDefs.ItemType.HappyPoint)
			{
				int pointWorld = displayList[i].MasterData.TargetWorld;
				if (pointWorld != 0 && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != pointWorld)
				{	// ワールドが設定されていて、設定ワールド以外なら無視
					continue;
				}
			}
			
			// グルメ冒険中
			if (lookType >= MissionDefs.ItemType.DecoPartsOnHokkaido && lookType <= MissionDefs.ItemType.DecoPartsOnKyusyu )
			{	// 地方ポイント系でワールド指定が０じゃなかったら
				if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != 1)
				{	// ワールドが探索出なければ無視
					continue;
				}
			}
			
			if (lookType == MissionDefs.ItemType.CheckPoint)
			{
				int pointWorld = displayList[i].MasterData.TargetWorld;
				// CheckPoint missions need the play world to equal TargetWorld exactly, even when
				// it is 0. A non-zero TableId must then match the event id.
				if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != pointWorld)
				{	// ワールドが設定値と異なるなら無視
					continue;
				}
				
				if (pointWorld != 0 && displayList[i].MasterData.TargetTableId != 0 && displayList[i].MasterData.TargetTableId != masterId)
				{
					continue;
				}
			}
			
			// 拠点を数えるワードがついていて、指定が０だったら旅のぶんは無視（-7ゼロまでの数だったから
			if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Arrive ||
				displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.ArriveMulti ||
				displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Stop
			)
			{	// 到着カウントの場合
				// This drops the region half of the double count made by AddCount_Arrive,
				// AddCount_ArriveMulti and AddCount_Stop.
				if (displayList[i].MasterData.TargetTableId == 0 && masterId >= 1 && masterId <= 8)
				{	// 地方フォームが指定なし、かつ、通知が地方IDだったら無視
					continue;
				}
				
				if (lookType == MissionDefs.ItemType.City)
				{
					// City arrivals obey the target world unless TableId falls within
					// 1100001..1199999.
					if (displayList[i].MasterData.TargetTableId == 0 || displayList[i].MasterData.TargetTableId < 1100001 || displayList[i].MasterData.TargetTableId > 1199999)
					{	// 指定したキャラクターの都市指定ではなく、
						int arriveWorld = displayList[i].MasterData.TargetWorld;
						if (arriveWorld != 0 && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != arriveWorld)
						{	// ワールド指定が設定値と異なるなら無視
							continue;
						}
					}
				}
			}
			
			if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.Harvest)
			{
				// ワールドが指定されているかの対応不足があるので追加
				int gotWorld = displayList[i].MasterData.TargetWorld;
				// On the player's own map the target world must match. When viewing another map,
				// any mission with a target world is skipped.
				if ( SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap )
				{	// ゲーム本編はマイマップなので、マイワールド
					if (gotWorld != 0 && SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != gotWorld)
					{	// ワールドが設定値と異なるなら無視
						continue;
					}
				}
				else
				{	// 安易に実行されているのはマップブラウザで他人をチェックしているときだけなので
					// ワールド設定があったら無視
					if (gotWorld != 0)
					{
						continue;
					}
				}
			}

			switch (displayList[i].MasterData.TargetKind)
			{
			case MissionDefs.TargetKind.Get:
			case MissionDefs.TargetKind.Used:
			case MissionDefs.TargetKind.Give:
			case MissionDefs.TargetKind.Buy:
			case MissionDefs.TargetKind.Arrive:
			case MissionDefs.TargetKind.ArriveMulti:
			case MissionDefs.TargetKind.Build:
			case MissionDefs.TargetKind.Cloth:
			case MissionDefs.TargetKind.Harvest:
			case MissionDefs.TargetKind.ScreenShot:
			case MissionDefs.TargetKind.Gacha:
			case MissionDefs.TargetKind.Stop:
			case MissionDefs.TargetKind.Exchange:
			case MissionDefs.TargetKind.DeliveryRel:
				// 加算ちう (加算するのだから値はプラスのはず
				if (addValue > 0)
				{
					displayList[i].CurrentValue += addValue;
				}
				break;
			
			case MissionDefs.TargetKind.BuyRare1:
			case MissionDefs.TargetKind.BuyRare2:
			case MissionDefs.TargetKind.BuyRare3:
			case MissionDefs.TargetKind.BuyRare4:
			case MissionDefs.TargetKind.BuyRare5:
				// 加算
				if (addValue > 0)
				{
					int rare1 = 0;
					if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuyRare1)
					{
						rare1 = 1;
					}
					if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuyRare2)
					{
						rare1 = 2;
					}
					if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuyRare3)
					{
						rare1 = 3;
					}
					if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuyRare4)
					{
						rare1 = 4;
					}
					if (displayList[i].MasterData.TargetKind == MissionDefs.TargetKind.BuyRare5)
					{
						rare1 = 5;
					}
					// BuyRare missions count deco parts whose rarity is at least the mission's
					// rank. Example: a rarity 3 purchase counts for BuyRare2 but not for BuyRare4;
					// other target types add nothing here.
					if (lookType == MissionDefs.ItemType.DecoParts)
					{
						MasterData.MasterDecopartsData masterDecopartsData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(masterId);
						if(masterDecopartsData != null)
						{
							if (masterDecopartsData.Rarity >= rare1)
							{
								displayList[i].CurrentValue += addValue;
							}
						}
					}
				}
				break;

			case MissionDefs.TargetKind.BuildCombo:
				// 部品配置数むきの最高値記録
				if (addValue > displayList[i].CurrentValue)
				{
					displayList[i].CurrentValue = addValue;
				}
				break;
			}
		}
	}

	/// <summary>
	/// カスタムミッションのセッター
	/// </summary>
	public void SetCount_Custom(int masterId, int currentValue)
	{
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;
		
		UserMissionData.UserMissionInfo[] displayList = data.GetCurrentDisplayList();
		// Stops at the first entry with that id. A cleared, master-less or non-Custom entry is
		// left as it is, and the value is capped at TargetValue. The progress check runs even when
		// nothing changed.
		for (int i=0; i<displayList.Length; i++)
		{
			if (displayList[i].Id != masterId)
			{	// IDチェックをしてターゲットを見つけたらぬけ
				continue;
			}

			if (displayList[i].IsClear)
			{	// クリア済みミッションは処理対象外
				break;
			}
			if (displayList[i].MasterData == null)
			{
				break;
			}
			if (displayList[i].MasterData.TargetKind != MissionDefs.TargetKind.Custom)
			{
				break;
			}
			
			displayList[i].CurrentValue = Mathf.Min(currentValue, displayList[i].MasterData.TargetValue);

			break;
		}
		
		// ミッションチェック
		AchievementCheck();
	}
	
	/// <summary>
	/// Returns -1 when the mission is missing or hidden. The kind is not checked, so any visible
	/// mission returns its CurrentValue.
	/// </summary>
	public int GetCount_Custom(int masterId)
	{
		// 値なしは-1
		int result = -1;
		
		UserMissionData data = SingletonMonoBehaviour<UserDataManager>.Instance.Mission;

		UserMissionData.UserMissionInfo userData = data.MissionGet(masterId);
		if (userData == null)
		{
			return result;
		}
		
		if (!userData.IsVisible)
		{	// 隠し中は検索対象外
			return result;
		}
		
		result = userData.CurrentValue;
		
		return result;
	}
	
	/// <summary>
	/// キャラクター共通ミッションの状態変更
	/// キャラ登場時に使用
	/// </summary>
	public void RequestCommonCharacterMission(int characterId)
	{
		// Known character ids set a request flag by fixed index. OpenCheck reads each index as a
		// position in MissionCharacterID, so the enum needs at least 13 values in the same order.
		// Unknown ids are ignored.
		switch (characterId)
		{
		case 300001:	// 王子様
			m_RequestCommonCharacterMissionByCharacter[0] = true;
			break;
		
		case 300002:	// 執事
			m_RequestCommonCharacterMissionByCharacter[1] = true;
			break;
		
		case 300003:	// ミルクちゃん
			m_RequestCommonCharacterMissionByCharacter[2] = true;
			break;
		case 300011:	// すーちゃん
			m_RequestCommonCharacterMissionByCharacter[3] = true;
			break;
		case 300012:	// デイリー
			m_RequestCommonCharacterMissionByCharacter[4] = true;
			break;
		case 300013:	// ルコ
			m_RequestCommonCharacterMissionByCharacter[5] = true;
			break;
		case 300014:	// リーリエ
			m_RequestCommonCharacterMissionByCharacter[6] = true;
			break;
		case 300015:	// スヌー
			m_RequestCommonCharacterMissionByCharacter[7] = true;
			break;
		case 300016:	// ピーン
			m_RequestCommonCharacterMissionByCharacter[8] = true;
			break;
		case 300017:	// ヴィーナス
			m_RequestCommonCharacterMissionByCharacter[9] = true;
			break;
		case 300018:	// ダッド
			m_RequestCommonCharacterMissionByCharacter[10] = true;
			break;
		case 300019:	// パン
			m_RequestCommonCharacterMissionByCharacter[11] = true;
			break;
		case 300020:	// ヘルバ
			m_RequestCommonCharacterMissionByCharacter[12] = true;
			break;
			
			
		default:
			// ID指定登録は未対応
			break;
		}
	}
	
	/// <summary>
	/// 次のやつを選別する
	/// </summary>
	private int ChooseNewCommonCharacterMissionID(int nowChooseId)
	{
		int result = 0;

		int index = 0;
		MasterData.MasterMissionData[] masterDatas = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategory(MissionDefs.Category.Character, MissionDefs.SubCategory.Common);
		index = UnityEngine.Random.Range(0, masterDatas.Length);
		result = masterDatas[index].Id;
		if (result == nowChooseId)
		{	// 古いと同じだったら次のものを選択する
			if (index+1 >= masterDatas.Length)
			{	// 最後なら一個目
				result = masterDatas[0].Id;
			}
			else
			{	// それ以外は次へ
				result = masterDatas[index+1].Id;
			}
		}
		
		return result;
	}

	/// <summary>
	/// マスタに登録されているキャラクターミッションデータからランダム取得（ランダムにするとホント登場頻度が不公平になる)
	/// </summary>
	private int ChooseNewCommonCharacterMissionID(int nowChooseId, int characterId)
	{
		int result = 0;

		int index = 0;
		MasterData.MasterMissionData[] masterDatas = null;
		// The pool is the 3rd list when user data holds mission 7119014, otherwise the 2nd list
		// when the reward of 7119002 is taken. With neither, or an empty pool, the result is 0 and
		// no character is placed.
		if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.MissionGet(7119014) != null)
		{
			masterDatas = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategory3rd(MissionDefs.Category.Character, MissionDefs.SubCategory.Common, characterId);
		}
		else if (SingletonMonoBehaviour<UserDataManager>.Instance.Mission.IsMissionRewardReceived(7119002))
		{
			masterDatas = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategory2nd(MissionDefs.Category.Character, MissionDefs.SubCategory.Common, characterId);
		}

		if (masterDatas == null || masterDatas.Length <= 0)
		{	// 有効なマスタミッションがない場合
			return result;
		}
		
		// Random.Range with int bounds excludes the upper bound. A pick equal to the current id
		// moves to the next entry, wrapping to the first. Example: [a, b, c] with c current and
		// index 2 drawn gives a. A single-entry pool can return the current id again.
		index = UnityEngine.Random.Range(0, masterDatas.Length);
		result = masterDatas[index].Id;
		if (result == nowChooseId)
		{	// 古いと同じだったら次のものを選択する
			if (index+1 >= masterDatas.Length)
			{	// 最後なら一個目
				result = masterDatas[0].Id;
			}
			else
			{	// それ以外は次へ
				result = masterDatas[index+1].Id;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// キャラクター共通ミッションの古い要素の解除
	/// </summary>
	private void DeleteOldCommonCharacterMission(int deleteId)
	{
		// 無効なやつは実行しない
		if (deleteId <= 0)
		{
			// Ids of zero or less are ignored. A valid id is removed locally at once, and the
			// server removal runs as a coroutine.
			return;
		}
		// 古いIDをローカルデータから削除
		SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionData(deleteId);
		int[] rewards = new int[1];
		rewards[0] = deleteId;
		StartCoroutine(SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionDataFlow(rewards));
	}
	
	/// <summary>
	/// すべてのキャラクター共通ミッションを削除
	/// </summary>
	private void DropAllCommonCharacterMission()
	{
		// Removes every common character mission locally and on the server in one batch, or does
		// nothing when none exist.
		int[] rewards = SingletonMonoBehaviour<UserDataManager>.Instance.Mission.CheckAndGetCommonCharacterMissionIds();
		if (rewards != null && rewards.Length > 0)
		{
			SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionData(rewards);
			StartCoroutine(SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionDataFlow(rewards));
		}
	}
	
	
	/// <summary>
	/// 期間限定共通ミッションのローテーションを初期化
	/// </summary>
	public void RequestCommonLimitedMission()
	{
		m_RequestCommonLimitedMission = true;
	}
	
	/// <summary>
	/// ローカルの値の入替判定
	/// </summary>
	public bool CheckNowCommonLimitedMission()
	{
		MasterData.MasterMissionData[] masterIdList = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategoryTimeUsed(MissionDefs.Category.Event, MissionDefs.SubCategory.Common);
		// Compares the number of time-limited common event rows with the count stored in the
		// profile. On a difference the new count is stored and true is returned. Example: stored 3
		// and 4 in master data returns true once, and false afterwards.
		if ( masterIdList == null || SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return false;
		}
		if (SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CommonLimitedMissionNum == masterIdList.Length)
		{	// マスタのほうがデータがおおいから何かしらのローテーションが必要
			return false;
		}
		// 失えたローテーションの数を覚えておく
		SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CommonLimitedMissionNum = masterIdList.Length;
		// 合致しないならローテーションが必要
		return true;
	}
	
	/// <summary>
	/// 期間限定ミッションの新規挿入と、古い要素の解除
	/// </summary>
	private int ChooseNewCommonLimitedMissionID(int nowChooseID)
	{
		int result = 0;
		
		int index = 0;
		MasterData.MasterMissionData[] masterIdList = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionDataListInCategoryTimeUsed(MissionDefs.Category.Event, MissionDefs.SubCategory.Common);
		if ( masterIdList == null || SingletonMonoBehaviour<UserDataManager>.Instance == null)
		{
			return 0;
		}
		// 記録したいマスターデータのぶんだけストックしておくとします
		SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_CommonLimitedMissionNum = masterIdList.Length;

		// ランダムにいれかえ
		index = UnityEngine.Random.Range(0, masterIdList.Length);
		result = masterIdList[index].Id;
		if (result == nowChooseID)
		{	// 古いと同じだったら次のものを選択する
			if (index+1 >= masterIdList.Length)
			{	// 最後なら一個目
				result = masterIdList[0].Id;
			}
			else
			{	// それ以外は次へ
				result = masterIdList[index+1].Id;
			}
		}

		return result;
	}
	
	/// <summary>
	/// 期間限定ミッションの古い要素の解除
	/// </summary>
	private void DeleteOldCommonLimitedMission(int[] deleteIds)
	{
		// 無効なやつは実行しない
		if (deleteIds == null || deleteIds.Length <= 0)
		{
			// A null or empty array does nothing. Otherwise the ids are removed locally first,
			// then on the server through a coroutine.
			return;
		}
		// 古いIDをローカルデータから削除
		SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionData(deleteIds);
		// サーバーのデータも削除
		StartCoroutine(SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RemoveCommonMissionDataFlow(deleteIds));
	}
}
