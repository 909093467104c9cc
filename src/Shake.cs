/*
 * Each frame translates the object diagonally by the same value on X and Z, ranging from -0.05 to
 * 0.05 units as Mathf.PingPong(Time.time, 0.1) cycles.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    void Update()
	{
    	Vector3 shake = Vector3.forward * (Mathf.PingPong(Time.time,0.1f) - 0.05f) + Vector3.right * (Mathf.PingPong(Time.time,0.1f) - 0.05f);
    	transform.Translate(shake);
	}
}
