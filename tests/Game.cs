// What every job test shares: Boot, the start (the server stand-in and Host.Run, once per test class), and Play, a
// player's ways with the running game (wait for a dialog, tap, read a serialized field).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>A new player's start up to the first board turn, against a server stand-in keeping its records in Data.</summary>
public class Boot : IDisposable
{
    public readonly string Resources = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())), "Resources");
    public readonly string Data = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
    public readonly GameServer.Server Server;
    /// <summary>What the server answered, in order: "path -> Status".</summary>
    public readonly List<string> Paths = new List<string>();
    /// <summary>The folder of the device the game runs on now (its PlayerPrefs).</summary>
    public string Device { get; private set; }
    /// <summary>What the game printed (its Debug log, one line a message) since the fixture began.</summary>
    public readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>The server's record of the game's own player.</summary>
    public GameServer.Player P => Server.Players.ByUiid(UserDataManager.Instance.UIID);

    public Boot()
    {
        Console.SetOut(TextWriter.Synchronized(Output));
        Server = GameServer.Server.Start(0, Resources, Data);
        Server.Log = line => { lock (Paths) Paths.Add(line); };
        Start(Data);
    }

    /// <summary>The game started afresh on a device keeping its PlayerPrefs in dataDir, up to the first board turn.</summary>
    public void Start(string dataDir)
    {
        Engine.Reset();
        Device = dataDir;
        Assert.True(Host.Run(Server.HostName, Resources, dataDir, 20000), "the start did not reach the first board turn");
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        Server.Stop();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}

/// <summary>The player comes back having finished the tutorial (its end is recorded on the server), with what Prepare
/// puts on its record: a second start signs in, and the start-of-session notices are answered as a player (the login
/// bonus sheets wait for a tap, the pickup banner for its close).</summary>
public class ReturningBoot : Boot
{
    public ReturningBoot()
    {
        P.TutorialEnd = 1;
        Prepare(P);
        Start(Device);
        int quiet = 0;
        Assert.True(Engine.RunUntil(() =>
        {
            foreach (LoginBonusWindow sheet in UnityEngine.Object.FindObjectsOfType(typeof(LoginBonusWindow)))
                foreach (var tap in sheet.GetComponentsInChildren<InputReceiver>()) tap.OnPointerUp(null);
            foreach (EventLoginBonusWindow sheet in UnityEngine.Object.FindObjectsOfType(typeof(EventLoginBonusWindow)))
                foreach (var tap in sheet.GetComponentsInChildren<InputReceiver>()) tap.OnPointerUp(null);
            foreach (LoginBonusPickupWindow pickup in UnityEngine.Object.FindObjectsOfType(typeof(LoginBonusPickupWindow))) if (pickup.gameObject.activeInHierarchy) pickup.OnTapClose();
            quiet = MenuDialogManager.Instance.IsOpen || !Host.AtFirstTurn ? 0 : quiet + 1;
            return quiet > 60;
        }, 3000), "the start-of-session notices did not end");
    }

    protected virtual void Prepare(GameServer.Player p) { }
}

public static class Play
{
    public static void Run(int frames) => Engine.RunUntil(() => false, frames);
    public static void Until(Func<bool> done, string what = "the game did not get there", int frames = 3000) => Assert.True(Engine.RunUntil(done, frames), what);
    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    public static T Shown<T>() where T : Component { var d = Find<T>(); return d != null && d.gameObject.activeInHierarchy ? d : null; }

    /// <summary>What find finds, once it finds something (a list's row that comes from the server).</summary>
    public static T Wait<T>(Func<T> find, string what, int frames = 3000) where T : class
    {
        T found = null;
        Until(() => (found = find()) != null, what, frames);
        return found;
    }

    /// <summary>The shown T, once it has finished opening (a player taps what is on screen).</summary>
    public static T WaitFor<T>(int frames = 3000) where T : Component
    {
        T d = null;
        Until(() => (d = Shown<T>()) != null && !Busy, typeof(T).Name + " did not show", frames);
        Run(30);
        return d;
    }

    /// <summary>Whether the game waits for the server (a request not answered yet, its indicator up): a player waits too.</summary>
    public static bool Busy => NetWorkHelper.Instance != null && NetWorkHelper.Instance.GetConnectCnt() > 0;

    /// <summary>A tap, once the board's touch lock (half a second after the last tap) is off and no request is waiting.</summary>
    public static void Tap(Action onClick)
    {
        Engine.RunUntil(() => (GameSceneController.Instance == null || !GameSceneController.Instance.isTouch) && !Busy, 3000);
        onClick();
        Run(1);
    }

