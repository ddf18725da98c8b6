/*
 * Shows a number or string as a row of pooled digit sprites. Awake clones m_CountMax copies of
 * m_NumberSpriteObject under this transform. The number and text setters both end in SetString.
 * SetString fills the slots from the last character backwards, marks which slots are used, and
 * places every slot by sprite width according to m_Alignment. The last string is cached, so
 * setting the same value again does nothing.
 */
using UnityEngine;

public class NumberSprite : MonoBehaviour {
	public enum Align {
		Right,
		Left,
		Center
	}

	[SerializeField] private string             m_Prefix;
	[SerializeField] private int                m_CountMax;
	[SerializeField] private bool               m_ShowAll;
	[SerializeField] private Align              m_Alignment;
	[SerializeField] UnityEngine.Object         m_NumberSpriteObject;

	private string								mNumber         = null;
	/// <summary>
	/// This is the summed width of the filled slots before any alignment offset is applied.
	/// </summary>
	private float                               mWidth;

	private NumberFontSprite[]                  mSpriteArray = null;
	[SerializeField]
	private Color								m_Color         = Color.white;

    public float Width
    {
        get { return mWidth; }
    }

    void Awake()
	{
		// 生成
		CreateObjectArray();
	}

	private void CreateObjectArray()
	{
		// The null check makes the pool build only once, even if this is called again.
		if(mSpriteArray != null)
			return;

		mSpriteArray  = new NumberFontSprite[m_CountMax];
		{
			GameObject clone;
			for(int i = 0; i < m_CountMax; i++) {
				// m_NumberSpriteObject must be a GameObject carrying a NumberFontSprite, because
				// the clone is cast to GameObject and its component is read.
				clone         = Instantiate(m_NumberSpriteObject) as GameObject;
				clone.name    = "" + i;
				mSpriteArray[i] = clone.GetComponent<NumberFontSprite>();
				// Slots start visible only when m_ShowAll is set; SetString later decides
				// visibility per slot.
				mSpriteArray[i].gameObject.SetActive(m_ShowAll);
				mSpriteArray[i].transform.SetParent(transform);
				mSpriteArray[i].transform.localPosition = Vector3.zero;
				mSpriteArray[i].transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);
				mSpriteArray[i].transform.localRotation = Quaternion.identity;
			}
		}
        SetColor(m_Color);
	}

	public int number {
		set{
			SetNumberString(value);
		}
	}

	public string text {
		set{
			SetString(value);
		}
	}

	public void SetColor(Color color)
	{
		// This relies on Awake having built mSpriteArray first; CreateObjectArray calls it at the
		// end for that reason.
		foreach(NumberFontSprite sprite in mSpriteArray) {
			sprite.SetColor(color);
		}
	}

    private void SetNumberString(int num)
    {
        SetString(num.ToString());
    }

	private void SetString(string str)
	{
        // 数字が変わっていなければ何もせず戻る
        if (mNumber != null && mNumber.Equals(str)) return;

		// 全部使うか使わないか
        bool[]  use         = new bool[m_CountMax];
		{
            int i   = 0;
            for(i = 0; i < m_CountMax; ++i) {
				// With m_ShowAll every slot counts as used even past the string's length.
				use[i]      = m_ShowAll;
			}

		}

		// 文字列リストにあてはめていく
		{
			int i             = 0;
			{
				char    str_char;
				float   total_width = 0.0f;

				int     max     = str.Length;
				float   width;

                float   harf_old_width;
                float   harf_now_width;

                float   work_width  = 0.0f;
                // Slot 0 takes the last character, so index 0 is the rightmost digit. For "12"
                // with m_CountMax 4, slot 0 gets '2' and slot 1 gets '1'. Leading characters
                // beyond m_CountMax are not shown.
                for (i = 0; (m_ShowAll == true || i < max) && i < m_CountMax; ++i)
                {
                    // Slots past the string's end are only reached with m_ShowAll, and they show
                    // '0'.
                    str_char    = '0';
                    if(i < max) {
                        str_char    = str[max - i - 1];
                    }
                    mSpriteArray[i].Set(GetSpriteName(str_char));
                    use[i]   = true;

                    work_width += mSpriteArray[i].GetWidth();
                }
                mWidth = work_width;
                // For "12" with width 1 per sprite, work_width starts at 2. Center halves it to 1,
                // Right zeroes it, and Left keeps 2 as the shift.
                switch (m_Alignment)
                {
                    case Align.Center:
                        work_width /= 2;
                        break;
                    case Align.Right:
                        work_width = 0.0f;
                        break;
                }

				i = 0;
				width = 0.0f;
				harf_old_width = 0.0f;
				while(i < m_CountMax) {
					// 設定位置決め
					Vector3 new_pos         = mSpriteArray[i].transform.localPosition;

                    harf_now_width          = mSpriteArray[i].GetWidth() / 2;

                    harf_old_width = harf_now_width;
                    // Each slot is centred half its width left of the previous slot's left edge.
                    // With width 1 this gives -0.5, -1.5, -2.5 and so on. Adding work_width gives
                    // Right x = -0.5, -1.5, Left 1.5, 0.5, and Center 0.5, -0.5.
                    total_width -= harf_old_width + width;
					new_pos.x               = total_width + work_width;
					mSpriteArray[i].transform.localPosition = new_pos;

                    width = harf_now_width;

					// SetActive is called only when the state actually changes.
					if(mSpriteArray[i].gameObject.activeSelf != use[i]) {
						mSpriteArray[i].gameObject.SetActive(use[i]);
					}

					i++;
				}
			}
		}
        mNumber = str;
	}

	private string GetSpriteName(char one_num)
	{
		string name = string.Empty;
		string one_num_str = one_num.ToString();
		switch (one_num_str)
		{
			case ",":
				name = "_comma";
				break;

			case ".":
				name = "_period";
				break;

			case "/":
				name = "_slash";
				break;

			case "'":
				name = "_prime";
				break;

			case "\"":
				name = "_doubleprime";
				break;

			default:
                // Any other character maps to m_Prefix + "_0" + the character, so '7' becomes
                // m_Prefix + "_07".
                name = "_0" + one_num_str;
				break;
		}

        return m_Prefix + name;
	}
}
