/*
 * Fetches today's multi-goal schedule for a world. Perther clears earlier multi-destination push
 * notifications and schedules one reminder per entry, ten minutes before its start time. It then
 * copies the schedule into the user's board. The notification step runs only when both
 * PushNotificationController and MasterDataManager instances exist. The board copy runs only when
 * UserDataManager exists. ErrorPerther keeps only the status, and Destroy frees the network object
 * when Request obtained one.
 */
using UnityEngine;
using System;

public class NetworkRequestMultiGoalTodaySchedule : NetworkRequestBase {

	private NWMultiGoalTodaySchedule.SendData	m_Param;

	private Response	m_ResponseData = null;

	//================================================================================
	// リクエスト情報クラス
	//--------------------------------------------------------------------------------
	public class Response : NetworkRequestBase.Response {

		public NWMultiGoalTodaySchedule.TodaySchedule[] today_schedule;
	}

	//================================================================================
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public NetworkRequestMultiGoalTodaySchedule(int worldId) {

		Debug.Log("call:MultiGoalTodaySchedule.Constructor");

		m_Param = new NWMultiGoalTodaySchedule.SendData(worldId);

		// Left false here; NetworkRequestBase decides its effect.
		m_Suicide = false;
	}

	//================================================================================
	// リクエスト発行
	//--------------------------------------------------------------------------------
	public override void Request() {

		Debug.Log("call:MultiGoalTodaySchedule.Request");

		NWMultiGoalTodaySchedule obj = NetWorkHelper.Instance.GetNWClass<NWMultiGoalTodaySchedule>();

		if (obj != null) {
			
			obj.Connect(m_Param, m_OnNetworkSuccess, m_OnNetworkFail);
		}
			
		// Null is kept when no object was handed out, so Destroy later returns early.
		m_NWObj = obj;
	}

	//================================================================================
	// 通信結果取得(正常)
	//--------------------------------------------------------------------------------
	public override void Perther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalTodaySchedule.Perther");

		// networkBase must be an NWMultiGoalTodaySchedule; otherwise response is null and the next
		// read throws.
		NWMultiGoalTodaySchedule response = networkBase as NWMultiGoalTodaySchedule;

		m_ResponseData = new Response();
		m_ResponseData.result_code = (NetWorkError.ErrorStatus)response.response_code;

		// The response holds the same array reference as the network object, not a copy.
		m_ResponseData.today_schedule = response.today_schedule;

        // 一旦リセット
        if (PushNotificationController.Instance != null
        &&  MasterDataManager.Instance          != null )
        {
		    // Old reminders of this category are removed before new ones are scheduled, so a
		    // repeated fetch does not leave duplicates of the same reminders.
		    PushNotificationController.Instance.ClearMessage(PushNotificationController.Category.MultiDistination);

            string title  = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Global, 800002, true );
            // Title and text are fetched once and shared by every reminder.
            string text	  = MasterDataManager.Instance.GetText( MasterDataManager.TextCategory.Home, 2102001, true );

		    for (int i = 0; i < response.today_schedule.Length; ++i) {

			    // DateTime.Parse throws FormatException on a start_time it cannot read.
			    // today_schedule must be non-null here.
			    DateTime time =  DateTime.Parse(response.today_schedule[i].start_time);
			    // Each reminder fires ten minutes early; a start of 12:00 gives 11:50.
			    PushNotificationController.Instance.SchedulingMessage(PushNotificationController.Category.MultiDistination, time.AddMinutes(-10), title, text);
		    }
        }

        UserDataManager userData = UserDataManager.Instance;
		if(userData != null)
		{
            int index = 0;
            // A new array of the same length is allocated, so the board does not share the array
            // object held by the response.
            userData.Board.MultiSchedule = new NWMultiGoalTodaySchedule.TodaySchedule[m_ResponseData.today_schedule.Length];
            foreach(NWMultiGoalTodaySchedule.TodaySchedule sche in m_ResponseData.today_schedule)
            {
                // Entries are copied in order, so index i on the board matches index i in the
                // response.
                userData.Board.MultiSchedule[index] = sche;
                index++;
            }
        }
	} 

	//================================================================================
	// 通信結果取得(エラー検出)
	//--------------------------------------------------------------------------------
	public override void ErrorPerther(NetWorkError.ErrorStatus status, NetWorkBase networkBase) {

		Debug.Log("call:MultiGoalTodaySchedule.ErrorPerther");

		m_ResponseData = new Response();
		// Notifications and the board schedule are left unchanged when the call fails.
		m_ResponseData.result_code = status;
	}

	//================================================================================
	// 破棄処理
	//--------------------------------------------------------------------------------
	public override void Destroy() {

		Debug.Log("call:MultiGoalTodaySchedule.Destroy");

		if (m_NWObj == null) {
			return;
		}

        NetWorkHelper netWorkHelper = NetWorkHelper.Instance;
        netWorkHelper.DelNWClass<NWMultiGoalTodaySchedule>();
	}

    //================================================================================
    // 取得処理
    //--------------------------------------------------------------------------------
    public Response response {
		// Null until a result has been handled.
		get { return m_ResponseData; }
	}
}
