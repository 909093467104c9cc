/*
 * Its empty OnGUI override replaces HUDScript's, so this HUD draws nothing.
 */
using UnityEngine;

public class StorageHUD : HUDScript {


    protected override void OnGUI()
    {
    }
}
