using UnityEngine;


/// <summary>
/// オブジェクトリストアセットクラス
/// </summary>
public class ObjectListAsset : ObjectListAssetTemplate<Object>
{
}
