/*
 * Result records for a data-centre level, each holding read-only values set once in its
 * constructor. DataCenterLevelResults builds a Level3Result for the PrivateCloud level and a
 * LevelResult for every other level.
 */
using UnityEngine;

public class LevelResult : DataCenterLevelResult
{
	private float tcoSavings;
	/// <summary>
	/// The caller computes this as the initial TCO minus the network's current TCO, so a rise in
	/// TCO gives a negative saving.
	/// </summary>
	public float TCOSavings {
		get {
			return tcoSavings;
		}
	}

	private float operationalCabinets;
	/// <summary>
	/// A cabinet count held as a float, taken from the number of cabinets in the network.
	/// </summary>
	public float OperationalCabinets {
		get {
			return operationalCabinets;
		}
	}
	
	private float budgetRemaining;
	public float BudgetRemaining {
		get {
			return budgetRemaining;
		}
	}

	private int score;
	public int Score{
		get{
			return score;
		}
	}

	public LevelResult(int score, float tcoSavings, float operationalCabinets, float budgetRemaining){
		this.score = score;
		this.tcoSavings = tcoSavings;
		this.operationalCabinets = operationalCabinets;
		this.budgetRemaining = budgetRemaining;
	}

}

public class Level3Result : DataCenterLevelResult{

	private float investment;
	public float Investment{
		get{
			return investment;
		}
	}

	private int deployed;
	public int Deployed{
		get{
			return deployed;
		}
	}

	private int score;
	public int Score{
		get{
			return score;
		}
	}

	public Level3Result(int score,float investment, int deployed){
		this.score = score;
		this.investment = investment;
		this.deployed = deployed;
	}
}
