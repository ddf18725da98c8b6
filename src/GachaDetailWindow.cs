/*
 * Shows a gacha's lineup and per-rarity emission rates in a dialog with two switchable panels. The
 * gacha arrives through SetCustomParam. After the first open animation finishes, a coroutine
 * requests the details over the network, fills the lineup scroll and writes each rate text.
 * Tapping a lineup entry opens a detail dialog chosen by the item's type. Only one of the
 * breakdown and rate panels is active at a time, and the breakdown panel is shown first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using MasterData;

public class GachaDetailWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public MasterGachaData GachaData;
	}

	[SerializeField] private GachaDetailScroll m_Scroll;
	[SerializeField] private GameObject m_BreakDownDisplayRoot;
	[SerializeField] private GameObject m_EmissionRateDisplayRoot;
	[SerializeField] private Text[] m_EmissionRateTextList; // 各レアの排出率テキスト

	private OpenParameter m_CustomParam;
	private bool m_IsOpen;

	protected override void Initialize()
	{
		base.Initialize();
		if( m_BreakDownDisplayRoot != null )
		{
			m_BreakDownDisplayRoot.SetActive( true );
		}
		if( m_EmissionRateDisplayRoot != null )
		{
			m_EmissionRateDisplayRoot.SetActive( false );
		}
	}

	public override void OnOpenAnimEnd()
	{
		// The fetch starts only on the first call, and later calls return before even the base
		// handler runs.
		if( m_IsOpen ){ return; } // 初回だけ
		base.OnOpenAnimEnd();
		StartCoroutine( GetGachaDetailData() );
		m_IsOpen = true;
	}

	protected override void SetCustomParam( object arg )
	{
		base.SetCustomParam( arg ); // いいかもしれませんが基底クラスの処理を呼ぶ

		// 内容を特定のパラメータに置き換える
		OpenParameter param = arg as OpenParameter;

		// A parameter of another type leaves any earlier m_CustomParam unchanged, and if none was
		// ever set, the fetch has nothing to request.
		if( param == null ){ return; }

		m_CustomParam = param;
	}

	private void SetBreakDownDisplay()
	{
		if( m_BreakDownDisplayRoot != null )
		{
			m_BreakDownDisplayRoot.SetActive( true );
		}
		if( m_EmissionRateDisplayRoot != null )
		{
			m_EmissionRateDisplayRoot.SetActive( false );
		}
	}

	private void SetEmissionRateDisplay()
	{
		if( m_BreakDownDisplayRoot != null )
		{
			m_BreakDownDisplayRoot.SetActive( false );
		}
		if( m_EmissionRateDisplayRoot != null )
		{
			m_EmissionRateDisplayRoot.SetActive( true );
		}
	}

	private void ClickAction( GachaDetailItemData data )
	{
		if( data == null ){ return; }

		MenuDefs.ItemType itemType = MenuUtility.GetItemType( data.Id );
		// Building ids open the decoparts detail at level 1 and Crystal ids open the crystal
		// detail, while any other type does nothing.
		switch( itemType )
		{
		case MenuDefs.ItemType.Building: // しかでこないはず
			OpenDecoDetailWindow( data.Id );
			break;
		case MenuDefs.ItemType.Crystal:
			OpenCrystalDetailWindow( data.Id );
			break;
		default:
			break;
		}
	}

	private IEnumerator GetGachaDetailData()
	{
		if( m_CustomParam == null || m_CustomParam.GachaData == null ){ yield break; } // 必要なデータがない

		// 取得したデータを格納して表示
		List<int> idList = new List<int>();
		float[] emissionList = new float[0];

		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestGachaDetail( m_CustomParam.GachaData.Id ) );
		// A zero handle skips the waiting and cleanup, so the lineup and rate arrays stay empty
		// and the display code below still runs with them.
		if( handle != 0 )
		{
			while( !App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone( handle ) ){ yield return null; }//処理待ち


			NetworkRequestGachaDetail req = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj( handle ) as NetworkRequestGachaDetail;

			if( req != null && req.response.result_code == 0 )
			{
				Debug.Log( "GachaListGetSuccess" );
				for( int i = 0; i < req.response.Lineup.Length; i++ )
				{
					idList.Add( req.response.Lineup[ i ] );
				}
				emissionList = new float[]{ req.response.Rate.rare0, req.response.Rate.rare1, req.response.Rate.rare2, req.response.Rate.rare3, req.response.Rate.rare4, req.response.Rate.rare5 };
			}
			else
			{
				Debug.Log( "ItemUseFail" );
			}

			// The request object is released only after its response has been copied into the
			// local lists.
			App.SingletonMonoBehaviour<NetworkManager>.Instance.Destroy( handle );
		}
		yield return null;

		// ラインナップを表示する
		m_Scroll.LoadData( idList.ToArray(), ClickAction );

		// 排出率を表示する
		for( int i = 0; i < m_EmissionRateTextList.Length; i++ )
		{
			// Rate texts beyond the six received values, or all of them when the request failed,
			// read 0.000 %.
			if( i >= emissionList.Length )
			{
				m_EmissionRateTextList[ i ].text = 0.ToString( "0.000" ) + " %";
				continue;
			}
			// The integer and fractional parts are formatted separately: 12.3456 gives 12 and
			// 0.3456, and the fraction formats as 0.346, drops its leading 0 and yields 12.346 %.
			int iNum = ( int )emissionList[ i ];
			float dNum = emissionList[ i ] - iNum;
			m_EmissionRateTextList[ i ].text = iNum.ToString() + dNum.ToString( "0.000" ).Substring(1) + " %";

		}
		yield return null;
	}

	// 建造物詳細
	public void OpenDecoDetailWindow( int id )
	{
		DecoPartsDetailWindow.OpenParameter param = new DecoPartsDetailWindow.OpenParameter();
								param.Id = id;
								param.Level = 1;
		DialogParameter.OpenParameter prm = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, param, TextAnchor.UpperCenter );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.DecoPartsDetial, null, prm, true );
	}

	// 交換アイテム詳細
	public void OpenCrystalDetailWindow( int id )
	{
		CrystalDetailWindow.OpenParameter param = new CrystalDetailWindow.OpenParameter();
		param.Id = id;
		DialogParameter.OpenParameter prm = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, param, TextAnchor.UpperCenter );
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog( MenuDialogId.CrystalDetail, null, prm, true );
	}



	// ボタン系 ****************************************************************************************
	public void OnBreakDownButton()
	{
		SetBreakDownDisplay();
	}

	public void OnEmissionRateButton()
	{
		SetEmissionRateDisplay();
	}

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog( this );
	}
}
