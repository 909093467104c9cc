using UnityEngine;
using System;
using Game;
using System.Collections.Generic;


/// <summary>
/// Persists each round's result and keeps a running total across rounds.
/// </summary>
public class DataCenterLevelResults : MonoBehaviour {
	
	private static DataCenterLevelResults instance;
	public static DataCenterLevelResults Instance{
		get{
			return instance;
		}
	}

	// Dictionary that maps the level number to to relevant results
	private Dictionary<ServerRoomLevel,DataCenterLevelResult> levelResults = new Dictionary<ServerRoomLevel, DataCenterLevelResult>();

	private int overallScore = 0;
	public int OverallScore{
		get{
			return overallScore;
		}
	}

	void Awake(){
		if(instance && instance != this){
			// Ensure there is only a singleton instance of this log
			DestroyObject(this.gameObject);
		} else if(!instance) {
			Debug.Log("Creating DataCenterResults instance");
			instance = this;
		}
	}

	public void SaveLevelResult(ServerRoomLevel level){
		Debug.Log("Saving Result");

		// Determine the resulting state of the level

		DataCenterLevelResult levelResult;

		if(level == ServerRoomLevel.PrivateCloud){
			int deployed = 0;
			float investment = 0;
			// Falls back to zero spend and zero deployed when no DemandProfiles instance exists.
			if(DemandProfiles.Instance){
				deployed = DemandProfiles.Instance.Deployed;
				investment = DemandProfiles.Instance.TotalSpend;
			}
			
			levelResult = new Level3Result(((ServerRoomMissionStatus)MissionStatus.Instance).LevelScore,investment,deployed);
		}else{

			// Savings are the initial TCO minus the current network TCO, so a cost rise gives a
			// negative value.
			levelResult = new LevelResult(((ServerRoomMissionStatus)MissionStatus.Instance).LevelScore,
			                              (((ServerRoomMissionStatus)MissionStatus.Instance).InitialTCO - (float)((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.TCO),
			                              ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.Network.Cabinets.Count,
			                              (float)((ServerRoomMissionStatus)MissionStatus.Instance).GameState.BusinessState.BudgetLeft);
		}
		// A second save for the same level replaces its result, and its score in the total.
		if(levelResults.ContainsKey(level)){
			overallScore -= levelResults[level].Score;
		}
		overallScore += levelResult.Score;


		Debug.Log("OVERALL SCORE: " + overallScore);
		
		
		levelResults[level] = levelResult;
	}

	/// <summary>
	/// Forgets the results of an earlier play of the mission.
	/// </summary>
	public void Clear(){
		levelResults.Clear();
		overallScore = 0;
	}

	/// <summary>
	/// Returns null for a level that has not been saved yet.
	/// </summary>
	public DataCenterLevelResult ResultForLevel(ServerRoomLevel level){
		if(levelResults.ContainsKey(level)){
			return levelResults[level];
		}else{
			return null;
		}
	}
}
