/*
 * Shows a placement cost and remembers the value it replaced. The text turns red when the player's
 * apple count is below the cost.
 */
using UnityEngine;

using UnityEngine.UI;

public class PutCostDisplay : MonoBehaviour
{
    //--------------------------------
    // serialize members
    //--------------------------------
    [SerializeField]
    Text m_CostText = null;
    [SerializeField]
    UISprite m_IconSprite = null;

    //--------------------------------
    // members
    //--------------------------------
    int m_PutCost;
    int m_BeforePutCost;

    public int PutCost
    {
        // ● プロパティ定義
        get
        {
            return m_PutCost;
        }
        set
        {
            // The old value is kept as the previous cost only when it is non-negative. For
            // example, setting 5, then -1, then 8 leaves BeforePutCost at 5.
            if(m_PutCost >= 0)
            {
                //１つ前のコストは更新できるが、離れているところは無視
                m_BeforePutCost = m_PutCost;
            }
            
            m_PutCost = value;
            m_CostText.text = m_PutCost.ToString();

            // Red means the player has fewer apples than the cost. An equal amount stays white.
            if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple < m_PutCost )
            {
                m_CostText.color = Color.red;
            }
            else
            {
                m_CostText.color = Color.white;
            }
        }
    }

    public int BeforePutCost
    {
        get
        {
            return m_BeforePutCost;
        }
    }

    /// <summary>
    /// Write-only; m_IconSprite must be assigned.
    /// </summary>
    public Sprite Icon
    {
        set
        {
            m_IconSprite.sprite = value;
        }
    }
}
