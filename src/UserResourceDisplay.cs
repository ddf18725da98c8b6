/*
 * Shows one player resource as a number, with an optional "/max" part, an effect animator and a
 * shop button. Setup and ChangeValueForce set the displayed and target values at once. The
 * ChangeValue and ChangeMaxValue coroutines ease the shown number toward a new target one frame at
 * a time, and each refuses to start while its own easing is still running. The button handlers
 * share a touch lock on GameSceneController before forwarding to the shop callback from Setup or
 * starting the apple sale flow, which chains a confirmation dialog, a price request, a sale dialog
 * and a result dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;	// IComparableを使用するため

using UnityEngine.UI;

public class UserResourceDisplay : MonoBehaviour {
	/// <summary>
	/// Now is what the text shows and Target is where an easing run is heading. Setup and
	/// ChangeValueForce set them equal, and a finished run leaves them equal, which is the
	/// condition ChangeValue checks before starting.
	/// </summary>
	private int m_NowValue = 0;
	private int m_TargetValue = 0;
	private int m_NowMaxValue = 0;
	private int m_TargetMaxValue = 0;

	private Action<ShopTopWindow.ShopSelect> m_CallShopAction = null;

	[SerializeField] GameObject m_Root = null;
	[SerializeField] MultiImageSelector m_IconImage = null;
	[SerializeField]
	private Text m_MainValueText = null;
	[SerializeField]
	private Text m_MaxValueText = null;
	[SerializeField] Animator			m_EffectAnimator = null;
	[SerializeField]
	private Text m_ChangeValueText = null;

	[SerializeField]
	private Button m_ShopButton = null;
	//----------------------------------------------------------------------
	/*!
		@brief	Root座標
	*/
	public Vector3 RootPosition
	{
		get
		{
			if (m_Root == null)
			{
				return Vector3.zero;
			}

			return m_Root.transform.position;
		}
	}	// RootPosition
	//----------------------------------------------------------------------
	/*!
		@brief	IconImage座標
	*/
	public Vector3 IconPosition
	{
		get
		{
			if (m_IconImage == null)
			{
				return Vector3.zero;
			}

			return m_IconImage.transform.position;
		}
	}	// IconPosition
	//----------------------------------------------------------------------
	/*!
		@brief	指定した値で初期化
	*/
	public void Setup(
		int value , 
		int maxValue = 0 ,
		Action<ShopTopWindow.ShopSelect> callShopAction = null ,
		bool buttonVisible = true
	){
		// m_MainValueText and m_EffectAnimator are used here without null checks, so both must be
		// assigned; the max text and shop button are optional.
		m_CallShopAction = callShopAction;

		m_TargetValue = value;
		m_NowValue = m_TargetValue;
		m_MainValueText.text = m_NowValue.ToString();
		//--------------------------------------
		if( m_MaxValueText )
		{
			m_TargetMaxValue = maxValue;
			m_NowMaxValue = m_TargetMaxValue;
			m_MaxValueText.text = "/" + m_NowMaxValue.ToString();
		}
		//--------------------------------------

		m_EffectAnimator.gameObject.SetActive( false );

		if( m_ShopButton )
		{
			m_ShopButton.gameObject.SetActive( buttonVisible );
		}

	}	// Setup()
	//----------------------------------------------------------------------
	/*!
		@brief	指定した値を強制的に表示
	*/
	public void ChangeValueForce( int value , int maxValue = 0 )
	{
		m_TargetValue = value;
		m_NowValue = m_TargetValue;
		m_MainValueText.text = m_NowValue.ToString();
		//--------------------------------------
		if( m_MaxValueText )
		{
			m_TargetMaxValue = maxValue;
			m_NowMaxValue = m_TargetMaxValue;
			m_MaxValueText.text = "/" + m_NowMaxValue.ToString();
		}
		//--------------------------------------

		m_EffectAnimator.gameObject.SetActive( false );

	}	// ChangeValueForce()
	//----------------------------------------------------------------------
	/*!
		@brief	指定した値に変化演出
	*/
	public IEnumerator ChangeValue( int value , int maxValue = 0 )
	{
		// Starts only when the value differs and no earlier run is still easing (now equals
		// target); a call made mid-run returns at once without changing anything.
		if( value != m_NowValue && m_NowValue == m_TargetValue )
		{
			int diff = value - m_NowValue;

			if(
				diff != 0
			&&	m_TargetValue != value
			)
			{
				// The format puts a sign on non-zero numbers, so a diff of 50 gives "+50" and -20
				// gives "-20"; the shown difference is taken before any clamp to maxValue below.
				m_ChangeValueText.text = diff.ToString( "+#;-#;" );
				m_TargetValue = value;

				int hash = Animator.StringToHash( "upGoletext" );

				// A decrease switches to the other animator state, and the easing waits until that
				// animation finishes.
				if( value < m_NowValue )
				{
					hash = Animator.StringToHash( "DownGoletext" );
				}

				m_EffectAnimator.gameObject.SetActive( true );
				yield return StartCoroutine( MenuUtility.PlayAnimation( m_EffectAnimator , hash ) );
				m_EffectAnimator.Stop();
				m_EffectAnimator.gameObject.SetActive( false );

				// The rate starts at 30, or at Application.targetFrameRate when that is not -1,
				// and is then scaled by 0.3.
				float baseFrameRate = 30;
				int applicationBaseFrameRate = Application.targetFrameRate;
				if( applicationBaseFrameRate != -1 )
				{
					baseFrameRate = applicationBaseFrameRate;
				}

				// The target is clamped to maxValue only when a positive maxValue is given; the
				// default of 0 leaves the requested value unclamped.
				if( maxValue > 0 && m_TargetValue > maxValue )
				{
				 	m_TargetValue = maxValue;          
				}
				
				baseFrameRate *= 0.3f;

				// Each frame moves by the remaining gap times the rate times deltaTime, truncated
				// to int. With a rate of 9 and a deltaTime of 1/30, going from 100 to 200 gives
				// 130, 151, 165 and so on. Once the step truncates to 0 (a gap of 3 or less here),
				// the value snaps to the target, which ends the loop. Truncation is toward zero,
				// so decreases snap the same way.
				do
				{
					var change = (m_TargetValue - m_NowValue) * baseFrameRate * Time.deltaTime;
					int changeInt = (int)change;
					if( changeInt == 0 )
					{
						m_NowValue = m_TargetValue;
					}
					else
					{
						m_NowValue += changeInt;
					}
	
					m_MainValueText.text = m_NowValue.ToString();

					yield return null;

				} while (m_NowValue != m_TargetValue);
			}
		}
	}	// ChangeValue()
	//----------------------------------------------------------------------
	/*!
		@brief	指定した値に上限表示変化演出
	*/
	public IEnumerator ChangeMaxValue( int maxValue )
	{
		// Without a max text there is nothing to animate, so the coroutine ends immediately.
		if( m_MaxValueText == null )
		{
			yield break;
		}

		// Same guard and easing as ChangeValue, but with no effect animation and no clamping; it
		// writes only the "/max" text.
		if( maxValue != m_NowMaxValue && m_NowMaxValue == m_TargetMaxValue )
		{
			int diff = maxValue - m_NowMaxValue;

			if(
				diff != 0
			&&	m_TargetMaxValue != maxValue
			)
			{
				m_TargetMaxValue = maxValue;

				float baseFrameRate = 30;
				int applicationBaseFrameRate = Application.targetFrameRate;
				if( applicationBaseFrameRate != -1 )
				{
					baseFrameRate = applicationBaseFrameRate;
				}
				
				baseFrameRate *= 0.3f;

				do
				{
					var change = (m_TargetMaxValue - m_NowMaxValue) * baseFrameRate * Time.deltaTime;
					int changeInt = (int)change;
					if( changeInt == 0 )
					{
						m_NowMaxValue = m_TargetMaxValue;
					}
					else
					{
						m_NowMaxValue += changeInt;
					}
	
					m_MaxValueText.text = "/" + m_NowMaxValue.ToString();

					yield return null;

				} while (m_NowMaxValue != m_TargetMaxValue);
			}
		}
	}	// ChangeMaxValue()

	/// <summary>
    /// アップル売却確認
    /// </summary>
    public void OpenAppleSellCheck()
    {
        string message = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3001001);
        string option = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3001002);

        // The confirmation uses two texts from the Home category of the master data; only an Ok
        // result moves on to the sale window.
        DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(message, option, null, null, TextAnchor.UpperCenter);

        MenuDialogManager.OnDialogClose callback = (arg) =>
        {
            DialogParameter.CloseParameter commonParam = arg as DialogParameter.CloseParameter;
            if (commonParam != null)
            {
                if (commonParam.Result == DialogParameter.ResultType.Ok)
                {
                    StartCoroutine(OpenAppleSell());
                }
            }
        };

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoSellCheck, callback, param);
    }

    /// <summary>
    /// アップル売却所の表示
    /// </summary>
    public IEnumerator OpenAppleSell()
    {
        var coin = 0;

        //--------------------------------------
        // 売却価格取得

        int handle = NetworkManager.Instance.Request( new NetworkRequestSalePrice( 2 , 0 ) );

        if( handle != 0 )
        {
            while( NetworkManager.Instance.RequestIsDone( handle ) == false )
            {
                yield return null;
            }
        }

        NetworkRequestSalePrice req = NetworkManager.Instance.GetRequestObj( handle ) as NetworkRequestSalePrice;
        // If the request is missing or its result is not a success, the price stays 0 and the sale
        // window opens anyway.
        if(
            req == null
        ||  req.response.result_code != NetWorkError.ErrorStatus.SUCCESS
        )
        {
        }

        else
        {
            coin = req.response.Price;
        }


        // 表示
        DecoPartsSellWindow.OpenParameter customParam = new DecoPartsSellWindow.OpenParameter();
		customParam.ItemType = GameDefs.RewardItemType.Apple;
        customParam.SalePrice = coin;
		DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);

		MenuDialogManager.OnDialogClose closeCallback =
			(object arg) =>
			{
				// The sale window closes with a SaleParameter, and the result dialog shows its
				// Price rather than the fetched coin value.
				DecoPartsListController.SaleParameter commonParam = arg as DecoPartsListController.SaleParameter;
				if (commonParam != null)
				{
					if (commonParam.Result == DialogParameter.ResultType.Ok)
					{
						OpenAppleSellResult(commonParam.Price);
					}
				}
			};

		MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoPartsSell, closeCallback, openParam);
        // The coroutine returns right after opening the dialog; the close callback carries the
        // flow on.
        yield return null;
    }

    /// <summary>
    /// アップル売却所確認の表示
    /// </summary>
    public void OpenAppleSellResult(int price)
    {
        DecoPartsSellResultWindow.OpenParameter customParam = new DecoPartsSellResultWindow.OpenParameter();
        customParam.Price = price;
        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam);
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoPartsSellResult, null, openParam);
    }
	//----------------------------------------------------------------------
	/*!
		@brief	トパーズ購入窓を開く
	*/
	public void OnGemButton(){
		// Touch lock: if a touch is already being handled, the press is dropped; otherwise the
		// lock is taken before the action. With no GameSceneController, the action runs unguarded.
		if( GameSceneController.Instance != null ){
			if( GameSceneController.Instance.isTouch ){
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		if( m_CallShopAction != null ){
			m_CallShopAction( ShopTopWindow.ShopSelect.Diamond );
		}
	}	// OnGemButton()
	//----------------------------------------------------------------------
	/*!
		@brief	コイン購入窓を開く
	*/
	public void OnCoinButton(){
		if( GameSceneController.Instance != null ){
			if( GameSceneController.Instance.isTouch ){
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		// Does nothing when Setup received no shop callback.
		if( m_CallShopAction != null ){
			m_CallShopAction( ShopTopWindow.ShopSelect.Coin );
		}
	}	// OnCoinButton()

	//----------------------------------------------------------------------
	/*!
		@brief リンゴ確認窓を開く
	*/
	public void OnAppleButton()
	{
		// Uses the same touch lock as the shop buttons, then opens the sale confirmation.
		if (GameSceneController.Instance != null)
		{
			if (GameSceneController.Instance.isTouch)
			{
				return;
			}
			GameSceneController.Instance.SetNowTouch();
		}

		OpenAppleSellCheck();
	}	// OnAppleButton()
}
