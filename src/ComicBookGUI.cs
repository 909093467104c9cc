/*
 * Plays a comic read from XML. Awake parses the frames and builds one text style per font, Start
 * runs NextFrame once to slide the first frame in, and each button in a frame runs NextFrame
 * again. NextFrame slides the next frame in from the right and advances currentFrameNumber when
 * the slide ends; once the frames run out it shows a loading box and asks MissionStatus for the
 * next level. OnGUI draws the current frame and the sliding one over it, all laid out in 1024 by
 * 768 units scaled to the screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ComicBookGUI : MonoBehaviour
{
	public Texture[] comicBackgrounds;
	public TextAsset comicXml;
	public AudioClip comicMusic;
	public Texture loadingBackground;
	
	private bool inTransition;
	private bool loading;
	
	/// <summary>
	/// Starts at -1 so the first NextFrame call slides in frame 0 over an empty screen.
	/// </summary>
	private int currentFrameNumber = -1;
	private float transitionPosition;
	
	public Font normalFont;
	private GUIStyle normalStyle;
	public Font largeFont;
	private GUIStyle largeStyle;	
	public Font mLargeFont;
	private GUIStyle mLargeStyle;
	public Font xLargeFont;
	private GUIStyle xLargeStyle;
	public Font smallFont;
	private GUIStyle smallStyle;
	public Font xSmallFont;
	private GUIStyle xSmallStyle;
	
	private Comic.ComicBookFrame currentFrame;
	private Comic.ComicBook comic;
	
	private float timer;
	private float transitionDuration = 1.5f;
	
	public Comic.ComicBook Comic {
		get {
			return comic;
		}
	}
	
	void Awake() {		
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml(comicXml.text);
		comic = new Comic.ComicBook(xmlDoc.DocumentElement);
		
		normalStyle = new GUIStyle();
		normalStyle.font = normalFont;
		largeStyle = new GUIStyle();
		largeStyle.font = largeFont;
		xLargeStyle = new GUIStyle();
		xLargeStyle.font = xLargeFont;
		mLargeStyle = new GUIStyle();
		mLargeStyle.font = mLargeFont;
		smallStyle = new GUIStyle();
		smallStyle.font = smallFont;
		xSmallStyle = new GUIStyle();
		xSmallStyle.font = xSmallFont;
	}
	
	void Start() {
		StartCoroutine(NextFrame());
	}
	
	void OnGUI()
	{
		Vector3 position = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		
		
		
		Vector3 scale = new Vector3(Screen.width/1024f, Screen.height/768f, 1);
		GUI.matrix = Matrix4x4.TRS(position, rotation, scale);
		
		if(loading) {
			Rect loadingBackgroundRect = new Rect(412, 344, 200, 80);
			GUI.Label(loadingBackgroundRect, loadingBackground);
			Rect loadingRect = new Rect(442, 364, 160, 80);
			GUI.Label(loadingRect, "Loading...", xLargeStyle);
			// The load percentage is shown only on the web player platforms.
			if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
				Rect percentRect = new Rect(472, 434, 100, 80);
				GUI.Label(percentRect, Formatter.FormatPercentage(MissionStatus.Instance.LoadingProgress()).ToString(), xLargeStyle);
			}
		} else {
			GUIStyle style;
		
			if(currentFrame != null) {			
				Rect r = new Rect(0, 0, currentFrame.Width, currentFrame.Height);
				// Backgrounds are indexed by frame number, so comicBackgrounds needs at least as
				// many textures as the comic has frames.
				GUI.Label(r, comicBackgrounds[currentFrameNumber]);
				
				GUI.contentColor = Color.black;
				foreach(Comic.FrameText txt in currentFrame.Texts) {
					style = GetStyle(txt);
					
					switch(txt.Type) {
					case global::Comic.TextType.Text:						
						Rect textRect = new Rect(txt.X, txt.Y, txt.Width, txt.Height);
						GUI.Label(textRect, txt.Text, style);
						break;
					
					case global::Comic.TextType.Button:
						// Buttons are hidden during a slide, so a second NextFrame cannot start
						// while one is running.
						if(!inTransition) {
							Rect buttonRect = new Rect(txt.X, txt.Y, txt.Width, txt.Height);
							
							if(GUI.Button(buttonRect, txt.Text, style)) {
								StartCoroutine(NextFrame());
							}
						}						
						break;
					}					
				}
			}
		
			GUI.contentColor = Color.white;
		
			// If in transition, graphically show it
			if(inTransition) {
				Comic.ComicBookFrame nextFrame = comic.Frames[currentFrameNumber+1];
				Rect r = new Rect(0+transitionPosition, 0, nextFrame.Width, nextFrame.Height);
				GUI.Label(r, comicBackgrounds[currentFrameNumber+1]);
				
				GUI.contentColor = Color.black;
				foreach(Comic.FrameText txt in nextFrame.Texts) {
					style = GetStyle(txt);
					
					switch(txt.Type) {
					case global::Comic.TextType.Text:						
						Rect textRect = new Rect(txt.X+transitionPosition, txt.Y, txt.Width, txt.Height);
						GUI.Label(textRect, txt.Text, style);
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unknown or missing font names fall back to the normal style.
	/// </summary>
	private GUIStyle GetStyle(Comic.FrameText frameText) {
		switch(frameText.Font) {
		case "large":
			return largeStyle;
		case "m_large":
			return mLargeStyle;
		case "x_large":
			return xLargeStyle;
		case "small":
			return smallStyle;
		case "x_small":
			return xSmallStyle;
		default:
			return normalStyle;
		}
	}
	
	private IEnumerator NextFrame() {		
		GUIAudio.Instance.PlayTransitionClip();
		
		if(currentFrameNumber+1 >= comic.Frames.Count) {
			loading = true;
			MissionStatus.Instance.LoadNextLevel();	
			yield break;
		} else {
			inTransition = true;
			// The next frame begins offset by its own width, just off the right of where it will
			// rest.
			transitionPosition = comic.Frames[currentFrameNumber+1].Width;
			timer = 0;
		}
		
		while(timer <= transitionDuration) {
			// Eases from the current position toward 0 by timer/transitionDuration; timer is 0 on
			// the first pass, so the frame first holds still, and it nears 0 once timer reaches
			// 1.5 seconds.
			transitionPosition = Mathf.SmoothStep(transitionPosition, 0, timer/transitionDuration);
			yield return 0;
			
			timer += Time.deltaTime;
		}
		
		// Only here does the slid-in frame become current, so its buttons appear once the slide
		// ends.
		inTransition = false;
		++currentFrameNumber;
		currentFrame = comic.Frames[currentFrameNumber];
	}
	
	void OnLevelWasLoaded() {
		// If an object named Music exists, its clip is swapped for the comic music and played once
		// at a low maximum volume.
		GameObject music = GameObject.Find("Music");
		if(music) {
			music.audio.Stop();
			music.audio.clip = comicMusic;
			music.audio.maxVolume = 0.1f;
			music.audio.loop = false;
			music.audio.Play();
		}
	}
}
