using UnityEngine;

/// <summary>
/// アイテム選択用スクロール
/// </summary>
public class SelectItemScroll : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
