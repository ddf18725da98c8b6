/*
 * Main game menu whose OpenReady override only defers to MenuBehaviour's implementation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲームメインメニュー
/// </summary>
public class GameMenuBehaviour : MenuBehaviour
{
    //==============================================================================
    /// <see cref="MenuBehaviour.OpenReady"/>
    public override void OpenReady()
    {
        base.OpenReady();
    }
}
