/*
 * Options LayoutMenuWindow reads: target decoration ids, a selection callback, and whether
 * continuing, removing and flipping are allowed.
 */
using System;
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class LayoutMenuParam
{
    public int DecoPartsId = 0;
    public int DecoUniqueId = 0;
    public bool CanContinue = false;
    public Func<DecoPartsSelectData> GetSelectDecoData;
    public bool CanRemove = true;
    public bool CanRoll = true;
}
