/*
 * Turns a left mouse click into a walk for the player. A click on the map view counts, and so does
 * a click on the 3D scene while in overview. A raycast against layer 13 gives the target point,
 * and the nearest Waypoint-tagged object becomes the path goal. WaypointPathfinder plans a route
 * there from the player, and the AutoMover receives that route with the exact point appended, plus
 * a transform or point to face. Clicks made in overview switch to explore view first and wait
 * until the camera switcher leaves overview. Other scripts call the MovePlayerTo overloads through
 * the singleton Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapNavigation : MonoBehaviour
{
    public Camera mapCamera;
    private Camera playerCam;
    private OverviewAnalysisGUI overview;

    private WaypointPathfinder pathfinder;
    private AutoMover player;

    private float lookAtSphere = 4f;
    private float lookAtDistance = 3.5f;

    private static MapNavigation instance;
    public static MapNavigation Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // The first instance becomes Instance, and any later instance's GameObject is destroyed.
        if (instance && instance != this)
        {
            Destroy(gameObject);
        }
        else if (!instance)
        {
            instance = this;
        }

        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        overview = (OverviewAnalysisGUI)FindObjectOfType(typeof(OverviewAnalysisGUI));
        if (playerObj)
        {
            player = playerObj.GetComponent<AutoMover>();
            // The player's child camera is used for raycasts in overview.
            playerCam = playerObj.GetComponentInChildren<Camera>();            
        }
        else
        {
            Debug.LogError("No AutoMover");
        }
    }
    
	void Start ()
    {
        pathfinder = (WaypointPathfinder)FindObjectOfType(typeof(WaypointPathfinder));
	}
	
    public bool InMapViewport(Vector3 mousePosition)
    {
        Vector3 mapPoint = mapCamera.ScreenToViewportPoint(mousePosition);
        // Viewport coordinates run 0..1 across the map camera's rect, so anything outside that
        // square is off the map.
        return mapPoint.x >= 0 && mapPoint.x <= 1 && mapPoint.y >= 0 && mapPoint.y <= 1;
    }

	// Update is called once per frame
	void Update ()
    {

        if (Input.GetMouseButton(0))
        {
            if (InMapViewport(Input.mousePosition) == false)
            {
                if (GUIManager.Instance.CurrentView != GameView.Overview)
                    return;

                // The overview window's rect is in GUI coordinates, with y measured from the top,
                // hence Screen.height minus the mouse y.
                if (overview && overview.windowRectangle.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                    return;
            }

            // Only colliders on layer 13 can be hit, and only within 10000 units.
            int layerMask = 1 << 13;
            // Overview clicks are cast from the player's camera; all other clicks are cast from
            // the map camera.
            Camera camera = (GUIManager.Instance.CurrentView == GameView.Overview) ? playerCam : mapCamera;
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		    if (Physics.Raycast(ray, out hit, 10000, layerMask))
            {
                GameObject nearest = GetClosestWaypoint(hit.point);
                if (nearest)
                {
                    // This starts the camera move out of overview; the coroutine below holds the
                    // walk until that move ends.
                    if (GUIManager.Instance.CurrentView == GameView.Overview)
                        GUIManager.Instance.ChangeView(GameView.ExploreView);

                    // wait for overview to fade out
                    StartCoroutine(DelayedMovePlayerTo(hit.point, nearest));

                }                    
                else
                    Debug.Log("Can't find any nearby waypoints!");
            }            
        }
	}

    IEnumerator DelayedMovePlayerTo(Vector3 hitPoint, GameObject nearest)
    {
        // Yields one frame at a time while IsInOverview is true, which covers the whole move back
        // to explore view.
        while (CameraSwitcher.Instance.IsInOverview())
        {
            yield return 0;
        }

        MovePlayerTo(hitPoint, nearest);
    }

    private void GetNearestMountPoint(Vector3 location, out Transform lookAt)
    {
        // Scans every MountPoint-tagged object linearly; lookAt stays null when none exist.
        lookAt = null;

        GameObject nearest = null;
        float bestDist = 0f;

        GameObject[] cabinets = GameObject.FindGameObjectsWithTag("MountPoint");
        
        foreach (GameObject g in cabinets)
        {
            float dist = Vector3.Distance(g.transform.position, location);
            if (nearest == null || dist < bestDist)
            {
                bestDist = dist;
                nearest = g;
            }
        }

        if (nearest != null)
        {
            lookAt = nearest.transform;
        }
    }

    private GameObject GetClosestWaypoint(Vector3 position)
    {
        GameObject bestWayPoint = null;

        GameObject[] wayPoints = GameObject.FindGameObjectsWithTag("Waypoint");

        foreach (GameObject wayPoint in wayPoints)
        {
            // Keeps the first waypoint and replaces it only with a strictly closer one, so ties go
            // to the earlier object; returns null when there are no waypoints.
            if (!bestWayPoint || Vector3.Distance(position, wayPoint.transform.position) < Vector3.Distance(position, bestWayPoint.transform.position))
            {
                bestWayPoint = wayPoint;
            }
        }
        
        return bestWayPoint;
    }

    // Automatically find a lookat position
    public void MovePlayerTo(Vector3 exactLocation, GameObject gameObject)
    {                
        // The path only reaches the waypoint nearest the click, and the exact point is then
        // appended as the final leg. Nothing happens if FindPath fails.
        if (pathfinder.FindPath(player.transform.position, gameObject.transform.position))
        {
            // The path is copied so that appending the final point leaves the pathfinder's own
            // list unchanged.
            List<Vector3> waypoints = new List<Vector3>(pathfinder.PathList);
            Transform lookAt;

            // set y position to same as players becuase items are often higher or lower than the player
            exactLocation.y = player.transform.position.y;

            // find a look at position for the exact location
            lookAt = NearestItemOfInterest(exactLocation, lookAtSphere);
            if (lookAt)
            {
                Vector3 playerDirection = lookAt.position;
                playerDirection.y = player.transform.position.y;

                float dist = Vector3.Distance(playerDirection, exactLocation);
                if (dist < lookAtDistance)
                {                    
                    // Pushes the stop point away from the item so the player stands lookAtDistance
                    // from it horizontally. For example, an item 1.5 away moves the point 2
                    // further out, ending 3.5 away. If the point sits on the item, the direction
                    // is zero and the point stays put.
                    exactLocation += (lookAtDistance - dist) * (exactLocation - playerDirection).normalized;
                }
            }

            GUIManager.Instance.ChangeView(GameView.ExploreView);
            waypoints.Add(exactLocation);

            // lookAt is null when no item of interest lies within lookAtSphere.
            player.Move(waypoints.ToArray(), lookAt);
        }
    }

    public void MovePlayerTo(Vector3 exactLocation, GameObject gameObject, Transform lookAt)
    {
        if (pathfinder.FindPath(player.transform.position, gameObject.transform.position))
        {
            List<Vector3> waypoints = new List<Vector3>(pathfinder.PathList);
            // Uses the given look target as is, without the stand-off push or height flattening.
            waypoints.Add(exactLocation);

            GUIManager.Instance.ChangeView(GameView.ExploreView);
            player.Move(waypoints.ToArray(), lookAt);
        }
    }

    // Use specific look at position
    public void MovePlayerTo(Vector3 exactLocation, Vector3 pointToLookAt)
    {
        // The path goal is the waypoint nearest the destination.
        GameObject closestWayPoint = GetClosestWaypoint(exactLocation);
        MovePlayerTo(exactLocation, closestWayPoint, pointToLookAt);
    }

    public void MovePlayerTo(Vector3 exactLocation, GameObject gameObject, Vector3 pointToLookAt)
    {
        // Unlike the other path-following overloads, this one does not switch the GUI view.
        if (pathfinder.FindPath(player.transform.position, gameObject.transform.position))
        {
            List<Vector3> waypoints = new List<Vector3>(pathfinder.PathList);
            waypoints.Add(exactLocation);

            player.Move(waypoints.ToArray(), pointToLookAt);
        }

        
    }

    // Returns either the nearest cabinet or viewable item within radius (prefers cabinets)
    public Transform NearestItemOfInterest(Vector3 position, float radius)
    {
        // Cabinets take priority over nearer posters or video players: the second search runs only
        // when no Cabinet is within the radius.
        Transform cabinet = NearestCabinetInSphere(position, radius);
        if (!cabinet)
            cabinet = NearestViewableItemInSphere(position, radius);     
            
        return cabinet;
    }

    private Transform NearestCabinetInSphere(Vector3 position, float radius)
    {
        Transform target = null;

        // OverlapSphere returns colliders that touch the sphere, but distance is measured to each
        // collider's transform position.
        Collider[] hitColliders = Physics.OverlapSphere(position, radius);
        float nearestDist = Mathf.Infinity;

        foreach (Collider c in hitColliders)
        {
            if (c.tag == "Cabinet")
            {
                float dist = Vector3.Distance(position, c.transform.position);
                if (dist < nearestDist)
                {
                    nearestDist = dist;
                    target = c.transform;
                }
            }
        }

        return target;
    }

    private Transform NearestViewableItemInSphere(Vector3 position, float radius)
    {
        Transform target = null;

        Collider[] hitColliders = Physics.OverlapSphere(position, radius);
        float nearestDist = Mathf.Infinity;

        foreach (Collider c in hitColliders)
        {
            // Only the VideoPlayer and ClickablePoster tags count as viewable items.
            if (c.tag == "VideoPlayer" || c.tag == "ClickablePoster")
            {
                float dist = Vector3.Distance(position, c.transform.position);
                if (dist < nearestDist)
                {
                    nearestDist = dist;
                    target = c.transform;
                }
            }
        }

        return target;
    }
}
