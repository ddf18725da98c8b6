using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 文字列ユーティリティ
/// </summary>
public static class UtilString
{
	/// <summary>
	/// MD5 of the bytes as a hex string (32 characters); lower-case when isLower is true.
	/// </summary>
	public static string CalculateMd5Str(byte[] bytes, bool isLower)
	{
		byte[] hash = MD5.HashData(bytes);
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash)
		{
			sb.Append(b.ToString(isLower ? "x2" : "X2"));
		}
		return sb.ToString();
	}
}
