/*
 * A debug menu page. Open builds a Test button and a text label through the MenuDebugBase helpers,
 * End calls DeleteAll, and pressing Test moves to the Home menu.
 */
using App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuDebugTop : MenuDebugBase
{

    public override void Open()
    {
        CreateButton("Test", new Rect(0, 0, 300, 150), OnPushTest);
        CreateText("ABCDEFG", new Rect(0, 200, 300, 150));
    }

    public override void Begin()
    {
    }
    public override void Close()
    {
    }

    public override void End()
    {
        DeleteAll();
    }

    public override void OnUpdate()
    {
    }

    public void OnPushTest()
    {
        SingletonMonoBehaviour<MenuManager>.Instance.NextMenu(MenuId.Home);
    }
}
