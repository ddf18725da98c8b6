/*
 * A menu screen that logs when opened and otherwise defers every lifecycle hook to MenuBehaviour,
 * so OnUpdate runs only between Begin and Close.
 */
using App;
using UnityEngine;
using UnityEngine.UI;

public class MenuClear : MenuBehaviour
{
    public override void Open()
    {
        base.Open();

        DebugCommon.Log("MenuClear Open!!");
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

}
