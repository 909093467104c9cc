/*
 * Alternates the object's legacy Animation between the "head" and "idle" clips, cross-fading over
 * the incoming clip's period and holding for twice that period before switching back.
 */
using UnityEngine;

public class AnimatedGirl : MonoBehaviour
{
	private float headTime;
	private float idleTime;
	private float nextChange;
	private bool playingHead;
	
	private void Awake()
	{
		headTime = animation["head"].length;
		// The idle period is four clip lengths, so a 1 s idle clip fades in over 4 s and switches
		// back 8 s later.
		idleTime = (animation["idle"].length * 4);
		nextChange = Time.time + headTime;
		animation.clip = animation["head"].clip;
		playingHead = true;
	}
	
	private void Update()
	{
		if(Time.time >= nextChange) {
			if(playingHead) {
				nextChange = Time.time + (idleTime * 2);
				animation.CrossFade("idle", idleTime);
			}
			else {
				nextChange = Time.time + (headTime * 2);
				animation.CrossFade("head", headTime);
			}
			
			playingHead = !playingHead;
		}
	}
}
