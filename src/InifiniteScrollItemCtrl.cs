using UnityEngine;
using UnityEngine.EventSystems;
using MasterData;

[RequireComponent(typeof(InfiniteScroll))]
public class InifiniteScrollItemCtrl : UIBehaviour, IInfiniteScrollSetup
{
	/// <summary>
	/// ルーレット内のアイテム全作成・初期化後
	/// 自身にイベントを登録する
	/// </summary>
	public void OnPostSetupItems()
	{
		// Each call adds another listener, so calling this more than once makes OnUpdateItem run
		// several times per update.
		this.GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);
		
		// UI.Scrollrectループ回避対応
		this.GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
	}

	/// <summary>
	/// リストが更新されたときに呼ばれる
	/// </summary>
	/// <param name="data"> 更新対象のデータ </param>
	/// <param name="obj"> 更新対象のゲームオブジェクト </param>
	public void OnUpdateItem(MasterRouletteData.ReelElemData data, GameObject obj)
	{
		// Each item must have a RouletteItemDisplay on itself or a child. The search includes obj
		// itself.
		RouletteItemDisplay display = obj.GetComponentInChildren<RouletteItemDisplay>();
		display.Setup(data);
	}
}
