/*
 * Component on each built cabinet model that holds its game-state cabinet and mount point, both
 * set by CabinetFactory. CabinetMetrics reads the cabinet, so Cabinet must be set before it is
 * used.
 */
using UnityEngine;

public class CabinetInfo : MonoBehaviour {

    private Game.ICabinet cabinet;
    private GameObject mountPoint;
	private bool collected;

	public Game.ICabinet Cabinet {
		get {
			return cabinet;
		}
		set {
			cabinet = value;
		}
	}

	public GameObject MountPoint {
		get {
			return mountPoint;
		}
		set {
			mountPoint = value;
		}
	}

	public bool Collected {
		get {return collected;}
		set {collected = value;}
	}

    public string CabinetMetrics {
        get{
            return "Type: " + cabinet.Type + "\nCapacity (Transactions): " + cabinet.CapacityTransactionsPerSec;
        }
    }
}
