/*
 * Plays the scan animation. Scan starts two coroutines that share the scanning flag: one sweeps
 * the rings back and forth and clears the flag when it finishes, and the other blinks the lights
 * in turn until the flag is cleared. Awake applies the starting colours.
 */
using UnityEngine;
using System.Collections;

public class Scanner : MonoBehaviour
{
	public GameObject[] scanRings;
	public Color[] scanColors1;
	public Color[] scanColors2;
	
	public GameObject[] scannerLights;	
	public Color[] scannerLightColors;
	
	float numberOfScans = 5f;
	/// <summary>
	/// Delay for each half of a ring blink; each light stays off for twice this.
	/// </summary>
	float ringTime = 0.05f;
	bool scanning = false;
	
	public bool Scanning
	{
		get { return scanning; }
	}
	
	void Awake()
	{
		// A length mismatch is only logged; the loops below still index the colour arrays by ring
		// index.
		if (scanColors1.Length != scanRings.Length || scanColors2.Length != scanRings.Length)
		{
			Debug.Log("Scan Colors Length does not match");
		}
		gameObject.SetActiveRecursively(true);
		for (int i = 0; i < scanRings.Length; i++)
		{
			scanRings[i].renderer.material.color = scanColors1[i];
		}
		
		for (int i = 0; i < scannerLights.Length; i++)
		{
			scannerLights[i].renderer.material.color = scannerLightColors[i];
		}
	}
	
	public void Scan ()
	{
		scanning = true;
		StartCoroutine(AnimateScanRings());
		StartCoroutine(AnimateScanLights());
	}
	
	IEnumerator AnimateScanLights ()
	{
		int index = 0;
		
		while (scanning)
		{
			// Each light turns off for two ring times, then comes back on with its own colour, and
			// the index wraps to 0 after the last light.
			scannerLights[index].renderer.enabled = false;
			yield return new WaitForSeconds(ringTime * 2f);
			
			scannerLights[index].renderer.enabled = true;
			scannerLights[index].renderer.material.color = scannerLightColors[index];
			
			index++;
			if (index == scannerLights.Length)
			{
				index = 0;
			}
		}
	}
	
	IEnumerator AnimateScanRings ()
	{
		// For each start ring, two passes run outward to the last ring and back, and each blink
		// takes 2 × ringTime. With 3 rings, start 0 blinks 12 times, start 1 blinks 8 and start 2
		// blinks 4, which is 2.4 s in all.
		for (int startRing = 0; startRing < scanRings.Length; startRing++)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				Debug.Log("START AT: " + startRing);
				for (int i = startRing; i < scanRings.Length; i++)
				{
					scanRings[i].renderer.enabled = false;
					yield return new WaitForSeconds(ringTime);
					
					scanRings[i].renderer.enabled = true;
					scanRings[i].renderer.material.color = scanColors1[i];
					yield return new WaitForSeconds(ringTime);
				}
				for (int i = scanRings.Length - 1; i >= startRing; i--)
				{
					scanRings[i].renderer.enabled = false;
					yield return new WaitForSeconds(ringTime);
					
					scanRings[i].renderer.enabled = true;
					scanRings[i].renderer.material.color = scanColors1[i];
					yield return new WaitForSeconds(ringTime);
				}
			}
			// Later sweeps start one ring further out, so this ring keeps its second colour and
			// the rings change colour one by one.
			scanRings[startRing].renderer.material.color = scanColors2[startRing];
		}
		// Clearing the flag stops the light loop after its current step and ends the ScanButton
		// poll.
		scanning = false;
	}
}
