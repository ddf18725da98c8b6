/*
 * Dialog that lists several gacha results. CreateItemList destroys the current display slots,
 * instantiates m_ResultItemNum new ones from the prefab, and splits them between two parent rows.
 * SetCustomParam, called with the open parameter, then fills one slot per result and hides the
 * rest. Slots whose prefab copy has no GachaItemDataDisplay are skipped, so the list can hold
 * fewer than the configured number. The close and OK buttons both close the dialog through the
 * menu dialog manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LitJson;
using MasterData;

public class GachaMultiResultWindow : MenuDialogBase
{
    /// <summary>
    /// 開く時のパラメタ
    /// </summary>
    public class OpenParameter
    {
        public GachaResultItemData[] ItemDataList;
    }

    #region SerializeField
    [SerializeField]
    private GameObject         m_ItemPrefab     = null;    //アイテム結果を反映するプレハブ
    [SerializeField, Range(1,20)]
    private int                m_ResultItemNum  = 11;      //アイテム結果の上限
    [SerializeField]
    private List<GachaItemDataDisplay>  m_ItemList = new List<GachaItemDataDisplay>();    //アイテム結果の反映先
    [SerializeField]
    private GameObject         m_ItemList1      = null;    //アイテムリストの親１
    [SerializeField]
    private GameObject         m_ItemList2      = null;    //アイテムリストの親２
    [SerializeField]
    private Text               m_CautionNoticeText = null; //確定演出のとき、提供割合を何回目に何回できるものか表記するためのもの

    #endregion

    private GachaMultiResultWindow.OpenParameter m_CustomParam;


    #region Functions

    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        m_CustomParam = arg as GachaMultiResultWindow.OpenParameter;

        // If the argument is not this window's parameter type, the slots keep their previous
        // state.
        if (m_CustomParam == null)
        {
            return;
        }


        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Every unused slot is hidden.
            if (i >= m_CustomParam.ItemDataList.Length)
            {
                m_ItemList[i].gameObject.SetActive(false);
                continue;
            }
            m_ItemList[i].gameObject.SetActive(true);
            // Slot i shows result i; results past the slot count are not shown.
            m_ItemList[i].Setup(m_CustomParam.ItemDataList[i]);
        }

        bool isCautiom = false; //確定演出はまだ実装を行わない
        if (m_CautionNoticeText != null) { m_CautionNoticeText.gameObject.SetActive(isCautiom); }
    }

    public void CreateItemList()
    {
        //破棄
        for (int i = m_ItemList.Count - 1; i >= 0; i--)
        {
            if (m_ItemList[i] != null)
            {
                // DestroyImmediate takes effect at once, so the scene matches the list cleared
                // next.
                DestroyImmediate(m_ItemList[i].gameObject);
            }
        }
        m_ItemList.Clear();

        //生成
        for (int i = 0; i < m_ResultItemNum; i++)
        {
            GameObject obj = GameObject.Instantiate(m_ItemPrefab);
            if (obj == null)
            {
                continue;
            }
            GachaItemDataDisplay display = obj.GetComponent<GachaItemDataDisplay>();
            if (display == null)
            {
                continue;
            }
            m_ItemList.Add(display);
        }

        //まとめて表示再現
        int capa = (int)(m_ItemList.Count * 0.5f);
        for (int i = 0; i < capa; i++)
        {
            m_ItemList[i].transform.parent = m_ItemList1.transform;
            // Scale is reset after reparenting because assigning transform.parent keeps the world
            // transform.
            m_ItemList[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }

        for (int i = capa; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].transform.parent = m_ItemList2.transform;
            m_ItemList[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    #region UIAction

    //　閉じるボタン
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    // ＯＫした場合
    public void OnOkButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
    #endregion
    #endregion
}
