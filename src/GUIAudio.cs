/*
 * A single shared player for interface sounds, reached through Instance; a second copy destroys
 * its game object. Button clicks use an AudioSource added here, so their volume stays apart from
 * the transition and message sounds, which play on the source returned by the audio property.
 */
using UnityEngine;

public class GUIAudio : MonoBehaviour
{
	public AudioClip buttonClick;
	public AudioClip transition;
	public AudioClip messageClip;
	
	float buttonVolume = 0.05f;
	float transitionVolume = 0.4f;
	float messageVolume = 0.5f;
	
	AudioSource buttonAudio;
	
	private static GUIAudio instance;

    public static GUIAudio Instance
    {
        get
        {
            return instance;
        }
    }
    
    void Awake() {
        if ( instance && instance != this ) Destroy( gameObject );
		else if ( ! instance ) instance = this;
		
		buttonAudio = gameObject.AddComponent<AudioSource>();
	}
    
    public void PlayButtonClick() {
		buttonAudio.volume = buttonVolume;
    	buttonAudio.PlayOneShot(buttonClick);
    }
    
    public void PlayTransitionClip() {
    	audio.volume = transitionVolume;
    	audio.PlayOneShot(transition);
    }
    
    public void PlayMessageClip() {
    	audio.volume = messageVolume;
    	audio.PlayOneShot(messageClip);
    }
}
