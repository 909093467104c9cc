using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The data centre mission's second round, on Assets/DataCentre/VirtualizationNetwork.xml: 32
	/// cabinets in four rows, each row a consolidated cabinet with three apps (c001, c011, c021, c031)
	/// and seven with one app each: three single cubes (app004-app006 on c002-c004, app014-016,
	/// app024-026, app034-036), then a two-cell piece across (app007 on c005) and one upright (app008);
	/// c001 runs a rectangle three across and two up (app001), c008 three across (app010). The grid is
	/// three cells square, its cells CellXY counted across (X) and up (Y) from the bottom left.
	/// </summary>
	public class DataCentreRound2Tests
	{
		static ServerRoomMissionStatus Status { get { return (ServerRoomMissionStatus)MissionStatus.Instance; } }
		static int Cabinets { get { return Status.GameState.Network.Cabinets.Count; } }
		static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }
		static bool NoErrors { get { return !Engine.Log.Any(l => l.StartsWith("Error:")); } }
		static DraggablePiece Piece(string app) { return Session.Find(app).GetComponent<DraggablePiece>(); }
		static GridLayout Grid { get { return (GridLayout)Object.FindObjectOfType(typeof(GridLayout)); } }

		static Session Round()
		{
			var s = new Session("ServerRoomPhase2");
			s.Execute("press Play");
			s.Execute("wait 0.02");
			return s;
		}

		/// <summary>Clicks each app's piece; each opens the laptop, closed again before the next click.</summary>
		static void Collect(Session s, params string[] apps)
		{
			foreach (string app in apps)
			{
				if (GUIManager.Instance.CurrentView == GameView.LaptopView)
				{
					s.Execute("press closeButtonTexture");
					s.Execute("wait 0.02");
				}
				s.Execute("click " + app);
				s.Execute("wait 0.02");
			}
		}

		/// <summary>Collects the apps, drags each onto its cell of the grid ("app004 Cell00") and virtualises them.</summary>
		static void Virtualize(Session s, params string[] appsOnCells)
		{
			Collect(s, appsOnCells.Select(a => a.Split(' ')[0]).ToArray());
			s.Execute("press Virtualize Apps");
			s.Execute("wait 0.02");
			foreach (string a in appsOnCells) s.Execute("drag " + a.Replace(" ", " Grid/"));
			s.Execute("press Virtualize");
			s.Execute("wait 0.02");
		}

		[Fact]
		public void PlayStartsTheRoundAndTheHudShowsLevelTwoAgainstItsTargets()
		{
			var s = new Session("ServerRoomPhase2");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.BeginRound, GUIManager.Instance.CurrentView);
			Assert.True(Shows("1.") && Shows("Click the applications on the cabinets to collect them.") && Shows("3."));
			Assert.True(Shows("Press the PLAY BUTTON to Start"));
			s.Execute("press Play");
			s.Execute("wait 2");
			Assert.Equal(RoundPhase.Running, Status.RoundPhase);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);

			Assert.True(Shows("Level 2") && Shows("10:00") && Shows("$0") && Shows("3") && Shows("637 kW") && Shows("--") && Shows("828 lb") && Shows("32"));
			foreach (string target in new[] { "TCO savings (target: $8.5M)", "Business Agility (target 4)", "Power Consumption (target 190 kW)",
				"CO2 Emissions (target 249)", "Operational Cabinets (target 21)" })
			{
				s.Execute("press " + target);
				Assert.True(Shows(target));
			}
			Assert.True(NoErrors);
		}

		[Fact]
		public void ClickedAppsAreCollectedOnTheLaptopAndClearAppsPutsThemBack()
		{
			Session s = Round();
			Vector3 home = Session.Find("app004").transform.position;
			Collect(s, "app004");
			Assert.Equal(GameView.LaptopView, GUIManager.Instance.CurrentView);
			Assert.True(Shows("You have collected 1 apps") && Shows("Collect at least two apps to virtualize"));
			Assert.Null(GameObject.Find("app004"));
			Collect(s, "app007");
			Assert.True(Shows("You have collected 2 apps") && Shows("Virtualize Apps"));
			Assert.True(Status.GameState.Network.GetCabinetById("c005").Apps[0].Collected);

			s.Execute("press Clear Apps");
			s.Execute("wait 0.02");
			Assert.Empty(Grid.Pieces);
			Assert.Equal(home, Session.Find("app004").transform.position);
			Assert.False(Piece("app007").App.Collected);
			Assert.True(NoErrors);
		}

		[Fact]
		public void VirtualizeAppsLaysOutTheGridWherePiecesAreDraggedAndTurned()
		{
			Session s = Round();
			Collect(s, "app004", "app007");
			s.Execute("press Virtualize Apps");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.GridView, GUIManager.Instance.CurrentView);
			Assert.True(Shows("You have collected 2 Demand Profiles"));
			Assert.Contains(GUI.Screen, c => c.Text.StartsWith("In order to consolidate cabinets through Virtualization") && c.Text.EndsWith("Press \"F\" to rotate a Demand Profile"));
			Assert.NotNull(GameObject.Find("Grid/Cell22"));

			// The piece across lies on the middle row's first two cells; turned upright it takes the top row's first cell too.
			s.Execute("drag app007 Grid/Cell01");
			Assert.True(Grid.OnGrid(Piece("app007")));
			s.Execute("key F");
			Assert.True(Piece("app007").Flipped);
			Assert.Equal(new[] { 1, 2 }, Piece("app007").Cells(Piece("app007").Coordinates).Select(c => c.y));

			s.Execute("press Clear Profiles");
			s.Execute("wait 0.02");
			Assert.True(Shows("You have collected 0 Demand Profiles"));
			Assert.False(Piece("app007").App.Collected || Piece("app007").Flipped);
			Assert.True(NoErrors);
		}

		[Fact]
		public void VirtualizeMovesThePlacedAppsToANewCabinetAndDecommissionsTheEmptiedOnes()
		{
			Session s = Round();
			Virtualize(s, "app004 Cell00", "app007 Cell01");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);

			var cabinet = (VirtualisedCabinet)Status.GameState.Network.GetCabinetById("New Cabinet 1");
			Assert.Equal(new[] { "app004", "app007" }, cabinet.Apps.Select(a => a.Id));
			Assert.Equal(1, cabinet.Apps[1].Y);
			Assert.Equal(31, Cabinets);
			Assert.Null(GameObject.Find("c002"));
			Assert.Null(GameObject.Find("c005"));
			Assert.Equal(Session.Find("mp009").transform.position.x, Session.Find("New Cabinet 1").transform.position.x);
			Assert.True(Shows("Congratulations! You have reduced the number of Operational Cabinets to 31"));
			Assert.Equal(32, Status.LevelScore);
			s.Execute("wait 2");
			Assert.True(Shows("31") && Shows("602 kW") && Shows("$67K"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void ChoosingAShapeInTheAnalysisViewGlowsTheCabinetsHostingIt()
		{
			Session s = Round();
			s.Execute("press Analysis view");
			s.Execute("wait 1");
			Assert.True(CameraSwitcher.Instance.IsInOverview());
			s.Execute("press LShape");
			Assert.Equal(new Color(1, 0, 0, 0.25f), Session.Find("c011").renderer.sharedMaterial.color);
			Assert.Equal(new Color(1, 0, 0, 0.25f), Session.Find("c017").renderer.sharedMaterial.color);
			Assert.Equal(0, Session.Find("c021").renderer.sharedMaterial.color.a);
			Assert.True(NoErrors);
		}

		[Fact]
		public void TwentyCabinetsCompleteTheLevelAndNextLevelLoadsTheCloudRound()
		{
			Session s = Round();
			Virtualize(s, "app004 Cell00", "app005 Cell01", "app006 Cell02", "app014 Cell10", "app015 Cell11", "app016 Cell12",
				"app024 Cell20", "app025 Cell21", "app026 Cell22");
			Assert.Equal(24, Cabinets);
			Virtualize(s, "app034 Cell00", "app035 Cell10", "app036 Cell20", "app037 Cell01", "app038 Cell21");

			Assert.Equal(20, Cabinets);
			Assert.Equal(RoundPhase.Finished, Status.RoundPhase);
			Assert.True(Shows("Level Complete!") && Shows("Next Level"));
			Assert.True(NoErrors);

			s.Execute("press Next Level");
			Assert.Equal("CloudRound", Application.loadedLevelName);
			Assert.Equal(ServerRoomLevel.PrivateCloud, Status.round);
		}

		[Fact]
		public void PiecesLieOnlyWhereTheyFitAndVirtualisedAppsStayInTheirCabinet()
		{
			Session s = Round();
			Collect(s, "app001", "app004", "app010");
			s.Execute("press Virtualize Apps");
			s.Execute("wait 0.02");
			// The rectangle, three cells across and two up, reaches past the top from the top row.
			s.Execute("drag app001 Grid/Cell02");
			Assert.False(Grid.OnGrid(Piece("app001")));
			s.Execute("drag app001 Grid/Cell00");
			s.Execute("drag app004 Grid/Cell11");
			Assert.False(Grid.OnGrid(Piece("app004")));
			// Three across on the top row fit, but turned upright they reach past the top.
			s.Execute("drag app010 Grid/Cell02");
			Assert.True(Grid.OnGrid(Piece("app010")));
			s.Execute("key F");
			Assert.False(Grid.OnGrid(Piece("app010")));
			s.Execute("drag app004 Grid/Cell22");

			s.Execute("press Virtualize");
			s.Execute("wait 0.02");
			Assert.Equal(new[] { "app001", "app004" }, Status.GameState.Network.GetCabinetById("New Cabinet 1").Apps.Select(a => a.Id));
			Assert.Equal(32, Cabinets);
			// With nothing on the grid, Virtualize makes no cabinet.
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			s.Execute("press Virtualize");
			Assert.Equal(32, Cabinets);

			// A piece on a virtualised cabinet is not collected.
			s.Execute("wait 0.02");
			s.Execute("click app001");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.False(Piece("app001").App.Collected);
			Assert.True(NoErrors);
		}
	}
}