    /// <summary>A tap on the map at a screen point, as the event system hands it to the camera controller.</summary>
    public static void Tap(Vector2 at)
    {
        Until(() => !GameSceneController.Instance.isTouch && !Busy);
        var cam = GameCameraController.Instance;
        var ev = new PointerEventData(null) { position = at };
        cam.OnPointerDown(ev);
        cam.OnPointerUp(ev);
        cam.OnPointerClick(ev);
        Engine.Step();
    }

    /// <summary>A tap on a deco part's harvest balloon once it has opened: full size, it takes taps from the next frame on.</summary>
    public static void TapBalloon(DecoInfo balloon)
    {
        Until(() => balloon.transform.localScale.x >= 1f, "the balloon did not show", 9000);
        Run(30);
        Tap(GameCameraController.Instance.GetWorld2Screen(balloon.transform.localPosition + FieldMapController.Instance.transform.position));
    }

    // ---- the town ----

    public static void ToDecoPhase()
    {
        Until(() => !GameSceneController.Instance.isTouch);
        MenuManager.Instance.GetHeader<HeaderController>().OnChangeToDecoButton();
        Until(() => GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Deco && UnityEngine.Object.FindObjectOfType(typeof(DecoPartsItem)) != null);
    }

    public static void ToBoardPhase()
    {
        Until(() => !GameSceneController.Instance.isTouch);
        MenuManager.Instance.GetHeader<HeaderController>().OnChangeToBoardButton();
        Until(() => GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Sugoroku && AtBoard());
    }

    // The board's turn waits for the dice and the map takes touches again (the turn loop turns scrolling back on).
    public static bool AtBoard() => Host.AtFirstTurn && (bool)Get(GameCameraController.Instance, "m_isDragEnable");

    /// <summary>The player's placed part of master id `part`.</summary>
    public static UserDecopartsData Placed(int part) => UserDataManager.Instance.Items.GetDecopartsDataAllList().SingleOrDefault(d => d.MasterId == part && d.World != 0);

    public static Vector2 Screen(int x, int y) => GameCameraController.Instance.GetWorld2Screen((Vector3)FieldMapController.Instance.GetWorldPosition(x, y) + FieldMapController.Instance.transform.position);

    // A tap on the map on the square (x, y).
    public static void TapSquare(int x, int y) => Tap(Screen(x, y));

    /// <summary>A tap on a dialog's button, then the frames until the dialog has gone.</summary>
    public static void Close<T>(Action<T> button) where T : Component
    {
        var d = WaitFor<T>();
        button(d);
        Until(() => d == null || !d.gameObject.activeInHierarchy, typeof(T).Name + " did not close");
    }
    public static void Yes() => Close<MenuDialogTwoButtons>(d => d.OnClickYes());
    public static void Ok() => Close<MenuDialogDecide>(d => d.OnClickButtonOK());

    /// <summary>A serialized or private field of a game object (declared on its class or a base class).</summary>
    public static object Get(object o, string field) => Field(o, field).GetValue(o);
    /// <summary>What a dialog's Text field shows.</summary>
    public static string TextOf(object o, string field) => ((UnityEngine.UI.Text)Get(o, field)).text;
    static FieldInfo Field(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
        throw new MissingFieldException(o.GetType().Name, name);
    }

    // ---- a board turn ----

    static UserBoardData Board => UserDataManager.Instance.Board;
    static GameSugorokuPartController.State State => GameSugorokuPartController.Instance.state;

    /// <summary>Where a turn goes that is about the roll only: a spent square, else a station that is not a destination
    /// (nor the co-op one), else anywhere but the co-op destination, else anywhere.</summary>
    public static readonly Func<GridPanel, bool>[] Plain = { p => p.childButton.gridType == MasterData.GridType.Magenta,
        p => p.childButton.gridType == MasterData.GridType.Station && !Board.IsDistinationCity(p.Data.eventParamId) && !Coop(p), p => !Coop(p), p => true };
    /// <summary>The square is the open co-op destination's station.</summary>
    public static bool Coop(GridPanel p) => Board.IsMultiDistinationCity(p.Data.eventParamId);

    /// <summary>The squares a roll of 1 to 6 can end on (the game's own route search), with the face that reaches each.</summary>
    public static IEnumerable<(GridPanel panel, int face)> Reachable(Func<GridPanel, bool> want)
    {
        for (int face = 1; face <= 6; face++)
            foreach (var route in FieldMapController.Instance.CheckRouteData(Board.Position.x, Board.Position.y, face, GridPanel.ReserveTypes.NPC).RouteList)
                if (want(route.TailGridPanel)) yield return (route.TailGridPanel, face);
    }

