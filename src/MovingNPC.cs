using UnityEngine;

public class MovingNPC : MonoBehaviour {


	//Array of Empty game objects that the npc will walk towards
	public Transform[] waypoints;
	private Vector3 direction;
	private float speed = 0.9f;
	private float stopDistance = 0.5f;
	private int currentWaypoint = -1;
	private CharacterController controller;

	public MovingNPC () {

	}
	
	void Awake() {
		controller = GetComponent<CharacterController>();
		
		//Set all of the waypoints' y axis to the same height as
		//npc so that when walking towards waypoints, animation will not
		//be awkward
		foreach (Transform t in waypoints) {
			// Flattening waypoints to the NPC's height keeps the distance test and facing on the
			// horizontal plane.
			t.position = new Vector3(t.position.x, transform.position.y, t.position.z);
		}
	}
	
	// Use this for initialization
	void Start () {		
		NextWaypoint();
	}
	
	// Update is called once per frame
	void Update () {
		
		// stopDistance 0.5 must stay above one frame's travel, or the NPC can step past a waypoint
		// and keep walking away.
		if (Vector3.Distance(transform.position, waypoints[currentWaypoint].position) <= stopDistance) {
			NextWaypoint();
		}
		
		controller.SimpleMove(direction * speed);
	}
	
	void NextWaypoint() {
		Debug.Log("NEXT WAYPOINT");
		currentWaypoint++;
		// Wraps to the first waypoint, so the route loops forever.
		if (currentWaypoint >= waypoints.Length) {
			currentWaypoint = 0;
		}						
		
		direction = waypoints[currentWaypoint].position - transform.position;
		direction.y = 0;
		direction.Normalize();
		
		// Faces away from the travel direction, so the model's forward axis points backward.
		transform.rotation = Quaternion.LookRotation(-direction);				
	}
}
