/*
 * Keeps the items received from a gacha draw on a singleton that survives scene loads, so they can
 * be read after the scene changes. Create builds it on a new GameObject only when no instance
 * exists; DestroyResult removes that object.
 */
using UnityEngine;
using UnityEngine.UI;
using static GachaDefs;
using SoundControl;


public class GachaResult : App.SingletonMonoBehaviour<GachaResult>
{
    public class GetGachaData
    {
        public GetGachaData(int id, MenuDefs.ItemType type, int count, int isNew)
        {
            this.MasterId = id;
            this.ItemType = type;
            this.Count = count;
            // Any non-zero isNew counts as new; for example, 2 gives true.
            this.IsNew = !(isNew == 0);
        }

        public int MasterId;
        public MenuDefs.ItemType ItemType;
        public int Count;
        public bool IsNew;
    }
    public GachaResult.GetGachaData[] ItemGetList { get; set; }

    public static void Create()
    {
        if (App.SingletonMonoBehaviour<GachaResult>.Instance == null)
        {
            GameObject gameObject = new GameObject("GachaResult");
            gameObject.AddComponent<GachaResult>();
            DontDestroyOnLoad(App.SingletonMonoBehaviour<GachaResult>.Instance.gameObject);
        }
    }

    public void DestroyResult()
    {
        Destroy(this.gameObject);
    }
}
