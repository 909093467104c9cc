/*
 * Overrides GUIManager, passing view changes straight to the base while the empty Start and OnGUI
 * overrides stop the base versions from running.
 */
using UnityEngine;

public class StorageGUIManager : GUIManager {

    protected override void ChangeIntoView(GameView changeTo)
    {
        base.ChangeIntoView(changeTo);
    }

    protected override void ChangeOutOfView(GameView changeTo)
    {
        base.ChangeOutOfView(changeTo);
    }


    protected override void Start()
    {
    }

    protected override void OnGUI()
    {
    }
}
