// The town jobs, from the running game (Host.Run to the first board turn): decorate the town (J15), harvest decorations
// (J16), manage deco parts and apples (J17), take a picture of the town (J32).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

public sealed class TownFixture : IDisposable
{
    public readonly GameServer.Server Server;
    readonly string data = Path.Combine(Path.GetTempPath(), "town-test-" + Guid.NewGuid().ToString("N"));

    public TownFixture()
    {
        Engine.Reset();
        string resources = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(SourceFile())), "Resources");
        Server = GameServer.Server.Start(0, resources, data);
        if (!Host.Run(Server.HostName, resources, data, 20000)) throw new Exception("the start did not reach the first board turn");
        // TEMP host gaps (asked of the start's owner): the footer's like button and help count sit in their own frames in the
        // prefab (FooterController hides their parent), and GameScene holds an EkidenCharacterController.
        var footer = MenuManager.Instance.GetFooter<FooterController>();
        foreach (var f in new[] { "m_GoodButton", "m_HelpCount" })
        {
            var c = (Component)typeof(FooterController).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(footer);
            var frame = new GameObject(f + "Frame");
            frame.transform.SetParent(footer.transform, false);
            c.transform.SetParent(frame.transform, false);
        }
        new GameObject("EkidenCharacterController", typeof(EkidenCharacterController));
        // The footer's deco list cell (a DecoPartsItem prefab).
        var cell = Engine.CreateBlankInactive("DecoPartsItem", typeof(DecoPartsItem));
        typeof(UITableViewHorizontalController<DecoPartsItemData>).GetField("m_CellPrefab", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(footer.GetComponentInChildren<DecoPartsScroll>(true), cell);
        // The map's deco cursor: its sprite, and the layout tile prefab (a sprite) it lays under the decoration.
        var fm = FieldMapController.Instance;
        var sprites = fm.GetComponentInChildren<tk2dBaseSprite>(true).Collection;
        var cursor = fm.GetComponentInChildren<DecoCursol>(true);
        cursor.gameObject.AddComponent<tk2dSprite>().Collection = sprites;
        var tile = Engine.CreateBlankInactive("LayoutTile", typeof(tk2dSprite));
        tile.GetComponent<tk2dSprite>().Collection = sprites;
        typeof(DecoCursol).GetField("m_PrefabLayout", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cursor, tile);
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;
    public GameServer.Player Player => Server.Players.All.Single();

    public void Dispose()
    {
        Server.Stop();
        Engine.Reset();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}

[Collection("Engine")]
public class TownJobsTests : IClassFixture<TownFixture>
{
    readonly TownFixture game;
    public TownJobsTests(TownFixture game) => this.game = game;

    static UserDataManager User => UserDataManager.Instance;

    [Fact]
    public void J15_DecorateTown()
    {
        var header = MenuManager.Instance.GetHeader<HeaderController>();
        var footer = MenuManager.Instance.GetFooter<FooterController>();
        for (var t = footer.GamePhaseCtrl.DecoPhase.DecoPartsList.transform; t != null; t = t.parent) Console.WriteLine("GO " + t.name + " " + t.gameObject.activeSelf);
        Console.WriteLine("B " + string.Join(" ", Chain(footer.GamePhaseCtrl.DecoPhase.DecoPartsList.transform)));
        header.OnChangeToDecoButton();
        Console.WriteLine("A " + string.Join(" ", Chain(footer.GamePhaseCtrl.DecoPhase.DecoPartsList.transform)));
        for (int i = 0; i < 20; i++) { Engine.Step(); Console.WriteLine("F" + i + " " + string.Join(" ", Chain(footer.GamePhaseCtrl.DecoPhase.DecoPartsList.transform))); }
        Run(() => GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Deco, 300);
        Engine.RunUntil(() => false, 100);
        var item = UnityEngine.Object.FindObjectsOfType(typeof(DecoPartsItem)).Cast<DecoPartsItem>().First();
        item.OnClickButton();
        var layout = WaitFor<LayoutMenuWindow>();
        var fm = FieldMapController.Instance;
        Tap(109, 129);
        Console.WriteLine("cursor built " + fm.IsDecoBuilt() + " cost " + fm.DecoBuiltCost() + " pos " + fm.DecoCursolWorldPosition + " grid " + fm.GetComponentInChildren<DecoCursol>(true).gridPos.x + "," + fm.GetComponentInChildren<DecoCursol>(true).gridPos.y);
        layout.OnPutButton();
        Engine.RunUntil(() => false, 100);
        Console.WriteLine("decos: " + string.Join(",", User.Items.GetDecopartsDataAllList().Select(d => d.MasterId + "/" + d.UniqueId)));
    }

    static System.Collections.Generic.IEnumerable<string> Chain(Transform t) { for (; t != null; t = t.parent) yield return t.name + ":" + t.gameObject.activeSelf + t.gameObject.activeInHierarchy; }
    // A tap on the map's square (x, y), as the event system hands it to the camera controller.
    static void Tap(int x, int y)
    {
        Run(() => !GameSceneController.Instance.isTouch);
        var cam = GameCameraController.Instance;
        var ev = new UnityEngine.EventSystems.PointerEventData(null);
        ev.position = cam.GetWorld2Screen((Vector3)FieldMapController.Instance.GetWorldPosition(x, y) + FieldMapController.Instance.transform.position);
        Console.WriteLine("tap " + FieldMapController.Instance.GetWorldPosition(x, y) + " screen " + ev.position + " fieldpos " + FieldMapController.Instance.transform.position);
        cam.OnPointerDown(ev);
        cam.OnPointerUp(ev);
        cam.OnPointerClick(ev);
        Engine.Step();
    }
    static T Shown<T>() where T : MenuDialogBase { var d = UnityEngine.Object.FindObjectOfType<T>(); return d != null && d.gameObject.activeInHierarchy ? d : null; }
    static T WaitFor<T>(int frames = 600) where T : MenuDialogBase
    {
        T d = null;
        Assert.True(Engine.RunUntil(() => (d = Shown<T>()) != null, frames), typeof(T).Name + " did not show");
        Engine.RunUntil(() => false, 30);
        return d;
    }
    static void Run(Func<bool> done, int frames = 600) => Assert.True(Engine.RunUntil(done, frames));
}
