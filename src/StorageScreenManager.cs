/*
 * Drives three storage screens that one overlay camera renders into per-screen render textures.
 * Awake claims the singleton and paints the starting colours of several cube groups. It also
 * starts their looping colour coroutines, then applies the stored mode of the current screen.
 * ChangeScreen points the camera at the chosen screen and asks the required ScreenSwitcher to
 * move. ChangeScreenMode records a mode for one screen and shows or destroys panels for it. Both
 * end in SetMask, which picks the camera's layers from the current screen's mode.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ScreenSwitcher))]
public class StorageScreenManager : MonoBehaviour
{
	// Overlay;
	public Camera screenOverlayCam;
	public RenderTexture leftScreenTexture;
	public RenderTexture centerScreenTexture;
	public RenderTexture rightScreenTexture;
		
	// Screens
	public GameObject leftScreen;
	public GameObject centreScreen;
	public GameObject rightScreen;
	
	// Animation
	public bool animateScreenLeftCubes;
	public GameObject[] screenLeftCubes;
	public Color[] screenLeftCubesColors;
	public bool animateScreenMidCubes;
	public bool animateScreenUnderGraphsCubes;
	public GameObject[] screenMidCubes;
	public GameObject[] screenUnderGraphsCubes;
	public Color[] screenMidCubesColors;
	public bool animatePrimaryBracketCubes;
	public GameObject[] primaryBracketCubes;
	public Color[] primaryBracketCubesColors;
	public bool animateArchiveBracketCubes;
	public GameObject[] archiveBracketCubes;
	public Color[] archiveBracketCubesColors;
	public bool animateUnderEqCubes;
	public GameObject[] underPrimaryEqCubes;
	public GameObject[] underSecondaryEqCubes;
	public GameObject[] underArchiveEqCubes;
	public Color[] underEqCubesColors;
	public bool animateSmallHexColors;
	public GameObject[] primaryEqSmallHex;
	public GameObject[] secondaryEqSmallHex;
	public GameObject[] archiveEqSmallHex;
	public Color[] eqSmallHexColors;
	
	// stats
	public ScanButton scanButton;
	public Scanner scanner;
	public GameObject scanResults;
	public GameObject briefingText;
	public GameObject briefingHeader;
	public GameObject screen2Panel;
	public GameObject screen5Panel;
	
	private StorageScreenMode currentCentreScreenMode = StorageScreenMode.CentreScreenBriefing;
	private StorageScreenMode currentLeftScreenMode = StorageScreenMode.LeftScreenPreScan;
	private StorageScreenMode currentRightScreenMode;
	
	/// <summary>
	/// The screen the overlay camera targets. ChangeScreen only acts when asked for a different
	/// one, and CurrentScreenMode uses it to pick one of the three mode fields.
	/// </summary>
	private StorageScreen currentScreen;
	
	// singleton
	private ScreenSwitcher screenSwitcher;
	private static StorageScreenManager instance;
	public static StorageScreenManager Instance { get { return instance; } }
	
	void Awake ()
	{
		// A second copy destroys its whole GameObject, so any other component on that object goes
		// with it; the first instance keeps the static reference.
		if (instance && instance != this)
		{
			Destroy(this.gameObject);
		}
		else 
		{
			instance = this;
			
			screenSwitcher = GetComponent<ScreenSwitcher>();
			
			// Mismatched lengths only log. The loop below still indexes the colour array by cube
			// index, so a shorter colour array throws and the rest of Awake does not run.
			if(screenLeftCubes.Length != screenLeftCubesColors.Length)
			{
				Debug.LogError("Screen Left Cubes Colors Length does not match");
			}
			
			// set the right arrangement of colours.
			for (int i = 0; i < screenLeftCubes.Length; i++)
			{
				screenLeftCubes[i].renderer.material.color = screenLeftCubesColors[i];
			}
			
			if(animateScreenLeftCubes)
			{
				StartCoroutine(AnimateScreenLeftCubesColors());
			}
			
			// The under-graph cubes take the mid palette index for index, so both cube arrays must
			// match its length.
			if(screenMidCubes.Length != screenMidCubesColors.Length 
				|| screenUnderGraphsCubes.Length != screenMidCubesColors.Length)
			{
				Debug.LogError("Screen Mid Cubes Colors Length does not match");
			}
			
			if(animateScreenMidCubes)
			{
				StartCoroutine(AnimateScreenMidCubesColors());
			}
			
			// The under-graph colours are set after the mid animation starts, and have an animation
			// of their own.
			for (int i = 0; i < screenUnderGraphsCubes.Length; i++)
			{
				screenUnderGraphsCubes[i].renderer.material.color = screenMidCubesColors[i];
			}
			
			if(animateScreenUnderGraphsCubes)
			{
				StartCoroutine(AnimateScreenUnderGraphsCubesColors());
			}
			
			if(primaryBracketCubes.Length != primaryBracketCubesColors.Length)
			{
				Debug.LogError("Primary bracket Cubes Colors Length does not match");
			}
			
			// set the right arrangement of colours.
			for (int i = 0; i < primaryBracketCubes.Length; i++)
			{
				primaryBracketCubes[i].renderer.material.color = primaryBracketCubesColors[i];
			}
			
			if(animatePrimaryBracketCubes)
			{
				StartCoroutine(AnimatePrimaryBracketCubesColors());
			}
			
			if(archiveBracketCubes.Length != archiveBracketCubesColors.Length)
			{
				Debug.LogError("Primary bracket Cubes Colors Length does not match");
			}
			
			// set the right arrangement of colours.
			for (int i = 0; i < archiveBracketCubes.Length; i++)
			{
				archiveBracketCubes[i].renderer.material.color = archiveBracketCubesColors[i];
			}
			
			if(animateArchiveBracketCubes)
			{
				StartCoroutine(AnimateArchiveBracketCubesColors());
			}

			if(underEqCubesColors.Length != underPrimaryEqCubes.Length 
				|| underEqCubesColors.Length != underSecondaryEqCubes.Length
				|| underEqCubesColors.Length != underArchiveEqCubes.Length)
			{
				Debug.LogError("Under Eq Cubes Colors Length does not match");
			}
			
			// The loop count comes from the colour array, so each of the three cube rows needs at
			// least that many entries.
			for (int i = 0; i < underEqCubesColors.Length; i++)
			{
				underPrimaryEqCubes[i].renderer.material.color = underEqCubesColors[i];
				underSecondaryEqCubes[i].renderer.material.color = underEqCubesColors[i];
				underArchiveEqCubes[i].renderer.material.color = underEqCubesColors[i];
			}
			
			if(animateUnderEqCubes)
			{
				StartCoroutine(AnimateUnderEqCubesColors());
			}
			
			if(primaryEqSmallHex.Length != eqSmallHexColors.Length
				|| secondaryEqSmallHex.Length != eqSmallHexColors.Length 
				|| archiveEqSmallHex.Length != eqSmallHexColors.Length)
			{
				Debug.LogError("Small Hex Colors Lengths dont match");
			}
			for (int i = 0; i < eqSmallHexColors.Length; i++)
			{
				primaryEqSmallHex[i].renderer.material.color = eqSmallHexColors[i];
				secondaryEqSmallHex[i].renderer.material.color = eqSmallHexColors[i];
				archiveEqSmallHex[i].renderer.material.color = eqSmallHexColors[i];
			}
			
			if(animateSmallHexColors)
			{
				StartCoroutine(AnimateSmallHexColors());
			}
			
			// Applies the stored mode of whichever screen is current. If that is none of the
			// three, CurrentScreenMode returns None, no mode case matches, and only the mask is
			// set.
			ChangeScreenMode(CurrentScreenMode(), currentScreen);
		}
	}
	
	StorageScreenMode CurrentScreenMode()
	{
		switch(currentScreen)
		{
			case StorageScreen.LeftScreen:
				return currentLeftScreenMode;
			
			case StorageScreen.RightScreen:
				return currentRightScreenMode;
			
			case StorageScreen.CenterScreen:
				return currentCentreScreenMode;
			
			default: return StorageScreenMode.None;
		}
	}
	
	/// <summary>
	/// Builds the overlay camera's culling mask from scratch: layer 23 always, plus layer 24 only
	/// in policy selection. For example, 1 &lt;&lt; 23 alone is 8388608, and 8388608 | 16777216
	/// gives 25165824 with the dialog layer.
	/// </summary>
	public void SetMask()
	{
		// add a mask for the modal dialogs
		int cullingMask = 1 << 23; // Lyr23BackgroundOverlay
		
		switch(CurrentScreenMode())
		{
			case StorageScreenMode.LeftScreenPolicySelection:
				cullingMask |= 1 << 24; // Add Lyr24ModalDialog
			break;
		}
		
		Debug.Log("Setting Culling Mask: " + cullingMask);
		screenOverlayCam.cullingMask = cullingMask;
	}
	
	/// <summary>
	/// Asking for the current screen does nothing. Otherwise the camera is switched on, aimed at
	/// the target screen's texture, and that screen's object is activated. None instead turns the
	/// camera off and sends no move.
	/// </summary>
	public void ChangeScreen(StorageScreen nextScreen)
	{
		Debug.Log("CHANGE SCREEN");
		
		if(nextScreen != currentScreen)
		{
			screenOverlayCam.enabled = true;
			
			switch(nextScreen)
			{
				case StorageScreen.None:
					screenOverlayCam.enabled = false;
				break;
				
				case StorageScreen.CenterScreen:
					centreScreen.active = true;
					screenOverlayCam.targetTexture = centerScreenTexture;
				break;
				
				case StorageScreen.LeftScreen:
					leftScreen.active = true;
					screenOverlayCam.targetTexture = leftScreenTexture;
				break;
				
				case StorageScreen.RightScreen:
					rightScreen.active = true;
					screenOverlayCam.targetTexture = rightScreenTexture;
				break;
			}
			
			// if next screen is not blank
			if(nextScreen != StorageScreen.None)
			{
				// if first move, from the centre screen the camera starts at
				if(currentScreen == StorageScreen.None)
				{
					screenSwitcher.enabled = true; 
					// The first move starts from the centre, so the direction is the next screen's
					// offset from CenterScreen in enum order, cast to
					// ScreenSwitcher.MoveDirection; the two enums' values must line up for this.
					screenSwitcher.Move((ScreenSwitcher.MoveDirection)(nextScreen - StorageScreen.CenterScreen));
				}
				// if previous screen is to the left
				else if(currentScreen < nextScreen)
				{
					Debug.Log("moving right");
					screenSwitcher.Move(ScreenSwitcher.MoveDirection.Right);
				}
				// if previous screen is to the right
				else
				{
					Debug.Log("moving left");
					screenSwitcher.Move(ScreenSwitcher.MoveDirection.Left);
				}
			}
			
			// Set before SetMask so that the mask follows the new screen's mode.
			currentScreen = nextScreen;
			
			SetMask();
		}
		
		
	}
	
	/// <summary>
	/// Runs for as long as the game plays: every 0.2–0.6 s, one random cube takes a random colour
	/// from its palette. Integer Random.Range excludes its maximum, so indexes stay in range for
	/// non-empty arrays. The next four coroutines work the same way on their own arrays.
	/// </summary>
	IEnumerator AnimateScreenLeftCubesColors()
	{
		print("AnimateScreenLeftCubesColors");
		
		while(Application.isPlaying)
		{
			yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
			
			int cubeIndex = Random.Range(0, screenLeftCubes.Length);
			screenLeftCubes[cubeIndex].renderer.material.color = screenLeftCubesColors[Random.Range(0, screenLeftCubesColors.Length)];
		}
	}
	
	IEnumerator AnimateScreenMidCubesColors()
	{
		print("AnimateScreenMidCubesColors");
		
		while(Application.isPlaying)
		{
			yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
			
			int cubeIndex = Random.Range(0, screenMidCubes.Length);
			screenMidCubes[cubeIndex].renderer.material.color = screenMidCubesColors[Random.Range(0, screenMidCubesColors.Length)];
		}
	}
	
	IEnumerator AnimateScreenUnderGraphsCubesColors()
	{
		print("AnimateScreenUnderGraphsCubesColors");
		
		while(Application.isPlaying)
		{
			yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
			
			int cubeIndex = Random.Range(0, screenUnderGraphsCubes.Length);
			// Under-graph cubes draw from the mid palette.
			screenUnderGraphsCubes[cubeIndex].renderer.material.color = screenMidCubesColors[Random.Range(0, screenMidCubesColors.Length)];
		}
	}
	
	IEnumerator AnimatePrimaryBracketCubesColors()
	{
		print("AnimatePrimaryBracketCubesColors");
		
		while(Application.isPlaying)
		{
			yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
			
			int cubeIndex = Random.Range(0, primaryBracketCubes.Length);
			primaryBracketCubes[cubeIndex].renderer.material.color = primaryBracketCubesColors[Random.Range(0, primaryBracketCubesColors.Length)];
		}
	}
	
	IEnumerator AnimateArchiveBracketCubesColors()
	{
		print("AnimateArchiveBracketCubesColors");
		
		while(Application.isPlaying)
		{
			yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
			
			int cubeIndex = Random.Range(0, archiveBracketCubes.Length);
			archiveBracketCubes[cubeIndex].renderer.material.color = archiveBracketCubesColors[Random.Range(0, archiveBracketCubesColors.Length)];
		}
	}
	
	/// <summary>
	/// Hides cube i in all three rows for 0.35 s, then shows it again and moves on, so five cubes
	/// make a 1.75 s sweep before it repeats. The primary row's length sets the count.
	/// </summary>
	IEnumerator AnimateUnderEqCubesColors()
	{
		print("AnimateUnderEqCubesColors");
		
		while(Application.isPlaying)
		{
			// blink each cube in turn
			for (int i = 0; i < underPrimaryEqCubes.Length; i++)
			{
				underPrimaryEqCubes[i].active = false;
				underSecondaryEqCubes[i].active = false;
				underArchiveEqCubes[i].active = false;
				
				yield return new WaitForSeconds(0.35f);
				
				underPrimaryEqCubes[i].active = true;
				underSecondaryEqCubes[i].active = true;
				underArchiveEqCubes[i].active = true;
			}
		}
	}
	
	/// <summary>
	/// Lights each hex position by adding Color.gray to all three rows, holds for a random 0.1–0.5
	/// s, then subtracts it again. A base of (0.2, 0.3, 0.4, 1) reads (0.7, 0.8, 0.9, 2) while lit.
	/// </summary>
	IEnumerator AnimateSmallHexColors()
	{
		print("AnimateSmallHexColors");
		
		while(Application.isPlaying)
		{
			// brighten each hex in turn
			for (int i = 0; i < primaryEqSmallHex.Length; i++)
			{
				primaryEqSmallHex[i].renderer.material.color += Color.gray;
				secondaryEqSmallHex[i].renderer.material.color += Color.gray;
				archiveEqSmallHex[i].renderer.material.color += Color.gray;
				
				yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
				
				primaryEqSmallHex[i].renderer.material.color -= Color.gray;
				secondaryEqSmallHex[i].renderer.material.color -= Color.gray;
				archiveEqSmallHex[i].renderer.material.color -= Color.gray;
			}
		}
	}
	
	/// <summary>
	/// Stores the mode against the given screen, applies the mode's effects whatever the screen,
	/// then refreshes the mask. A screen other than the three leaves every stored mode unchanged.
	/// The Destroy effects are one-way: after ScanAnalysis removes the scanner, PreScan cannot
	/// reach it, and after PrePolicySelection removes the scan results, ScanAnalysis cannot show
	/// them. These modes therefore only work in the order PreScan, ScanAnalysis,
	/// PrePolicySelection.
	/// </summary>
	public void ChangeScreenMode(StorageScreenMode mode, StorageScreen screen)
	{
		// set reference
		switch(screen)
		{
			case StorageScreen.LeftScreen:
				currentLeftScreenMode = mode;
			break;
			
			case StorageScreen.CenterScreen:
				currentCentreScreenMode = mode;
			break;
			
			case StorageScreen.RightScreen:
				currentRightScreenMode = mode;
			break;
		}
		
		// set screen if in auto mode
		switch(mode)
		{
			case StorageScreenMode.CentreScreenBriefing:
				briefingHeader.active = true;
				briefingText.active = true;
			break;
			
			case StorageScreenMode.LeftScreenPrePolicySelction:
				Destroy(scanResults);
				screen2Panel.SetActiveRecursively(true);
				screen5Panel.SetActiveRecursively(false);
			break;
			
			// Nothing is shown here; SetMask below adds the modal dialog layer for this mode.
			case StorageScreenMode.LeftScreenPolicySelection:
			break;
			
			case StorageScreenMode.LeftScreenPreScan:
				scanner.gameObject.active = true;
			break;
			
			case StorageScreenMode.LeftScreenScanAnalysis:
				Destroy(scanner.gameObject);
				scanResults.SetActiveRecursively(true);
			break;
			
			case StorageScreenMode.LeftScreenScanning:
			break;
		}
		
		SetMask();
	}
	
	
}
