/*
 * Holds scene references for the centre storage screen's two year displays and its briefing text,
 * with no behaviour.
 */
using UnityEngine;

public class CentreStorageScreen: MonoBehaviour {
    public GameObject year1StorageDisplay;
    public GameObject year4StorageDisplay;
    public AutoTyper briefingText;
}
