/*
 * Once the round leaves Setup, plays attached audio at a random pitch from 0.9 to 1.15.
 */
using UnityEngine;
using System.Collections;

public class PitchRandomiser : MonoBehaviour 
{
	// Use this for initialization
	IEnumerator Start () 
	{
		while(MissionStatus.Instance.RoundPhase == RoundPhase.Setup) {
			yield return 0;
		}
		if (audio) {
			audio.pitch = Random.Range (0.9f, 1.15f);
			audio.Play ();
		}
	}
}
