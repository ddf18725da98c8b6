/*
 * A menu screen that plays one gacha draw. Open instantiates the gacha prefab under this object,
 * takes the draw settings from GachaActData when it exists, and starts ServerWait. ServerWait
 * sends the play request, converts the response into GetGachaData entries and raises
 * m_GachaPlayDone. Update turns that flag into StartGachaFlow, which hands the results to
 * GachaPhaseParts. When OnGachaPhaseDone raises the second flag, Update calls OnReturnGameScene,
 * which stores the results on GachaResult and destroys this object. Update clears each flag as it
 * acts on it, so each step runs once per raise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static GachaDefs;
using SoundControl;

[AddComponentMenu("Scripts/MenuGachaAct")]
public class MenuGachaAct : MenuBehaviour
{
    [SerializeField]
    private int m_gachaId;
    [SerializeField]
    private GachaType m_gachaType;
    [SerializeField]
    private PlayType m_gachaPlayType;
    [SerializeField]
    private CurrencyType m_paymentType;
    [SerializeField]
    private int m_gachaButtonNum;
    [SerializeField]
    private GameObject m_GachaPrfefab;
    private float m_timer;
    private bool m_GachaPlayDone;
    private bool m_GachaPhaseDone;
    private GachaResult.GetGachaData[] m_resultData;
    private GachaPhaseParts m_GachaPhaseParts;
    private AssetLoadingController m_Loader;

    private void Start()
    {
        this.Open();
    }

    public override void Open()
    {
        base.Open();
        // Setting transform.parent keeps the world scale, so the local scale is reset afterwards
        // to match the parent.
        GameObject gameObject = GameObject.Instantiate(m_GachaPrfefab);
        gameObject.transform.parent = this.transform;
        gameObject.transform.localScale = Vector3.one;
        m_GachaPhaseParts = gameObject.GetComponent<GachaPhaseParts>();

        if (App.SingletonMonoBehaviour<GachaActData>.Instance != null)
        {
            // When GachaActData exists, its values replace the serialized ones; it is then
            // destroyed, so the data is used only once.
            m_gachaId = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaId;
            m_gachaType = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaType;
            m_gachaPlayType = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaPlayType;
            m_gachaButtonNum = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaButtonNum;
            m_paymentType = App.SingletonMonoBehaviour<GachaActData>.Instance.PaymentType;
            App.SingletonMonoBehaviour<GachaActData>.Instance.DestroyActData();
        }

        if (App.SingletonMonoBehaviour<MenuSysManager>.Instance != null)
        {
            TutorialTapMaskManager tutorialTapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
            if (tutorialTapMask != null)
            {
                tutorialTapMask.SetActive(false);
            }
        }

        m_GachaPlayDone = false;

        StartCoroutine(this.ServerWait(m_gachaId, m_gachaButtonNum, (int)m_gachaPlayType, (int)m_paymentType));
    }

    public override void Begin()
    {
        base.Begin();
        m_timer = 2.0f;
    }

    public override void Close()
    {
        base.Close();
    }

    public override void End()
    {
        base.End();
    }

    public void Update()
    {
        if (m_GachaPlayDone == true)
        {
            // The flag is cleared in the same frame the flow starts, so the flow starts only once
            // per finished request.
            StartCoroutine(this.StartGachaFlow());
            m_GachaPlayDone = false;
        }

        if (m_GachaPhaseDone == true)
        {
            m_GachaPhaseDone = false;
            OnReturnGameScene();
        }
    }

    private IEnumerator ReturnGameSceneFlow()
    {
        GachaResult.Create();

        // With no converted results, a placeholder list is built from a fixed entry: one item when
        // the button number is 1, otherwise 11 identical items.
        if (m_resultData == null)
        {
            if (m_gachaButtonNum == 1)
            {
                App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList = new GachaResult.GetGachaData[1];
                App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList[0] = new GachaResult.GetGachaData(65000005, MenuDefs.ItemType.Building, 1, 1);
            }
            else
            {
                App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList = new GachaResult.GetGachaData[11];
                for (int i = 0; i < App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList.Length; i++)
                {
                    App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList[i] = new GachaResult.GetGachaData(65000005, MenuDefs.ItemType.Building, 1, 1);
                }
            }
        }
        else
        {
            App.SingletonMonoBehaviour<GachaResult>.Instance.ItemGetList = m_resultData;
        }

        if (this.gameObject != null)
        {
            // Destroying the GameObject also stops any coroutines still running on it.
            Object.Destroy(this.gameObject);
        }
        yield break;
    }

    private IEnumerator StartGachaFlow()
    {
        if (m_GachaPhaseParts != null)
        {
            m_GachaPhaseParts.InitializeState(m_gachaType, m_gachaPlayType, m_resultData);
        }

        // After handing over the data, waits about half a second of frame time; at 60 fps that is
        // roughly 30 frames.
        float timer = 0.5f;

        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
    }

	public void OnReturnGameScene()
    {
        DebugCommon.Log("OnReturnGameScene!");
        StartCoroutine(this.ReturnGameSceneFlow());
    }

    public void OnGachaPhaseDone()
    {
        m_GachaPhaseDone = true;
    }

    private IEnumerator ServerWait(int gachaid, int buttonNum, int playType, int paymentType)
    {
        NetworkRequestGachaPlay requestData = new NetworkRequestGachaPlay(gachaid, buttonNum, playType, paymentType);
        int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(requestData);
        // A handle of 0 skips the wait, and the response is read straight away.
        if (handle != 0)
        {
            while (App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle) == false)
            {
                yield return null;
            }
        }

        // Each gacha_all_info entry becomes one GetGachaData, built from its item id, category,
        // count and is_new values.
        if (requestData.response.gacha_info != null)
        {
            m_resultData = new GachaResult.GetGachaData[requestData.response.gacha_all_info.Length];
            for (int i = 0; i < m_resultData.Length; i++)
            {
                m_resultData[i] = new GachaResult.GetGachaData(requestData.response.gacha_all_info[i].item_id, requestData.response.gacha_all_info[i].category, requestData.response.gacha_all_info[i].count, requestData.response.gacha_all_info[i].is_new);
            }
        }

        // Set even when no results were converted, so Update still starts the flow and the return
        // step falls back to the placeholder list.
        m_GachaPlayDone = true;

        yield return null;
    }
}
