/*
 * Builds a chart by stretching segment objects along z in proportion to the given percentages and
 * stacking them end to end with a small gap. Start colours each segment from the colour at the
 * same index. Disabling the chart deactivates every segment, and SetPieSegmentValues reactivates
 * only as many segments as it gets values for.
 */
using UnityEngine;

public class PieChart: MonoBehaviour {

    #region Fields

    public GameObject[] pieSegments;
    public Color[] segmentColors;

    private float segmentGap = 0.03f;
    /// <summary>
    /// Depth per percentage point; for example, 50 gives a z scale of 0.08.
    /// </summary>
    private float segmentPcSize = 0.0016f;

    #endregion

    #region Methods

    // Use this for initialization
    void Start() {
        if(pieSegments.Length != segmentColors.Length) {
            Debug.LogError("Pie Colors != Pie Segments");
        }
        SetPieSegmentColors();
    }

    void OnDisable() {
        foreach(GameObject segment in pieSegments) {
            segment.active = false;
        }

    }

    public void SetPieSegmentColors() {
        for(int i = 0; i < pieSegments.Length; i++) {
            pieSegments[i].renderer.material.color = segmentColors[i];
        }
    }

    public void SetPieSegmentValues(params float[] pcs) {
        float fwdAmt = 0;
        for(int i = 0; i < pcs.Length; i++) {
            pieSegments[i].active = true;
            Transform parent = pieSegments[i].transform.parent;
            // The segment is detached so that localScale can be set from its world scale; it is
            // reattached after it has been placed.
            pieSegments[i].transform.parent = null;

            float amt = pcs[i] * segmentPcSize;

            pieSegments[i].transform.localScale = new Vector3(pieSegments[i].transform.lossyScale.x, pieSegments[i].transform.lossyScale.y,  amt);
            // Moves forward by the running offset plus half the segment's own depth, so it begins
            // where the previous segment ended.
            pieSegments[i].transform.Translate(Vector3.forward * (fwdAmt + pieSegments[i].renderer.bounds.extents.z));

            Debug.Log(string.Format("PC: {0}, FWD: {1}", pcs[i], fwdAmt));

            // The running offset grows by this segment's world depth plus the gap.
            fwdAmt += pieSegments[i].renderer.bounds.size.z + segmentGap;
            pieSegments[i].transform.parent = parent;
        }
    }

    #endregion


}
