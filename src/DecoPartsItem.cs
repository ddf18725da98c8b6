/*
 * Holds the data behind one cell of a deco parts table and the cell that shows it.
 * DecoPartsItemData carries the user's part plus callbacks supplied by the owning list.
 * UpdateContent reads the current selection through GetSelectData, works out IsActive from the
 * unused count, the current world and IsHaving, tints the button and fills the info display.
 * Clicks and long presses go back through the stored callbacks, with the tutorial able to
 * intercept both.
 */
using UnityEngine;
using UnityEngine.UI;


public class DecoPartsItemData
{
	public UserDecopartsData UserDecoData = null;
	public System.Action<DecoPartsItem> ClickAction = null;
    public System.Action<int, int> LongPressAction = null;
	public System.Func<bool> IsSellMode = null;
	public System.Func<DecoPartsSelectData> GetSelectData = null;
	public System.Func<UserDecopartsData> GetTargetDecoData = null;
	public bool IsHaving = true;
    /// <summary>
    /// The constructor always resets this to false; DecoPartsItem.UpdateContent recomputes it.
    /// </summary>
    public bool IsActive = false;

    public DecoPartsItemData(
		UserDecopartsData data,
		System.Action<DecoPartsItem> clickAction, 
        System.Action<int, int> pressAction,
		System.Func<bool> sellMode,
		System.Func<DecoPartsSelectData> getSelectData,
		System.Func<UserDecopartsData> getTargetData = null,
		bool isHaving = true
		)
	{
		this.UserDecoData = data;
		this.ClickAction = clickAction;
        this.LongPressAction = pressAction;
		this.IsSellMode = sellMode;
		this.GetSelectData = getSelectData;
		this.GetTargetDecoData = getTargetData;
		this.IsHaving = isHaving;
        this.IsActive = false;
	}
}

//----------------------------------------------------------------------
/*!
@brief 家具合成用フレーム表示
*/
public class DecoPartsSelectData
{
	public int ID = -1;
	public int Level = -1;

	public DecoPartsSelectData()
	{
	}

	/// <summary>
	/// Sets both fields back to -1; a cell is drawn selected only when its MasterId and Level both
	/// equal these values.
	/// </summary>
	public void Initialize()
	{
		ID = -1;
		Level = -1;
	}
}

public class DecoPartsItem : UITableViewCell<DecoPartsItemData>
{
	[SerializeField]
	private MultiButton m_SelectButton;

	//コンテンツ表示データのレフェレンス
	private DecoPartsItemData m_ItemData = null;

    private Color m_EnableColor;
    private Color m_DisableColor;
	private const string EnableColor16 = "#FFFFFF00";
    // ニュートラルグレー
    private const string DisableColor16 = "#C8C8C880";

	[SerializeField]
	private GameObject m_SelectFrame = null;

	[SerializeField]
	private DecoDataDisplay m_DecoInfoDisp = null;

	#region プロパティ
	/// <summary>
	///  <see cref="m_ItemData"/>の取得
	/// </summary>
	public DecoPartsItemData ItemData
	{
		get
		{
			return m_ItemData;
		}
	}

	public bool IsSelect
	{
		set
		{
			if(m_SelectFrame == null)
			{
				return;
			}

			m_SelectFrame.SetActive(value);
		}
	}

	#endregion プロパティ


	/// <summary>
	/// The parsed colours feed the button tint in UpdateContent, so Awake has to run first.
	/// </summary>
	void Awake()
    {
        // 文字列からUnityEngine.Color構造体へのパース
        ColorUtility.TryParseHtmlString(EnableColor16, out m_EnableColor);
        ColorUtility.TryParseHtmlString(DisableColor16, out m_DisableColor);
	 }

	public override void UpdateContent(DecoPartsItemData itemData)
    {
        base.UpdateContent(itemData);
        m_ItemData = itemData;

		if (m_ItemData == null)
		{
			return;
		}

		//初期選択画面設定
		if (itemData.GetSelectData != null)
		{
			var selectData = itemData.GetSelectData();
			if (selectData != null)
			{
				IsSelect = (itemData.UserDecoData.MasterId == selectData.ID) && (itemData.UserDecoData.Level == selectData.Level);
			}
		}

        int haveNum = UserDataManager.Instance.Items.GetUnusedDecoPartsNum(
            itemData.UserDecoData.MasterId, itemData.UserDecoData.Level);
        // Active means at least one unused copy at this level exists and the part is enabled on
        // the player's current world; for example, 2 unused copies on a disallowed world still
        // give false.
        bool getable = haveNum > 0;
        int nowWorld = UserDataManager.Instance.Profile.m_PlayWorld;
        // ※IsEnabled はWorld条件を満たしているかどうか
        bool worldEnabled = itemData.UserDecoData.MasterData.EnabledOnWorld( nowWorld );
		m_ItemData.IsActive = getable && worldEnabled;

		// Parts the user does not own are always shown inactive, whatever the counts say.
		if (!itemData.IsHaving)
		{
			m_ItemData.IsActive = false;
		}

		// Only the normal and highlighted tints change, and the modified copy is written back to
		// the button.
		var color = m_SelectButton.colors;
        color.normalColor			= m_ItemData.IsActive ? m_EnableColor : m_DisableColor;
        color.highlightedColor		= m_ItemData.IsActive ? m_EnableColor : m_DisableColor;
		m_SelectButton.colors = color;


		if (m_DecoInfoDisp != null)
		{
			m_DecoInfoDisp.Setup(
					itemData.UserDecoData.MasterId,
					itemData.UserDecoData.Level , 
					itemData.IsHaving
					);
		}
    }

	public void OnClickButton()
    {
		if (m_ItemData == null)
		{
			return;
		}

        // The tutorial tap check for this timing runs before the list's click callback.
        TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.TapDecoItemFirst);

        if (m_ItemData.ClickAction != null)
		{
            m_ItemData.ClickAction(this);
		}
    }

    public void OnLongPressButton()
    {
		// Long presses are ignored entirely while a tutorial is running, before the item data is
		// even checked.
		if( TutorialManager.Instance.IsNowEnableTutorial() )
		{
			return;
		}

        if (m_ItemData == null)
        {
            return;
        }

        if (m_ItemData.LongPressAction != null)
        {
			m_ItemData.LongPressAction( m_ItemData.UserDecoData.MasterId , m_ItemData.UserDecoData.Level );
        }
    }
}
