/*
 * Overrides MissionStatus hooks so the storage mission starts with no briefing and reports no save
 * data, while initialization, saving, loading, advancing to the next level and tweeting on
 * completion do nothing and no instructions text is given.
 */
using UnityEngine;

/// <summary>
/// Storage mission with no briefing and no save data.
/// </summary>
public class StorageMissionStatus : MissionStatus {

    protected override void Initialize()
    {
    }

    protected override bool IsBriefing()
    {
        return false;
    }

    protected override bool HaveSaveData()
    {
        return false;
    }

    protected override void SaveGameData()
    {
    }

    public override void LoadSavedGame()
    {
    }

    public override void LoadNextLevel()
    {
    }

    public override string Instructions()
    {
        return "";
    }

    public override void TweetLevelComplete()
    {
    }
}
