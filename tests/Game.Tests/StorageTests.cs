/*
 * Plays the storage scenes through Session commands and checks scene objects, GUI controls and
 * Engine.Log lines after each timed step. Run builds a new Session for a scene and executes its
 * commands in order, and later Execute calls continue that same session, so the waits in a test
 * add up. The small helpers read state by object name: TextMesh text, whether a camera faces the
 * way the player does, the x positions of the three level selectors, and slider texts. CopyOfData
 * together with the GAME_DATA variable lets one test run the game on an edited copy of the data.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using StorageGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StorageTests
	{
		/// <summary>
		/// Matches any line starting with "Error", which is looser than the "Error:" prefix used in
		/// the start-up scan.
		/// </summary>
		static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error")); }
		static string Text(string name) { return Session.Find(name).GetComponent<TextMesh>().text; }
		/// <summary>
		/// The two forward vectors count as equal when they are less than 0.001 apart.
		/// </summary>
		static bool Faces(string cam) { return Vector3.Distance(Session.Find(cam).transform.forward, Session.Find("Player").transform.forward) < 1e-3f; }
		/// <summary>
		/// Returns the x positions rounded to whole numbers, always in primary, secondary, archive
		/// order.
		/// </summary>
		static int[] Levels() { return new[] { "PrimaryEQSelector", "SecondaryEQSelector", "ArchiveEQSelector" }.Select(n => (int)Math.Round(Session.Find(n).transform.position.x)).ToArray(); }
		static string[] Sliders() { return GUI.Screen.Where(c => c.Kind == "Slider").Select(c => c.Text).ToArray(); }

		/// <summary>A data folder under the temp folder holding a copy of the given folders of the data.</summary>
		internal static string CopyOfData(string name, params string[] folders)
		{
			// The same name always gives the same temp folder, so leftovers from an earlier run
			// are reused.
			string data = Path.Combine(Path.GetTempPath(), name);
			foreach (string dir in folders)
			{
				Directory.CreateDirectory(Path.Combine(data, dir));
				// Only the top-level files of each folder are copied, and existing copies are
				// overwritten.
				foreach (string file in Directory.GetFiles(Path.Combine(Scenes.DataFolder, dir))) File.Copy(file, Path.Combine(data, dir, Path.GetFileName(file)), true);
			}
			return data;
		}

		static Session Run(string scene, params string[] commands)
		{
			var session = new Session(scene);
			foreach (string command in commands) session.Execute(command);
			return session;
		}

		[Fact]
		public void BriefingTypesEachMessageWithItsObjectThenLoadsTheStorageScene()
		{
			// Waits add up: the checks fall at 5 s, 11 s and 31 s into the briefing.
			var session = Run("StorageBriefing", "wait 5");
			Assert.Equal("Storage is now the fastest growing cost of the business.", Text("BriefingText"));
			Assert.NotNull(GameObject.Find("GrowthChart"));
			Assert.Null(GameObject.Find("ServiceScan"));

			session.Execute("wait 6");
			Assert.Null(GameObject.Find("GrowthChart"));
			Assert.NotNull(GameObject.Find("ServiceScan"));

			session.Execute("wait 20");
			Assert.Equal("StorageTestScene", Application.loadedLevelName);
			NoErrors();
		}

		[Fact]
		public void CentreScreenWakesAndTheViewTurnsBetweenTheScreens()
		{
			// The arrow key is pressed before the 3 s wait, yet the view still faces the centre
			// screen afterwards.
			var session = Run("StorageTestScene", "key LeftArrow", "wait 3");
			Assert.True(Faces("CentreScreenCam"));
			Assert.NotNull(GameObject.Find("BriefingHeader"));
			Assert.NotNull(GameObject.Find("BriefingText"));

			session.Execute("click RotationButton");
			session.Execute("wait 1");
			Assert.True(Faces("LeftScreenCam"));
			Assert.NotNull(GameObject.Find("LeftScreen"));
			Assert.Null(GameObject.Find("RotationButton"));

			// Starting from the left screen: right goes to centre, then right, then stays on right
			// at the end; left goes back to centre, then left, and right returns to centre.
			foreach (var step in new[] { "RightArrow CentreScreenCam", "RightArrow RightScreenCam", "RightArrow RightScreenCam", "LeftArrow CentreScreenCam", "LeftArrow LeftScreenCam", "RightArrow CentreScreenCam" })
			{
				string[] keyAndView = step.Split(' ');
				session.Execute("key " + keyAndView[0]);
				session.Execute("wait 1");
				Assert.True(Faces(keyAndView[1]), step);
			}
			Assert.NotNull(GameObject.Find("RightScreen"));
			NoErrors();
		}

		[Fact]
		public void ScanTypesItsResultsAndNextOpensPolicySelection()
		{
			// ScanButton is clicked twice, and the log must show "START AT: 0" exactly twice.
			var session = Run("StorageTestScene", "wait 3", "click RotationButton", "click ScanButton", "click ScanButton");
			Assert.Equal("Scanning...", Text("ScanButton"));

			session.Execute("wait 3");
			Assert.Null(GameObject.Find("ScanButton"));
			Assert.Null(GameObject.Find("Scanner"));
			Assert.Equal(2, Engine.Log.Count(l => l == "START AT: 0"));

			session.Execute("click ScanResultsButton");
			session.Execute("wait 1");
			// After a second click and 10 s more, the typed text must equal the whole
			// ScanResults.txt file and the button must read "Next".
			session.Execute("click ScanResultsButton");
			session.Execute("wait 10");
			Assert.Equal(File.ReadAllText(Path.Combine(Scenes.DataFolder, "Storage/ScanResults.txt")), Text("ScanResultsText"));
			Assert.Equal("Next", Text("ScanResultsButton"));

			session.Execute("click ScanResultsButton");
			Assert.NotNull(GameObject.Find("StoragePolicy"));
			Assert.Null(GameObject.Find("ScanResultsButton"));
			session.Execute("wait 6");
			Assert.NotNull(GameObject.Find("SelectAServiceText"));
			Assert.Null(GameObject.Find("Policy1"));
			Assert.Null(GameObject.Find("ScanResults"));
			NoErrors();
		}

		[Fact]
		public void ServiceAndPolicyPicksSetTheLevelsIndicatorChartAndFigures()
		{
			// Brings the scene to service selection: rotate, scan, show results, press Next, wait
			// for the policy screen, then pick ServiceB.
			var session = Run("StorageTestScene", "wait 3", "click RotationButton", "click ScanButton", "wait 3", "click ScanResultsButton", "wait 11", "click ScanResultsButton", "wait 6", "click ServiceB");
			Assert.Equal(Color.red, Session.Find("ServiceB").renderer.sharedMaterial.color);
			Assert.Equal(Color.white, Session.Find("ServiceA").renderer.sharedMaterial.color);
			Assert.Null(GameObject.Find("SelectAServiceText"));
			Assert.Equal(new[] { 4, 2, 0 }, Levels());

			// The log length is kept so the later checks search only lines added after the policy
			// click.
			int logged = Engine.Log.Count;
			session.Execute("click Policy3");
			Assert.Equal(new[] { 3, 3, 1 }, Levels());
			Assert.Equal(new[] { "PolicyOn3" }, Enumerable.Range(1, 5).Select(i => "PolicyOn" + i).Where(n => GameObject.Find(n) != null));
			// The log holds one line after SetBarChart and then one value for each bar, so bar i
			// is compared with entry chart + 2 + i.
			int chart = Engine.Log.LastIndexOf("SetBarChart");
			for (int i = 0; i < 4; i++)
				Assert.Equal(Engine.Log[chart + 2 + i], Session.Find("Bar" + i).renderer.sharedMaterial.GetFloat("_Progress").ToString());
			Assert.Contains("SETTING STATS ON Year4Storage", Engine.Log.Skip(logged));
			Assert.Contains("Using alt Growth", Engine.Log.Skip(logged));
			Assert.All(new[] { "RegulatoryTarget", "FinanceTarget", "BusinessTarget" }, n => Assert.Contains(Session.Find(n).renderer.sharedMaterial.color, new[] { Color.green, Color.red }));

			// Switching to ServiceA and back restores ServiceB's levels and keeps Policy3 marked.
			session.Execute("click ServiceA");
			Assert.Equal(new[] { 4, 1, 0 }, Levels());
			session.Execute("click ServiceB");
			Assert.Equal(new[] { 3, 3, 1 }, Levels());
			Assert.NotNull(GameObject.Find("PolicyOn3"));
			NoErrors();
		}

		[Fact]
		public void AnalyserShowsThePickedServiceWithItsSettingsAndGraphs()
		{
			var session = Run("StorageTestScene");
			Assert.Equal(new[] { "ServiceA", "ServiceB", "ServiceC" }, GUI.Screen.Where(c => c.Kind == "Button").Select(c => c.Text));

			// ServiceC opens on setting 1 with sliders 0.2, 0.6 and 0.9; pressing 3 changes them
			// to 0.4, 0.1 and 0.7.
			session.Execute("press ServiceC");
			Assert.Contains(GUI.Screen, c => c.Text == "SERVICEC");
			Assert.Equal(new[] { "1 [selected]", "2", "3", "4", "5" }, GUI.Screen.Where(c => c.Kind == "Toolbar").Select(c => c.Text));
			Assert.Equal(new[] { "Active", "Inactive", "Archive", "Total Cost of Storage", "Business Performance" }, GUI.Screen.Where(c => c.Kind == "Label").Select(c => c.Text).Skip(1).Take(5));
			Assert.Equal(new[] { "0.2", "0.6", "0.9" }, Sliders());

			session.Execute("press 3");
			Assert.Equal(new[] { "0.4", "0.1", "0.7" }, Sliders());
			// The graph camera is on right after the press and off again once 0.02 s have passed.
			Assert.True(Session.Find("TotalCostOfStorageGraph").camera.enabled);
			session.Execute("wait 0.02");
			Assert.Contains(GUI.Screen, c => c.Text == "3 [selected]");
			Assert.False(Session.Find("TotalCostOfStorageGraph").camera.enabled);
			Assert.False(Session.Find("BusinessPerformanceGraph").camera.enabled);
			NoErrors();
		}

		[Fact]
		public void ClickedFloorSlidesOutAndAnotherPutsItBack()
		{
			var session = Run("StorageTestScene");
			// Floors are found by their texture name and kept as positions in GUI.Screen, which
			// "press #n" takes as its target.
			int[] floors = GUI.Screen.Select((c, i) => c.Text == "buildingFloorTexture" ? i : -1).Where(i => i >= 0).ToArray();
			Assert.Equal(8, floors.Length);

			session.Execute("press #" + floors[3]);
			session.Execute("wait 1");
			// The pressed floor slides out to (960, 700) while the floor below stays at (860,
			// 620).
			Assert.Equal(new Rect(960, 700, 64, 64), GUI.Screen[floors[3]].ScreenRect);
			Assert.Equal(new Rect(860, 620, 64, 64), GUI.Screen[floors[2]].ScreenRect);
			Assert.Contains("End MoveFloor", Engine.Log);

			session.Execute("press #" + floors[5]);
			session.Execute("wait 1");
			// Pressing another floor returns the first one to (860, 580), 40 px above its
			// neighbour, and slides the new one out.
			Assert.Equal(new Rect(860, 580, 64, 64), GUI.Screen[floors[3]].ScreenRect);
			Assert.Equal(new Rect(960, 700, 64, 64), GUI.Screen[floors[5]].ScreenRect);
			NoErrors();
		}

		[Fact]
		public void TimerCountsDownOverItsFiveSlices()
		{
			// Each slice covers 60 s and they drain from 4 down to 0, so slice i is half full at
			// 30 + 60 × (4 − i) s: 30 s for slice 4, 90 s for slice 3, 270 s for slice 0.
			var session = Run("StorageTestScene", "wait 30");
			Func<int, float> progress = i => Session.Find("TimerSlice" + i).renderer.sharedMaterial.GetFloat("_Progress");
			Assert.InRange(progress(4), 0.48f, 0.52f);
			session.Execute("wait 60");
			Assert.InRange(progress(3), 0.48f, 0.52f);
			Assert.InRange(progress(4), 0f, 0.01f);
			session.Execute("wait 180");
			Assert.InRange(progress(0), 0.48f, 0.52f);
			NoErrors();
		}

		[Fact]
		public void StorageFiguresAddEachYearsCostAndCompoundGrowth()
		{
			Run("StorageTestScene");
			// The four lines after the Year4Storage stats marker rise by 1608000, 2148800 and
			// 2901280 from year to year.
			Assert.Equal(new[] { "Year 1 Cost $6240000", "Year 2 Cost $7848000", "Year 3 Cost $9996800", "Year 4 Cost $12898080" }, Engine.Log.SkipWhile(l => l != "SETTING STATS ON Year4Storage").Skip(1).Take(4));
			Assert.Equal(12, StorageManager.Instance.GetPredictedCostForYear(4));
			// Year 2 primary capacity is 200 × 1.3 + 120 × 1.5 + 60 × 1.1 = 506, compared to zero
			// decimal places.
			Assert.Equal(200 * 1.3 + 120 * 1.5 + 60 * 1.1, StorageManager.Instance.GetCapacityForYear(StorageType.Primary, 2), 0);
			Assert.Equal(new[] { Color.blue, Color.green }, new[] { "PrimaryGrid", "SecondaryGrid" }.Select(g => Session.Find("Year4Storage" + g).renderer.material.color));
		}

		[Fact]
		public void ABriefingWithUnixLineBreaksOrTooFewMessagesStillRunsToTheStorageScene()
		{
			string data = CopyOfData("storage-lf", "Storage", "Multiplayer");
			// The original briefing is read before GAME_DATA is set, and its CRLF breaks become
			// LF.
			string unix = File.ReadAllText(Path.Combine(Scenes.DataFolder, "Storage/Briefing.txt")).Replace("\r\n", "\n");
			Environment.SetEnvironmentVariable("GAME_DATA", data);
			try
			{
				// The second briefing drops one "END" marker after "business.", which merges two
				// messages.
				foreach (string briefing in new[] { unix, unix.Replace("business.END\n", "business. ") })
				{
					File.WriteAllText(Path.Combine(data, "Storage/Briefing.txt"), briefing);
					Run("StorageBriefing", "wait 31");
					Assert.Equal("StorageTestScene", Application.loadedLevelName);
					// Both briefings must still reach StorageTestScene; the merged one must log
					// exactly one error line.
					Assert.Equal(briefing == unix ? 0 : 1, Engine.Log.Count(l => l.StartsWith("Error")));
				}
			}
			finally { Environment.SetEnvironmentVariable("GAME_DATA", null); Directory.Delete(data, true); }
		}
	}
}
