/*
 * Builds a visibility graph over scene objects tagged Waypoint and searches it A*-style for a
 * route from a start point to a destination. Awake makes one node per tagged object, keyed by its
 * index, and Start later links each node to every other node it can raycast to unobstructed.
 * FindPath returns a straight two-point path when nothing blocks it. Otherwise it expands nodes by
 * lowest fScore and ends at the reached node with clear sight of the destination, exposing the
 * result through PathList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaypointPathfinder : MonoBehaviour {

	public LayerMask layerToIgnore;
	int layerMask;
	Waypoint[] waypoints;
	List<Waypoint> opendList = new List<Waypoint>();
	List<Waypoint> closedList = new List<Waypoint>();
	Transform player;
	float raycastWidth = 4f;

	List<Vector3> pathList = new List<Vector3>();
	public Vector3[] PathList {
		get { return pathList.ToArray(); }
	}

	void Awake() {
		// Inverting the mask makes every raycast here hit all layers except the ones chosen in
		// layerToIgnore.
		layerMask = ~layerToIgnore.value;
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Waypoint");
		waypoints = new Waypoint[gos.Length];
		player = GameObject.FindGameObjectWithTag("Player")?.transform;

		print(gos.Length + " waypoints");

		if(!player)
			Debug.LogError("no player found");

		for(int i=0; i<gos.Length; i++) {
			GameObject go = gos[i];
			Waypoint w = new Waypoint();
			w.position = go.transform.position;
			// Flattening to player height keeps rays between nodes level with the player instead
			// of following each marker's own height.
			w.position.y = player.position.y;
			w.id = i;
			waypoints[i] = w;
		}
	}

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForEndOfFrame();

		//find if any waypoint can see any other waypoint
		for(int i=0; i<waypoints.Length; i++) {
			FindChildren(waypoints[i]);
		}
	}

	void Clear() {
		opendList.Clear();
		closedList.Clear();
		pathList.Clear();

		foreach(Waypoint w in waypoints) {
			w.parent = null;
		}
	}

	public bool FindPath(Vector3 start, Vector3 dest) {
		bool pathFound = false;

		Waypoint lastWaypoint = null;

		Clear();

		Waypoint startWaypoint = new Waypoint();
		startWaypoint.hScore = Vector3.Distance(start, dest);
		startWaypoint.fScore = startWaypoint.hScore;
		startWaypoint.position = start;
		// an id no placed waypoint has, so the first waypoint is not taken for the start node
		startWaypoint.id = -1;

		opendList.Add(startWaypoint);

		Vector3 direction = dest - start;
		direction.Normalize();
		if(!Physics.Raycast(start, direction, Vector3.Distance(start, dest), layerMask)) {
			pathList.Add(start);
			pathList.Add(dest);
			pathFound = true;
		}

		if(!pathFound) {
			// Runs until the open list is empty, so every reachable node is expanded rather than
			// stopping at the first one that sees the destination.
			while(opendList.Count != 0) {
				// Linear scan for the lowest fScore; on ties the earliest entry wins because the
				// comparison is strict.
				float lowestCost = opendList[0].fScore;
				int lowestIndex = 0;
				for(int i=0; i<opendList.Count; i++) {
					if(opendList[i].fScore < lowestCost) {
						lowestCost = opendList[i].fScore;
						lowestIndex = i;
					}
				}

				// The start node, and any node whose earlier scan found no visible neighbour, gets
				// its neighbours computed here.
				if(opendList[lowestIndex].children.Count == 0)
					FindChildren(opendList[lowestIndex]);

				closedList.Add(opendList[lowestIndex]);
				opendList.RemoveAt(lowestIndex);

				foreach(Waypoint child in closedList[closedList.Count - 1].children) {
					//we want childs that are closes to start
					bool childAlreadyListed = false;
					foreach(Waypoint w in closedList) {
						if(child.id == w.id) {
							childAlreadyListed = true;
							break;
						}
					}

					if(!childAlreadyListed) {
						foreach(Waypoint w in opendList) {
							if(child.id == w.id) {
								childAlreadyListed = true;
								float distance = Vector3.Distance(closedList[closedList.Count - 1].position, child.position);
								if(closedList[closedList.Count - 1].gScore + distance < child.gScore) {
									child.parent = closedList[closedList.Count - 1]; //new parent becomes current node
									child.gScore = closedList[closedList.Count - 1].gScore + distance;
									child.hScore = Vector3.Distance(child.position, dest);
									child.fScore = child.gScore + child.hScore;
								}
							}
						}

						if(!childAlreadyListed) {
							child.parent = closedList[closedList.Count - 1]; //parent is the closed node
							// For example, a child 3 units from a node with gScore 5 and 4 units
							// from dest gets gScore 8, hScore 4 and fScore 12.
							child.gScore = closedList[closedList.Count - 1].gScore + Vector3.Distance(closedList[closedList.Count - 1].position, child.position);
							child.hScore = Vector3.Distance(child.position, dest);
							child.fScore = child.gScore + child.hScore;

							opendList.Add(child);
						}

						//Raycast
						direction = dest - child.position;
						direction.Normalize();
						RaycastHit hit;
						// Of all nodes with a clear line to dest, the one with the lowest fScore
						// at the time it is checked becomes the path's end.
						if(!Physics.Raycast(child.position, direction, out hit, Vector3.Distance(child.position, dest), layerMask)) {
							if(lastWaypoint == null)
								lastWaypoint = child;
							else if(child.fScore < lastWaypoint.fScore)
								lastWaypoint = child;
						}
					}
				}
			}

			if(lastWaypoint != null) {
				Debug.Log("Found a path");
				pathList.Add(dest);
				Waypoint current = lastWaypoint;
				while(current != null) {
					// Walking parents back and inserting each at the front yields the nodes in
					// travel order, followed by dest.
					pathList.Insert(0, current.position);
					current = current.parent;
				}
				pathFound = true;
			}
			else {
				Debug.Log("No Path Found");
				pathFound = false;
			}
		}

		return pathFound;
	}

	/// <summary>
	/// Returns false as soon as one of three parallel rays, from origin and 4 units to each side
	/// along the player's right axis, is unobstructed.
	/// </summary>
	bool RaycastPathWithWidth(Vector3 origin, Vector3 dest, Vector3 direction, float distance) {
		bool hitFound = true;
		Vector3[] raycasts = new Vector3[3] {
				origin, //north
				origin + player.right * raycastWidth,
				origin - player.right * raycastWidth
			};
		foreach(Vector3 p in raycasts) {
			hitFound = Physics.Raycast(p, direction, Vector3.Distance(p, dest), layerMask);
			if(!hitFound)
				break;
		}
		return hitFound;
	}

	void FindChildren(Waypoint current) {
		current.children.Clear();

		foreach(Waypoint w in waypoints) {
			// Skips the node itself; the start node's id of -1 matches no placed waypoint, so it
			// checks them all.
			if(w.id == current.id)
				continue;

			Vector3 direction = w.position - current.position;
			direction.Normalize();

			if(!Physics.Raycast(
				current.position,
				direction,
				Vector3.Distance(current.position, w.position),
				layerMask))
			{
				current.children.Add(w);
			}
		}
	}

	void OnDrawGizmos() {
		if(pathList.Count != 0) {
			Gizmos.color = Color.green;
			for(int i=0; i<pathList.Count-1; i++) {
				Gizmos.DrawLine(pathList[i], pathList[i+1]);
			}
		}
	}
}
