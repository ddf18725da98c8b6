using UnityEngine;

/// <summary>
/// 自動クリック音設定.
/// </summary>
public class UIClickSoundSetterFromMasterSoundData : MonoBehaviour
{
}
