/*
 * Runs a scene through a fixed sequence of phases (init, fade-in, main, fade-out, destroy) by
 * keeping one StepSubBase component at a time on the GachaMain object. Each frame, Update asks the
 * current component's SubStep for the next phase. A result of -1 (LOOP) keeps the current
 * component; any other phase destroys it, adds the component for that phase and calls Init on it.
 * Init sets up the menu and sound managers and waits for them; fade-in initializes three master
 * data categories in turn and then tells GachaMain its resources are loaded. Main idles until
 * OnEndGachaScene is called, fade-out passes on to destroy after two frames, and destroy asks the
 * menu manager for the game scene and then idles.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SoundControl;

public class GachaMain : App.SingletonMonoBehaviour<GachaMain>
{
    /// <summary>
    /// The values double as the int results of StepSubBase.SubStep, so a sub step returning -1 maps
    /// to LOOP, meaning "stay in this phase".
    /// </summary>
    public enum STEPMAIN
    {
        LOOP = (-1),
        INIT = 0,
        FADEIN,
        MAIN,
        FADEOUT,
        DESTROY
    };

    [SerializeField]
    protected STEPMAIN m_StepMain;

    /// <summary>
    /// The single active phase component; CreateSubClass replaces it on every phase change.
    /// </summary>
    protected StepSubBase m_StepSubBase;

    /// <summary>
    /// Raised by OnLoadResoursesFinish at the end of the fade-in master data loading, and read
    /// through IsLoadedGachaMainResourses.
    /// </summary>
    private bool m_IsLoadedResourses = false;

    // Use this for initialization
    protected override void OnAwake()
    {
        m_IsLoadedResourses = false;
        m_StepMain = STEPMAIN.INIT;
        // Entering INIT here means the init component already exists when the first Update runs.
        ChangeStep(m_StepMain);
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_StepSubBase != null)
        {
            // For example, GachaSubInit returns 1 once menu and sound are ready, and 1 casts to
            // FADEIN.
            STEPMAIN retStep = (STEPMAIN)m_StepSubBase.SubStep();

            ChangeStep(retStep);
        }
    }

    /// <summary>
    /// Only LOOP leaves the current component untouched; every other result rebuilds the phase
    /// component.
    /// </summary>
    private void ChangeStep(STEPMAIN retStep)
    {
        //「次のステップ」がフレーム待ちの場合はここで判定し続け、「次のステップ」でなくなった場合にステップを変更する。
        if (retStep == STEPMAIN.LOOP)
        {
        }
        else
        {
            switch (retStep)
            {
            case STEPMAIN.INIT:
                m_StepSubBase = CreateSubClass<GachaSubInit>();
                break;

            case STEPMAIN.FADEIN:
                m_StepSubBase = CreateSubClass<GachaSubFadeIn>();
                break;

            case STEPMAIN.MAIN:
                m_StepSubBase = CreateSubClass<GachaSubMain>();
                break;

            case STEPMAIN.FADEOUT:
                m_StepSubBase = CreateSubClass<GachaSubFadeOut>();
                break;

            case STEPMAIN.DESTROY:
                m_StepSubBase = CreateSubClass<GachaSubDestory>();
                break;
            }

            m_StepMain = retStep;
            // The new component's Init runs in the same frame that the previous phase returned its
            // result.
            m_StepSubBase.Init();
        }
    }

    protected virtual ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase
    {
        if (m_StepSubBase != null)
        {
            // Unity removes a destroyed component only at the end of the frame, so the old
            // component may still exist briefly; clearing the field makes sure nothing here uses
            // it again.
            Destroy(m_StepSubBase);
            m_StepSubBase = null;
        }

        // Every phase component is added to GachaMain's own GameObject.
        return gameObject.AddComponent<ClassType>();
    }

    public void OnLoadResoursesFinish()
    {
        m_IsLoadedResourses = true;
    }

    public bool IsLoadedGachaMainResourses()
    {
        return m_IsLoadedResourses;
    }
}

public class GachaSubInit : StepSubBase
{
    public enum STEPSUB
    {
        INIT = 0,
        WAIT,
    };

    public GachaSubInit()
    {
    }

    /// <summary>
    /// Returns -1 on every frame until menu and sound are ready. The INIT case runs once and then
    /// moves to WAIT.
    /// </summary>
    public override int SubStep()
    {
        switch (GetSubStep())
        {
        case (int)STEPSUB.INIT:

            App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.Black);

            App.SingletonMonoBehaviour<MenuManager>.Instance.Initizalize();
            App.SingletonMonoBehaviour<MenuManager>.Instance.Setup();

            if (App.SingletonMonoBehaviour<SoundManager>.Instance.isLoadedSettingFile == false)
            {
                // These loading coroutines run on this component. It is replaced only after the
                // WAIT check below passes.
                StartCoroutine(App.SingletonMonoBehaviour<SoundManager>.Instance.LoadSettingData());
            }
            StartCoroutine(App.SingletonMonoBehaviour<SoundManager>.Instance.LoadSoundData("sound_clips_title", true));
            StartCoroutine(App.SingletonMonoBehaviour<SoundManager>.Instance.LoadSoundData("sound_clips_game"));

            SetSubStep((int)STEPSUB.WAIT);
            break;

        case (int)STEPSUB.WAIT:
            // UserDataManager is initialized only once the menu manager and the sound assets both
            // report ready; after that, the next phase is FADEIN.
            if (App.SingletonMonoBehaviour<MenuManager>.Instance.IsInitialize == true && App.SingletonMonoBehaviour<SoundManager>.Instance.isLoadSoundAsset == true)
            {
                App.SingletonMonoBehaviour<UserDataManager>.Instance.Initialize();
                return (int)GachaMain.STEPMAIN.FADEIN;
            }
            break;
        }

        return -1;
    }
}

public class GachaSubFadeIn : StepSubBase
{
    public enum STEPSUB
    {
        INIT = 0,
        MASTERDATA_INIT,
        WAIT,
    };

    /// <summary>
    /// True while one of this class's coroutines is running; the MASTERDATA_INIT and WAIT cases
    /// poll it.
    /// </summary>
    private bool m_IsSyncProc = false;

    public GachaSubFadeIn()
    {
    }

    public override int SubStep()
    {
        switch (GetSubStep())
        {
        case (int)STEPSUB.INIT:
            // StartCoroutine runs the coroutine up to its first yield right away, so the flag is
            // already true when MASTERDATA_INIT is first checked.
            StartCoroutine(CoroutineMasterDataInit());

            SetSubStep((int)STEPSUB.MASTERDATA_INIT);
            break;

        case (int)STEPSUB.MASTERDATA_INIT:
            if (m_IsSyncProc == true)
            {
                break;
            }

            // CoroutineFadeIn holds the flag for one frame, so WAIT lasts at least one frame
            // before MAIN is returned.
            StartCoroutine(CoroutineFadeIn());
            SetSubStep((int)STEPSUB.WAIT);
            break;

        case (int)STEPSUB.WAIT:
            if (m_IsSyncProc == true)
            {
                break;
            }

            return (int)GachaMain.STEPMAIN.MAIN;
        }

        return -1;
    }

    /// <summary>
    /// Initializes the Preset, Common and Game categories in that order, skipping any that are
    /// already initialized and polling once per frame until each is done. It then notifies
    /// GachaMain and clears the flag.
    /// </summary>
    private IEnumerator CoroutineMasterDataInit()
    {
        m_IsSyncProc = true;
        if (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Preset) == false)
        {
            App.SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(MasterDataManager.DataCategory.Preset);

            // 初期化が終わるまで待つ
            while (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Preset) == false)
            {
                yield return null;
            }
        }

        if (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Common) == false)
        {
            App.SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(MasterDataManager.DataCategory.Common);

            // 初期化が終わるまで待つ
            while (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Common) == false)
            {
                yield return null;
            }
        }

        if (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Game) == false)
        {
            App.SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize(MasterDataManager.DataCategory.Game);

            // 初期化が終わるまで待つ
            while (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Game) == false)
            {
                yield return null;
            }
        }

        App.SingletonMonoBehaviour<GachaMain>.Instance.OnLoadResoursesFinish();

        m_IsSyncProc = false;
    }

    private IEnumerator CoroutineFadeIn()
    {
        m_IsSyncProc = true;
        // yield return 0 waits one frame, just as null does.
        yield return 0;

        m_IsSyncProc = false;
    }
}

public class GachaSubFadeOut : StepSubBase
{
    public enum STEPSUB
    {
        INIT = 0,
        WAIT,
    };

    private bool m_IsSyncProc = false;

    public GachaSubFadeOut()
    {
    }

    /// <summary>
    /// INIT moves to WAIT on one frame, and WAIT returns DESTROY on the next.
    /// </summary>
    public override int SubStep()
    {
        switch (GetSubStep())
        {
        case (int)STEPSUB.INIT:
            SetSubStep((int)STEPSUB.WAIT);
            break;

        case (int)STEPSUB.WAIT:
            return (int)GachaMain.STEPMAIN.DESTROY;
        }

        return -1;
    }

    /// <summary>
    /// Sets the fade color to black and starts a 0.5-second fade-out. It waits one frame before
    /// polling IsFade, then waits while the fade runs.
    /// </summary>
    private IEnumerator CoroutineFadeOut()
    {
        m_IsSyncProc = true;
        App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor(UIFade.ColorTypes.Black);
        App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeOut(0.5f);

        yield return 0;

        while (App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().IsFade == true)
        {
            yield return 0;
        }

        m_IsSyncProc = false;
    }
}

public class GachaSubMain : StepSubBase
{
    public enum STEPSUB
    {
        INIT = 0,
        LOOP,
        TO_RETURN,
    };

    public GachaSubMain()
    {
    }

    /// <summary>
    /// LOOP returns -1 each frame until OnEndGachaScene switches to TO_RETURN; the next call then
    /// returns FADEOUT.
    /// </summary>
    public override int SubStep()
    {
        switch (GetSubStep())
        {
        case (int)STEPSUB.INIT:

            SetSubStep((int)STEPSUB.LOOP);
            break;

        case (int)STEPSUB.LOOP:

            // 何もしない

            break;

        case (int)STEPSUB.TO_RETURN:

            return (int)GachaMain.STEPMAIN.FADEOUT;
        }

        return -1;
    }

    public void OnEndGachaScene()
    {
        SetSubStep((int)STEPSUB.TO_RETURN);
    }
}

public class GachaSubDestory : StepSubBase
{
    public enum STEPSUB
    {
        INIT = 0,
        WAIT,
    }

    public GachaSubDestory()
    {
    }

    /// <summary>
    /// Always returns -1, so GachaMain stays in this phase. INIT requests the game scene once, only
    /// if a MenuManager exists, and WAIT then idles.
    /// </summary>
    public override int SubStep()
    {
        switch (GetSubStep())
        {
        case (int)STEPSUB.INIT:
            if (App.SingletonMonoBehaviour<MenuManager>.Instance != null)
            {
                App.SingletonMonoBehaviour<MenuManager>.Instance.NextMenu(MenuId.GameScene, null);
            }

            SetSubStep((int)STEPSUB.WAIT);

            break;

        case (int)STEPSUB.WAIT:
            break;
        }

        return -1;
    }
}
