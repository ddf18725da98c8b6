/*
 * Keeps an in-game clock that follows the local system time until SetBaseTime supplies a server
 * time string, after which the clock is that time plus the real seconds elapsed since the call.
 * Update refreshes the cached now, nowSec and the inspector display string once per frame, while
 * calcNow and calcNowSec compute the same value on demand. The border-time helpers find the 04:00
 * boundary of a day relative to a given time.
 */
using UnityEngine;

/// <summary>
/// ゲーム内の時間
/// </summary>
public class InGameDateTime : App.SingletonMonoBehaviour<InGameDateTime> {

	private System.DateTime m_BaseTime = System.DateTime.MinValue;
	private double m_BaseSec;
	private System.DateTime m_Now = System.DateTime.MinValue;
	private double m_NowSec;

	[SerializeField]
	private string m_NowTimeString = string.Empty;
	[SerializeField]
	private string m_SyncServer = string.Empty;

	void Update () {
		if (false == isSync) {
			m_Now = System.DateTime.Now;
		} else {
			// Elapsed time is measured in UTC seconds, so a base of 12:00:00 set 90 real seconds
			// ago yields 12:01:30.
			m_Now = m_BaseTime.AddSeconds (this.GetNowRealTimeSec - m_BaseSec);
		}
		System.TimeSpan now = new System.TimeSpan (m_Now.Ticks);
		m_NowSec = now.TotalSeconds;

		if (false == isSync) {
			m_NowTimeString = "Local: " + m_Now.ToString ("yyyy/MM/dd HH:mm:ss.fff");
		} else {
			m_NowTimeString = "Sync: " + m_Now.ToString ("yyyy/MM/dd HH:mm:ss.fff");
		}
	}

	public void SetBaseTime(string baseTimeStr)
	{
		System.DateTime baseTime = System.DateTime.MinValue;
		try {
			baseTime = System.DateTime.Parse (baseTimeStr);
		} catch {
			// An unparsable string leaves the previous base time and sync state unchanged.
			return;
		}

		m_BaseTime = baseTime;
		m_BaseSec = GetNowRealTimeSec;
		System.Uri uri = new System.Uri (NetWorkURL.GetURLDomain ());
		m_SyncServer = uri.Host;
	}

	public System.DateTime now {
		get{ 
			return m_Now;
		}
	}

	public double nowSec {
		get{ 
			return m_NowSec;
		}
	}

	public System.DateTime calcNow {
		get{
			System.DateTime now;
			if (false == isSync) {
				now = System.DateTime.Now;
			} else {
				now = m_BaseTime.AddSeconds (this.GetNowRealTimeSec - m_BaseSec);
			}
			return now;
		}
	}

	public double calcNowSec {
		get{
			System.DateTime now = calcNow;
			System.TimeSpan timeSpan = new System.TimeSpan (now.Ticks);
			double nowSec = timeSpan.TotalSeconds;

			return nowSec;
		}
	}

	public System.DateTime baseTime {
		get {
			return m_BaseTime;
		}
	}

	public bool isSync {
		get {
			return (m_BaseTime != System.DateTime.MinValue);
		}
	}

	public System.DateTime GetBorderTime(System.DateTime baseTime) {
		System.DateTime borderTime; 

		borderTime = baseTime.Date;
		borderTime = borderTime.AddHours (4);
		borderTime = borderTime.AddMinutes (0);

		return borderTime;
	}

	public System.DateTime GetBorderTime() {
		return this.GetBorderTime (now);
	}

	public System.DateTime GetNextBorderTime(System.DateTime baseTime) {
		System.DateTime borderTime = GetBorderTime (baseTime);
		// A time at or after that day's 04:00 moves to the next day: 10:00 gives tomorrow 04:00,
		// 03:00 gives today 04:00, and exactly 04:00 gives tomorrow.
		if (borderTime <= baseTime) {
			borderTime = borderTime.AddDays (1);
		}
		return borderTime;
	}

	public System.DateTime GetNextBorderTime() {
		return this.GetNextBorderTime (now);
	}

	private double GetNowRealTimeSec {
		get{
			System.DateTime nowRealTime = System.DateTime.Now.ToUniversalTime();

			return new System.TimeSpan (nowRealTime.Ticks).TotalSeconds;
		}
	}
}
