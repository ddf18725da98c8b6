/// <summary>
/// Turns mission, reward and shop data into display text, UI styling and changes to the player's
/// holdings, working through the App singletons MasterDataManager, UserDataManager, MissionManager
/// and GameMenuController. The name and text methods fetch strings from MasterDataManager.GetText
/// by text category and id and write them into UI Text labels. The Set methods add the granted
/// amount to the user profile or item store, and for several item kinds they then pass the same
/// amount to MissionManager.AddCount_Get so mission progress follows what was received. Master-data
/// rewards, API rewards and the two shop paths repeat one grant pattern, each keyed on different
/// fields and category codes. GetItemDisplayType classifies a mission, and that display type then
/// selects its title color and category icon.
/// </summary>
public class MissionItemUtility
{
	/// <summary>
	/// Maps a mission item type to its display name. Currency-like types read a fixed entry from
	/// the Global text category and ignore id. Item types pass id as the key into their own name
	/// category.
	/// </summary>
	public static string GetItemNameFromMissionData(MissionDefs.ItemType type, int id)
	{
		switch(type)
		{
		case MissionDefs.ItemType.Coin:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
		case MissionDefs.ItemType.Apple:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
		// All three diamond variants share one Global text entry, so a mission shows the same name
		// whichever diamond kind it tracks.
		case MissionDefs.ItemType.DiamondFree:
		case MissionDefs.ItemType.DiamondPay:
		case MissionDefs.ItemType.DiamondBoth:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
		case MissionDefs.ItemType.Dice:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100011);
		// From here on, id is the row key inside the category named in each case. For example,
		// Crystal with id 5 reads entry 5 of CrystalName.
		case MissionDefs.ItemType.Crystal:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, id);
		case MissionDefs.ItemType.Board:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, id);
		case MissionDefs.ItemType.DecoParts:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, id);
		case MissionDefs.ItemType.CharaCord:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, id);
		case MissionDefs.ItemType.City:
			return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, id);
		}

		// Any type without a case, such as the HappyPoint types, yields an empty string rather
		// than null, so callers can assign the result to a label without checking it.
		return string.Empty;
	}

	/// <summary>
	/// Fills optional name and count labels for a master-data reward and reports whether it did.
	/// The name is resolved into a local first and written only after the switch succeeds, so an
	/// unsupported type leaves both labels unchanged.
	/// </summary>
	public static bool GetRewardText(MasterData.RewardData reward, ref UnityEngine.UI.Text name, ref UnityEngine.UI.Text count)
	{
		string rewardName = string.Empty;
		if(reward != null)
		{
			switch(reward.Type)
			{
			case GameDefs.RewardItemType.Coin:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
				break;
			case GameDefs.RewardItemType.Apple:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
				break;
			case GameDefs.RewardItemType.Diamond:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
				break;
			case GameDefs.RewardItemType.Dice:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100011);
				break;
			case GameDefs.RewardItemType.GachaTicket:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100051);
				break;
			case GameDefs.RewardItemType.Crystal:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, reward.TableId);
				break;
			case GameDefs.RewardItemType.Board:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, reward.TableId);
				break;
			case GameDefs.RewardItemType.DecoParts:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, reward.TableId);
				break;
			case GameDefs.RewardItemType.CharaCorde:
				rewardName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, reward.TableId);
				break;
			// Reward types not listed, including RecoveryTicket, FriendPoint, OpenAreaLv and
			// WorldChange, return false here before either label is touched.
			default:
				return false;
			}

			// Each label is optional: a null name or count is skipped, and the method still
			// returns true.
			if(name != null)
			{
				name.text = rewardName;
			}
			if(count != null)
			{
				// The count label shows the raw reward Value, so a reward of 300 coins renders
				// "300" with no formatting or prefix.
				count.text = reward.Value.ToString();
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same mapping as GetRewardText, but for rewards received from the server, keyed on category
	/// and item_id. It writes name.text inside each case and count.text afterward, so both labels
	/// are dereferenced for every supported category.
	/// </summary>
	public static bool GetRewardTextFromAPI(NWMissionReward.RewardInfo reward, ref UnityEngine.UI.Text name, ref UnityEngine.UI.Text count)
	{
		if ( null != reward )
		{
			switch (reward.category)
			{
			case GameDefs.RewardItemType.Coin:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
				break;
			case GameDefs.RewardItemType.Apple:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
				break;
			case GameDefs.RewardItemType.Diamond:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
				break;
			case GameDefs.RewardItemType.Dice:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100011);
				break;
			case GameDefs.RewardItemType.GachaTicket:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100051);
				break;
			case GameDefs.RewardItemType.Crystal:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, reward.item_id);
				break;
			case GameDefs.RewardItemType.Board:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, reward.item_id);
				break;
			case GameDefs.RewardItemType.DecoParts:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName, reward.item_id);
				break;
			case GameDefs.RewardItemType.CharaCorde:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CordeName, reward.item_id);
				break;
			// RecoveryTicket and FriendPoint get names only on this path; GetRewardText returns
			// false for both.
			case GameDefs.RewardItemType.RecoveryTicket:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100004);	// リカバリチケット
				break;
			case GameDefs.RewardItemType.FriendPoint:
				name.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100061); // 友情ポイント
				break;
			// An unsupported category returns false before either label is written.
			default:
				return false;
			} // end switch

			// Reached only after a supported category has set the name, so the count always pairs
			// with a valid name.
			count.text = reward.count.ToString();
			return true;
		} // end if

		return false;
	}

	/// <summary>
	/// Applies a master-data reward to the player. A null reward or an unlisted type changes
	/// nothing. Most branches first update UserDataManager and then report the same amount to
	/// MissionManager so "get" missions advance.
	/// </summary>
	public static void SetReward(MasterData.RewardData reward)
	{
		if(reward != null)
		{
			switch(reward.Type)
			{
			// Currency rewards are reported with id 0 because they have no table row; item rewards
			// further down pass TableId instead.
			case GameDefs.RewardItemType.Coin:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(reward.Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, reward.Value);
				break;
			case GameDefs.RewardItemType.Apple:
			{
				// The apple cap comes from the happy-point master row selected by the first entry
				// of m_HappyPoint.
				MasterData.MasterHappyPointData happyPointMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterHappyPointData(
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0]);
				if(happyPointMaster != null)
				{
					// The reward is applied in full or not at all. With 95 apples, a cap of 100
					// and a reward of 5, the total is 100, which is not above the cap, so all 5
					// are added. A reward of 6 gives 101, so nothing is added and the mission
					// count is not advanced.
					if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + reward.Value > happyPointMaster.AppleMax)
					{
						UnityEngine.Debug.Log ("Reached Apple Max : " + happyPointMaster.AppleMax.ToString());
					}
					else
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(reward.Value);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, reward.Value);
					}
				}
				else
				{
					// With no master row there is no cap to check against, so the reward is
					// dropped and only a log line is written.
					UnityEngine.Debug.Log ("MasterHappyPointData.... error.: " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0].ToString ());
				}
				break;
			}
			case GameDefs.RewardItemType.Diamond:
				// Diamond rewards are counted toward missions as DiamondFree.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(reward.Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, reward.Value);
				break;
			case GameDefs.RewardItemType.Dice:
				// Dice rewards add moves only; no mission count is reported for them.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(reward.Value);
				break;
			case GameDefs.RewardItemType.Crystal:
				// TableId selects which crystal receives the amount, and the same id is passed to
				// the mission counter so per-crystal missions can match it.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(reward.TableId , reward.Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, reward.TableId, reward.Value);
				break;
			case GameDefs.RewardItemType.Board:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(reward.TableId, reward.Value);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, reward.TableId, reward.Value);
				break;
			case GameDefs.RewardItemType.DecoParts:
				// Deco parts are added one at a time, then the mission counter advances.
				for ( int i = 0; i < reward.Value; i++ )  {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(reward.TableId,1);
				}
				// The mission counter receives the full Value in one call. If Value is 0 or
				// negative, the loop adds nothing but this call still runs with that value.
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, reward.TableId, reward.Value);
				break;
			case GameDefs.RewardItemType.CharaCorde:
				// A costume part is granted once regardless of Value, so the mission count is
				// fixed at 1.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddAvatarPartsData(reward.TableId, true);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.CharaCord, reward.TableId, 1);
				break;
			case GameDefs.RewardItemType.CharaLike:
				// いらないような…
				break;
			// The area level opens only when TableId equals the world currently being played.
			// Because && short-circuits, AreaOpenLvSet is not even called for other worlds. When
			// it succeeds, AreaAddDistination supplies the new destinations, and OnAreaOpen
			// receives both the level in Value and that destination array.
			case GameDefs.RewardItemType.OpenAreaLv:
				// 都市レベルを開放
				if(reward.TableId == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld
					&& App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenLvSet(reward.Value))
				{
					// 目的地の追加
					int[] newDist = App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaAddDistination();
					// 通知
					GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuAreaOpenEvent>(
							"GameManager", "GameSceneController",
							null,
							(reciever, y) => reciever.OnAreaOpen(reward.Value, newDist));
				}
				break;
			case GameDefs.RewardItemType.GachaTicket:
				// Tickets and friend points adjust profile totals only and report nothing to
				// MissionManager.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddTicket(reward.Value);
				break;
			case GameDefs.RewardItemType.RecoveryTicket:	
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddRecoveryTicket( reward.Value );
				break;
			case GameDefs.RewardItemType.FriendPoint:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( reward.Value );
				break;
			case GameDefs.RewardItemType.WorldChange:
				// Value holds a world id here. The world is always made selectable, but
				// OnWorldChange is sent only when it differs from the current play world, so
				// granting the current world raises no event.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddSelectableWorld( reward.Value );
				if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != reward.Value )
				{	// 通知.
					GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuWorldChangeEvent>(
							"GameManager", "GameSceneController",
							null,
							(reciever, y) => reciever.OnWorldChange( reward.Value ));
				}
				break;
			} // end switch
		} // end if
	}

	/// <summary>
	/// Server-side counterpart of SetReward, using category, item_id and count. The optional param
	/// array carries the destinations used for OpenAreaLv, since this path does not compute them
	/// locally. For DecoParts it also refreshes the game menu lists.
	/// </summary>
	public static void SetRewardFromAPI(NWMissionReward.RewardInfo reward, int[] param=null )
	{
		if(reward != null)
		{
			switch(reward.category)
			{
			case GameDefs.RewardItemType.Coin:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(reward.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, reward.count);
				break;
			case GameDefs.RewardItemType.Apple:
			{
				//	上限アップ感謝祭チケット使っていれば
				if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple > 0 )
				{
					// A positive m_MaxApple overrides the master cap. As in SetReward, a total
					// that would exceed the cap drops the whole reward; equal to the cap is
					// allowed.
					if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + reward.count > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple )
					{
						UnityEngine.Debug.Log ("Reached Apple Max : " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple.ToString());
					}
					else
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(reward.count);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, reward.count);
					}
				}
				else
				{
					// With no override set, the cap falls back to the happy-point master row, the
					// same lookup SetReward uses.
					MasterData.MasterHappyPointData happyPointMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterHappyPointData(
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0]);
					if(happyPointMaster != null)
					{
						if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + reward.count > happyPointMaster.AppleMax)
						{
							UnityEngine.Debug.Log ("Reached Apple Max : " + happyPointMaster.AppleMax.ToString());
						}
						else
						{
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(reward.count);
							App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, reward.count);
						}
					}
					else
					{
						UnityEngine.Debug.Log ("MasterHappyPointData.... error.: " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0].ToString ());
					}
				}
				break;
			}
			case GameDefs.RewardItemType.Diamond:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(reward.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, reward.count);
				break;
			case GameDefs.RewardItemType.Dice:
				// As in SetReward, dice add moves without any mission count.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(reward.count);
				break;
			case GameDefs.RewardItemType.Crystal:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(reward.item_id , reward.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, reward.item_id, reward.count);
				break;
			case GameDefs.RewardItemType.Board:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(reward.item_id, reward.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, reward.item_id, reward.count);
				break;
			case GameDefs.RewardItemType.DecoParts:
				for ( int i = 0; i < reward.count; i++ )  {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(reward.item_id,1);
				}
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, reward.item_id, reward.count);
				// The master row is needed only for the menu refresh below. Inventory and mission
				// counts have already been updated before it is looked up.
				MasterData.MasterDecopartsData	deco = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(reward.item_id);
				// If no master row exists, the refresh is skipped, but the parts already added
				// stay in the inventory.
				if ( null == deco )	break;
				// The list is updated with a count of 1 regardless of how many parts were granted.
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(deco, 1, false, false);
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoListDisplay();
				break;
			case GameDefs.RewardItemType.CharaCorde:
				// Granted once, so the mission count is fixed at 1 whatever count is.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddAvatarPartsData(reward.item_id, true);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.CharaCord, reward.item_id, 1);
				break;
			case GameDefs.RewardItemType.CharaLike:
				// いらないような…
				break;
			// Same world check and short-circuit as in SetReward. Here the caller's param array is
			// both stored through AddDistinations and forwarded to OnAreaOpen; with the default
			// null, null reaches both calls.
			case GameDefs.RewardItemType.OpenAreaLv:
				// 都市レベルを開放
				if(reward.item_id == App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld
					&& App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AreaOpenLvSet(reward.count))
				{
					// 目的地の追加
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.AddDistinations(param);
					// 通知
					GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuAreaOpenEvent>(
							"GameManager", "GameSceneController",
							null,
							(reciever, y) => reciever.OnAreaOpen(reward.count, param));
				}
				break;
			case GameDefs.RewardItemType.GachaTicket:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddTicket(reward.count);
				break;
			case GameDefs.RewardItemType.RecoveryTicket:	
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddRecoveryTicket( reward.count );
				break;
			case GameDefs.RewardItemType.FriendPoint:	// 友情ポイント
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( reward.count );
				break;
			case GameDefs.RewardItemType.WorldChange:
				// count is used as the world id: the world is made selectable, and the event fires
				// only if it is not the world already in play.
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddSelectableWorld( reward.count );
				if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld != reward.count )
				{	// 通知.
					GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuWorldChangeEvent>(
							"GameManager", "GameSceneController",
							null,
							(reciever, y) => reciever.OnWorldChange( reward.count ));
				}
				break;
			} // end switch
		} // end if
	}

	/// <summary>
	/// Returns now as a fraction of range, clamped to 0..1.
	/// </summary>
	public static float GetValueRate(int now, int range)
	{
		// Guards the division: a zero or negative range gives 0 instead of an infinite or NaN
		// rate.
		if(range <= 0)
		{
			return 0.0f;
		}

		// For example, 30 of 120 gives 0.25, 150 of 120 clamps to 1.0, and a negative now clamps
		// to 0.
		return UnityEngine.Mathf.Clamp(now/(float)range, 0.0f, 1.0f);
	}
	//	レコメンドアイテム所得
	public static void SetBuyRecommendShopItemData(NWRecommendShopLineup.SetInfo data )
	{
		// Grants a purchased recommend-shop set. The category is a plain integer, and each case
		// repeats the grant pattern of SetRewardFromAPI with count and item_id. A null set does
		// nothing.
		if ( null != data ) {
			// Categories without a case, such as 11 or anything above 14, fall out of the switch
			// with no effect.
			switch (data.category)
			{
			case 1:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(data.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, data.count);
				break;
			// Same two-level apple cap as SetRewardFromAPI: m_MaxApple when positive, otherwise
			// the happy-point master row. A total above the cap drops the whole amount.
			case 2:
			{
				//	上限アップ感謝祭チケット使っていれば
				if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple > 0 )
				{
					if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + data.count > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple )
					{
						UnityEngine.Debug.Log ("Reached Apple Max : " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple.ToString());
					}
					else
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(data.count);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, data.count);
					}
				}
				else
				{
					MasterData.MasterHappyPointData happyPointMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterHappyPointData(
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0]);
					if(happyPointMaster != null)
					{
						if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + data.count > happyPointMaster.AppleMax)
						{
							UnityEngine.Debug.Log ("Reached Apple Max : " + happyPointMaster.AppleMax.ToString());
						}
						else
						{
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(data.count);
							App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, data.count);
						}
					}
					else
					{
						UnityEngine.Debug.Log ("MasterHappyPointData.... error.: " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0].ToString ());
					}
				}
				break;
			}
			case 3:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(data.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, data.count);
				break;
			case 4:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(data.count);
				break;
			case 5:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(data.item_id , data.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, data.item_id, data.count);
				break;
			case 6:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(data.item_id, data.count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, data.item_id, data.count);
				break;
			// Parts are added one at a time and then counted once with the full count, as in the
			// reward paths.
			case 7:
				for ( int i = 0; i < data.count; i++ )  {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(data.item_id,1);
				}
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, data.item_id, data.count);
				// The menu lists refresh only when the master row exists; the inventory change
				// above happens either way.
				MasterData.MasterDecopartsData	deco = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(data.item_id);
				if ( null == deco )	break;
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(deco, 1, false, false);
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoListDisplay();
				break;
			case 8:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddAvatarPartsData(data.item_id, true);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.CharaCord, data.item_id, 1);
				break;
			// Categories 9 and 10 are accepted but change nothing.
			case 9:
				// いらないような…
				break;
			case 10:
				// いらないような…
				break;
			// Tickets and friend points update profile totals with no mission count.
			case 12:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddTicket(data.count);
				break;
			case 13:	
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddRecoveryTicket( data.count );
				break;
			case 14:	// 友情ポイント
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( data.count );
				break;
			} // end switch
		} // end if
	}
	//	便利ショップ所得
	public static void SetBuyBenriitemShopItemData(GameMoneyShopItemData data )
	{
		// Same grant logic and category codes as SetBuyRecommendShopItemData, read from the Benri_
		// fields of a money-shop item. A null item does nothing.
		if ( null != data ) {
			// As with the recommend shop, category 11 and values outside 1..14 are ignored.
			switch (data.Benri_category)
			{
			case 1:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(data.Benri_item_count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin, 0, data.Benri_item_count);
				break;
			// All or nothing against m_MaxApple when set, otherwise against the happy-point master
			// cap; the mission count advances only when apples are actually added.
			case 2:
			{
				//	上限アップ感謝祭チケット使っていれば
				if ( App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple > 0 )
				{
					if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + data.Benri_item_count > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple )
					{
						UnityEngine.Debug.Log ("Reached Apple Max : " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple.ToString());
					}
					else
					{
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(data.Benri_item_count);
						App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, data.Benri_item_count);
					}
				}
				else
				{
					MasterData.MasterHappyPointData happyPointMaster = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterHappyPointData(
						App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0]);
					if(happyPointMaster != null)
					{
						if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + data.Benri_item_count > happyPointMaster.AppleMax)
						{
							UnityEngine.Debug.Log ("Reached Apple Max : " + happyPointMaster.AppleMax.ToString());
						}
						else
						{
							App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(data.Benri_item_count);
							App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple, 0, data.Benri_item_count);
						}
					}
					else
					{
						UnityEngine.Debug.Log ("MasterHappyPointData.... error.: " + App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_HappyPoint[0].ToString ());
					}
				}
				break;
			}
			case 3:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(data.Benri_item_count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DiamondFree, 0, data.Benri_item_count);
				break;
			case 4:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(data.Benri_item_count);
				break;
			case 5:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(data.Benri_item_id , data.Benri_item_count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal, data.Benri_item_id, data.Benri_item_count);
				break;
			case 6:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(data.Benri_item_id, data.Benri_item_count);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, data.Benri_item_id, data.Benri_item_count);
				break;
			// Deco parts go in one per call, then a single mission report uses the full
			// Benri_item_count.
			case 7:
				for ( int i = 0; i < data.Benri_item_count; i++ )  {
					App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddUserDecopartsData(data.Benri_item_id,1);
				}
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.DecoParts, data.Benri_item_id, data.Benri_item_count);
				// A missing master row skips only the menu refresh; the parts and mission count
				// remain applied.
				MasterData.MasterDecopartsData	deco = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(data.Benri_item_id);
				if ( null == deco )	break;
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoPartsListDisplay(deco, 1, false, false);
				App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDecoListDisplay();
				break;
			case 8:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddAvatarPartsData(data.Benri_item_id, true);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.CharaCord, data.Benri_item_id, 1);
				break;
			case 9:
				// いらないような…
				break;
			case 10:
				// いらないような…
				break;
			// No mission report for tickets or friend points on this path either.
			case 12:
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddTicket(data.Benri_item_count);
				break;
			case 13:	
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddRecoveryTicket( data.Benri_item_count );
				break;
			case 14:	// 友情ポイント
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddFriendPoint( data.Benri_item_count );
				break;
			} // end switch
		} // end if
	}
	/// <summary>
	/// Classifies a mission for display. Movement and build targets map directly, while Have and
	/// Get/Buy defer to the target item type. GetTitleColor and GetCategoryIconName consume the
	/// result.
	/// </summary>
	public static MissionDefs.ItemDisplayType GetItemDisplayType(MasterData.MasterMissionData data)
	{
		// A null mission is treated as Other, so the color and icon helpers still receive a usable
		// value.
		if(data == null)
		{
			return MissionDefs.ItemDisplayType.Other;
		}

		switch(data.TargetKind)
		{
		// Single- and multi-destination arrival missions both display as Move.
		case MissionDefs.TargetKind.Arrive: // fall through
		case MissionDefs.TargetKind.ArriveMulti:
			return MissionDefs.ItemDisplayType.Move;
		case MissionDefs.TargetKind.Build:
		case MissionDefs.TargetKind.BuildRare1:
		case MissionDefs.TargetKind.BuildRare2:
		case MissionDefs.TargetKind.BuildRare3:
		case MissionDefs.TargetKind.BuildRare4:
		case MissionDefs.TargetKind.BuildRare5:
			return MissionDefs.ItemDisplayType.Build;
		// Have missions display as HappyPoint only for happy-point targets; holding anything else
		// is Other.
		case MissionDefs.TargetKind.Have:
			return GetHaveDisplayType(data);
		// Get and Buy share one rule: DecoParts targets become DecoCollect, and every other target
		// becomes Collect.
		case MissionDefs.TargetKind.Get: 
		case MissionDefs.TargetKind.Buy:
			return GetCollectDisplayType(data);
		}

		// Target kinds without a case end here as Other.
		return MissionDefs.ItemDisplayType.Other;
	}

	/// <summary>
	/// Accepts the overall happy-point type and each regional variant, so a regional mission still
	/// groups with the others.
	/// </summary>
	private static MissionDefs.ItemDisplayType GetHaveDisplayType(MasterData.MasterMissionData data)
	{
		switch(data.TargetType)
		{
		case MissionDefs.ItemType.HappyPoint:
		case MissionDefs.ItemType.HappyPointHokkaido:
		case MissionDefs.ItemType.HappyPointTohoku:
		case MissionDefs.ItemType.HappyPointKanto:
		case MissionDefs.ItemType.HappyPointChubu:
		case MissionDefs.ItemType.HappyPointKinki:
		case MissionDefs.ItemType.HappyPointChugoku:
		case MissionDefs.ItemType.HappyPointShikoku:
		case MissionDefs.ItemType.HappyPointKyusyu:
			return MissionDefs.ItemDisplayType.HappyPoint;
		}

		// Any non-happy-point target of a Have mission displays as Other.
		return MissionDefs.ItemDisplayType.Other;
	}

	/// <summary>
	/// Never returns Other: any target that is not DecoParts counts as a generic Collect.
	/// </summary>
	private static MissionDefs.ItemDisplayType GetCollectDisplayType(MasterData.MasterMissionData data)
	{
		switch(data.TargetType)
		{
		case MissionDefs.ItemType.DecoParts:
			return MissionDefs.ItemDisplayType.DecoCollect;
		}
		return MissionDefs.ItemDisplayType.Collect;
	}

	/// <summary>
	/// Returns an opaque title color for a display type. Components are 0..255 values divided by
	/// 255, and the three-argument Color constructor leaves alpha at 1.
	/// </summary>
	public static UnityEngine.Color GetTitleColor(MissionDefs.ItemDisplayType type)
	{
		switch(type)
		{
		case MissionDefs.ItemDisplayType.Move:
			// For example, 150/255 is about 0.59, so Move has red 0.59, green about 0.54 and blue
			// 0.92.
			return new UnityEngine.Color(150.0f / 255.0f, 137.0f / 255.0f, 0.92f);
		case MissionDefs.ItemDisplayType.Build:
			return new UnityEngine.Color(0.0f, 197.0f / 255.0f, 209.0f / 255.0f);
		case MissionDefs.ItemDisplayType.HappyPoint:
			return new UnityEngine.Color(249.0f / 255.0f, 126.0f / 255.0f, 184.0f / 255.0f);
		case MissionDefs.ItemDisplayType.Collect:
		case MissionDefs.ItemDisplayType.DecoCollect:
			return new UnityEngine.Color(255.0f / 255.0f, 200.0f / 255.0f, 50.0f / 255.0f);
		}

		// Other, or any type without a case, gets this fallback color, with red 1.0, green about
		// 0.55 and blue about 0.31.
		return new UnityEngine.Color(255.0f / 255.0f, 140.0f / 255.0f, 78.0f / 255.0f);
	}

	/// <summary>
	/// Returns a sprite name for the category icon. Both collect types share one title color but
	/// use different icons.
	/// </summary>
	public static string GetCategoryIconName(MissionDefs.ItemDisplayType type)
	{
		switch(type)
		{
		case MissionDefs.ItemDisplayType.Move:
			return "Icon_category01";
		case MissionDefs.ItemDisplayType.Build:
			return "Icon_category02";
		case MissionDefs.ItemDisplayType.HappyPoint:
			return "Icon_category03";
		case MissionDefs.ItemDisplayType.Collect:
			return "Icon_category04";
		// DecoCollect reuses the Build icon name rather than the Collect one.
		case MissionDefs.ItemDisplayType.DecoCollect:
			return "Icon_category02";
		}
		// Other, or any type without a case, uses the fifth icon.
		return "Icon_category05";
	}
}
