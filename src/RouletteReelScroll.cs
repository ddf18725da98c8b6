using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using MasterData;

/// <summary>
/// ルーレットのリール UI.Scroll
/// </summary>
public class RouletteReelScroll : InfiniteScroll
{
	/// <summary>
	/// 最大速度
	/// </summary>
	const float RollSpeedMax_ms = -1f;
	/// <summary>
	/// 最低速度 比率
	/// </summary>
	const float RollSpeedMinRate = 0.075f;
	/// <summary>
	/// 放置時 回る時間
	/// </summary>
	const float WaitTimeMax = 10.0f;

	/// <summary>
	/// 現在の速度
	/// </summary>
	private float m_CurrentRollSpeed;
	/// <summary>
	/// 結果の目
	/// </summary>
	private int m_ResultValue;
	/// <summary>
	/// 止めるボタン押下可能か
	/// </summary>
	private bool m_CanPushStopButton = false;
	/// <summary>
	/// 次を止める判定
	/// </summary>
	private bool m_IsStop = false;

	/// <summary>
	/// 停止開始時の処理
	/// </summary>
	private Action m_BeginReelStopAction = null;
	
	/// <summary>
	/// ループ制御用の SE 再生者
	/// </summary>
	SoundControl.SoundPlayer m_sePlayer;

	/// <summary>
	/// プロパティ 止めるボタン押下可能か
	/// </summary>
	public bool CanPushStopButton{
		get{ return this.m_CanPushStopButton; }
	}

	/// <summary>
	/// プロパティ 結果
	/// </summary>
	public int ResultValue{
		get{ return this.m_ResultValue; }
	}
	
	/// <summary>
	/// プロパティ 止める時の開始処理
	/// </summary>
	public Action BeginReelStopAction{
		set{ this.m_BeginReelStopAction = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start ( )
	{
		base.Start();
	}

	/// <summary>
	/// 破棄時の処理
	/// </summary>
	void OnDestroy()
	{
		// 音が止まらない場合があるから、ここでも強めに止めておく。
		SoundControl.SoundManager.Stop (m_sePlayer);
		this.m_sePlayer = null;
	}
	
	/// <summary>
	/// 回転リール内容物の移動
	/// </summary>
	void Update ()
	{
		// Yのポジションが ＋ - (ItemSize) * n　だけ移動したら まわってると見せかけられる
		Vector3 pos = this.transform.localPosition;
		// The speed is added every frame. A negative speed lowers y.
		pos.y += this.m_CurrentRollSpeed;
		this.transform.localPosition = pos;

		UpdateItems ();
	}

	/// <summary>
	/// 止める
	/// </summary>
	public void ReelStop(){
		this.m_CanPushStopButton = false;
		this.m_IsStop = true;
	}

	/// <summary>
	/// 固定速度を取得
	/// </summary>
	private float GetRollSpeed(){
		// The per-frame step is -1 per millisecond of frame time. At 60 fps that is about -16.7
		// per frame, and the minimum at rate 0.075 is about -1.25.
		return RollSpeedMax_ms * (Time.deltaTime / (0.001f));
	}
	
	/// <summary>
	/// 最低回転速度を取得
	/// </summary>
	private float GetRollSpeedMin(){
		return GetRollSpeed () * RollSpeedMinRate;
	}

	/// <summary>
	/// 遅延回転について
	/// 高速で回転してきてどこで止めるか、ということにしてみます。
	/// </summary>
	/// <returns>The flow.</returns>
	public IEnumerator RollFlow ( Action stopCallback = null )
	{
		// 少しためてから回す
		yield return new WaitForSeconds (0.2f);

		// 0.3秒かけて最高速度へ
		float exTime = 0f;
		// The speed ramps up linearly from 0 to full over 0.3 seconds.
		while (exTime < 0.3f) {
			exTime += Time.deltaTime;
			this.m_CurrentRollSpeed = GetRollSpeed () * (exTime / 0.3f);
			yield return null;
		}

		// しばらく放置
		// 回ってるような音を流しながら
		// 放置時間が終わるか、this.m_IsStop が真になった瞬間ループから抜けて

		this.m_sePlayer = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay ("SE_roulette_roll", true);
		this.m_CanPushStopButton = true;
		exTime = 0f;
		// The reel spins until stop is pressed or 10 seconds pass.
		while (exTime < WaitTimeMax && !this.m_IsStop) {
			exTime += Time.deltaTime;
			this.m_CurrentRollSpeed = GetRollSpeed ();
			yield return null;
		}
		
		// 結果決定
		if (this.m_BeginReelStopAction != null)
			this.m_BeginReelStopAction ();
		
		if (stopCallback != null)
			stopCallback ();
		
		// 回転中の "回ってるっぽい音" を止める。
		SoundControl.SoundManager.Stop (m_sePlayer); 

		// ID決定
		if ( this.m_TargetId < 0 )
			// 決定していなければランダムに決定する
			this.m_TargetId = UnityEngine.Random.Range(0, this.m_ReelDataList.Length );


		//止めるボタンの処理を優先する為、ここで待つ
		//止めるボタンが押されたらストップモードに
		while (!this.m_StopStart) {
			yield return null;
		}

		// ○面の止める話。
		//○面のポジション計算
		float targetPosY = 0;
		// If no item has the target index, targetPosY stays 0.
		for ( int i = 0; i < this.m_itemList.Count; i++ ){
			if (m_itemList [i].ElemData.Index == this.m_TargetId ) {
				targetPosY = this.m_itemList [i].transform.localPosition.y;
				// 遅延で止めるのでランダム計算不要
				break;
			}
		}

		this.m_CurrentRollSpeed = RollSpeedMax_ms;

		// 目標位置。(ここで止まるようにしたい) ○面のポジション + A面のスタートポジション + (ローテーションエリア)  
		float startPosY = this.AnchoredPosition;
		// One full reel length is added so the reel passes a whole cycle before stopping. With 10
		// entries, ItemSize 100 and target y 200, the end is 1200.
		float endPosY = targetPosY + m_ReelDataList.Length * ItemSize; 

		float totalDis = endPosY - startPosY;	// 停止位置までの総距離

		// The loop ends within one minimum step of the end, so the reel stops near that point, not
		// exactly on it.
		while (Mathf.Abs (this.AnchoredPosition - endPosY) > Mathf.Abs (GetRollSpeedMin ()) ) { 

				// 停止位置までの残り距離
				float nowDis = endPosY - AnchoredPosition;
				// 残り距離に応じた転がり速度の調整
				float rate = (nowDis / totalDis);
				// The speed scales with the remaining fraction. At half the distance the rate is
				// 0.5.
				this.m_CurrentRollSpeed = GetRollSpeed () * rate;

				// ギリギリのトルクに対応
				if (Mathf.Abs (m_CurrentRollSpeed) < Mathf.Abs (GetRollSpeedMin ())) {
					// The speed is clamped to the minimum so the reel never stalls before reaching
					// the end.
					m_CurrentRollSpeed = GetRollSpeedMin ();
				}

				yield return null;
		}

		this.m_CurrentRollSpeed = 0;
		
		// The result comes from the target's reel data, not from where the reel visually stopped.
		this.m_ResultValue = this.m_ReelDataList[m_TargetId].Value;

		// ここである程度の位置で止まります
		yield break;
	}
}
