/*
 * Drives the consolidation round end to end through Session commands (click, press, wait, quit)
 * and then checks the mission status, the texts on screen and the engine log. Because the
 * constructor deletes the save files, every test begins with no saved round. Round, Collect and
 * Consolidate build on each other: a test first enters and starts the round, then clicks each
 * cabinet and presses Collect, then opens the laptop and presses Consolidate Cabinets. Each action
 * is followed by a short wait before the next. All the properties read the static
 * MissionStatus.Instance, so they describe whichever session ran last.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The data centre mission's first round, on Assets/DataCentre: 100 cabinets in ten rows (rows
	/// 0-4 Windows, 5-9 Linux; in each row six at 30% load, two at 50%, two at 80%), consolidated six
	/// at a time into cabinets of twice the capacity that cost a tenth of the budget.
	/// </summary>
	public class DataCentreRound1Tests
	{
		/// <summary>
		/// These are the three files that quitting a round writes; the quit test asserts that all
		/// three exist afterwards.
		/// </summary>
		static readonly string[] saveFiles = { "DatacenterNetwork.xml", "DatacenterRound.xml", "DatacenterNetworkLevelStart.xml" };

		/// <summary>
		/// xUnit creates a new instance for each test, so this runs before every test and stops a
		/// save from one test making the briefing offer a load in another.
		/// </summary>
		public DataCentreRound1Tests()
		{
			foreach (string file in saveFiles) File.Delete(SaveFile(file));
		}

		static string SaveFile(string name) { return Path.Combine(Scenes.DataFolder, "SaveData", name); }
		/// <summary>
		/// The cast throws if the current status is of another type, and any member read through it
		/// throws once End Mission has left Instance null.
		/// </summary>
		static ServerRoomMissionStatus Status { get { return (ServerRoomMissionStatus)MissionStatus.Instance; } }
		static int Cabinets { get { return Status.GameState.Network.Cabinets.Count; } }
		/// <summary>
		/// The text must match a control's text exactly; a substring does not count, so multi-line
		/// panel texts are given in full with their \n.
		/// </summary>
		static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }
		/// <summary>
		/// Any log line beginning with "Error:" makes this false, whatever it was logged by.
		/// </summary>
		static bool NoErrors { get { return !Engine.Log.Any(l => l.StartsWith("Error:")); } }
		/// <summary>
		/// Reads the colour of the shared material, so the overview test can check both the glow
		/// colour and its alpha.
		/// </summary>
		static Color Colour(string name) { return Session.Find(name).renderer.sharedMaterial.color; }

		/// <summary>The ServerRoom scene with its round started: the glowing block, then Play.</summary>
		internal static Session Round()
		{
			var s = new Session("ServerRoom");
			s.Execute("click StartHereBlock");
			s.Execute("wait 0.02");
			s.Execute("press Play");
			s.Execute("wait 0.02");
			return s;
		}

		static void Collect(Session s, params int[] cabinets)
		{
			foreach (int c in cabinets)
			{
				// The number is padded to three digits, so 1 becomes c001 and 45 becomes c045.
				s.Execute(string.Format("click c{0:000}", c));
				s.Execute("wait 0.02");
				s.Execute("press Collect");
				s.Execute("wait 0.02");
			}
		}

		internal static void Consolidate(Session s, params int[] cabinets)
		{
			Collect(s, cabinets);
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			s.Execute("press Consolidate Cabinets");
			s.Execute("wait 0.02");
		}

		/// <summary>
		/// Gives the ids 10*row+1 up to 10*row+count: Row(0) is 1 to 6, and Row(3, 2) is 31 and 32.
		/// </summary>
		static int[] Row(int row, int count = 6) { return Enumerable.Range(10 * row + 1, count).ToArray(); }

		[Fact]
		public void BriefingComicPlaysThenTheServerRoomLoads()
		{
			var s = new Session("ConsolidationBriefing");
			s.Execute("wait 2");
			Assert.True(Shows("The data centre is full: 100 cabinets, and the power bill keeps growing."));
			s.Execute("press Next");
			s.Execute("wait 2");
			Assert.True(Shows("Most cabinets run at less than a third of their capacity."));
			s.Execute("press Next");
			s.Execute("wait 2");
			Assert.True(Shows("Consolidate them onto fewer, bigger cabinets and cut the costs."));
			s.Execute("press Start");
			s.Execute("wait 0.02");

			Assert.Equal("ServerRoom", Application.loadedLevelName);
			Assert.Equal(ServerRoomLevel.Consolidation, Status.round);
			Assert.True(Shows("Click on the Glowing Room to enter the Data Center"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void GlowingRoomThenPlayStartsTheRoundAndTheTriggerTheTimer()
		{
			var s = new Session("ServerRoom");
			s.Execute("wait 0.02");
			Assert.True(Shows("Click on the Glowing Room to enter the Data Center"));
			s.Execute("click StartHereBlock");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.BeginRound, GUIManager.Instance.CurrentView);
			// A step list shows its numbers as labels of their own, which is why "1." and "4." are
			// looked for separately.
			Assert.True(Shows("1.") && Shows("Open the laptop and consolidate them into one new cabinet.") && Shows("4."));
			Assert.True(Shows("Press the PLAY BUTTON to Start"));

			s.Execute("press Play");
			s.Execute("wait 0.02");
			Assert.Equal(RoundPhase.Running, Status.RoundPhase);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			// The timer stays at zero after Play; it starts only once the player walks after the
			// map click below.
			Assert.Equal(0, Status.Timer.ElapsedTime);

			s.Execute("click Aisle0 900 60");
			s.Execute("wait 2");
			Assert.True(Shows("Mission Timer Has Started"));
			Assert.True(Status.Timer.ElapsedTime > 0);
			Assert.True(NoErrors);
		}

		[Fact]
		public void HudShowsTheNetworksFigures()
		{
			var s = new Session("ServerRoom");
			string[] legends = GUI.Screen.Where(c => c.Kind == "Label" && c.Text != "").Select(c => c.Text).ToArray();
			// The hidden labels are skipped up to the first "$0". The texture names are the texts
			// of the indicator labels, and they must appear in this order among the figures.
			Assert.Equal(new[] { "$0", "redLightTexture", "1", "redLightTexture", "2.2 MW", "redLightTexture", "$2.5M",
				"2808 lb", "redLightTexture", "100", "redLightTexture", "Level 1" }, legends.SkipWhile(t => t != "$0"));
			Assert.True(Shows("sadTexture"));
			s.Execute("press TCO savings (target: $6.5M)");
			Assert.True(Shows("TCO savings (target: $6.5M)"));
		}

		[Fact]
		public void ClickedCabinetShowsItsFiguresAndIsCollected()
		{
			Session s = Round();
			s.Execute("click c001");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.CabinetAnalysisView, GUIManager.Instance.CurrentView);
			Assert.True(Shows("Cabinet c001") && Shows("Type: A\nCapacity (Transactions): 1000") && Shows("Platform: Windows") && Shows("Utilisation: 30%"));

			s.Execute("press Collect");
			Assert.Equal("c001", Status.CollectedCabinets[0].Id);
			Assert.True(Session.Find("c001").GetComponent<CabinetInfo>().Collected);
			s.Execute("wait 0.02");
			s.Execute("click c051");
			s.Execute("wait 0.02");
			// Rows 5 to 9 are Linux, so c051 is refused while Windows cabinets are collected, and
			// its panel offers no Collect button.
			Assert.True(Shows("Only cabinets of one platform can be consolidated together: you have collected Windows cabinets."));
			Assert.False(Shows("Collect"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void DecomissionTakesTheRoomCabinetAwayAndThePanelsCopyNeverStandsInForOne()
		{
			Session s = Round();
			// c003 shows last on the panel; merged, it leaves no cabinet of its name, and its copy decommissions nothing.
			Consolidate(s, 2, 3);
			Assert.Null(GameObject.Find("c003"));
			s.Execute("press Decomission");
			// 99 is the count right after the merge (100 − 2 + 1), so pressing Decomission here
			// removed nothing.
			Assert.Equal(99, Cabinets);

			s.Execute("wait 0.02");
			s.Execute("click c001");
			s.Execute("wait 0.02");
			s.Execute("press Decomission");
			s.Execute("wait 0.02");
			// Decommissioning c001 itself removes one cabinet: 99 becomes 98.
			Assert.Equal(98, Cabinets);
			Assert.Null(GameObject.Find("c001"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void LaptopConsolidatesTheCollectedCabinets()
		{
			Session s = Round();
			// Row 0's first six cabinets are the six at 30% load. At the 1000 transactions shown
			// for c001, that is 6 × 300 = 1800, within a new cabinet of twice that capacity.
			Collect(s, Row(0));
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			Assert.True(Shows("c001") && Shows("Windows") && Shows("30%") && Shows("c006"));
			s.Execute("press Consolidate Cabinets");

			// 100 − 6 collected + 1 new cabinet = 95. The budget then drops by a tenth of 2.5M, so
			// 2.5e6 − 0.25e6 = 2.25e6.
			Assert.Equal(95, Cabinets);
			Assert.Equal(2.25e6, Status.GameState.BusinessState.BudgetLeft);
			Assert.Null(GameObject.Find("c001"));
			// The new cabinet must stand in line with mp101, which is checked only along z.
			Assert.Equal(Session.Find("mp101").transform.position.z, Session.Find("new_cabinet_0").transform.position.z);
			Assert.All(Status.CollectedCabinets, Assert.Null);
			Assert.True(Shows("Congratulations! You have reduced the number of Operational Cabinets to 95"));
			s.Execute("wait 2");
			Assert.True(Shows("95") && Shows("$653K") && Shows("2.0 MW") && Shows("2647 lb"));
			Assert.Equal(10, Status.LevelScore);
			Assert.True(NoErrors);
		}

		[Fact]
		public void OverviewGlowsCabinetsByLoadAndCollectedOnesPurple()
		{
			Session s = Round();
			Collect(s, 1);
			s.Execute("press Utilization Report");
			s.Execute("wait 1");
			Assert.True(CameraSwitcher.Instance.IsInOverview());
			s.Execute("press Show All");
			// A collected cabinet glows purple, whatever its load. By the row layout, c002 (30%)
			// is blue, c007 (50%) is Color.yellow and c009 (80%) is red, all at alpha 0.25.
			Assert.Equal(new Color(0.8f, 0.6f, 1f, 0.25f), Colour("c001"));
			Assert.Equal(new Color(0, 0, 1, 0.25f), Colour("c002"));
			Assert.Equal(new Color(1, 0.92f, 0.016f, 0.25f), Colour("c007"));
			Assert.Equal(new Color(1, 0, 0, 0.25f), Colour("c009"));

			s.Execute("press High");
			// The High filter hides the low-load cabinet by setting its alpha to 0 and leaves the
			// heavily loaded one glowing.
			Assert.Equal(0, Colour("c002").a);
			Assert.Equal(0.25f, Colour("c009").a);
			s.Execute("press Normal view");
			s.Execute("wait 1");
			Assert.False(CameraSwitcher.Instance.IsInOverview());
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.True(NoErrors);
		}

		[Fact]
		public void FiftyCabinetsCompleteTheLevelAndNextLevelLoadsRoundTwo()
		{
			Session s = Round();
			// Ten consolidations of six: 100 − 10 × 6 + 10 = 50 cabinets. The budget falls 10 ×
			// 0.25M to $0, which matches "Remaining Budget" on the scorecard.
			for (int row = 0; row < 10; row++) Consolidate(s, Row(row));

			Assert.Equal(50, Cabinets);
			Assert.Equal(RoundPhase.Finished, Status.RoundPhase);
			// All texts from "Level Complete!" onwards, of which the first 29 are compared in
			// order: the labels, then the target column, then the player's column.
			string[] scorecard = GUI.Screen.Select(c => c.Text).SkipWhile(t => t != "Level Complete!").ToArray();
			Assert.Equal(new[] { "Level Complete!", "SCORECARD", "TCO Reduction:", "Business Agility:", "Power Consumption:", "Remaining Budget:",
				"CO2 Emissions", "Operational Cabinets:", "Level Score:", "Target Score", "$6.5M", "2", "774 kW", "--", "1006 lb", "52",
				"Your Score", "$6.5M", "2", "944 kW", "$0", "1227.2 lb", "50", "96", "Time Taken", "00:00", "Restart Level", "Next Level", "End Mission" },
				scorecard.Take(29));
			Assert.True(NoErrors);

			s.Execute("press Next Level");
			Assert.Equal("ServerRoomPhase2", Application.loadedLevelName);
			Assert.Equal(ServerRoomLevel.Virtualization, Status.round);
		}

		[Fact]
		public void PauseShowsTheScorecardAndOptionsAndEndMissionGoesToTheGlobe()
		{
			Session s = Round();
			s.Execute("press Pause");
			s.Execute("wait 0.02");
			Assert.True(Status.IsPaused);
			Assert.True(Shows("PAUSED!") && Shows("SCORECARD") && Shows("Options") && Shows("Continue"));

			s.Execute("press Options");
			s.Execute("wait 0.02");
			Assert.True(Shows("Music:") && Shows("Volume: 10") && Shows("Quality: 3") && Shows("Full Screen:") && Shows("Exit"));
			s.Execute("press On");
			s.Execute("wait 0.02");
			Assert.True(Shows("Off"));
			s.Execute("press Scorecard");
			s.Execute("wait 0.02");
			Assert.True(Shows("SCORECARD"));
			s.Execute("press Continue");
			s.Execute("wait 0.02");
			Assert.False(Status.IsPaused);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.True(NoErrors);

			s.Execute("press Pause");
			s.Execute("wait 0.02");
			s.Execute("press End Mission");
			Assert.Equal("globe", Application.loadedLevelName);
			// Written with == so that, if MissionStatus is a UnityEngine.Object, the stub's
			// overloaded equality also counts a destroyed instance as null, which Assert.Null
			// would not.
			Assert.True(MissionStatus.Instance == null);
		}

		[Fact]
		public void QuittingSavesTheRoundAndTheBriefingOffersToLoadIt()
		{
			Session s = Round();
			Consolidate(s, Row(0));
			s.Execute("click Aisle5 900 60");
			// The player walks for ten seconds, so the position saved on quit differs from the
			// starting one and can be compared after loading.
			s.Execute("wait 10");
			Vector3 position = Session.Find("Player").transform.position;
			s.Execute("quit");
			Assert.All(saveFiles, f => Assert.True(File.Exists(SaveFile(f))));

			s = new Session("ConsolidationBriefing");
			s.Execute("wait 0.02");
			Assert.True(Shows("Load Saved Game?"));
			s.Execute("press Yes");
			s.Execute("wait 0.02");
			Assert.Equal("ServerRoom", Application.loadedLevelName);
			Assert.Equal(95, Cabinets);
			Assert.NotNull(GameObject.Find("new_cabinet_0"));
			Assert.Null(GameObject.Find("c001"));
			Assert.Equal(position, Session.Find("Player").transform.position);
			Assert.True(Status.Timer.ElapsedTime > 0);
			// A loaded round opens paused, so the timer only runs again after Continue.
			Assert.True(Shows("PAUSED!"));
			float elapsed = Status.Timer.ElapsedTime;
			s.Execute("press Continue");
			s.Execute("wait 5");
			// The precision argument compares after rounding to one decimal place, so the timer
			// must have run for about the five waited seconds.
			Assert.Equal(elapsed + 5, Status.Timer.ElapsedTime, 1);
			Assert.True(NoErrors);
		}

		[Fact]
		public void QuittingTheBriefingAfterNoLeavesNoSaveToOffer()
		{
			// Quitting a started round writes a save. Answering No on the briefing and then
			// quitting must leave nothing for the next briefing to offer.
			Round().Execute("quit");
			var s = new Session("ConsolidationBriefing");
			s.Execute("wait 0.02");
			s.Execute("press No");
			s.Execute("quit");

			s = new Session("ConsolidationBriefing");
			s.Execute("wait 0.02");
			Assert.False(Shows("Load Saved Game?"));
			Assert.True(Shows("Mrs Manager:"));
		}

		[Fact]
		public void WithoutASaveTheBriefingNoteTypesTheBriefingOnce()
		{
			var s = new Session("ConsolidationBriefing");
			// Nine seconds give the note time to type the whole briefing line before it is
			// compared.
			s.Execute("wait 9");
			Assert.False(Shows("Load Saved Game?"));
			Assert.True(Shows("Mrs Manager:"));
			Assert.True(Shows("Our data centre has grown to 100 cabinets and the bills keep rising."));
		}

		[Fact]
		public void MapClickWalksThePlayerAlongTheWaypointsToFaceACabinet()
		{
			Session s = Round();
			s.Execute("click Aisle5 900 60");
			// PathList is read right after the click, before any wait, so it is the planned path
			// rather than what is left of it.
			Vector3[] path = ((WaypointPathfinder)Object.FindObjectOfType(typeof(WaypointPathfinder))).PathList;
			// The first waypoint, the front aisle's left end, is the way round the front row.
			Assert.Equal(new Vector3(-2, 0.5f, -3), path[1]);
			s.Execute("wait 10");

			Transform player = Session.Find("Player").transform;
			// The player should stop at z = 27.45, compared to one decimal place.
			Assert.Equal(27.45f, player.position.z, 1);
			Vector3 toCabinet = Session.Find("c045").transform.position - player.position;
			// The height difference is dropped so that only the facing in the horizontal plane is
			// tested. A dot product above 0.99 means less than about 8 degrees off.
			toCabinet.y = 0;
			Assert.True(Vector3.Dot(player.forward, toCabinet.normalized) > 0.99f);
			Assert.True(NoErrors);
		}

		[Fact]
		public void CollectingStopsAtSixAndTheLaptopDiscardsThem()
		{
			Session s = Round();
			Collect(s, Row(0));
			s.Execute("click c007");
			s.Execute("wait 0.02");
			// A seventh cabinet is refused once six are collected.
			Assert.True(Shows("You can only collect 6 cabinets: consolidate or discard them on the laptop."));

			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			s.Execute("press Discard");
			// Discard drops one cabinet (6 becomes 5), and it is c001, the first one collected,
			// which is no longer marked collected.
			Assert.Equal(5, Status.GetNumberOfCollectedCabinets());
			Assert.False(Session.Find("c001").GetComponent<CabinetInfo>().Collected);
			s.Execute("press Discard all");
			Assert.Equal(0, Status.GetNumberOfCollectedCabinets());
			Assert.Equal(0, Colour("c006").a);
			Assert.True(NoErrors);
		}

		[Fact]
		public void OverloadedOrUnaffordableConsolidationsFailWithAMessageAndCostNothing()
		{
			Session s = Round();
			// If each of these three is at 80% of 1000 transactions, their 2400 together exceed
			// the 2000 of a new cabinet, so nothing changes and nothing is spent.
			Consolidate(s, 9, 10, 19);
			Assert.True(Shows("The selected cabinets are too heavily-loaded to consolidate them into one new cabinet."));
			Assert.Equal(100, Cabinets);
			Assert.Equal(2.5e6, Status.GameState.BusinessState.BudgetLeft);
			s.Execute("press OK");
			s.Execute("wait 0.02");
			Assert.False(GUIManager.Instance.ErrorDialogActive());
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			s.Execute("press Discard all");
			s.Execute("wait 0.02");

			// Ten consolidations of two spend the budget; the eleventh cannot buy its cabinet.
			for (int row = 0; row < 10; row++) Consolidate(s, Row(row, 2));
			Assert.Equal(0, Status.GameState.BusinessState.BudgetLeft);
			Consolidate(s, 3, 4);
			Assert.True(Shows("There is not enough budget left to buy a new cabinet."));
			// Ten consolidations of two give 100 − 10 × 2 + 10 = 90, and the eleventh, refused for
			// lack of budget, leaves the count at 90.
			Assert.Equal(90, Cabinets);
			Assert.True(NoErrors);
		}

		[Fact]
		public void TimeUpEndsTheRoundAndRestartRebuildsItFromItsStart()
		{
			Session s = Round();
			Consolidate(s, Row(0));
			s.Execute("click Aisle0 900 60");
			s.Execute("wait 2");
			// Fifteen minutes pass.
			Status.Timer.ElapsedTime = Status.Timer.missionTime - 1;
			// Waiting 1.1 seconds carries the elapsed time past missionTime, with one second left
			// before it.
			s.Execute("wait 1.1");
			Assert.True(Shows("Time Up!"));
			Assert.Equal(RoundPhase.Finished, Status.RoundPhase);

			s.Execute("press Restart Level");
			s.Execute("wait 0.02");
			// A restart undoes the consolidation done before: all 100 cabinets, the full 2.5M and
			// c001 are back, and the round is set up again, waiting for the glowing room to be
			// clicked.
			Assert.Equal(100, Cabinets);
			Assert.Equal(2.5e6, Status.GameState.BusinessState.BudgetLeft);
			Assert.NotNull(GameObject.Find("c001"));
			Assert.Equal(RoundPhase.Setup, Status.RoundPhase);
			Assert.True(Shows("Click on the Glowing Room to enter the Data Center"));
			Assert.True(NoErrors);
		}
	}
}
