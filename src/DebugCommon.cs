using UnityEngine;

/// <summary>
/// Debug log helpers; each hands its message to UnityEngine.Debug.
/// </summary>
public class DebugCommon
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
