/*
 * Plays the central and storage garden scenes through scripted sessions. It covers HUD views,
 * doors between gardens, the overview map, the laptop's library search, PDF and video displays,
 * the tag cloud, trail maps, map walking, triggers and tip boards. Most tests start from Explore,
 * which leaves the opening round view for free exploring. They move the player with Walk, which
 * clicks the ground map and waits until the AutoMover stops. Free reads AutoMover's private
 * movementEnabled flag to tell whether a display or popup is holding the player, and most tests
 * end by checking the log for lines starting with Error.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GardenTests
	{
		/// <summary>
		/// Pressing Info leaves the opening BeginRound overview for ExploreView; the wait then runs
		/// a second of frames before the test goes on.
		/// </summary>
		static Session Explore()
		{
			var s = new Session("garden");
			s.Execute("press Info");
			s.Execute("wait 1");
			return s;
		}

		static GameView View { get { return GUIManager.Instance.CurrentView; } }
		static bool On(string text) { return GUI.Screen.Any(c => c.Text == text); }
		/// <summary>
		/// Result buttons start with a digit, as in "1: title"; for an empty label FirstOrDefault
		/// gives the null character, which is not a digit, so blank buttons are skipped without an
		/// exception.
		/// </summary>
		static string[] Results() { return GUI.Screen.Where(c => c.Kind == "Button" && char.IsDigit(c.Text.FirstOrDefault())).Select(c => c.Text).ToArray(); }
		static bool Free(GameObject player)
		{
			// movementEnabled is private, so it is read by reflection; false means a display,
			// poster or dialog is holding the player.
			return (bool)typeof(AutoMover).GetField("movementEnabled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.GetComponent<AutoMover>());
		}
		static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }
		/// <summary>Clicks the map where the object stands (3 pixels a metre around (896, 96)) and waits for the walk to end.</summary>
		static void Walk(Session s, string to)
		{
			Vector3 at = Session.Find(to).transform.position;
			// An object at x 10, z -20 gives a click at (926, 36); InvariantCulture keeps the dot
			// as the decimal separator whatever the machine's culture.
			s.Execute(string.Format(CultureInfo.InvariantCulture, "click Ground {0} {1}", 896 + 3 * at.x, 96 + 3 * at.z));
			// At most 40 half-second waits, 20 seconds of game time, so a walk that never ends
			// can't hang the test.
			for (int i = 0; i < 40 && Session.Find("Player").GetComponent<AutoMover>().Moving; i++) s.Execute("wait 0.5");
		}

		[Fact]
		public void EnteringShowsTheOverviewAndInstructionsAndTheHudSwitchesViews()
		{
			var s = new Session("garden");
			Assert.Equal(GameView.BeginRound, View);
			Assert.True(CameraSwitcher.Instance.IsInOverview());
			Assert.Contains(GUI.Screen, c => c.Text.StartsWith("Walk the garden and click the lights"));

			s.Execute("press Info");
			Assert.Equal(GameView.ExploreView, View);
			Assert.True(On("tooltipTexture") && On("Info"));
			// Each HUD button toggles: the first press opens its view, and the second returns to
			// ExploreView.
			foreach (var pair in new[] { ("Laptop", GameView.LaptopView), ("Twitter", GameView.TwitterView), ("Chat", GameView.ChatView) })
			{
				s.Execute("press " + pair.Item1);
				Assert.Equal(pair.Item2, View);
				s.Execute("press " + pair.Item1);
				Assert.Equal(GameView.ExploreView, View);
			}
			s.Execute("press Chat");
			// One short frame lets the chat view draw its send buttons.
			s.Execute("wait 0.02");
			Assert.True(On("Send Public"));
			NoErrors();
		}

		[Fact]
		public void DoorsLeadToAGardenAndBackToWhereThePlayerLeft()
		{
			var s = Explore();
			var status = MissionStatus.Instance;
			Walk(s, "DoorToStorageGarden");
			// Standing in the door's zone offers entry, and walking to the far door takes the
			// offer away.
			Assert.True(On("Enter Storage Garden"));
			Walk(s, "storageGardenDoor");
			Assert.False(On("Enter Storage Garden"));
			Walk(s, "DoorToStorageGarden");
			s.Execute("press Enter Storage Garden");
			Assert.Equal("storageGarden", Application.loadedLevelName);
			// The same MissionStatus object survives the scene load, so mission progress carries
			// between gardens.
			Assert.Same(status, MissionStatus.Instance);
			Assert.Equal(GameView.ExploreView, View);

			s.Execute("wait 2.1");
			Walk(s, "DoorToGarden");
			s.Execute("press Enter Central Garden");
			Assert.Equal("garden", Application.loadedLevelName);
			Transform player = Session.Find("Player").transform;
			// The player comes back beside the door it left by, at (20, 1, 3), facing along (-20,
			// 0, -3); a dot product above 0.999 allows about 2.6 degrees of error.
			Assert.Equal(new Vector3(20, 1, 3), player.position);
			Assert.True(Vector3.Dot(player.forward, new Vector3(-20, 0, -3).normalized) > 0.999f);
			Assert.Equal(GameView.ExploreView, View);
			Assert.True(Free(player.gameObject));
			// Standing in the door as the garden loads is not an entry.
			s.Execute("wait 0.1");
			Assert.False(On("Enter Storage Garden"));
			NoErrors();
		}

		[Fact]
		public void GardenObjectsInTheOverviewOfferToGoThere()
		{
			var s = Explore();
			s.Execute("press Info");
			s.Execute("click storageGarden");
			// Clicking a garden on the overview asks before travelling; No closes the question
			// after a frame and stays in the overview.
			Assert.True(On("Go To Storage Garden?"));
			s.Execute("press No");
			s.Execute("wait 0.02");
			Assert.False(On("Go To Storage Garden?"));

			s.Execute("click CentralGardenCenter");
			Assert.True(On("Return To Central Garden?"));
			// Yes on the central garden, which is already loaded, switches to ExploreView instead
			// of loading a scene.
			s.Execute("press Yes");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.ExploreView, View);
			Assert.False(On("Return To Central Garden?"));

			s.Execute("press Info");
			s.Execute("click storageGarden");
			s.Execute("press Yes");
			Assert.Equal("storageGarden", Application.loadedLevelName);
			NoErrors();
		}

		[Fact]
		public void TheLaptopSearchesTheLibraryByTagsAndText()
		{
			var s = Explore();
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			// The laptop lists 20 tag toggles, and the Research tag is not among them.
			Assert.Equal(20, GUI.Screen.Count(c => c.Kind == "Toggle"));
			Assert.False(On("Research [off]"));

			s.Execute("press Cloud [off]");
			// Tags narrow together: Cloud alone gives three results, adding Virtualization keeps
			// only the two that carry both, and the results are renumbered from 1.
			Assert.Equal(new[] { "1: Cloud Computing Basics", "2: Virtualization in Practice", "3: Securing the Cloud" }, Results());
			s.Execute("press Virtualization [off]");
			Assert.Equal(new[] { "1: Cloud Computing Basics", "2: Virtualization in Practice" }, Results());
			// The text filter works within the tagged results and ignores case: "practice" finds
			// the one title containing "Practice".
			s.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " practice");
			s.Execute("press Filter");
			Assert.Equal(new[] { "1: Virtualization in Practice" }, Results());

			s.Execute("press Clear Selection");
			s.Execute("wait 0.02");
			// Clearing the selection empties the list until a new filter runs; with no tag chosen,
			// the text searches the whole library.
			Assert.Empty(Results());
			s.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " guide");
			s.Execute("press Filter");
			Assert.Equal(new[] { "1: Storage Efficiency Guide" }, Results());
			s.Execute("press 1: Storage Efficiency Guide");
			// Pressing a result opens its PDF link, which the engine records in the log as an
			// OpenURL line.
			Assert.Contains("OpenURL: http://pdfs.example/library/Storage_Efficiency_Guide.pdf", Engine.Log);

			// A tag picked and then dropped leaves nothing behind: the text is searched in the whole library.
			s.Execute("press Clear Selection");
			s.Execute("press Cloud [off]");
			s.Execute("press Cloud [on]");
			s.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " guide");
			s.Execute("press Filter");
			Assert.Equal(new[] { "1: Storage Efficiency Guide" }, Results());
			NoErrors();
		}

		[Fact]
		public void DisplaysShowTheirPagesAndHandThePlayerBack()
		{
			var s = Explore();
			// Each display shows its first page on entry, with a texture named after the document
			// plus -0; the video display shows its movie texture.
			Assert.Equal("Cloud_Computing_Basics-0", Session.Find("PdfDisplay1").renderer.material.mainTexture.name);
			Assert.Equal("Green_Data_Centres-0", Session.Find("PdfDisplay2").renderer.material.mainTexture.name);
			Assert.Equal("Garden_Tour", ((MovieTexture)Session.Find("VideoDisplay1").renderer.material.mainTexture).name);

			s.Execute("click PdfDisplay1");
			// Opening a display holds the player, and paging replaces page -0 with -1.
			Assert.True(On("Cloud_Computing_Basics-0") && On("[Next >>]"));
			Assert.False(Free(Session.Find("Player")));
			s.Execute("press [Next >>]");
			s.Execute("wait 0.02");
			Assert.True(On("Cloud_Computing_Basics-1"));
			s.Execute("press closeButton");
			s.Execute("wait 0.02");
			Assert.False(On("[Next >>]"));
			Assert.Equal(GameView.ExploreView, View);
			Assert.True(Free(Session.Find("Player")));

			s.Execute("click PdfDisplay1");
			// A second opening loads the pages again and shows Loading... until they arrive,
			// within 0.1 seconds here.
			Assert.True(On("Loading..."));
			s.Execute("wait 0.1");
			Assert.True(On("Cloud_Computing_Basics-0"));
			NoErrors();
		}

		[Fact]
		public void ADisplayWhoseBundleCannotBeHadLeavesThePlayerFree()
		{
			// Runs the garden against a copy of its data folders with one PDF bundle deleted;
			// GAME_DATA points the game at the copy, and the finally block clears it and deletes
			// the copy even when an assertion fails.
			string data = StorageTests.CopyOfData("garden-no-bundle", "Garden", "Multiplayer", "AssetBundles/PDF", "AssetBundles/Video");
			File.Delete(Path.Combine(data, "AssetBundles/PDF/Cloud_Computing_Basics.unity3d"));
			System.Environment.SetEnvironmentVariable("GAME_DATA", data);
			try
			{
				var s = Explore();
				s.Execute("click PdfDisplay1");
				s.Execute("wait 0.1");
				// The failed load shows no page and releases the player instead of leaving it
				// held.
				Assert.False(On("[Next >>]"));
				Assert.True(Free(Session.Find("Player")));
			}
			finally { System.Environment.SetEnvironmentVariable("GAME_DATA", null); Directory.Delete(data, true); }
		}

		[Fact]
		public void TheTagCloudShowsTheTopTagsAndOpensTheLaptopOnOne()
		{
			var s = Explore();
			// The tag cloud holds 20 tag objects; pointing at one turns it red, and pointing at
			// another turns the first back to white.
			Assert.Equal(20, Session.Find("TagCloud").transform.childCount);
			s.Execute("point Cloud");
			Assert.Equal(Color.red, Session.Find("Cloud").renderer.sharedMaterial.color);
			s.Execute("point Storage");
			Assert.Equal(Color.white, Session.Find("Cloud").renderer.sharedMaterial.color);

			s.Execute("click Cloud");
			Assert.Equal(GameView.LaptopView, View);
			Assert.True(On("Cloud [on]"));
			// Clicking a tag opens the laptop with that tag on, giving the same three results as
			// pressing Cloud on the laptop.
			Assert.Equal(3, Results().Length);
			NoErrors();
		}

		[Fact]
		public void TheOverviewDrawsEachTrailInItsColourAndLeavingClearsIt()
		{
			var s = new Session("garden");
			Transform maps = Session.Find("Trail Maps Primatives").transform;
			Transform highlights = maps.Find("Garden Highlights"), storage = maps.Find("Storage Trail");
			// The overview draws three green highlight markers and four blue storage markers at
			// fixed points.
			Assert.Equal(3, highlights.childCount);
			Assert.Equal(4, storage.childCount);
			Assert.True(highlights.Cast<Transform>().All(t => t.renderer.sharedMaterial.color == new Color(0.2f, 0.8f, 0.2f)));
			Assert.True(storage.Cast<Transform>().All(t => t.renderer.sharedMaterial.color == new Color(0.2f, 0.4f, 1f)));
			Assert.Equal(new Vector3(-3, 1, -2.5f), highlights.GetChild(0).position);
			Assert.Equal(new Vector3(10, 0.5f, 0), storage.GetChild(1).position);

			s.Execute("press Info");
			// Leaving the overview destroys the trail object, so Find returns null.
			Assert.Null(GameObject.Find("Trail Maps Primatives"));
			NoErrors();
		}

		[Fact]
		public void VideosPlayOneAtATimeAndAPosterHoldsThePlayer()
		{
			var s = Explore();
			ClickToPlayVideo first = Session.Find("VideoScreen1").GetComponent<ClickToPlayVideo>(), second = Session.Find("VideoScreen2").GetComponent<ClickToPlayVideo>();
			s.Execute("click VideoScreen1");
			// Playing a screen puts its movie on the screen's material and the movie's sound on
			// the screen's audio source.
			Assert.True(first.video.isPlaying && first.audio.isPlaying);
			Assert.Same(first.video, first.renderer.material.mainTexture);
			Assert.Same(first.video.audioClip, first.audio.clip);
			s.Execute("click VideoScreen2");
			// Starting a second screen stops the first, sound included, and takes the movie off
			// the first screen; clicking a playing screen stops it.
			Assert.True(second.video.isPlaying && !first.video.isPlaying && !first.audio.isPlaying);
			Assert.NotSame(first.video, first.renderer.material.mainTexture);
			s.Execute("click VideoScreen2");
			Assert.False(second.video.isPlaying || second.audio.isPlaying);

			s.Execute("click Poster1");
			Assert.True(On("posterTexture"));
			// A poster holds the player until its close button is pressed, as a display does.
			Assert.False(Free(Session.Find("Player")));
			s.Execute("press closeButton");
			s.Execute("wait 0.02");
			Assert.False(On("posterTexture"));
			Assert.True(Free(Session.Find("Player")));
			NoErrors();
		}

		[Fact]
		public void TheMapWalksThePlayerAndTriggersDoTheirParts()
		{
			var s = Explore();
			s.Execute("press Info");
			s.Execute("wait 1");
			s.Execute("click Lawn");
			// Six seconds is enough for the map walk to the lawn, which ends at (14, 1, -10); the
			// path search logs "Found a path".
			s.Execute("wait 6");
			Assert.Equal(new Vector3(14, 1, -10), Session.Find("Player").transform.position);
			Assert.Contains("Found a path", Engine.Log);

			Walk(s, "SignPost");
			Assert.True(On("The Storage Garden is this way"));
			// The sign post shows its hint and spawns a pointer; reaching the gate removes the
			// pointer and holds the player until Start is pressed, which also removes the WhatToDo
			// object.
			Assert.NotNull(GameObject.Find("Pointer(Clone)"));
			Walk(s, "Gate");
			Assert.Null(GameObject.Find("Pointer(Clone)"));
			Assert.False(Free(Session.Find("Player")));
			s.Execute("press Start");
			Assert.True(Free(Session.Find("Player")));
			Assert.Null(GameObject.Find("WhatToDo"));
			Walk(s, "Pond");
			// The pond's zone gives the player the water clip.
			Assert.Equal("waterClip", Session.Find("Player").audio.clip.name);

			s.Execute("click InstructionBoard");
			// Clicking the board reopens the instructions shown at the start of the round.
			Assert.Equal(GameView.InstructionsView, View);
			Assert.Contains(GUI.Screen, c => c.Text.StartsWith("Walk the garden"));
			NoErrors();
		}

		[Fact]
		public void GoingThroughTheOverviewAlsoBringsThePlayerBackWhereItLeft()
		{
			var s = Explore();
			Walk(s, "SignPost");
			s.Execute("press Info");
			s.Execute("click storageGarden");
			s.Execute("press Yes");
			s.Execute("wait 1");
			// The storage garden's first display shows a different document from the central
			// garden's.
			Assert.Equal("Storage_Efficiency_Guide-0", Session.Find("PdfDisplay1").renderer.material.mainTexture.name);

			s.Execute("press Info");
			// In the storage garden, the overview's trail object holds two children.
			Assert.Equal(2, Session.Find("Trail Maps Primatives").transform.childCount);
			s.Execute("click garden");
			s.Execute("press Yes");
			Assert.Equal("garden", Application.loadedLevelName);
			// Travelling by the overview also puts the player back where it left, here the spot it
			// reached by the sign post, (-10, 1, -20).
			Assert.Equal(new Vector3(-10, 1, -20), Session.Find("Player").transform.position);
			// Back in the sign post's zone as the garden loads: no pointer.
			s.Execute("wait 0.1");
			Assert.Null(GameObject.Find("Pointer(Clone)"));
			NoErrors();
		}

		[Fact]
		public void ThePdfOpenerPagesThroughABundleAndMissesQuietly()
		{
			var s = Explore();
			var opener = (PDFOpener)Object.FindObjectOfType(typeof(PDFOpener));
			// Display takes a PDF URL that contains spaces; the page textures use underscores
			// instead, as in Green_Data_Centres-0.
			opener.Display("http://pdfs.example/library/Green Data Centres.pdf");
			s.Execute("wait 0.1");
			Assert.True(On("Green_Data_Centres-0") && On("[Next >>]"));
			// The download button opens the same URL, which the log records.
			s.Execute("press [Download]");
			Assert.Contains("OpenURL: http://pdfs.example/library/Green Data Centres.pdf", Engine.Log);
			s.Execute("press [Next >>]");
			s.Execute("wait 0.02");
			s.Execute("press [Next >>]");
			s.Execute("wait 0.02");
			s.Execute("press [Close]");
			s.Execute("wait 0.02");
			// After two page turns and Close, no page is left on screen and the player is free.
			Assert.False(On("Green_Data_Centres-2"));
			Assert.True(Free(Session.Find("Player")));

			opener.Display("Missing.pdf");
			s.Execute("wait 0.1");
			// A PDF with no bundle leaves Pages null, returns to ExploreView and frees the player
			// without logging an error.
			Assert.Null(opener.Pages);
			Assert.Equal(GameView.ExploreView, View);
			Assert.True(Free(Session.Find("Player")));
			NoErrors();
		}

		[Fact]
		public void ATipBoardOpensItsPopupWhereAPlayerAddsATip()
		{
			var s = Explore();
			s.Execute("click TipBoard1");
			Assert.Equal(GameView.PopupView, View);
			s.Execute("press Add a Tip");
			s.Execute("wait 0.02");
			// The name goes in the first text field and the tip in the last; each typing step gets
			// a frame so the popup redraws its fields.
			s.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " Ann");
			s.Execute("wait 0.02");
			s.Execute("type #" + GUI.Screen.FindLastIndex(c => c.Kind == "TextField") + " Search the laptop by tag");
			s.Execute("press Post Tip");
			s.Execute("wait 0.5");
			Assert.Equal(GameView.ExploreView, View);
			// The posted tip appears on the board's text mesh as a "From:" line with the name, a
			// newline, then the tip.
			Assert.Equal("From: Ann\nSearch the laptop by tag", Session.Find("TipText").GetComponent<TextMesh>().text);
			NoErrors();
		}
	}
}
