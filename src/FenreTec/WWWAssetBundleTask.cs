/*
 * Gives WWWTask a lambda that builds an asset-bundle UnityWebRequest from the URI, version and
 * CRC.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace FenreTec
{
    public class WWWAssetBundleTask : WWWTask
    {
        public WWWAssetBundleTask(string uri, uint version, uint crc = 0)
            : base(() => UnityWebRequest.GetAssetBundle(uri, version, crc))
        {
        }
    }
}
