// Stand-in for the native dialog plug-in's DialogManager (the OS "quit the game?" dialog that
// MenuSysManager and AndroidBackKeyChecker find on the object named "DialogManager"): nothing is shown;
// ShowSelectDialog opens it and holds the message until Select, the player's tap, answers it.
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	private Action<bool> callback;

	public string Message { get; private set; }

	public void ShowSelectDialog(string msg, Action<bool> del)
	{
		Message = msg;
		callback = del;
	}

	public bool IsNowOpen()
	{
		return callback != null;
	}

	/// <summary>The player's tap on the dialog's yes (true) or no (false) button; closes it.</summary>
	public void Select(bool result)
	{
		Action<bool> del = callback;
		callback = null;
		del(result);
	}
}
