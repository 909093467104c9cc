/*
 * Graph node holding an id, position, parent link, child list and three scores.
 */
using UnityEngine;
using System.Collections.Generic;

class Waypoint
{	
	public float fScore;
	public float gScore;
	public float hScore;
	
	public int id;
	public Vector3 position;
	public Waypoint parent;
	public List< Waypoint > children = new List< Waypoint >();	
}
