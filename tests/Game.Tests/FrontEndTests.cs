/*
 * Drives the menu, globe, options, quit and splash scenes through scripted sessions and checks
 * what the screen shows, which level is loaded and what the engine log holds. Each test builds a
 * Session on a named scene and sends it text commands such as press, type, click, drag and wait.
 * It then reads GUI.Screen, scene objects found by name, Application.loadedLevelName and
 * Engine.Log. Save-game tests write and read .txt files in the SaveData folder under
 * Scenes.DataFolder. Dispose clears those files after each test so one test's saves don't reach
 * the next one's load list.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FrontEndTests : IDisposable
	{
		/// <summary>
		/// Save folder shared by every test here; the game or a test creates it, and Dispose
		/// removes it again.
		/// </summary>
		private static readonly string saves = Path.Combine(Scenes.DataFolder, "SaveData");

		/// <summary>
		/// Deletes only the .txt saves, then removes the folder only when nothing else is left in
		/// it, so other files placed there survive.
		/// </summary>
		public void Dispose()
		{
			if (!Directory.Exists(saves)) return;
			foreach (string file in Directory.GetFiles(saves, "*.txt")) File.Delete(file);
			if (!Directory.EnumerateFileSystemEntries(saves).Any()) Directory.Delete(saves);
		}

		/// <summary>
		/// Control throws when no control has the text, which fails the test at that step; Shows
		/// asks the same question without throwing.
		/// </summary>
		private static GUIControl Control(string text) { return GUI.Screen.First(c => c.Text == text); }
		private static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }
		/// <summary>
		/// Straight-line distance from the main camera to a named object; the zoom tests treat
		/// anything under 0.01 as arrived.
		/// </summary>
		private static float CameraDistance(string to)
		{
			return Vector3.Distance(Session.Find("Main Camera").transform.position, Session.Find(to).transform.position);
		}

		[Fact]
		public void NewGameSavesItsFileAndLoadsTheGlobe()
		{
			var session = new Session("Hub");
			// Pressing the splash skips its timer; with no saves yet, the load entry is present
			// but disabled.
			session.Execute("press splashScreen");
			Assert.Equal("VSim 2", GUI.Screen[0].Text);
			Assert.True(Control("Load game").Disabled);

			session.Execute("press New game");
			Assert.Equal("Choose filename", GUI.Screen[0].Text);
			Assert.Equal("New game", GUI.Screen.Single(c => c.Kind == "TextField").Text);
			session.Execute("press Cancel");
			Assert.Equal("VSim 2", GUI.Screen[0].Text);

			session.Execute("press New game");
			session.Execute("type #3 Twenty-five characters");
			// The field keeps at most 20 characters: the 22-character input is cut to its first
			// 20, and that cut name becomes the save file's name.
			Assert.Equal("Twenty-five characte", GUI.Screen[3].Text);
			session.Execute("press OK");
			Assert.True(File.Exists(Path.Combine(saves, "Twenty-five characte.txt")));
			Assert.Equal("globe", Application.loadedLevelName);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void SavedGamesAreListedAndOneLoadsTheGlobe()
		{
			Directory.CreateDirectory(saves);
			File.WriteAllText(Path.Combine(saves, "Bob.txt"), "");
			File.WriteAllText(Path.Combine(saves, "Alice.txt"), "");
			var session = new Session("Hub");
			// The menu replaces the splash at 20 seconds: the splash still shows at 19.9, and 0.1
			// later the load entry exists and is enabled because saves are on disk.
			session.Execute("wait 19.9");
			Assert.True(Shows("splashScreen"));
			session.Execute("wait 0.1");
			Assert.False(Control("Load game").Disabled);

			session.Execute("press Load game");
			// Saves are listed sorted by name without the .txt extension, whatever order they were
			// written in, between empty spacer entries.
			Assert.Equal(new[] { "Load game", "", "Alice", "Bob", "", "Cancel" }, GUI.Screen.Select(c => c.Text));
			session.Execute("press Bob");
			Assert.Equal("globe", Application.loadedLevelName);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void MissionListZoomsToAMissionWhoseStartLoadsItsScene()
		{
			var session = new Session("globe");
			session.Execute("press [Mission List]");
			Assert.True(Shows("Available Missions"));
			Assert.Equal(new[] { "1: Cloud Computing Mission", "2: Garden of Learning", "3: Smarter Building", "4: Storage Mission" },
				GUI.Screen.Where(c => c.Text.Contains(": ")).Select(c => c.Text));

			session.Execute("press 4: Storage Mission");
			// Zooming takes about two seconds, so waiting 2.1 lets it finish before the camera is
			// measured.
			session.Execute("wait 2.1");
			Assert.True(CameraDistance("StorageRingCamera") < 0.01f);
			Assert.True(Shows(Scenes.Text("FrontEnd/StorageBriefing.txt").text));
			session.Execute("press Cancel");
			session.Execute("wait 2.1");
			// Cancelling zooms back to the fixed globe view at (0, 0, -30) and hides the mission's
			// start button.
			Assert.Equal(new Vector3(0, 0, -30), Session.Find("Main Camera").transform.position);
			Assert.False(Shows("Start Mission"));

			// A ring clicked on the globe zooms the same way as an entry picked from the list.
			session.Execute("click GardenRing");
			session.Execute("wait 2.1");
			Assert.True(CameraDistance("GardenRingCamera") < 0.01f);
			session.Execute("press Start Mission");
			Assert.Equal("garden", Application.loadedLevelName);
			// The globe's music object is kept and plays the garden's music.
			Assert.True(GameMusic.Instance);
			Assert.Equal("gardenMusic", GameMusic.Instance.audio.clip.name);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void DraggingTheGlobeSpinsItByTheMouseMovement()
		{
			var session = new Session("globe");
			session.Execute("drag Globe 300 400 700 400");
			session.Execute("wait 1");
			// 80 pixels a frame gives DragRotate's cap of 100 degrees a second, slowing by 4: about 110 degrees, where Rotate turns 11.
			Assert.InRange(Session.Find("Globe").transform.eulerAngles.y, 245, 255);
			// Dragging turns off the automatic spin, so the angle checked above comes from the
			// drag alone.
			Assert.False(Session.Find("Globe").GetComponent<Rotate>().enabled);
		}

		[Fact]
		public void OptionsChangeMusicVolumeQualityAndFullScreen()
		{
			var session = new Session("globe");
			session.Execute("press [Options]");
			session.Execute("press On");
			Assert.True(Shows("Off"));
			Assert.False(GameMusic.Instance.MusicOn());
			session.Execute("press Off");
			Assert.True(GameMusic.Instance.MusicOn());

			session.Execute("press -");
			// Each minus or plus press moves the volume by 0.01: from 1 down to 0.99 and back.
			Assert.Equal(0.99f, AudioListener.volume, 3);
			session.Execute("press +");
			Assert.Equal(1f, AudioListener.volume, 3);

			int quality = QualitySettings.currentLevel;
			// The Button filter picks the quality minus, not the volume one pressed above, so the
			// quality label drops by one level, for example from 3 to 2.
			session.Execute("press #" + GUI.Screen.FindIndex(c => c.Kind == "Button" && c.Text == "-"));
			Assert.True(Shows("Quality: " + (quality - 1)));
			session.Execute("press #" + GUI.Screen.FindIndex(c => c.Kind == "Button" && c.Text == "+"));
			Assert.True(Shows("Quality: " + quality));

			session.Execute("press Exit Full Screen");
			Assert.False(Screen.fullScreen);
			// F12 turns full screen back on, which brings back the Exit Full Screen label.
			session.Execute("key F12");
			Assert.True(Shows("Exit Full Screen"));
			session.Execute("press Close");
			Assert.False(Shows("Close"));
		}

		[Fact]
		public void QuitEndsTheRunAndTheClosingSplashQuitsAfterThreeSeconds()
		{
			var session = new Session("globe");
			session.Execute("press [Quit]");
			Assert.True(Engine.HasQuit);

			session = new Session("closesplash");
			Assert.Equal(new[] { "g2g3Texture", "ibmLogoTexture", "poweredByTexture" }, GUI.Screen.Select(c => c.Text));
			// The closing splash quits at three seconds: it has not quit at 2.9 and has quit by
			// 3.1.
			session.Execute("wait 2.9");
			Assert.False(Engine.HasQuit);
			session.Execute("wait 0.2");
			Assert.True(Engine.HasQuit);
		}

		[Fact]
		public void SplashAndPlaneClicksLoadTheHub()
		{
			var session = new Session("splashscreen");
			session.Execute("click SplashScreen");
			Assert.Equal("Hub", Application.loadedLevelName);

			session = new Session("planeclick");
			// Clicking anything other than the plane leaves the scene loaded.
			session.Execute("click Main Camera");
			Assert.Equal("planeclick", Application.loadedLevelName);
			session.Execute("click Plane");
			Assert.Equal("Hub", Application.loadedLevelName);
		}

		[Fact]
		public void WhileZoomedOnlyThatMissionAnswersAndTheGlobeButtonsAreHidden()
		{
			var session = new Session("globe");
			session.Execute("press [Options]");
			// Starting a zoom closes the options panel and hides the globe's buttons and logo.
			session.Execute("click StorageRing");
			Assert.False(Shows("Close"));
			Assert.False(Shows("[Mission List]") || Shows("[Options]") || Shows("ibmLogo"));
			session.Execute("wait 2.1");
			// While zoomed, a click on another ring or on the globe is ignored: the camera stays
			// on the storage ring and no mission list opens.
			session.Execute("click GardenRing");
			session.Execute("click Globe");
			session.Execute("wait 2.1");
			Assert.True(CameraDistance("StorageRingCamera") < 0.01f);
			Assert.False(Shows("Available Missions"));

			// Clicking the zoomed mission's own ring zooms back out and restores the globe
			// buttons, after which a globe click opens the list again.
			session.Execute("click StorageRing");
			session.Execute("wait 2.1");
			Assert.True(Shows("[Mission List]") && Shows("ibmLogo"));
			session.Execute("click Globe");
			Assert.True(Shows("Available Missions"));
		}

		[Fact]
		public void ASavedGameGoneSinceTheListLogsAnErrorAndStays()
		{
			Directory.CreateDirectory(saves);
			File.WriteAllText(Path.Combine(saves, "Gone.txt"), "");
			var session = new Session("Hub");
			session.Execute("press splashScreen");
			session.Execute("press Load game");
			// The file vanishes after the list was built, so loading it logs a
			// FileNotFoundException and the menu scene stays loaded.
			File.Delete(Path.Combine(saves, "Gone.txt"));
			session.Execute("press Gone");
			Assert.Contains(Engine.Log, l => l.StartsWith("Error: FileNotFoundException"));
			Assert.Equal("Hub", Application.loadedLevelName);
		}
	}
}
