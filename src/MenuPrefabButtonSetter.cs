/*
 * Declares a MenuPrefabSetter subtype with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPrefabButtonSetter : MenuPrefabSetter {
}
