/*
 * Keeps a persistent list of NetWorkBase components added to this GameObject and drives the
 * connect indicator from how many of them are unfinished. GetNWClass reuses a component of the
 * requested type or adds one, while CreateNWClass always adds one. Each frame Update counts
 * entries whose isDone() is false, shows the indicator once requests have been pending for 0.5 s
 * in total, and hides it only after the 0.3 s hide countdown runs out.
 */
using System.Collections.Generic;

using UnityEngine;




public class NetWorkHelper : App.SingletonMonoBehaviour<NetWorkHelper> 

  {

	public List<NetWorkBase> m_NWBaseList;//通信をしないといけないやつを全部ここに入れる

	//data

	readonly public float m_DelayIntervalShow = 0.5f;//片道表示する遅延時間

	readonly public float m_DelayIntervalHide = 0.3f;//片道表示終わった後に待機する時間

	public float m_showDelayTime = 0;

	public float m_hideDelayTime;



	//関数



	protected override void OnAwake()

	{

		//シングルトンなのでゲーム再開時に同じものが2つ立ってたら出来損ない判定

		if (this != App.SingletonMonoBehaviour<NetWorkHelper>.Instance)

		{

			// A second instance removes only this component and returns before DontDestroyOnLoad,
			// so the list lives on the first instance.
			Destroy(this);

			return;

		}



		DontDestroyOnLoad(base.gameObject);



		this.m_NWBaseList = new List<NetWorkBase>();

	}


      
	// Update is called once per frame

	void Update()

	{

      if (GetConnectCntExclude() > 0)

		{



			//データ取得中の場合

			//ラグ軽減のため遅延させて表示する

			this.m_showDelayTime += Time.deltaTime;



			// At 60 fps, about 30 frames of pending requests reach 0.5 s; from then on Show runs
			// every frame and the hide timer is reset to 0.3 s.
			if (m_showDelayTime >= this.m_DelayIntervalShow)

			{

				this.m_hideDelayTime = this.m_DelayIntervalHide;

				//フェードメニューインジケーター表示（サーバー通信）

				App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().Show(MenuIndicator.Types.Connect);

			}



			if (this.m_hideDelayTime > 0)

			{

				this.m_hideDelayTime -= Time.deltaTime;

			}

		}

		else//データを全部読み込めたら

		{

			//表示遅延時間はリセット

			this.m_showDelayTime = 0;



			//片道表示時間後に消えるように

         //点滅しないように最後にcall
			if (this.m_hideDelayTime <= 0)

			{

				// Once nothing is pending, the indicator lingers for the rest of the hide time, so
				// a short gap between requests does not make it blink.
				this.m_hideDelayTime = 0;

				//フェードメニューインジケーター表示（サーバー通信）(データ取得完了)

				App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().Hide(MenuIndicator.Types.Connect);

			}

			else

			{

				this.m_hideDelayTime -= Time.deltaTime;

			}

		}

	}



	public void IndicatorDispExtend()//とりあえず呼んでインジケーターを表示しとく

	{

		// Resetting the hide timer keeps an early Show visible for at least 0.3 s after requests
		// stop.
		m_hideDelayTime = m_DelayIntervalHide;

		if (!App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().IsShow(MenuIndicator.Types.Connect))

		{

			App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().Show(MenuIndicator.Types.Connect);

		}

	}



	//今ネットワークに触っているものの数

	public int GetConnectCnt()

	{

		int ret = 0;

		for (int ii = 0; ii < m_NWBaseList.Count; ii++)

		{

			if (m_NWBaseList[ii].isDone() == false)

			{

				ret++;

			}

		}



		return ret;

	}



	/// <summary>

	/// 通信をしているものの数

	/// </summary>

	/// <returns></returns>

	public int GetConnectCntExclude()

	{

		int ret = 0;

		for (int ii = 0; ii < m_NWBaseList.Count; ii++)

		{

         if (m_NWBaseList[ii].isDone() == false)
			{

				ret++;

			}
		}



		return ret;

	}



	//通信クラスを検索

	public int SearchNWClass<ClassType>()

	{

		int ret = -1;

		int num = m_NWBaseList.Count;



		for (int ii = 0; ii < num; ii++)

		{

			// The first match wins, subclasses included; -1 means no match.
			if (m_NWBaseList[ii] is ClassType) { ret = ii; break; }

		}



		return ret;

	}

    //通信クラスを削除

	public bool DelNWClass<ClassType>()

	{

		for (int ii = 0; ii < m_NWBaseList.Count; ii++)

		{

         if (m_NWBaseList[ii] is ClassType)
			{

				// Only the first matching component is removed, and Unity destroys it at the end
				// of the frame.
				Destroy(m_NWBaseList[ii]);

				m_NWBaseList.RemoveAt(ii);

				return true;

			}
		}



		return false;

	}



	//ゲームオブジェクトにInstance取得クラスが追加されてなかったら、自動的に追加される

	public NWClass GetNWClass<NWClass>()

		where NWClass : NetWorkBase

	{

		int ii;

		NWClass ins = default(NWClass);



		ii = SearchNWClass<NWClass>();

		if (ii >= 0)

		{

			ins = m_NWBaseList[ii] as NWClass;

		}



		if (ins == null)

		{

			ins = this.gameObject.AddComponent<NWClass>();

			m_NWBaseList.Add(ins);

		}



		return ins;

	}



	public NWClass CreateNWClass<NWClass>()

		where NWClass : NetWorkBase

	{

		NWClass ins = default(NWClass);



		// A new component is added even when one of this type exists, and GetNWClass later returns
		// the earlier one.
		ins = this.gameObject.AddComponent<NWClass>();

		m_NWBaseList.Add(ins);



		return ins;

	}

}
