using UnityEngine;

/// <summary>
/// The client's package version, sent to the server and shown on the title.
/// </summary>
public class PackageInfo
{
	public static string version { get { return Application.version; } }
}
