using UnityEngine;

/// <summary>
/// Target and PositionMarker must be set before MoveMarker runs.
/// </summary>
public class DemandChangePoint : MonoBehaviour 
{
private Transform target;
private Transform positionMarker;

    /// <summary>
    /// The target. The target coords should be a point on the chart's Z axis
    /// </summary>
    /// <value>
    /// A <see cref="Transform"/>
    /// </value>
    public Transform Target
    {
        set{ target = value; }
    }

    public Transform PositionMarker
    {
        set{ positionMarker = value; }
    }

    /// <summary>
    /// Moves the marker. Only changes the Z value, as DemandChangePoints are created with the correct value for X
    /// </summary>
    public void MoveMarker()
    {
        positionMarker.position = new Vector3(positionMarker.position.x, positionMarker.position.y, target.position.z);
    }
}
