using App;
using System.Collections.Generic;
using XLua;

public class LuaManager : SingletonMonoBehaviour<LuaManager>
{
    private LuaEnv luaenv = null;

    // Use this for initialization
    private void Start()
    {
        // luaenv is only created in Start, so StartLoadLuaScript called before Start runs hits a
        // null environment.
        luaenv = new LuaEnv();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Luaスクリプトのロードを開始
    /// </summary>
    public void StartLoadLuaScript() {
        // リソースマネージャーから取得
        List<UnityEngine.Object> ScriptList = ResourceManager.Instance.GetResources(ResourceCategory.ObjectInGame,"LuaScriptsResource");
        // Scripts run in list order in one shared LuaEnv, so later scripts see globals defined by
        // earlier ones.
        for (int i = 0; i < ScriptList.Count; i++) {
            // ひたすらロードしていく
			string AllScript = ScriptList[i].ToString();
			luaenv.DoString(AllScript);
        }
    }
}
