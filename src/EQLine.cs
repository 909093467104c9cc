/*
 * Moves a selector marker sideways to the x position of one of several markers, keeping its own
 * height and depth.
 */
using UnityEngine;

public class EQLine: MonoBehaviour {
    public Transform eqSelector;
    public Transform[] eqPositions = new Transform[5];

    public void SetEQ(int position) {
        // Out-of-range indices are clamped: with five positions, 7 selects index 4 and -1 selects
        // index 0.
        position = Mathf.Clamp(position, 0, eqPositions.Length - 1);
        Debug.Log("Set EQ: "+position);
        Debug.Log("Old Pos: "+eqSelector.position);
        eqSelector.position = new Vector3(eqPositions[position].position.x, eqSelector.transform.position.y, eqSelector.transform.position.z);
        Debug.Log("New Pos: "+eqSelector.position);

    }
}
