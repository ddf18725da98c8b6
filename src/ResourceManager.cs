/*
 * Loads assets into reference-counted containers grouped by resource category, then serves name
 * lookups, scene loads and instances from what has arrived. A LoadResource or LoadBuildInResouce
 * call finds or creates a container, files it under its category, queues a StrageLoadRequest and
 * returns a LoadAsyncOperation for callers to poll. Each frame Update advances the single
 * ResourceStrageLoader and, when it is idle, starts it on the oldest queued request. The loader
 * fills the container's asset list and marks it Loaded, which is the state isDone watches. Bundle
 * names match case-insensitively across the per-category lists. The UnLoadResource overloads lower
 * reference counts, drop containers at zero unless they are marked to survive, and then ask Unity
 * to release unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リソースを管理するクラス
/// </summary>
public class ResourceManager : App.SingletonMonoBehaviour<ResourceManager>
{
	#region Member
    /// <summary>
    /// When set, LoadResourceInternal asks it for each container's direct dependencies under the
    /// "object/resource/" prefix; LoadAssetBundleList(true) clears it.
    /// </summary>
    AssetBundleManifest                 m_singleAssetBundleManifest;
    /// <summary>
    /// One container list per ResourceCategory, indexed by the enum's integer value. The array has
    /// (int)ResourceCategory.Unknown entries, so Unknown has no slot of its own and
    /// GetContainerList redirects it. A container found under another category is also added to the
    /// requesting category's list, so one container can sit in several lists.
    /// </summary>
    List<AssetBundleContainer>[]        m_AssetBundleList = null;
	/// <summary>
	/// Pending requests in arrival order; Update starts index 0 and removes it, so this works as a
	/// first-in, first-out queue.
	/// </summary>
	List<StrageLoadRequest>             m_RequestContainer = null;
    /// <summary>
    /// Number of loader slots, which caps how many requests run at once; with 1, requests run
    /// strictly one after another. It is static because the next field's initializer reads it, and
    /// an instance field initializer cannot read another instance field.
    /// </summary>
    static readonly int                 m_DonwloadRequestLimit = 1;
	/// <summary>
	/// The array is sized here, but its loaders are created in Initialize.
	/// </summary>
	ResourceStrageLoader[]				m_donwloader = new ResourceStrageLoader[m_DonwloadRequestLimit];
	#endregion

	#region Initialize
	/// <summary>
	/// DontDestroyOnLoad keeps the manager, its containers and its queue alive across scene loads;
	/// Initialize then builds the lists and loaders.
	/// </summary>
	protected override void OnAwake()
	{
		DontDestroyOnLoad (this.gameObject);
        Initialize();
	}

    /// <summary>
    /// 初期化
    /// </summary>
    void Initialize()
    { 
        // Builds everything from scratch. A second call, as made by LoadAssetBundleList(true),
        // drops all registered containers and queued requests and replaces the old loaders without
        // stopping them.
        m_AssetBundleList = new List<AssetBundleContainer>[(int)ResourceCategory.Unknown];
        for(int i = 0; i < m_AssetBundleList.Length; i++)
        {
            m_AssetBundleList[i] = new List<AssetBundleContainer>();
        }
        
        m_RequestContainer = new List<StrageLoadRequest>();
        for(int i = 0; i < m_DonwloadRequestLimit; i++)
        {
            // Each loader keeps a reference to this manager so it can hand downloaded bytes to
            // WriteLocalStorage.
            m_donwloader[i] = new ResourceStrageLoader(this);
        }
    }
	#endregion

    #region AssetBundleList
    /// <summary>
    /// アセットバンドルリストの読み込み
    /// </summary>
    public IEnumerator LoadAssetBundleList(bool force = false)
    {
        // With force, the manifest is cleared so later loads skip dependency resolution, and every
        // container is unloaded regardless of its dont-clear flag. The unload must run before
        // Initialize, because Initialize replaces the lists it walks.
        if (force)
        {
            m_singleAssetBundleManifest = null;
            UnLoadResource(UnLoadFlg.ForceUnLoad);
            Initialize();
        }

        // Yields a single null, so when run as a coroutine it finishes one frame later.
        yield return null;
    }

    /// <summary>
    /// アセットバンドルリストを読み込んでいるか
    /// </summary>
    public bool isLoadAssetList
    {
        // Returns true unconditionally, so any caller waiting on it proceeds at once.
        get
        {
            return true;
        }
    }
    #endregion

    #region Update
    void Start ()
	{
        
	}

    /// <summary>
    /// 更新
    /// </summary>
    void Update ()
	{
		// Loaders advance first, so a loader that finishes here is reported idle below and can
		// take the next request in the same frame.
		UpdateDownloader();

		// At most one request starts per frame, and only when a loader is idle. With one loader,
		// queued requests A, B, C start in that order, each after the previous loader run reaches
		// UnUsed.
		if (m_RequestContainer.Count > 0)
		{
			ResourceStrageLoader loader = GetEmptyDownloader();
			if (loader != null)
			{
				loader.Start(m_RequestContainer[0]);
                // The request leaves the queue only once a loader has taken it, so a busy frame
                // just leaves it waiting.
                m_RequestContainer.RemoveAt(0);
			}
		}
	}

	void UpdateDownloader()
	{
		// Ticks every slot, idle or busy; an idle loader's first tick clears its step callback,
		// and later ticks do nothing.
		for (int i = 0; i < m_DonwloadRequestLimit; i++)
		{
			m_donwloader[i].Update();
		}
	}
    #endregion

    #region Dounload
    void WriteLocalStorage(string assetBundleName, byte[] data)
	{
	}
    #endregion

    #region Resouce Loader
    /// <summary>
    /// Returns the first loader in the UnUsed state, or null when all are busy.
    /// </summary>
    ResourceStrageLoader GetEmptyDownloader()
	{
		ResourceStrageLoader loader = null;

		for (int i = 0; i < m_DonwloadRequestLimit; i++)
		{
			if (m_donwloader[i].isUnUsed)
			{
				loader = m_donwloader[i];
				break;
			}
		}
		return loader;
	}
    #endregion

    #region Path
    /// <summary>
    /// Appends to the root from AssetBundleAddress: a root of "/data" gives
    /// "/data/object/resource/". The trailing slash lets a bundle name be appended directly.
    /// </summary>
    public static string GetInstallAssetBundlePath()
    {
        return AssetBundleAddress.GetInstallAssetBundleRootURL() + "/object/resource/";
    }

    static string GetManifestFilePath()
    {
        return AssetBundleAddress.GetInstallAssetBundleRootURL() + "/AssetBundle";
    }

    static string GetManifestFilePathWithScheme()
    {
        return "file://" + GetManifestFilePath();
    }

    static string GetInstallAssetBundlePathWithScheme()
    {
        return "file://" + GetInstallAssetBundlePath();
    }


    #endregion

    #region Load
    /// <summary>
    /// A container already known under any category, matched case-insensitively, is reset to
    /// Loading and gains a reference. The caller's operation therefore completes only after the
    /// newly queued load finishes. A new container starts with a count of 1 from its constructor.
    /// </summary>
    public LoadAsyncOperation LoadResource(ResourceCategory category, string assetBundleName)
    {
        AssetBundleContainer container = GetContainer(assetBundleName);
        if (container == null)
        {
            container = new AssetBundleContainer(assetBundleName, category.IsDontClear());
        }
        else
        {
            container.LoadResource();
            container.AddReference();
        }

        // An empty object name requests every asset, and the operation waits on the container and
        // its dependencies only.
        return LoadResourceInternal(category, container, string.Empty, string.Empty, false);
    }

    /// <summary>
    /// リソース読み込みリクエスト
    /// </summary>
    public LoadAsyncOperation LoadResource(ResourceCategory category, string assetBundleName, string objectName)
    {
        // Unlike the overload above, an existing container is neither reset to Loading nor given a
        // reference. If it is already Loaded, the operation can report done as soon as the named
        // asset is in its list.
        AssetBundleContainer container = GetContainer(assetBundleName);
        if (container == null)
        {
            container = new AssetBundleContainer(assetBundleName, category.IsDontClear());
        }
        
        return LoadResourceInternal(category, container, objectName, string.Empty, false);
    }

    /// <summary>
    /// リソース読み込みリクエスト
    /// </summary>
    public LoadAsyncOperation LoadBuildInResouce(ResourceCategory category, string resourceName)
    {
        // No directory, so the Resources path is just the file-name part of resourceName.
        return LoadBuildInResouce(category, string.Empty, resourceName);
    }

    /// <summary>
    /// リソース読み込みリクエスト
    /// </summary>
    public LoadAsyncOperation LoadBuildInResouce(ResourceCategory category, string dirName, string resourceName)
    {
        // Built-in resources are keyed by resourceName; an existing container is reset to Loading
        // but, unlike LoadResource(category, assetBundleName), gains no reference.
        AssetBundleContainer container = GetContainer(resourceName);
        if (container == null)
        {
            container = new AssetBundleContainer(resourceName, category.IsDontClear());
        }
        else
        {
            container.LoadResource();
        }

        // isLoadResources true marks a Resources load, and dirName becomes a folder prefix. "UI"
        // with "Icons/Button" loads "UI/Button", because the loader keeps only the file-name part.
        return LoadResourceInternal(category, container, string.Empty, dirName, true);
    }

    /// <summary>
    /// Shared tail of every load: registers the container under its category, resolves manifest
    /// dependencies when a manifest is set, and queues the request.
    /// </summary>
    LoadAsyncOperation LoadResourceInternal(ResourceCategory category, AssetBundleContainer container, string objectName, string dirName, bool isLoadResources)
    {
        AssetBundleContainer depContainer;
        LoadAsyncOperation operation = new LoadAsyncOperation(container, objectName);

        var containerList = GetContainerList(category);
        // Despite its name, the flag is true when a container with the same lowercase name is
        // already in this category's list; only then is the add skipped.
        bool empty = false;
        for (int i = 0; i < containerList.Count; i++)
        {
            if(containerList[i].m_assetBundleNameToLower == container.m_assetBundleNameToLower)
            {
                empty = true;
                break;
            }
        }
        if (!empty) containerList.Add(container);

        if (m_singleAssetBundleManifest != null)
        {
            // The prefix is added for the manifest query and stripped from each result so
            // dependency names match container keys.
            string[] deps = m_singleAssetBundleManifest.GetDirectDependencies("object/resource/" + container.m_assetBundleNameToLower);
            int length = deps.Length;
            container.m_Dependencise = new AssetBundleContainer[length];
            for (int i = 0; i < length; i++)
            {
                string depName = deps[i].Replace("object/resource/", string.Empty);
                container.m_Dependencise[i] = GetContainer(depName);
                // A missing dependency gets its own container and is loaded by a recursive call
                // before this container's request is queued. In the first-in, first-out queue,
                // dependencies are therefore requested ahead of their dependant, and deeper
                // dependencies are handled by the same recursion.
                if (container.m_Dependencise[i] == null)
                {
                    depContainer = new AssetBundleContainer(depName, category.IsDontClear());
                    container.m_Dependencise[i] = depContainer;
                    LoadResourceInternal(category, depContainer, string.Empty, string.Empty, false);
                }
                else
                {
                    // An existing dependency gains a reference; RemoveReference gives it back when
                    // this container is released.
                    container.m_Dependencise[i].AddReference();
                }
            }
        }

        // Queued last, after any dependency requests added by the recursion above.
        m_RequestContainer.Add(new StrageLoadRequest( container, objectName, isLoadResources, dirName));

		return operation;
	}
    #endregion

    #region Get Resource
    /// <summary>
    /// アセットバンドルにあるアセットのリストを取得
    /// </summary>
    public List<Object> GetResources(string assetBundleName)
    {
        // Searches categories in index order and returns the matching container's own asset list,
        // not a copy, so edits to it change the container. Returns null when no container has the
        // name.
        int listLength = m_AssetBundleList.Length;
        assetBundleName = assetBundleName.ToLower();
        AssetBundleContainer container = null;
        List<AssetBundleContainer> containerList = null;
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            if (containerList == null) continue;

            for (int j = 0; j < containerList.Count; j++)
            {
                if (containerList[j].m_assetBundleNameToLower == assetBundleName)
                {
                    container = containerList[j];
                    return container.m_assets;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// アセットバンドルにあるアセットのリストを取得
    /// </summary>
    public List<Object> GetResources(ResourceCategory category, string assetBundleName)
    {
        // Same lookup limited to one category; Unknown falls back to the NONE list.
        List<AssetBundleContainer> containerList = GetContainerList(category);
        assetBundleName = assetBundleName.ToLower();
        for (int i = 0; i < containerList.Count; i++)
        {
            if (containerList[i].m_assetBundleNameToLower == assetBundleName)
            {
                return containerList[i].m_assets;
            }
        }

        return null;
    }

    /// <summary>
    /// アセットバンドルにあるアセットのリストを取得
    /// </summary>
    Object GetContainerAsset(AssetBundleContainer container, string assetName)
    {
        // Linear search by exact, case-sensitive asset name, where the first match wins. Null
        // entries are skipped; a Resources load that finds nothing adds one.
        if (container == null) { return null; }

        List<Object> list = container.m_assets;
        Object resource = null;

        for( int i = 0; i < list.Count; i++ )
        {
            if( list[i] != null && list[i].name == assetName )
            {
                resource = list[i];
                break;
            }
        }

        return resource;
    }

    /// <summary>
    /// アセットを取得
    /// </summary>
    public Object GetResource(string assetBundleName, string assetName)
    {
        // The bundle name matches case-insensitively and the asset name case-sensitively. The
        // search stops at the first container with that bundle name, even if that container lacks
        // the asset.
        int listLength = m_AssetBundleList.Length;
        AssetBundleContainer container = null;
        List<AssetBundleContainer> containerList = null;
        Object resource = null;

        assetBundleName = assetBundleName.ToLower();
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            for (int j = 0; j < containerList.Count; j++)
            {
                if (containerList[j].m_assetBundleNameToLower == assetBundleName)
                {
                    container = containerList[j];
                    resource = GetContainerAsset(container, assetName);
                    return resource;
                }
            }
        }

        return null;
    }

    public Object GetResource(string assetName)
    {
        int listLength = m_AssetBundleList.Length;
        AssetBundleContainer container = null;
        List<AssetBundleContainer> containerList = null;
        List<Object> assetList = null;
            

        // Scans every asset of every container in category order, so the cost grows with the total
        // asset count; the first name match is returned.
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            for (int j = 0; j < containerList.Count; j++)
            {
                container = containerList[j];
                assetList = container.m_assets;
                for (int k = 0; k < assetList.Count; k++)
                {
                    // Null entries are skipped, as in the other lookups.
                    if (assetList[k] != null && assetList[k].name == assetName)
                        return assetList[k];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// アセットを取得
    /// </summary>
    public Object GetResource(ResourceCategory category, string assetBundleName, string assetName)
    {
        // Null when no container in the category has the name or when that container lacks the
        // asset.
        List<AssetBundleContainer> containerList;
        AssetBundleContainer container;
        Object resource = null;

        containerList = GetContainerList(category);
        assetBundleName = assetBundleName.ToLower();
        for (int i = 0; i < containerList.Count; i++)
        {
            if (containerList[i].m_assetBundleNameToLower == assetBundleName)
            {
                container = containerList[i];
                resource = GetContainerAsset(container, assetName);
                break;
            }
        }

        return resource;
    }

    public Object GetResource(ResourceCategory category, string assetName)
    {
        List<AssetBundleContainer> containerList;
        AssetBundleContainer container;
        Object resource = null;

        containerList = GetContainerList(category);
        // The first container in list order holding an asset of that name wins, so between two
        // bundles in one category sharing an asset name, the one registered earlier is used.
        for (int i = 0; i < containerList.Count; i++)
        {
            container = containerList[i];
            resource = GetContainerAsset(container, assetName);
            if (resource != null)
                break;
            
        }

        return resource;
    }
    #endregion

    #region Scene Load
    /// <summary>
    /// シーンのロードリクエスト
    /// </summary>
    public AsyncOperation LoadSceneAsync(ResourceCategory category, string sceneAssetName)
    {
        return LoadSceneAsyncInternal(category, sceneAssetName, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    /// <summary>
    /// シーンの加算ロードリクエスト
    /// </summary>
    public AsyncOperation LoadSceneAdditveAsync(ResourceCategory category, string sceneAssetName)
    {
        return LoadSceneAsyncInternal(category, sceneAssetName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    /// <summary>
    /// シーンの加算ロードリクエスト
    /// </summary>
    AsyncOperation LoadSceneAsyncInternal(ResourceCategory category, string sceneAssetName, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // The scene loads only if an asset named sceneAssetName is already among the category's
        // loaded assets. Otherwise no load starts and null is returned, so callers must check for
        // null. Unity then loads the scene by that same name.
        AsyncOperation operation = null;
        Object obj = GetResource(category, sceneAssetName);
        if(obj != null)
        {
            operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneAssetName, mode);
        }

        return operation;
    }
    #endregion

    #region UnLoad
    /// <summary>
    /// アンロード（アセットバンドル）
    /// </summary>
    public AsyncOperation UnLoadResource(string assetBundleName, UnLoadFlg unloadFlg)
    {
        // In each category list, the first container with this name loses one reference, and so do
        // its dependencies, recursively. Every container in that list at zero is then unloaded,
        // whether or not it matched. A container listed under two categories is decremented once
        // per list.
        List<AssetBundleContainer> containerList;
        int listLength = m_AssetBundleList.Length;

        assetBundleName = assetBundleName.ToLower();
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            if (containerList == null) continue;

            for (int j = 0; j < containerList.Count; j++)
            {
                if (containerList[j].m_assetBundleNameToLower == assetBundleName)
                {
                    containerList[j].RemoveReference();
                    break;
                }
            }
            ClearContainerList(containerList, unloadFlg);
        }

        // Releases assets nothing references any more; the returned operation lets callers wait
        // for that.
        return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 指定したカテゴリを全部アンロード
    /// </summary>
    public AsyncOperation UnLoadResource(ResourceCategory category, UnLoadFlg unloadFlg)
    {
        // Every container in the category loses one reference, and their dependencies lose one
        // too.
        List<AssetBundleContainer> containerList = GetContainerList(category);
        for (int i = 0; i < containerList.Count; i++)
        {
            // Every container in the category is dereferenced, whether or not a bundle is
            // attached.
            containerList[i].RemoveReference();
        }

        // The sweep covers every list, so zero-count containers in other categories, including
        // dependencies released above, are unloaded too.
        int listLength = m_AssetBundleList.Length;
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            if (containerList == null) continue;

            ClearContainerList(containerList, unloadFlg);
        }

        return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Walks backwards so that RemoveAt never shifts an unvisited entry into a slot already
    /// checked. Only a count equal to zero qualifies.
    /// </summary>
    void ClearContainerList(List<AssetBundleContainer> containerList, UnLoadFlg unloadFlg)
    {
        for (int i = containerList.Count - 1; i >= 0; i--)
        {
            if (containerList[i].m_referenceCount == 0)
            {
                ClearContainer(containerList, i, unloadFlg);
            }
        }
    }

    /// <summary>
    /// The entry leaves the list only when UnLoadAsset returns true; a dont-clear container under a
    /// plain UnLoad stays listed with its count unchanged.
    /// </summary>
    void ClearContainer(List<AssetBundleContainer> containerList, int index, UnLoadFlg unloadFlg)
    {
        if (containerList[index].UnLoadAsset(unloadFlg))
        {
            containerList.RemoveAt(index);
        }
    }

    /// <summary>
    /// Ignores reference counts and offers every container to UnLoadAsset. With ForceUnLoad all
    /// lists end empty; with UnLoad only dont-clear containers remain.
    /// </summary>
    public AsyncOperation UnLoadResource(UnLoadFlg unloadFlg)
    {
        List<AssetBundleContainer> containerList;
        int listLength = m_AssetBundleList.Length;
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            if (containerList == null) continue;

            for (int j = containerList.Count - 1; j >= 0; j--)
            {
                ClearContainer(containerList, j, unloadFlg);
            }
        }

        return Resources.UnloadUnusedAssets();
    }
    #endregion

    #region Container
    /// <summary>
    /// Unknown maps to the NONE list because the array ends one slot before Unknown; any other
    /// value outside the array would throw.
    /// </summary>
    List<AssetBundleContainer> GetContainerList(ResourceCategory category)
	{
        List<AssetBundleContainer> containerList;

        if (category == ResourceCategory.Unknown)
        {
            containerList = m_AssetBundleList[(int)ResourceCategory.NONE];
        }
        else
        {
            containerList = m_AssetBundleList[(int)category];
        }
	
        return containerList;
	}
	
	/// <summary>
	/// First match across categories in index order; names are lowercased on both sides, so "Foo"
	/// and "foo" share one container.
	/// </summary>
	AssetBundleContainer GetContainer(string assetBundleName)
	{
        List<AssetBundleContainer> containerList;
        int listLength = m_AssetBundleList.Length;
        assetBundleName = assetBundleName.ToLower();
        for (int i = 0; i < listLength; i++)
        {
            containerList = m_AssetBundleList[i];
            if (containerList == null) continue;

            for (int j = 0; j < containerList.Count; j++)
            {
                if (containerList[j].m_assetBundleNameToLower == assetBundleName)
                {
                    return containerList[j];
                }
            }
        }

        return null;
	}
	#endregion
    
    #region Instantiat
    /// <summary>
    /// リソースからゲームオブジェクトのインスタンスを作る
    /// </summary>
    public GameObject InstantiateObject(ResourceCategory category, string name, Vector3 position, Quaternion rotation)
    {
        // Clones the named asset at the given world position and rotation, and activates the clone
        // even if the source was saved inactive. Returns null when the asset is missing or is not
        // a GameObject.
        Object obj = GetResource(category, name);
        if (obj != null)
        {
            GameObject go = Instantiate(obj, position, rotation) as GameObject;
            if (go != null)
            {
                go.SetActive(true);
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// リソースからゲームオブジェクトのインスタンスを作る
    /// </summary>
    public GameObject InstantiateObjectAndSetParent(ResourceCategory category, string name, Vector3 localPos, Quaternion localRot, GameObject parent)
    {
        // parent must not be null, since parent.transform is read unchecked. The clone is parented
        // first and its local position and rotation are overwritten afterwards, so the pose is
        // relative to the parent whatever SetParent left.
        Object obj = GetResource(category, name);
        if (obj != null)
        {
            GameObject go = Instantiate(obj) as GameObject;
            if (go != null)
            {
                go.SetActive(true);
                go.transform.SetParent(parent.transform);
                go.transform.localPosition = localPos;
                go.transform.localRotation = localRot;
                return go;
            }
        }
        return null;
    }
    #endregion

    #region LoadAsyncOperation
    /// <summary>
    /// Handle returned by every load call, for callers to poll each frame until isDone is true.
    /// </summary>
    public class LoadAsyncOperation
    {
        Container   m_container        = null;
        string      m_targetObjectName = null;

        public LoadAsyncOperation(Container container, string targetObjectName)
        {
            m_container = container;
            m_targetObjectName = targetObjectName;
        }
        
        public bool isDone
        {
            get
            {
                bool isLoaded = false;
                // An empty target covers the whole container, which is done once it and all its
                // dependencies are Loaded. With a target, the container must be done and hold a
                // non-null asset of exactly that name; if the load yields no such asset, isDone
                // stays false.
                if (m_targetObjectName == string.Empty)
                {
                    return m_container.isDone();
                }
                if(m_container.isDone())
                {
                    for(int i = 0; i < m_container.m_assets.Count; i++)
                    {
                        if(m_container.m_assets[i] != null && m_container.m_assets[i].name == m_targetObjectName)
                        {
                            isLoaded = true;
                            break;
                        }
                    }
                }
                return isLoaded;
            }
        }
    }
    #endregion

    #region Resource Load Class
    /// <summary>
    /// Groups several operations so one IsLoaded check covers them all; it is true for an empty
    /// group and false while any member is not done.
    /// </summary>
    public class ResourceLoader
    {
        public List<LoadAsyncOperation> m_loadOperations = new List<LoadAsyncOperation>();

        public bool IsLoaded
        {
            get
            {
                bool isLoaded = true;
                for(int i = 0; i < m_loadOperations.Count; i++)
                {
                    if(m_loadOperations[i].isDone == false)
                    {
                        isLoaded = false;
                        break;
                    }
                }
                return isLoaded;
            }
        }

        public void Add( ResourceCategory category, string assetBundleName )
        {
            // Goes through the singleton Instance, so the manager must already exist.
            m_loadOperations.Add(ResourceManager.Instance.LoadResource(category, assetBundleName));
        }

        public void Add(LoadAsyncOperation asyncOperation)
        {
            m_loadOperations.Add(asyncOperation);
        }
    }
    #endregion

    #region Container
    /// <summary>
    /// リソースのコンテナのベース
    /// </summary>
    public abstract class Container
    {
        /// <summary>
        /// Assets delivered by a loader; LoadAsyncOperation and the GetResource lookups search it
        /// by name.
        /// </summary>
        public List<UnityEngine.Object> m_assets;

        public abstract bool isDone(); 
    }
    #endregion

    #region AssetBundle
    public enum LoadState
    {
        Loading,
        Loaded,
        Removing,
    }

    /// <summary>
    /// ForceUnLoad overrides a container's dont-clear flag in UnLoadAsset; UnLoad respects it.
    /// </summary>
    public enum UnLoadFlg
    {
        UnLoad,
        ForceUnLoad,
    }

    /// <summary>
    /// アセットバンドルのコンテナ
    /// </summary>
    class AssetBundleContainer : Container
    {
        public AssetBundle                  m_assetBundle;
        public int                          m_referenceCount;
        /// <summary>
        /// Loading is the enum's zero value, so a new container counts as Loading until a loader
        /// attaches assets.
        /// </summary>
        public LoadState                    m_State;
        public string                       m_assetBundleName;
        /// <summary>
        /// Lowercased key used for every name comparison in the manager.
        /// </summary>
        public string                       m_assetBundleNameToLower;
        /// <summary>
        /// Filled by LoadResourceInternal from the manifest; when null, isDone and RemoveReference
        /// skip their recursion.
        /// </summary>
        public AssetBundleContainer[]       m_Dependencise = null;
        public bool                         m_dontClear;

        public AssetBundleContainer(string assetBundleName, bool isDontClear)
        {
            m_assetBundleName = assetBundleName;
            m_assetBundleNameToLower = m_assetBundleName.ToLower();
            m_assets = new List<UnityEngine.Object>();
            // Starts at 1 so the creating request holds a reference without a separate
            // AddReference call.
            m_referenceCount = 1;
            m_dontClear = isDontClear;
        }

        public void LoadResource()
        {
            // Back to Loading so isDone reports false until a loader attaches assets again; assets
            // already in the list stay there.
            m_State = LoadState.Loading;
        }

        /// <summary>
        /// AssetBundleの読み込みが終わっているか
        /// </summary>
        public override bool isDone()
        {
            // Done means Loaded and, recursively, every dependency done; a single dependency still
            // Loading keeps the whole chain not done.
            bool isDone = false;
            if (m_State == LoadState.Loaded)
            {
                isDone = true;
                if (m_Dependencise != null)
                {
                    for (int i = 0, MaxI = m_Dependencise.Length; i < MaxI; i++)
                    {
                        if (!m_Dependencise[i].isDone())
                        {
                            isDone = false;
                            break;
                        }
                    }
                }
            }
            return isDone;
        }

        /// <summary>
        /// 参照カウントを増やす
        /// </summary>
        public void AddReference()
        {
            m_referenceCount++;
        }

        /// <summary>
        /// 参照カウントを減らす
        /// </summary>
        public void RemoveReference()
        {
            // Decrements this container and every dependency down the chain, matching the
            // references taken in LoadResourceInternal; the count is not clamped at zero.
            m_referenceCount--;
            if (m_Dependencise != null)
            {
                for(int i = 0, MaxI = m_Dependencise.Length; i < MaxI; i++)
                {
                    m_Dependencise[i].RemoveReference();
                }
            }
        }

        /// <summary>
        /// Bundle上のアセットをアンロードする
        /// </summary>
        public bool UnLoadAsset(UnLoadFlg unLoadFlg)
        {
            // A dont-clear container survives anything but ForceUnLoad, and the false result tells
            // ClearContainer to keep it listed.
            if (unLoadFlg != UnLoadFlg.ForceUnLoad && m_dontClear)
            {
                return false;
            }

            // AssetBundleのメモリを解放
            if (m_assetBundle != null)
            {
                // Unload(false) frees the bundle but keeps assets already loaded from it, so
                // m_assets stays usable.
                m_assetBundle.Unload(false);
                m_assetBundle = null;
            }

            // The count is zeroed so the container reads as released; its asset list and load
            // state are left as they were.
            m_referenceCount = 0;

            return true;
        }

        /// <summary>
        /// AssetBundleの読み込み済みデータをセットする
        /// </summary>
        public void AttachAssetBundle(AssetBundle assetBundle)
        {
            m_assetBundle = assetBundle;
        }

        /// <summary>
        /// AssetBundleからアセットの読み込み
        /// </summary>
        public AssetBundleLoadRequest LoadAssetBundle(string objectName = "" )
        {
            // Null when no bundle is attached, which the loader treats as the end of the request.
            // An empty name loads every asset; otherwise only the named one loads.
            if (m_assetBundle == null)
            {
                return null;
            }

            if (objectName == string.Empty)
            {
                Debug.Log("m_assetBundle : " + m_assetBundle.name + "," + m_assetBundleName);
                return new AssetBundleLoadAsyncRequest(m_assetBundle.LoadAllAssetsAsync());
            }

            return new AssetBundleLoadAsyncRequest(m_assetBundle.LoadAssetAsync(objectName));
        }

        /// <summary>
        /// 依存しているAssetBundleの確認
        /// </summary>
        public void AttachDependencise(AssetBundleContainer[] containers)
        {
            m_Dependencise = containers;
        }

        /// <summary>
        /// AssetBundleを読み込んだ結果のアセットを追加する
        /// </summary>
        public void AttachLoadedAssets(Object[] assets)
        {
            // A null array returns before the state changes, leaving the container Loading; any
            // array, even an empty one, marks it Loaded.
            if (assets == null) { return; }

            for (int i = 0; i < assets.Length; i++)
            {
                AddLoadedAsset(assets[i]);
            }
            m_State = LoadState.Loaded;
        }

        /// <summary>
        /// AssetBundleを読み込んだ結果のアセットを追加する
        /// </summary>
        public void AttachLoadedAsset(Object obj)
        {
            // A null asset leaves the container Loading, so an operation waiting on it does not
            // complete.
            if (obj == null) { return; }

            AddLoadedAsset(obj);
            m_State = LoadState.Loaded;
        }

        /// <summary>
        /// 指定したアセットのポインタが存在するか確認して、なければリストに追加する
        /// </summary>
        public void AddLoadedAsset(Object obj)
        {
            // Uses UnityEngine.Object equality, so an asset attached twice is stored once; each
            // add scans the whole list.
            bool isAdd = true;
            for (int i = 0; i < m_assets.Count; i++)
            {
                if (m_assets[i] == obj)
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd)
            {
                m_assets.Add(obj);
            }
        }

        #region AssetBundleLoadRequest
        /// <summary>
        /// AssetBundleのロードリクエストのベース
        /// </summary>
        public abstract class AssetBundleLoadRequest
        {
            /// <summary>
            /// Lets the loader read results the same way whether they were ready at once or are
            /// still pending.
            /// </summary>
            public abstract Object[] allAssets { get; }
            public abstract Object asset { get; }
            public abstract bool isDone { get; }
        }

        /// <summary>
        /// AssetBundleの同期ロード
        /// </summary>
        public class AssetBundleLoadSyncRequest : AssetBundleLoadRequest
        {
            AssetBundleRequest m_assetBundleRequest;
            Object[] m_assets;

            /// <summary>
            /// isDone is true from the start, and asset returns the first array element, so an
            /// empty array throws when asset is read.
            /// </summary>
            public AssetBundleLoadSyncRequest(Object[] assets)
            {
                m_assets = assets;
            }

            public override Object[] allAssets
            {
                get { return m_assets; }
            }

            public override Object asset
            {
                get { return m_assets[0]; }
            }

            public override bool isDone
            {
                get { return true; }
            }
        }

        /// <summary>
        /// AssetBundleの非同期ロード
        /// </summary>
        public class AssetBundleLoadAsyncRequest : AssetBundleLoadRequest
        {
            AssetBundleRequest m_assetBundleRequest;

            /// <summary>
            /// Forwards all three members to Unity's AssetBundleRequest.
            /// </summary>
            public AssetBundleLoadAsyncRequest(AssetBundleRequest assetBundleRequest)
            {
                m_assetBundleRequest = assetBundleRequest;
            }

            public override Object[] allAssets
            {
                get {  return m_assetBundleRequest.allAssets; }
            }

            public override Object asset
            {
                get { return m_assetBundleRequest.asset; }
            }

            public override bool isDone
            {
                get { return m_assetBundleRequest.isDone; }
            }
        }
        #endregion
    }
    #endregion

    #region  Load Class
    /// <summary>
    /// One queued unit of work: the container to fill, the asset to load (empty for all), whether
    /// it is a Resources load, and a folder prefix.
    /// </summary>
    class StrageLoadRequest
    {
        public AssetBundleContainer m_container;
        public string   m_loadTargetName;
        public string   m_dirName;
        public bool		m_isForceResources;

        public StrageLoadRequest(AssetBundleContainer container, bool isForceResource = false, string dirName = "")
		{
            Initialize(container,string.Empty, isForceResource, dirName);
		}

        /// <summary>
        /// LoadResourceInternal passes a string second, which selects this constructor.
        /// </summary>
        public StrageLoadRequest(AssetBundleContainer container, string loadTargetName = "", bool isForceResource = false, string dirName = "")
        {
            Initialize(container, loadTargetName, isForceResource, dirName);
        }

        void Initialize(AssetBundleContainer container, string loadTargetName, bool isForceResource, string dirName)
		{
			m_container = container;
			m_loadTargetName = loadTargetName;
			m_isForceResources  = isForceResource;
            // A non-empty directory gets a trailing slash so the loader can concatenate: "UI"
            // becomes "UI/", and an empty directory leaves just the file name.
            if (dirName != string.Empty)
            {
                m_dirName = dirName + "/";
            }
            else
            {
                m_dirName = string.Empty;
            }
		}
	}
	#endregion

	#region  DounloadMgr
	/// <summary>
	/// Runs one request at a time as a per-frame state machine: Start picks a step routine into
	/// m_updater and Update calls it each frame. Both routines share the state names; the Resources
	/// routine uses WWWLoad to mean waiting on its ResourceRequest.
	/// </summary>
	class ResourceStrageLoader
	{
		enum State
		{
			UnUsed,
			WWWLoad,
			WaitDepend,
			AssetbundleLoadStart,
			AssetbundleLoad,
		}

		State m_state;
		ResourceManager.AssetBundleContainer.AssetBundleLoadRequest m_assetBundleRequest = null;
        WWW                     m_downloadWWW       = null;
		ResourceManager         m_manager           = null;
		/// <summary>
		/// When true, LoadingAssetBundle passes the downloaded bytes to the manager's
		/// WriteLocalStorage.
		/// </summary>
		bool                    m_writeLocalStorage = false;
		ResourceRequest			m_resourceRequest   = null;
		StrageLoadRequest       m_request           = null;
		/// <summary>
		/// Null while idle; set by Start and cleared on the first tick after the state returns to
		/// UnUsed.
		/// </summary>
		System.Action			m_updater;

		public ResourceStrageLoader(ResourceManager manager)
		{
			m_manager = manager;
			m_writeLocalStorage = false;
			m_state = State.UnUsed;
		}

		/// <summary>
		/// ローダーが未稼働中か
		/// </summary>
		public bool isUnUsed
		{
			get
			{
				return m_state == State.UnUsed;
			}
		}

		/// <summary>
		/// ローダーの開始
		/// </summary>
		public void Start(StrageLoadRequest request)
		{
			// Both branches start a Resources load and install LoadingResources; the flag only
			// adds a log line.
			if (request.m_isForceResources)
            {
                Debug.Log("Force Resources");
				LoadResources(request);
				m_updater = LoadingResources;
			}
			else
			{
				LoadResources(request);
				m_updater = LoadingResources;
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			if (m_updater != null)
			{
				m_updater();
			}
		}

		#region AssetBundle Load
		/// <summary>
		/// AssetBUndleの読み込み（ローカル・ネットワーク）
		/// </summary>
		public void LoadAssetBundle(StrageLoadRequest request)
		{
            // Starts a WWW fetch from the install path when the container has no bundle yet, using
            // the lowercased bundle name as the file name. When a bundle is already attached, it
            // skips straight to reading assets.
            m_request = request;
            Debug.Log("name : " + m_request.m_container.m_assetBundleName);
            if (m_request.m_container.m_assetBundle == null)
            {
                m_downloadWWW = new WWW(GetInstallAssetBundlePathWithScheme() + m_request.m_container.m_assetBundleNameToLower);
                Debug.Log("LoadAssetBundle WWW : " + m_request.m_container.m_assetBundleName);
                m_state = State.WWWLoad;
            }
            else
            {
                m_state = State.AssetbundleLoadStart;
            }
		}

		/// <summary>
		/// AssetBundleのロード（ローカル・ネットワーク）の毎フレーム更新
		/// </summary>
		public void LoadingAssetBundle()
		{
			// Advances one step per call: wait for the download, wait for dependencies, start
			// reading assets, wait for them, then go idle.
			switch (m_state)
			{
			case State.WWWLoad:
                Debug.Log(m_request.m_container.m_assetBundleName + " : m_downloadWWW : " + m_downloadWWW.isDone);
				if (m_downloadWWW.isDone)
				{
					if (m_writeLocalStorage)
					{
						// Runs only when m_writeLocalStorage is true; the bytes are read before
						// the WWW is disposed below.
						m_manager.WriteLocalStorage(m_request.m_container.m_assetBundleName, m_downloadWWW.bytes);
					}
					m_state = State.WaitDepend;
				}
				break;

			case State.WaitDepend:
				{
					// The bundle is attached only after every dependency is done, so dependent
					// bundles are in memory first. When the container already held a bundle, both
					// this wait and the download were skipped.
					bool isDependencise = true;
					if (m_request.m_container.m_Dependencise != null)
					{
						for (int i = 0; i < m_request.m_container.m_Dependencise.Length; i++)
						{
							if (!m_request.m_container.m_Dependencise[i].isDone())
							{
								isDependencise = false;
								break;
							}
						}
					}
					if (isDependencise)
					{
                        Debug.Log("m_downloadWWW  : " + m_downloadWWW.error + "," + m_downloadWWW.url);
						// If no bundle is attached here, LoadAssetBundle returns null on the next
						// step, and the request ends with the container still Loading.
						m_request.m_container.AttachAssetBundle(m_downloadWWW.assetBundle);
						m_downloadWWW.Dispose();
						m_downloadWWW = null;
						m_state = State.AssetbundleLoadStart;
					}
				}
				break;
			case State.AssetbundleLoadStart:
                    Debug.Log("m_request.m_loadTargetName:" + m_request.m_loadTargetName);
					// A null request ends the run at once and leaves the container's state
					// unchanged.
					m_assetBundleRequest = m_request.m_container.LoadAssetBundle(m_request.m_loadTargetName);
					if(m_assetBundleRequest == null)
					{
						// Only the request's reference is cleared; the container stays in the
						// manager's lists.
						m_request.m_container = null;
						m_state = State.UnUsed;
                        
                    }
                    else
					{
						m_state = State.AssetbundleLoad;
					}
				break;

			case State.AssetbundleLoad:
				{
					if (m_assetBundleRequest.isDone)
					{
                        // An empty target name means every asset in the bundle was requested.
                        if (m_request.m_loadTargetName == string.Empty)
                        {
                            m_request.m_container.AttachLoadedAssets(m_assetBundleRequest.allAssets);
                        }
                        else
                        {
                            m_request.m_container.AttachLoadedAsset(m_assetBundleRequest.asset);
                            Debug.Log("Load Complete:" + (m_assetBundleRequest.asset != null));
                        }

                        m_assetBundleRequest = null;
						m_request.m_container = null;
						m_state = State.UnUsed;
					}
				}
				break;

			// The first idle tick clears the callback, so Update stops calling it until Start
			// installs another.
			case State.UnUsed:
				m_updater = null;
				break;

			}
		}
		#endregion

		#region Resources Load
		/// <summary>
		/// Resourcesから読み込み
		/// </summary>
		public void LoadResources(StrageLoadRequest request)
		{
			m_request = request;

			// The path is the folder prefix plus the file-name part of the container name: "UI/"
			// with "Icons/Button" loads "UI/Button".
			m_resourceRequest = Resources.LoadAsync(request.m_dirName + System.IO.Path.GetFileName(m_request.m_container.m_assetBundleName));
			m_state = State.WWWLoad;
		}

		/// <summary>
		/// Resourcesから読み込みの毎フレーム更新
		/// </summary>
		public void LoadingResources()
		{
			// Needs at least three calls after Start: one to see the request done, one through
			// WaitDepend (which has nothing to wait for here), and one to attach the assets.
			switch (m_state)
			{
			case State.WWWLoad:
				if (m_resourceRequest.isDone)
				{
					m_state = State.WaitDepend;
				}
				break;

			case State.WaitDepend:
				{
					m_state = State.AssetbundleLoad;
				}
				break;
			case State.AssetbundleLoad:
				{
					Object asset = m_resourceRequest.asset;
					List<Object> objects = new List<Object>();

                    // An ObjectListAsset is expanded into its Datas entries so each becomes a
                    // separately named asset in the container. Any other result, including null
                    // when nothing was found, is added as the single entry.
                    if(asset is ObjectListAsset)
                    {
                        ObjectListAsset objList = asset as ObjectListAsset;
                        foreach (Object obj in objList.Datas)
                        {
                            objects.Add(obj);
                        }
                    }
                    else
                    {
                        objects.Add( m_resourceRequest.asset );
                    }
                    
					// The array is never null here, so the container becomes Loaded even when the
					// load found nothing.
					m_request.m_container.AttachLoadedAssets(objects.ToArray());

					m_request = null;
					// UnUsed lets GetEmptyDownloader hand this loader the next request in the same
					// manager Update.
					m_state = State.UnUsed;
				}
				break;
			case State.UnUsed:
				m_updater = null;
				break;
			}
		}
        #endregion
    }
	#endregion
}
