/*
 * The home menu screen. It logs on Open, keeps the base lifecycle behavior, and OnPushTitle asks
 * MenuManager for the TitleScene menu.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

public class MenuHome : MenuBehaviour
{
    public override void Open()
    {
        base.Open();

        DebugCommon.Log("MenuHome Open!!");
    }

    public override void Begin()
    {
        base.Begin();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void End()
    {
        base.End();

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public void OnPushTitle()
    {
        SingletonMonoBehaviour<MenuManager>.Instance.NextMenu(MenuId.TitleScene);
    }
}
