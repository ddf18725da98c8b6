/*
 * A notification badge that shows either an exclamation mark or a count capped at BadgeCountMax,
 * or hides itself. Show does nothing until MenuManager exists and has finished initializing. Once
 * it has, Show records the type, activates the matching text child and sets the badge's own
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBadge : MonoBehaviour
{
    public enum BadgeTypes : int
    {
        None,
        Exclamation,
        Number,
    }

    public const int BadgeCountMax = 99;
    [SerializeField]
    private Text m_TextNumber;
    [SerializeField]
    private Text m_TextExclamation;

    protected BadgeTypes m_BadgeType = BadgeTypes.Exclamation;

    /// <summary>
    /// Calls made before MenuManager is initialized are dropped, and m_BadgeType keeps its previous
    /// value.
    /// </summary>
    public void Show(BadgeTypes badgeType, int number = 0)
    {
        if (App.SingletonMonoBehaviour<MenuManager>.Instance == null
         || App.SingletonMonoBehaviour<MenuManager>.Instance.IsInitialize == false)
        {
            return;
        }

        this.m_BadgeType = badgeType;

        // Counts above 99 are clamped, so 150 displays "99". A count of 0 or below with the Number
        // type hides the whole badge.
        if (number > BadgeCountMax)
        {
            number = BadgeCountMax;
        }

        // バッジの種類に応じた表示を行う
        if (this.m_BadgeType == BadgeTypes.Number)
        {
            this.m_TextNumber.gameObject.SetActive(true);

            this.m_TextNumber.text = number.ToString();
            this.gameObject.SetActive(number > 0);        // 通知数が1以上なら表示する
        }
        else if (this.m_BadgeType == BadgeTypes.Exclamation)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        
        // Only the text child matching the type stays active. With None, both are turned off along
        // with the badge.
        this.m_TextNumber.gameObject.SetActive(this.m_BadgeType == BadgeTypes.Number);
        this.m_TextExclamation.gameObject.SetActive(this.m_BadgeType == BadgeTypes.Exclamation);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
