/*
 * Logs a closed dialog's result from its close parameter.
 */
using UnityEngine;

public class HomeHeader : MonoBehaviour
{
	private void TestClose(object result)
	{
		var paramater = result as DialogParameter.CloseParameter;
		Debug.Log("DecideDialog_Close:" + paramater.Result);
	}
}
