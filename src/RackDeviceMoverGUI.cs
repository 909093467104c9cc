/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using Game;

public class RackDeviceMoverGUI : MonoBehaviour {
}
