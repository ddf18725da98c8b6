/*
 * Static helpers that turn data into strings: SHA-1 digests as lowercase hex, UTF-8 text as
 * Base64, and new GUIDs.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// リソースユーティリティ
/// </summary>
public class ResourceUtil
{
    /// <summary>
    /// SHA1ハッシュ
    /// </summary>
    public static string EncodingSHA1(string str)
    {
        var sha = new SHA1CryptoServiceProvider();
        // The text is hashed as its UTF-8 bytes, so non-ASCII characters add more than one byte
        // each.
        var targetBin = new UTF8Encoding().GetBytes(str);
        var binSHA1 = sha.ComputeHash(targetBin);
        string strSHA1 = string.Empty;

        foreach (var b in binSHA1)
        {
            // Each digest byte becomes two lowercase hex digits, so the 20-byte SHA-1 gives 40
            // characters; a byte of 10 becomes 0a.
            strSHA1 += string.Format("{0,0:x2}",b);
        }

        return strSHA1;
    }

    /// <summary>
    /// SHA1ハッシュ
    /// </summary>
    public static string EncodingSHA1(byte[] binary)
    {
        var sha = new SHA1CryptoServiceProvider();
        var binSHA1 = sha.ComputeHash(binary);
        string strSHA1 = string.Empty;

        foreach (var b in binSHA1)
        {
            strSHA1 += string.Format("{0,0:x2}", b);
        }

        return strSHA1;
    }

    /// <summary>
    /// Base64エンコード
    /// </summary>
    public static string Base64Encoding(string source)
    {
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(source));
    }

    /// <summary>
    /// GUIDの取得
    /// </summary>
    public static string GetGUID()
    {
        // The N format gives 32 hex digits with no hyphens or braces.
        return Guid.NewGuid().ToString("N");
    }

}
