using UnityEngine;

/// <summary>
/// The player's footstep sound: the ground clip, or the water clip while the player stands in
/// water.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Footsteps : MonoBehaviour
{
	public AudioClip groundClip;
	public AudioClip waterClip;

	public bool InWater
	{
		set { audio.clip = value ? waterClip : groundClip; }
	}
}
