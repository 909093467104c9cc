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
    
}
