/*
 * Crystal hint dialog. When it is opened with an OpenParameter, it walks the CrystalHintItem
 * components under the hint grid and fills item i from elementList entry i. An item is shown only
 * when both its element name and hint text are non-empty; all other items are hidden. List entries
 * beyond the number of items are ignored. The close button handler asks MenuDialogManager to close
 * this dialog.
 */
using UnityEngine;

/// <summary>
/// クリスタル補足ダイアログ
/// </summary>
public class MenuDialogCrystalHint : MenuDialogBase
{
    // 開くときのパラメータ
    public class OpenParameter 
    {
        public ShopItemNeedElemDisplay[] elementList;
    };

    [SerializeField]
    private GameObject m_HintGrid;

    //==============================================================================
    // MenuDialogBase member

    //==============================================================================
    /// <summary>
    /// MenuDialogの開く直前の呼び出し
    /// </summary>
    /// <param name="arg">Arg.</param>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        // Any argument that is not an OpenParameter, including null, returns here and leaves the
        // items as they were.
        OpenParameter _arg = arg as OpenParameter;

        if (_arg == null)
            return;

        // GetComponentsInChildren without includeInactive returns only active items, so an item
        // hidden by an earlier opening is not visited here.
        CrystalHintItem[] children = m_HintGrid.transform.GetComponentsInChildren<CrystalHintItem>();

        if (m_HintGrid != null)
        {
            string nameText = string.Empty;
            string hintText = string.Empty;
            
            for (int i = 0; i < children.Length; i++)
            {
                // Example: with five items and three entries, items 0 to 2 follow the name and
                // hint rule and items 3 and 4 are hidden; a null list hides every item.
                if (_arg.elementList == null || i >= _arg.elementList.Length)
                {
                    children[i].gameObject.SetActive(false);
                }
                else
                {
                    nameText = _arg.elementList[i].GetElemName();
                    hintText = _arg.elementList[i].GetElemHintText();

                    // An entry missing either text hides its item instead of showing a half-filled
                    // row.
                    if(nameText != string.Empty && hintText != string.Empty)
                    {
                        children[i].gameObject.SetActive(true);
                        children[i].Name = nameText;
                        children[i].Hint = hintText;
                    }
                    else
                    {
                        children[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    //==============================================================================
    // Event handler
    public void OnCloseButton()
    {
        MenuDialogManager.Instance.CloseDialog(this);
    }
}
