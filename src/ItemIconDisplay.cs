/*
 * Shows a board item's icon and remaining turn count, and hides itself when no turns remain.
 * UpdateDataDisplay re-reads the count from BoardItemManager through Setup. A long press opens the
 * item's detail dialog, whose close callback clears m_IsOpen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemIconDisplay : MonoBehaviour
{
    // --------------------------------
    // serialize members
    // --------------------------------
    [SerializeField]
    MultiButton m_Button = null;

    [SerializeField]
    FenreTec.ImageSelector m_IconSelector = null;
    [SerializeField]
    Text m_LeftTurnText = null;

    // --------------------------------
    // members
    // --------------------------------
    int m_ItemId = 0;

    bool m_IsOpen = false;

    /// <summary>
    /// A count of 0 hides the cell and clears the id, so later refreshes stop. A negative count,
    /// e.g. -1, shows "∞".
    /// </summary>
    public void Setup(int id, int leftTurn)
    {
        if (leftTurn == 0)
        {
            m_ItemId = 0;
            // ないならOFFにして終了
            this.gameObject.SetActive(false);
            return;
        }
     
       m_ItemId = id;
       this.gameObject.SetActive(true);

        if (m_IconSelector != null)
        {
            string imageName = MenuUtility.GetItemIconImageName(id);
            m_IconSelector.Apply(imageName);
        }
        
        if (m_LeftTurnText != null)
        {
            if (leftTurn >= 0)
            {
                m_LeftTurnText.text = leftTurn.ToString();
            }
            else
            {
                m_LeftTurnText.text = "∞";
            }
        }
    }

    public void UpdateDataDisplay()
    {
        // ボードアイテムではない場合は、終了
        if (m_ItemId == 0)
        {
            return;
        }

        // If the manager now reports 0 turns, this call hides the icon.
        Setup(m_ItemId, App.SingletonMonoBehaviour<BoardItemManager>.Instance.LeftTurnItem(m_ItemId));
    }

    /// <summary>
    /// Toggles only the MultiButton component, not the GameObject.
    /// </summary>
    public void SetInteractable(bool isActive)
    {
        if (m_Button != null)
        {
            m_Button.enabled = isActive;
        }
    }

    void OpenItemDetailWindow()
    {
        if (m_IsOpen)
        {
            return;
        }

        BoardItemDetailWindow.OpenParameter boardItemDetailParam = new BoardItemDetailWindow.OpenParameter();
        boardItemDetailParam.ItemID = m_ItemId;

        // The button is handed to the dialog along with the item id.
        boardItemDetailParam.Button = m_Button;

        //ウィンドウを開く処理の作成
        DialogParameter.OpenParameter parameter = new DialogParameter.OpenParameter(
          string.Empty,
          string.Empty,
          null,
          boardItemDetailParam,
          TextAnchor.UpperCenter
          );

        // Runs when the detail dialog closes.
        MenuDialogManager.OnDialogClose closeCallBack = (System.Object arg) =>
        {
            m_IsOpen = false;
        };
        
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.BoardItemDetail, closeCallBack, parameter);
    }

    public void OnLongPress()
    {
        OpenItemDetailWindow();
    }
}
