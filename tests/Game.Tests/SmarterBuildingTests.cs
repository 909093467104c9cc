/*
 * Plays the SmarterBuilding mission through a scripted Session and checks the mission status,
 * current GUI view, on-screen controls and scene objects after each step. The Do helper runs
 * commands and fails if a command finds no control or any line starting with Error is logged, so
 * every press also asserts that its button exists. Tests cover the round clock and pause, HUD
 * navigation, collecting services, sending them offsite, the high-impact refusal, turning off an
 * empty cabinet, building assets, and service glow in the analysis view.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SmarterBuildingTests
	{
		// The data: four cabinets (40 + 50 + 40 + 50), eight apps at 2 each, the building 105.
		private const float StartPower = 301f;

		/// <summary>
		/// xUnit creates a new class instance for each test, so each test starts its own session.
		/// </summary>
		private readonly Session session = new Session("SmarterBuilding");
		/// <summary>
		/// The mission status singleton, cast to this mission's type.
		/// </summary>
		private SmarterBuildingMissionStatus Mission { get { return (SmarterBuildingMissionStatus)MissionStatus.Instance; } }

		private void Do(params string[] commands)
		{
			foreach (string command in commands)
				Assert.DoesNotContain("No control", session.Execute(command));
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		private static bool Shown(string text) { return GUI.Screen.Any(c => c.Text == text); }

		/// <summary>
		/// Collects the first offered service of a cabinet, then opens the laptop where collected
		/// services are listed.
		/// </summary>
		private void Collect(string cabinet) { Do("wait 0.1", "click " + cabinet, "press Collect", "press Laptop", "wait 0.1"); }

		[Fact]
		public void StartSumsThePowerAndPlayRunsPausesAndResumesTheRound()
		{
			Do("wait 0.6");
			// Within 0.6 s the mission has summed the start power and waits in BeginRound with the
			// start button flashing.
			Assert.Equal(StartPower, Mission.PowerUsage);
			Assert.Equal(GameView.BeginRound, GUIManager.Instance.CurrentView);
			Assert.True(Shown("flashingStartTexture"));

			Do("press Play", "wait 1.5");
			Assert.Equal(RoundPhase.Running, Mission.RoundPhase);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.True(Shown("09:58"));

			Do("press Pause", "wait 1.5");
			Assert.True(Mission.IsPaused);
			Assert.Equal(GameView.Paused, GUIManager.Instance.CurrentView);
			// While paused, the clock stays at 09:58 through another 1.5 s.
			Assert.True(Shown("09:58"));

			Do("press Play");
			Assert.False(Mission.IsPaused);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);

			// A click on the map's floor, 4 m before the second mount point, walks the player there round the aisle's end.
			Do("click Floor 849.92 34.56", "wait 3");
			Assert.True(Vector3.Distance(new Vector3(4, 0.5f, -4), Session.Find("Player").transform.position) < 0.01f);
		}

		[Fact]
		public void HudShowsTimePowerAndScoreAndItsButtonsChangeTheView()
		{
			Do("wait 0.1", "press Play");
			// Before any time passes, the HUD shows 10:00, the full 301 kW, the red light and the
			// sad face.
			Assert.True(Shown("10:00") && Shown("301 kW") && Shown("redLightTexture") && Shown("sadTexture"));
			// These HUD labels are pressable, and Do fails if any of them is missing.
			Do("press Remaining time", "press Power Consumption (target 250 kW)", "press Level Score: 0");

			Do("press Help");
			Assert.Equal(GameView.InstructionsView, GUIManager.Instance.CurrentView);
			Do("press Laptop");
			Assert.Equal(GameView.LaptopView, GUIManager.Instance.CurrentView);
			Do("press Twitter");
			Assert.Equal(GameView.TwitterView, GUIManager.Instance.CurrentView);
			Do("press Chat", "wait 0.1");
			Assert.Equal(GameView.ChatView, GUIManager.Instance.CurrentView);
			Assert.True(Shown("Send Public"));
			Do("press Analysis view", "wait 1");
			Assert.Equal(GameView.Overview, GUIManager.Instance.CurrentView);
			Do("press Normal view", "wait 1");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
		}

		[Fact]
		public void CollectingAServiceHidesItOffersOnlyThatServiceAndFlashesTheLaptop()
		{
			Do("wait 0.1", "press Play", "wait 0.1", "click Cabinet1");
			Assert.True(Shown("Service A") && Shown("serviceA") && Shown("Service B") && Shown("serviceB"));
			// Cabinet1 runs services A and B, each with its own Collect button, and a cabinet
			// still running apps offers no turn-off.
			Assert.Equal(2, GUI.Screen.Count(c => c.Text == "Collect"));
			Assert.False(Shown("Turn Off Cabinet"));

			Do("press Collect", "wait 0.6");
			// Collect takes the first listed service, A, and hides it. After that no service on
			// the cabinet offers Collect, and the laptop button flashes.
			Assert.Equal("A", Mission.CollectedServices.Single().Id);
			Assert.False(Shown("Service A"));
			Assert.True(Shown("Service B"));
			Assert.False(Shown("Collect"));
			Assert.True(Shown("flashingLaptopTexture"));
		}

		[Fact]
		public void SendingEveryCopyOfAServiceOffsiteRemovesItsAppsAndPower()
		{
			Do("wait 0.1", "press Play");
			Collect("Cabinet1");
			Assert.True(Shown("Service") && Shown("A") && Shown("serviceA") && Shown("Collected") && Shown("1"));
			// With one copy of A collected, Send Offsite is not offered.
			Assert.False(Shown("Send Offsite"));

			Do("press closeButtonTexture");
			// Cabinet2 also runs A, so the count rises to 2 and sending becomes possible.
			Collect("Cabinet2");
			Assert.True(Shown("2"));
			Do("press Send Offsite");
			// Both A apps leave at 2 each, so power falls by 4 and the collected list empties.
			Assert.Equal(StartPower - 4, Mission.PowerUsage);
			Assert.Equal(2, Mission.GameState.Network.OffsiteServices.Count);
			Assert.DoesNotContain(Mission.GameState.Network.Cabinets, c => c.RunsAppId("A"));
			Assert.Empty(Mission.CollectedServices);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
		}

		[Fact]
		public void HighImpactServicesStayAndClearingPutsThemBack()
		{
			Do("wait 0.1", "press Play");
			Collect("Cabinet2");
			Do("press Send Offsite");
			// Sending what was collected from Cabinet2 is refused as high impact, leaving power at
			// 301.
			Assert.True(Shown("Cannot Send High Impact Services Offsite"));
			Assert.Equal(StartPower, Mission.PowerUsage);

			// Clear Services empties the collected list, and Cabinet2 offers both Collect buttons
			// again.
			Do("press OK", "press Laptop", "wait 0.1", "press Clear Services", "wait 0.1", "click Cabinet2");
			Assert.Empty(Mission.CollectedServices);
			Assert.Equal(2, GUI.Screen.Count(c => c.Text == "Collect"));
		}

		[Fact]
		public void AnEmptyCabinetTurnsOffAndLeavesTheNetwork()
		{
			Do("wait 0.1", "press Play");
			Collect("Cabinet4");
			// Once its app is offsite, Cabinet4 is empty and can be turned off.
			Do("press Send Offsite", "wait 0.1", "click Cabinet4", "press Turn Off Cabinet", "wait 0.1");
			Assert.Null(Mission.GameState.Network.GetCabinetById("Cabinet4"));
			Assert.Null(GameObject.Find("Cabinet4"));
			// Power drops by the app's 2 and then by Cabinet4's 50.
			Assert.Equal(StartPower - 2 - 50, Mission.PowerUsage);
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
		}

		[Fact]
		public void BuildingAssetsTurnOffAndOnChangingPowerAndRevenue()
		{
			Do("wait 0.1", "press Play", "press Open Building Analysis View", "wait 0.1");
			// Building analysis starts with no revenue lost and no power saved.
			Assert.True(Shown("Revenue: $0") && Shown("Power Saving: 0 W") && Shown("Conference Centre") && Shown("Air Conditioning"));

			Do("press Turn Off", "wait 0.1");
			// Turning off the first asset saves 20 kW at a cost of 20K revenue, lowers mission
			// power by 20 and moves the light to amber.
			Assert.True(Shown("Revenue: $-20K") && Shown("Power Saving: 20 kW") && Shown("Turn On"));
			Assert.Equal(StartPower - 20, Mission.PowerUsage);
			Assert.True(Shown("amberLightTexture"));

			Do("press Turn Off", "wait 0.1");
			// With a second asset off, the light turns green.
			Assert.True(Shown("greenLightTexture"));

			Do("press Turn On", "wait 0.1");
			Assert.True(Shown("Revenue: $0") && Shown("Power Saving: 40 kW"));
			Do("press Close Building Analysis View");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
		}

		[Fact]
		public void TheAnalysisViewColoursTheGlowOfCabinetsRunningTheChosenService()
		{
			Do("wait 0.1", "press Play", "press Analysis view", "wait 0.1", "press Service A");
			// Reads the colour of the glow material under a cabinet.
			Color Glow(string cabinet) => GameObject.Find(cabinet).GetComponentInChildren<AnimatedGlow>().renderer.material.color;
			// Cabinets running A glow red at quarter alpha, while the others stay fully
			// transparent.
			Assert.Equal(new Color(1, 0, 0, 0.25f), Glow("Cabinet1"));
			Assert.Equal(new Color(1, 0, 0, 0.25f), Glow("Cabinet2"));
			Assert.Equal(0f, Glow("Cabinet3").a);

			Do("press Service D");
			Assert.Equal(0f, Glow("Cabinet1").a);
			// Choosing D clears A's glow and lights Cabinet3 yellow.
			Assert.Equal(new Color(1, 1, 0, 0.25f), Glow("Cabinet3"));
		}

		[Fact]
		public void BeforePlayTheHudButtonsAndBuildingAnalysisDoNothing()
		{
			Do("wait 0.1", "press Laptop", "press Pause", "press Analysis view");
			// Before Play, the view stays BeginRound, pause is ignored and the building analysis
			// button is absent.
			Assert.Equal(GameView.BeginRound, GUIManager.Instance.CurrentView);
			Assert.False(Mission.IsPaused);
			Assert.False(Shown("Open Building Analysis View"));
		}
	}
}
