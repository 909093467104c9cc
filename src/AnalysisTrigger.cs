using UnityEngine;

/// <summary>
/// Marks the child of a cabinet that a click on the cabinet hits to open its analysis.
/// </summary>
public class AnalysisTrigger : MonoBehaviour
{
}
