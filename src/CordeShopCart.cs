/*
 * Keeps a shopping cart of up to ten outfit items and shows them in a vertical scroll. After every
 * change it updates the purchase button and the coin and gem totals. Initialize must run first,
 * because it creates the list that every other method reads. Each added item is wrapped with
 * ItemSelectAction as its click action, so tapping it in the cart calls SubItem, which removes it
 * and reports the id through the remove callback. Reset empties the cart over two frames, then
 * fires the reset callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class CordeShopCart : MonoBehaviour {

  [SerializeField]private CordeItemScrollVertical m_Scroll = null;//カート表示
  [SerializeField]private MultiButton m_PurchaseButton    = null;//購入ボタン
  [SerializeField]private TotalPrice m_TotalPrice         = null;

  private const int CartMax                               = 10;//最大カート数

  private List<CordeItemData> m_SelectDataList            = null;
  private System.Action m_ResetCallback                   = null;
  private System.Action<int> m_RemoveCallback             = null;

  public List<CordeItemData> SelectDataList{
    get{
      return m_SelectDataList;
    }
  }

  public void Initialize(System.Action resetCallback, System.Action<int> removeCallback){
    m_SelectDataList = new List<CordeItemData>();
    m_ResetCallback  = resetCallback;
    m_RemoveCallback = removeCallback;
    UpdateScrollList();
  }

  public void AddItem(CordeItemData data){
    if( IsFull() ) return;//すでにいっぱいだったら処理を行わない

    // A duplicate is detected by comparing each stored item's CordeData.Id with the incoming
    // data's Id, so the same part is never added twice.
    bool isContain = m_SelectDataList.Any(item => item.CordeData.Id == data.Id );
    if( isContain ) return;//データが存在していたら追加しない

    m_SelectDataList.Add( new CordeItemData(data,ItemSelectAction,null) );
    UpdateScrollList();
  }

  public void SubItem(int cordeId){
    CordeItemData subData = null;
    for(int i = 0; i < m_SelectDataList.Count; i++ ){
      if( m_SelectDataList[i].CordeData.Id == cordeId ){
        subData = m_SelectDataList[i];
        break;
      }
    }
    if( subData != null ){
      m_SelectDataList.Remove(subData);
    }
    // The remove callback fires with the id even when no matching item was found in the list.
    if( m_RemoveCallback != null ){
      m_RemoveCallback(cordeId);
    }
    UpdateScrollList();
  }

  public bool IsFull(){
    return (m_SelectDataList.Count >= CartMax)?true:false;
  }

  public bool IsContain(int cordeId){
    return m_SelectDataList.Any(item => item.Id == cordeId);
  }

  public bool CanAddItems(int itemNum){
    // Example: with 8 items in the cart, CanAddItems(2) is true and CanAddItems(3) is false.
    return ( m_SelectDataList.Count+itemNum <= CartMax );
  }

  public void Reset(){
    // An empty cart neither starts the coroutine nor fires the reset callback.
    if( m_SelectDataList.Count <= 0 ) return;
    StartCoroutine( ResetCotoutine() );
  }

  public IEnumerator ResetCotoutine(){ //リセットじゃなくてイレースと呼んでくだされ
    m_Scroll.SetScrollbarValue(1);
    m_Scroll.UpdateItems();
    Vector3 pos = m_Scroll.transform.localPosition;
    // The scroll is parked far to the left during the frames in which it is cleared and rebuilt,
    // then put back at the saved position.
    m_Scroll.transform.localPosition = new Vector3(-4000,0,0);
    yield return null;
    m_SelectDataList.Clear();
    UpdateScrollList();
    yield return null;
    m_Scroll.transform.localPosition = pos;
    if( m_ResetCallback != null ){
      m_ResetCallback();//外に排除したことを告げる
    }
  }

  public void ItemSelectAction(CordeItemData data){
    SubItem(data.CordeData.Id);
  }

  public void UpdateScrollList(){
    if( m_Scroll != null ){
      m_Scroll.LoadData( m_SelectDataList.ToArray(), null, null );
    }

    bool purchaseButtonState;
    // The purchase button is usable only while at least one item is in the cart.
    purchaseButtonState = (m_SelectDataList.Count > 0);
    if( m_PurchaseButton != null ){
      m_PurchaseButton.enabled = purchaseButtonState;
    }
    if (m_TotalPrice != null)
    {
        m_TotalPrice.UpdateDisplay(m_SelectDataList);
    }
  }
  
  /*----------------------nestedclass-------------------------------*/
  [System.Serializable]
  private class TotalPrice {
      [SerializeField]private Text CoinPriceText;
      [SerializeField]private Text GemPriceText;

      public void UpdateDisplay(List<CordeItemData> dataList)
      {
          if (CoinPriceText != null)
          {
              CoinPriceText.text = CordeUtility.GetTotalNeedCoin(dataList).ToString();
          }
          if(GemPriceText != null)
          {
              GemPriceText.text = CordeUtility.GetTotalNeedGem(dataList).ToString();
          }
      }
  }

  /*-----------------event-------------------------*/
  public void OnResetButton(){
    Reset();
  }
}
