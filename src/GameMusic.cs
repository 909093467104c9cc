/*
 * Keeps one persistent music player across scene loads; later duplicates destroy themselves. On
 * start and after each level load, it copies the clip, loop flag and volume from the
 * LevelMusic-tagged object's AudioSource and plays them. ToggleMusic mutes or unmutes through
 * maxVolume.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
	private static GameMusic instance;
	
	public static GameMusic Instance
	{
		get{return instance;}
	}
	
	private void Awake()
	{
		if(instance && instance != this) {
			Destroy(gameObject);
		}
		else if(!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	private void Start()
	{
		if(instance && instance == this) {
			LoadLevelMusic();
		}
	}
	
	private void OnLevelWasLoaded()
	{
		if(instance && instance == this) {
			LoadLevelMusic();
		}
	}

	private void LoadLevelMusic()
	{
		GameObject levelMusic = GameObject.FindWithTag("LevelMusic");
		audio.clip = levelMusic.audio.clip;
		audio.loop = levelMusic.audio.loop;
		audio.volume = levelMusic.audio.volume;
		audio.Play();
	}
	
	public void ToggleMusic()
	{
		if(audio.maxVolume > 0) {
			audio.maxVolume = 0;
		}
		else {
			audio.maxVolume = 1;
		}
	}
	
	public bool MusicOn()
	{
		return audio.maxVolume > 0 && audio.volume > 0;
	}
}
