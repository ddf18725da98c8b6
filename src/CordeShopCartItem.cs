/*
 * Displays one outfit entry. On top of the base display, it shows a selection icon when the data's
 * IsSelectCorde check returns true for its id, and shows the sale price and arrow only for sale
 * items. On click it passes its data to the data's ClickAction and plays a cursor sound.
 */
using UnityEngine;

public class CordeShopCartItem : CordeItem {

  [SerializeField]private GameObject m_SelectIcon          = null;
  [SerializeField]private GameObject m_SellingPriceObject  = null;
  [SerializeField]private GameObject m_ArrowObject         = null;

  public override void UpdateContent(CordeItemData data){
    if( data == null ) return;
    base.UpdateContent(data);

    bool isSelect = false;
    // Without an IsSelectCorde check the icon stays hidden.
    if( data.IsSelectCorde != null ){
      isSelect = data.IsSelectCorde(data.CordeData.Id);
    }
    if( m_SelectIcon != null ){
      m_SelectIcon.SetActive(isSelect);
    }

    if( m_SellingPriceObject != null ){
      m_SellingPriceObject.SetActive(data.IsSale);
    }
    if( m_ArrowObject != null ){
      m_ArrowObject.SetActive(data.IsSale);
    }

  }
  
  /*------------------event------------------*/
  public void OnClickButton(){
    if( m_ItemData == null ) return;
    if( m_ItemData.ClickAction != null ){
      m_ItemData.ClickAction(m_ItemData);
    }
    SoundUtil.PlaySE("SE_sys_cursor");
  }
}
