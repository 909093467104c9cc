/*
 * Draws each content trail's route as a map in the scene, either as chains of coloured cube
 * segments or as LineRenderer polylines. Trails come from ContentTrailManager. Each trail is drawn
 * in the loaded level and, when its target garden is another level, again inside that garden's map
 * object found by the MapGarden tag. trailsPerGarden gives each trail bound for the same garden an
 * index, and that index shifts its drawing sideways. Cube maps sit under one root object with a
 * child per trail, and drawnMapLines records which trails have one, so repeat draws add nothing
 * and a trail can be cleared alone or all together.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentTrailMap : MonoBehaviour {
	private Shader lineShader;
	private ContentTrailManager contentTrailManager;
	private Transform player;
	private GameObject[] mapGardens;
	private GameObject primitiveTrailMaps;

	private float lineWidth = 0.5f;
	private string centralGardenName = "garden";
	private List<GameObject> mapLines = new List<GameObject>();
	/// <summary>
	/// Index per target garden level: the first trail drawn toward a garden gets 0 and each later
	/// one adds 1, so three trails to one garden get 0, 1 and 2. DrawCubeLine reads this entry, so
	/// the key must exist before any segment for that garden is drawn.
	/// </summary>
	private Dictionary<string, int> trailsPerGarden = new Dictionary<string, int>();
	/// <summary>
	/// Names of trails whose cube maps exist; used to skip repeat draws and to find a trail's child
	/// object when clearing it.
	/// </summary>
	private List<string> drawnMapLines = new List<string>();

	void Awake() {
		contentTrailManager = (ContentTrailManager)FindObjectOfType(typeof(ContentTrailManager));
		lineShader = Shader.Find("Unlit");
		player = GameObject.FindWithTag("Player").transform;
		mapGardens = GameObject.FindGameObjectsWithTag("MapGarden");
	}

	public bool AreAllTrailMapsDrawn() {
		// Starts true, so with no trails the answer is true; the loop stops at the first trail
		// without a map.
		bool allTrailsDrawn = true;
		
		foreach (ContentTrail currentTrail in contentTrailManager.Trails) {
			if (!IsTrailMapDrawn(currentTrail)) {
				allTrailsDrawn = false;
				break;
			}
		}

		return allTrailsDrawn;
	}

	public bool IsTrailMapDrawn(ContentTrail trail) {
		return drawnMapLines.Contains(trail.TrailName);
	}

	/// <summary>
	/// Creates an empty GO with a predefined name to hold all map primitives
	/// </summary>
	private void CreateTrailsMapsGO() {
		if (!primitiveTrailMaps) {
			primitiveTrailMaps = new GameObject();
			primitiveTrailMaps.name = "Trail Maps Primatives";
		}
	}

	/// <summary>
	/// Clears the map for a specific trail
	/// </summary>
	/// <param name="trail">Trail for which map will be cleared</param>
	public void ClearTrailMap(ContentTrail trail) {
		// If the map lines for the given trail are being drawn
		if (drawnMapLines.Contains(trail.TrailName)) {
			// Get a reference to the child game object for the trail
			Transform trailMaps = primitiveTrailMaps.transform.Find(trail.TrailName);
			// Destroy the game object and remove trail from the drawn map lines list
			Destroy(trailMaps.gameObject);
			// Lowering the count does not move segments already drawn for this garden; e.g. with
			// indices 0 and 1 drawn, clearing one drops the count to 0 and the next trail drawn
			// there gets 1.
			drawnMapLines.Remove(trail.TrailName);
			trailsPerGarden[trail.TargetGardenLevel]--;
		}
	}

	/// <summary>
	/// Draws map for a specific trail using primitive cube objects
	/// </summary>
	/// <param name="trail">Trail for which map will be drawn.</param>
	public void DrawMapWithPrimitives(ContentTrail trail) {
		// Trails already drawn are skipped, so this can run on every entry to the overview.
		if (!drawnMapLines.Contains(trail.TrailName)) {
			CreateTrailsMapsGO();

			drawnMapLines.Add(trail.TrailName);
			GameObject trailMaps = new GameObject();
			trailMaps.name = trail.TrailName;
		
			// See if we've already drawn a map for a trail in this garden
			if (trailsPerGarden.ContainsKey(trail.TargetGardenLevel)) {
				trailsPerGarden[trail.TargetGardenLevel]++;
			}
			else {
				trailsPerGarden.Add(trail.TargetGardenLevel, 0);
			}
			
			// First the route inside the loaded level; then, for a target in another level, the
			// view point chain inside that garden's map object.
			DrawPrimitiveMapForLoadedLevel(trail, trailMaps.transform);
			
			if (trail.TargetGardenLevel != Application.loadedLevelName) {
				DrawPrimitiveLineInTopicGarden(trail, GetGardenMap(trail.TargetGardenLevel), trailMaps.transform);
			}

			// The trail's segments join the shared root only once complete, under the trail's
			// name, which ClearTrailMap looks up.
			trailMaps.transform.parent = primitiveTrailMaps.transform;
		}
	}

	/// <summary>
	/// Draws maps with primitives.
	/// </summary>
	public void DrawMapsWithPrimitives() {
		CreateTrailsMapsGO();

		foreach (ContentTrail currentTrail in contentTrailManager.Trails) {
			DrawMapWithPrimitives(currentTrail);
		}
	}

	/// <summary>
	/// When the target is elsewhere, draws a route toward it; in the target garden itself, draws
	/// the view point chain from the player, rooted at the scene object named after the level.
	/// </summary>
	private void DrawPrimitiveMapForLoadedLevel(ContentTrail trail, Transform parent) {
		if (Application.loadedLevelName != trail.TargetGardenLevel) {
			DrawPrimitiveLineToTargetGarden(trail, parent);
		}
		else {
			GameObject gardenCenter = GameObject.Find(Application.loadedLevelName);
			
			DrawPrimitiveLineInTopicGarden(trail, gardenCenter.transform, parent);
		}
	}

	/// <summary>
	/// Outside the central garden the route runs player, this map's central-garden door, this
	/// level's door, central garden centre; inside it, player straight to the centre. A non-central
	/// target adds centre, target's door and the central-garden door in the target's map, e.g. five
	/// segments from one topic garden to another, three from the central garden.
	/// </summary>
	private void DrawPrimitiveLineToTargetGarden(ContentTrail trail, Transform parent) {
		GameObject gardenCenter = GameObject.Find("CentralGardenCenter");
		
		// Check to see if loaded level is the central garden
		if (Application.loadedLevelName != centralGardenName) {
			GameObject centralGardenMap = GameObject.Find("/" + Application.loadedLevelName);
			
			// Confirm that the map garden was found
			if (centralGardenMap) {
				Transform centralGardenDoor = centralGardenMap.transform.Find(centralGardenName + "Door");
				DrawCubeLine(player.position, centralGardenDoor.position, trail, parent);
				
				GameObject gardenDoor = GameObject.Find(Application.loadedLevelName + "Door");
				DrawCubeLine(centralGardenDoor.position, gardenDoor.transform.position, trail, parent);
				
				DrawCubeLine(gardenDoor.transform.position, gardenCenter.transform.position, trail, parent);
			}
			else {
				Debug.LogError("Map garden " + Application.loadedLevelName + " not found");
			}
		} 
		else {
			DrawCubeLine(player.position, gardenCenter.transform.position, trail, parent);
		}
		
		// Check to see if target garden is the central garden
		if (trail.TargetGardenLevel != centralGardenName) {
			GameObject gardenDoor = GameObject.Find(trail.TargetGardenLevel + "Door");
			
			if (!gardenDoor) {
				Debug.LogError("Door " + trail.TargetGardenLevel + "Door not found");
			}
			
			DrawCubeLine(gardenCenter.transform.position, gardenDoor.transform.position, trail, parent);

			Transform mapGarden = GetGardenMap(trail.TargetGardenLevel);

			if (mapGarden) {
				Transform centralGardenDoor = mapGarden.Find(centralGardenName + "Door");
				DrawCubeLine(gardenDoor.transform.position, centralGardenDoor.position, trail, parent);
			}
			else {
				Debug.LogError("Map garden " + trail.TargetGardenLevel + " not found");
			}
		} 
	}

	/// <summary>
	/// Chains segments through the trail's view points, found by name under garden, in list order.
	/// The chain starts at the player in the target garden, otherwise at the garden's
	/// central-garden door, or at the central garden centre for central-garden trails. A missing
	/// view point is logged and skipped, and the next segment starts from the last point found.
	/// </summary>
	private void DrawPrimitiveLineInTopicGarden(ContentTrail trail, Transform garden, Transform parent) {
		Debug.Log(garden.name);

		Transform startingPoint;
		if (trail.TargetGardenLevel != centralGardenName) {
			startingPoint = garden.Find(centralGardenName + "Door");
		}
		else {
			startingPoint = GameObject.Find("CentralGardenCenter").transform;
		}

		Vector3 previousPoint;
		if (Application.loadedLevelName == trail.TargetGardenLevel) {
			previousPoint = player.position;
		}
		else {
			previousPoint = startingPoint.position;
		}

		for (int i=0 ; i<trail.ViewPoints.Count ; i++) {
			Debug.Log(string.Format("Looking for {0} in {1}", trail.ViewPoints[i].Location, trail.TargetGardenLevel));
			Transform viewPointTransform = garden.Find(trail.ViewPoints[i].Location);

			if (viewPointTransform) {
				Debug.Log("FOUND IT");
				Vector3 temporaryPoint = previousPoint;
				previousPoint = viewPointTransform.position;
				DrawCubeLine(previousPoint, temporaryPoint, trail, parent);
			} else {
				Debug.LogError("View Point " + trail.ViewPoints[i].Location + " not found in parent " + garden.name);
			}
		}
	}

	/// <summary>
	/// A unit cube is centred at the midpoint, turned so its local z faces end, and stretched along
	/// z to the distance: start (0,0,0) and end (0,0,10) give a cube at (0,0,5) with z scale 10. It
	/// then moves along its own negative x by the garden index, one unit per index, so parallel
	/// trails lie side by side at the cube's width of 1.
	/// </summary>
	private void DrawCubeLine(Vector3 start, Vector3 end, ContentTrail trail, Transform parent) {
		GameObject lineSegment = GameObject.CreatePrimitive(PrimitiveType.Cube);
		lineSegment.renderer.material.color = trail.Color;
		lineSegment.renderer.material.shader = lineShader;
		lineSegment.transform.rotation = Quaternion.identity;
		lineSegment.transform.position = MidPoint(start, end);
		lineSegment.transform.parent = parent;
		lineSegment.transform.LookAt(end);
		lineSegment.transform.localScale = new Vector3(1, 1, Vector3.Distance(start, end));
		lineSegment.transform.Translate(-1 * trailsPerGarden[trail.TargetGardenLevel], 0, 0);
	}

	private Vector3 MidPoint(Vector3 start, Vector3 end) {
		return (start + end) / 2;
	}
	
	/// <summary>
	/// Builds the LineRenderer maps under a new root each call: one line per trail, plus a child
	/// line in the target's map when the target is another level. It ignores drawnMapLines and
	/// counts into the same trailsPerGarden as the cube maps.
	/// </summary>
	public void DrawMapsWithLines() {
		GameObject drawnTrailMaps = new GameObject();
		drawnTrailMaps.name = "Trail Maps";
		
		foreach (ContentTrail currentTrail in contentTrailManager.Trails) {
			GameObject lineObject = new GameObject();
			lineObject.name = currentTrail.TrailName + " Map";
			
			LineRenderer lineRenderer = lineObject.AddComponent<LineRenderer>();
			lineRenderer.material.shader = lineShader;
			lineRenderer.material.color = currentTrail.Color;
			
			if (trailsPerGarden.ContainsKey(currentTrail.TargetGardenLevel)) {
				trailsPerGarden[currentTrail.TargetGardenLevel]++;
			}
			else {
				trailsPerGarden.Add(currentTrail.TargetGardenLevel, 0);
			}
			
			DrawMapLineForLoadedLevel(lineRenderer, currentTrail);
			
			lineObject.transform.parent = drawnTrailMaps.transform;
			mapLines.Add(lineObject);

			if (currentTrail.TargetGardenLevel != Application.loadedLevelName) {
				GameObject secondLineObject = new GameObject();
				secondLineObject.name = currentTrail.TrailName + " Map";
				
				LineRenderer secondLineRenderer = secondLineObject.AddComponent<LineRenderer>();
				secondLineRenderer.material.shader = lineShader;
				secondLineRenderer.material.color = currentTrail.Color;
				
				secondLineObject.transform.parent = lineObject.transform;
				
				DrawMapLineInGameObject(secondLineRenderer, currentTrail, GetGardenMap(currentTrail.TargetGardenLevel));
			}
		}
	}

	/// <summary>
	/// Linear search by exact name over the objects cached in Awake; returns null when none
	/// matches.
	/// </summary>
	private Transform GetGardenMap(string gardenLevel) {
		foreach (GameObject gardenMap in mapGardens) {
			if (gardenMap.name == gardenLevel) {
				return gardenMap.transform;
			}
		}

		return null;
	}

	/// <summary>
	/// Only in the central garden is a line set: two points from the GardenCenter-tagged object to
	/// the target's door, 3 units above the centre. Both ends shift on x by lineWidth times the
	/// index, e.g. index 2 moves them 1.0. Elsewhere the renderer is left untouched.
	/// </summary>
	private void DrawMapLineForLoadedLevel(LineRenderer line, ContentTrail trail) {
		if (Application.loadedLevelName == trail.TargetGardenLevel) {
			return;
		} 
		else if (Application.loadedLevelName == centralGardenName) {
			GameObject gardenCenter = GameObject.FindWithTag("GardenCenter");
			GameObject targetGardenDoor = GameObject.Find(trail.TargetGardenLevel + "Door");
			
			if (targetGardenDoor) {
				line.SetVertexCount(2);
				line.SetWidth(lineWidth, lineWidth);
				float yPosition = gardenCenter.transform.position.y + 3;
				line.SetPosition(0, 
				                 new Vector3(gardenCenter.transform.position.x + lineWidth * trailsPerGarden[trail.TargetGardenLevel], yPosition, gardenCenter.transform.position.z));
				line.SetPosition(1, 
				                 new Vector3(targetGardenDoor.transform.position.x + lineWidth * trailsPerGarden[trail.TargetGardenLevel], yPosition, targetGardenDoor.transform.position.z));
			}
		}
	}

	/// <summary>
	/// Vertex 0 is the map's central-garden door and vertices 1..n the view points in order, each
	/// shifted on x by lineWidth times the index; a missing door or view point leaves its vertex
	/// unset.
	/// </summary>
	private void DrawMapLineInGameObject(LineRenderer line, ContentTrail trail, Transform parent) {
		line.SetVertexCount(trail.ViewPoints.Count + 1);
		
		Transform centralGardenDoor = parent.Find(centralGardenName + "Door");
		if (centralGardenDoor) {
			line.SetPosition(0,
			                 new Vector3(centralGardenDoor.position.x + lineWidth * trailsPerGarden[trail.TargetGardenLevel], centralGardenDoor.position.y, centralGardenDoor.position.z));
		}
		
		for (int i=0 ; i<trail.ViewPoints.Count ; i++) {
			Transform viewPointTransform = parent.Find(trail.ViewPoints[i].Location);
			if (viewPointTransform) {
				line.SetPosition(i+1, 
				                 new Vector3(viewPointTransform.position.x + lineWidth * trailsPerGarden[trail.TargetGardenLevel], viewPointTransform.position.y, viewPointTransform.position.z));
			} else {
				Debug.LogError("View Point " + trail.ViewPoints[i].Location + " not found in parent " + parent.name);
			}
		}
	}

	/// <summary>
	/// Clears all trail map primitives and the per-garden trail bookkeeping.
	/// </summary>
	public void ClearMaps() {
		// The root is recreated on the next draw, even in this frame, before the destroyed one is
		// gone, and the cleared counters let offsets start again at 0.
		Destroy(primitiveTrailMaps);
		primitiveTrailMaps = null;
		trailsPerGarden.Clear();
		drawnMapLines.Clear();
	}
}
