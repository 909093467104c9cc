using UnityEngine;

/// <summary>
/// Moves the camera towards tagged waypoints in the order FindGameObjectsWithTag returns, looping
/// forever.
/// </summary>
public class CameraWaypointPath : MonoBehaviour
{
    private Transform[] waypoints;

    public Camera movingCamera;

    private Vector3 direction;

    private float speed = 0.9f; // Moving speed
    private float stopDistance = 0.5f; // Distance to the waypoint to stop
    private int currentWaypoint = -1; // Waypoint where we are currently at

    private void Awake()
    {
        GameObject[] fwaypoints = GameObject.FindGameObjectsWithTag("Waypoint");

        waypoints = new Transform[fwaypoints.Length];
        Debug.Log("Number waypoints " + waypoints.Length);
        for (int i = 0; i < fwaypoints.Length; i++)
        {
            waypoints[i] = fwaypoints[i].transform;
        }
    }

    void Start()
    {
        NextWaypoint(); // Getting next waypoint (index 0)
    }

    /// <summary>
    /// Wraps to index 0 after the last waypoint; with no tagged waypoints the index lookup throws.
    /// </summary>
    private void NextWaypoint()
    {
        currentWaypoint++;
        if (currentWaypoint >= waypoints.Length)
            currentWaypoint = 0;

        // Direction is fixed when the waypoint is chosen, so the camera flies straight towards it.
        direction = waypoints[currentWaypoint].position - movingCamera.transform.position; // Getting direction
        direction.Normalize(); // Normalizing direction (minimizing into range from 0 to 1, while keeping proportions)

        Debug.Log("New Direction " + direction);
        movingCamera.transform.rotation = Quaternion.LookRotation(direction); // Turn into moving direction
    }

    void Update()
    {
        // At 0.9 units per second a frame can move past the 0.5 stop radius only with a frame time
        // above about 1.1 s.
        if (Vector3.Distance(movingCamera.transform.position, waypoints[currentWaypoint].position) <= stopDistance)
        {
           NextWaypoint(); // If distance from waypoint is smaller than allowed - go to next waypoint
        }

        movingCamera.transform.Translate(direction * speed * Time.deltaTime, Space.World); // Actually move us forward
    }
}
