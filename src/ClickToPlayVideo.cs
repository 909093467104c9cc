/*
 * Toggles a MovieTexture when the object is clicked. Starting first stops every other instance,
 * then puts the movie on the material and plays its audio through this object's AudioSource.
 * Stopping restores the texture saved in Start.
 */
using UnityEngine;

public class ClickToPlayVideo : MonoBehaviour {
	
	public MovieTexture video;
	
	Texture oldTex;
	
	// Use this for initialization
	void Start () {
		oldTex = renderer.material.mainTexture;
	}
	
	void OnMouseDown(){
		if (video.isPlaying){
			StopClip();
		}
		else {
			StartClip();
		}
	}
	
	public void StartClip(){
		
		ClickToPlayVideo[] others = (ClickToPlayVideo[])FindObjectsOfType(typeof(ClickToPlayVideo));
		foreach(ClickToPlayVideo other in others) {
			if (other != this)
				other.StopClip();
		}
			
		renderer.material.mainTexture = video;
		audio.clip = video.audioClip;
		
		video.Play();
		audio.Play();
	}
	
	public void StopClip(){
		video.Stop();
		audio.Stop();
		renderer.material.mainTexture = oldTex;
	}
}