    /// <summary>One turn to a square that want picks: the roll, the tap on it, the walk, its event (played as a player
    /// would), the turn end, back to waiting for the dice.</summary>
    public static GridPanel Turn(params Func<GridPanel, bool>[] wants)
    {
        var panel = Go(wants);
        Along(() => State == GameSugorokuPartController.State.WaitDice, "the turn did not end");
        Run(30);
        return panel;
    }

    /// <summary>Turn's first half: the roll for a square that want picks and the tap on it; the walk starts.</summary>
    public static GridPanel Go(params Func<GridPanel, bool>[] wants)
    {
        var (panel, face) = wants.Select(w => Reachable(w).FirstOrDefault()).First(x => x.panel != null);
        Roll(face);
        Until(() => State == GameSugorokuPartController.State.SelectGrid, "no square to choose");
        Run(30);
        Assert.True(panel.childButton.isReserve, "the square is not lit");
        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>("GameManager", "GameSceneController", null, (r, y) => r.OnSelectGrid(panel, 0.1f));
        Until(() => State != GameSugorokuPartController.State.SelectGrid, frames: 60);
        return panel;
    }

    /// <summary>Runs the game until done, playing along (PlayAlong) as a player would while the turn plays.</summary>
    public static void Along(Func<bool> done, string what = "the turn did not get there")
    {
        int n = 0;
        Until(() => { if (++n % 20 == 0) PlayAlong(); return done(); }, what, 6000);
    }

    /// <summary>Press and release the roll button; a face fixes the roll, the way the game replays a cached roll.</summary>
    public static void Roll(int face = 0)
    {
        if (face > 0)
        {
            UserDataManager.Instance.CacheDiceValues(new[] { face });
            GameSceneController.Instance.SetShotDice(GameDefs.DiceType.Default, 1);
        }
        var button = UnityEngine.Object.FindObjectOfType<BoardPhaseParts>();
        Tap(button.OnRollButtonPressStart);
        Run(10);
        button.OnRollButtonClick();
    }

    /// <summary>What a player taps while a square's event plays: the talk bubble and slot reels (their input receivers)
    /// and the first lucky card.</summary>
    public static void PlayAlong()
    {
        foreach (InputReceiver r in UnityEngine.Object.FindObjectsOfType(typeof(InputReceiver)))
            if (r.gameObject.activeInHierarchy) { r.OnPointerDown(new PointerEventData(null)); r.OnPointerUp(new PointerEventData(null)); }
        var unlock = Shown<CityUnlockItemWindow>();
        if (unlock != null) Unlocked = ((BoardShopItemData)Get(Get(unlock, "m_ItemDisplay"), "m_ItemData")).MasterData;
        var lucky = Shown<LuckeyEventWindow>();
        if (lucky == null) return;
        var dealt = (LuckeyEventWindow.OpenParameter)Get(lucky, "m_InitialParam");
        LuckyHit = dealt.CardList[dealt.HitKey];
        ((LuckeyCard[])Get(lucky, "m_CardList"))[0].OnButtonClick();
    }
    /// <summary>The card the last lucky square dealt as its hit.</summary>
    public static NWLuckey.CardInfo LuckyHit;
    /// <summary>The shop item the last CityUnlockItemWindow showed.</summary>
    public static MasterData.MasterShopItemsData Unlocked;

    /// <summary>Goes to world w through the header's map button, as a player does.</summary>
    public static void ToWorld(int w)
    {
        if (UserDataManager.Instance.Profile.m_PlayWorld == w) return;
        Tap(MenuManager.Instance.GetHeader<HeaderController>().GetComponentInChildren<MenuGlobal>(true).OnMapSelectButton);
        PickWorld(w);
    }

    /// <summary>In the map select: the world's cell, Yes, and the new world's board up to its first turn.</summary>
    public static void PickWorld(int w)
    {
        var select = WaitFor<MapSelectWindow>();
        select.GetComponentsInChildren<MapSelectItem>(true).Single(c => ((MapSelectData)Get(c, "m_ItemData")).WorldID == w).OnButtonClick();
        var board = GameSugorokuPartController.Instance;
        WaitFor<MenuDialogTwoButtons>().OnClickYes();
        Until(() => GameSugorokuPartController.Instance != board && Host.AtFirstTurn, "world " + w + " was not reached", 20000);
        Assert.Equal(w, UserDataManager.Instance.Profile.m_PlayWorld);
    }
}
