using UnityEngine;

/// <summary>
/// 何かインスペクターに登録している項目から取れないアクセサーはここに作成。
/// </summary>
public class PageEventAccessor : MonoBehaviour
{
}
