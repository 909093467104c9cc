/*
 * Drives scenes through a scripted Session of press, click, drag and wait commands, then checks
 * the texts on screen, the engine log and the mission singletons. Board opens a round at the ops
 * screen, either in a new CloudRound session or in one already carried there from the earlier
 * rounds, and Deploy chooses an upgrade for one service. Most tests then let simulated time run so
 * demand cubes reach the test and go-live lines. To end a round early, a test sets the mission
 * timer's ElapsedTime to one second short of missionTime, and the following wait of 1.1 seconds
 * crosses it.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The data centre mission's third round, on Assets/DataCentre: four services (email, payroll,
	/// crm, webshop; optimum $345K revenue for $200K) whose demand cubes scroll one slot in about six
	/// seconds from x 6 through the test line at x 2 and the go-live line at x 0; email's three cubes
	/// start first, at slots 0 to 2.
	/// </summary>
	public class DataCentreRound3Tests
	{
		static ServerRoomMissionStatus Status { get { return (ServerRoomMissionStatus)MissionStatus.Instance; } }
		static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }
		static bool NoErrors { get { return !Engine.Log.Any(l => l.StartsWith("Error:")); } }
		static Color Colour(string cube) { return Session.Find(cube).renderer.material.color; }
		/// <summary>
		/// Returns the shown texts in screen order, starting at the first that equals first and
		/// taking count of them; if first is not shown the array is empty, so the equality
		/// assertions using it fail on length.
		/// </summary>
		static string[] From(string first, int count) { return GUI.Screen.Select(c => c.Text).SkipWhile(t => t != first).Take(count).ToArray(); }

		/// <summary>The CloudRound scene, new or reached, with its round started and the ops screen open.</summary>
		static Session Board(Session s = null)
		{
			// Passing a session keeps everything it has already played, such as earlier levels'
			// saved results; with none, the scene is loaded fresh.
			s = s ?? new Session("CloudRound");
			// The intro opens on page 3, and the Play button only shows on page 4, so Next Page
			// must come first.
			s.Execute("press Next Page");
			s.Execute("press Play");
			s.Execute("wait 0.02");
			// Opening the laptop after Play is what enables DemandProfiles and the graph camera.
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			return s;
		}

		/// <summary>
		/// The click opens the service's panel, and pressing the upgrade's button selects it and
		/// closes the panel; the cost is paid later, once the upgrade's time has run.
		/// </summary>
		static void Deploy(Session s, string service, string upgrade)
		{
			s.Execute("click " + service);
			s.Execute("wait 0.02");
			s.Execute("press " + upgrade);
			s.Execute("wait 0.02");
		}

		[Fact]
		public void PlayThenTheLaptopOpensTheOpsScreenOnceAndTheDemandBoardScrolls()
		{
			var s = new Session("CloudRound");
			s.Execute("wait 0.02");
			Assert.True(Shows("3.") && Shows("Deploy it before its demand reaches the Test line:\nhigh risk data cannot go to the public cloud.") && Shows("Next Page"));
			s.Execute("press Next Page");
			Assert.True(Shows("4.") && Shows("Press the PLAY BUTTON to Start"));
			s.Execute("press Play");
			s.Execute("wait 0.02");
			Assert.Equal(RoundPhase.Running, Status.RoundPhase);
			Assert.False(DemandProfiles.Instance.enabled || Session.Find("GraphCamera").camera.enabled);

			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.LaptopView, GUIManager.Instance.CurrentView);
			Assert.True(DemandProfiles.Instance.enabled && Session.Find("GraphCamera").camera.enabled);
			Assert.Equal(new[] { "Test", "Go Live", "Base Load", "Optimum Deployment", "Business Revenue:$345K", "Investment:$200K",
				"Services Deployed:4", "Actual Deployment", "Business Revenue:$0", "Investment:$0", "Services Deployed:0" }, From("Test", 11));
			s.Execute("wait 6");
			// Email's cubes start at x 6 and move one slot in about six seconds, so x is near 5;
			// xUnit compares both values after rounding them to one decimal place.
			Assert.Equal(5, Session.Find("email").transform.position.x, 1);

			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			// Pressing Laptop while already in LaptopView logs no second view change, so exactly
			// one such log line exists.
			Assert.Single(Engine.Log, "Change into view: LaptopView");
			Assert.True(NoErrors);
		}

		[Fact]
		public void ChosenUpgradeIsPaidForThenDeployedAndEarnsWhenItsCubesGoLive()
		{
			Session s = Board();
			s.Execute("click email");
			s.Execute("wait 0.02");
			Assert.Equal(new[] { "Service: Email", "Value: $60K", "Security: Low", "Private Cloud\nCost: $40K Time: 2",
				"Public Cloud\nCost: $20K Time: 1", "Infrastructure\nCost: $60K Time: 3" }, From("Service: Email", 6));

			s.Execute("press Public Cloud");
			Assert.True(Shows("Email PublicCloud selected"));
			Assert.False(Shows("Service: Email"));
			s.Execute("wait 6.1");
			// Public Cloud's time of 1 takes about six seconds before it is paid for: 385K left
			// after 20K means the budget started at 405K.
			Assert.Equal(385000, Status.GameState.BusinessState.BudgetLeft);
			Assert.True(Shows("Investment:$20K") && Shows("Services Deployed:1"));
			// The budget shown in the HUD lags the state by under half a second.
			Assert.False(Shows("$385K"));
			s.Execute("wait 0.5");
			Assert.True(Shows("$385K"));

			// The first cube is tested at the test line, then earns its block at the go-live line.
			s.Execute("wait 20");
			Assert.Equal(UpgradeResult.Success, Session.Find("email").GetComponent<ServiceDemandCube>().Service.LastResult);
			// The cube has passed the test line but not the go-live line, so nothing has been
			// earned yet.
			Assert.Equal(0, DemandProfiles.Instance.Revenue);
			s.Execute("wait 8");
			// Email's $60K value spread over its three cubes gives $20K per cube that goes live.
			Assert.True(Shows("Business Revenue:$20K"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void EachStateOfADemandCubeShowsItsOwnColour()
		{
			Session s = Board();
			var colours = new System.Collections.Generic.List<Color> { Colour("webshop") };
			Deploy(s, "email", "Public Cloud");
			Deploy(s, "payroll", "Public Cloud");
			Deploy(s, "crm", "Infrastructure");
			colours.Add(Colour("crm"));
			s.Execute("click webshop");
			s.Execute("wait 0.02");
			colours.Add(Colour("webshop"));
			// Email's, payroll's and crm's first cubes have gone live: best outcome, action required, other outcome.
			s.Execute("wait 57");
			colours.AddRange(new[] { Colour("email"), Colour("payroll"), Colour("crm") });
			// The six colours are webshop untouched, crm with an upgrade under way, webshop
			// selected, and the three outcomes after go-live.
			Assert.Equal(6, colours.Distinct().Count());
		}

		[Fact]
		public void PauseKeepsTheBoardInViewAndTimeUpEndsTheRoundWithItsScorecard()
		{
			Session s = Board();
			Deploy(s, "email", "Public Cloud");
			s.Execute("wait 40");
			s.Execute("press Pause");
			s.Execute("wait 0.02");
			Assert.Equal(new[] { "Restart Level", "End Mission", "Continue" }, From("Restart Level", 3));
			Assert.True(Shows("Test") && Shows("Business Revenue:$40K") && !Shows("PAUSED!"));
			float x = Session.Find("email").transform.position.x;
			s.Execute("wait 1");
			// The email cube has not moved during the wait, so the board is frozen while paused
			// even though it stays in view.
			Assert.Equal(x, Session.Find("email").transform.position.x);
			s.Execute("press Continue");
			s.Execute("wait 0.02");
			Assert.Equal(GameView.LaptopView, GUIManager.Instance.CurrentView);

			// Five minutes pass.
			Status.Timer.ElapsedTime = Status.Timer.missionTime - 1;
			s.Execute("wait 1.1");
			// For the scorecard below: 40K / 345K is about 0.116, plus 0.25 makes 0.366, halved
			// gives 0.183, and 18.3 rounds up to 19.
			Assert.Equal(RoundPhase.Finished, Status.RoundPhase);
			// The score is ((40K / 345K + 1 / 4) / 2) * 100, rounded up.
			Assert.Equal(new[] { "Time Up!", "SCORECARD", "Business Revenue:", "Investment:", "Services Deployed:", "Level Score:", "Target Score",
				"$345K", "$200K", "4", "Your Score", "$40K", "$20K", "1", "19", "Time Taken", "05:00", "Restart Level", "End Mission" }, From("Time Up!", 19));
			Assert.True(NoErrors);
		}

		[Fact]
		public void NextLevelKeepsEachLevelsResultAndTheLastLevelsEndMissionShowsThemAll()
		{
			Session s = DataCentreRound1Tests.Round();
			DataCentreRound1Tests.Consolidate(s, 1, 2, 3, 4, 5, 6);
			// Level 2 is played and paused at once before moving on, so its result repeats level
			// 1's TCO and cabinets with a score of 0.
			foreach (string command in new[] { "press Pause", "press Next Level", "press Play", "press Pause", "press Next Level" })
			{
				s.Execute(command);
				s.Execute("wait 0.02");
			}
			Assert.Equal("CloudRound", Application.loadedLevelName);
			Deploy(Board(s), "email", "Public Cloud");
			s.Execute("wait 6.1");
			Status.Timer.ElapsedTime = Status.Timer.missionTime - 1;
			s.Execute("wait 1.1");

			s.Execute("press End Mission");
			Assert.Equal("DataCenterResults", Application.loadedLevelName);
			// End Mission clears MissionStatus.Instance, so Status cannot be read after this
			// point.
			Assert.True(MissionStatus.Instance == null);
			// Level 3 earned nothing before time ran out: (0 + 1 / 4) / 2 * 100 is 12.5, rounded
			// up to 13, and 10 + 0 + 13 gives the overall 23.
			Assert.Equal(new[] { "Level 1 Result", "TCO Savings:", "$653K", "Operational Cabinets:", "95", "Level Score:", "10",
				"Level 2 Result", "TCO Savings:", "$653K", "Operational Cabinets:", "95", "Level Score:", "0",
				"Level 3 Result", "Investment:", "$20K", "Services Deployed:", "1", "Level Score:", "13", "Overall Score:", "23", "End Mission" }, GUI.Screen.Select(c => c.Text));

			// The mission played again starts with no results, and its levels are saved afresh.
			foreach (string command in new[] { "press End Mission", "press [Mission List]", "press 1: Cloud Computing Mission", "wait 2.1",
				"press Start Mission", "wait 2", "press Next", "wait 2", "press Next", "wait 2", "press Start", "click StartHereBlock",
				"press Play", "press Pause", "press Next Level", "press Play", "press Pause", "press Next Level" })
			{
				// The commands go back through the mission list and its intro pages to start the
				// mission anew, then skip again through levels 1 and 2.
				s.Execute(command);
				s.Execute("wait 0.02");
			}
			Assert.Equal("CloudRound", Application.loadedLevelName);
			Assert.Equal(0, DataCenterLevelResults.Instance.OverallScore);
			// A null result for the cloud level shows the earlier run's results were cleared, not
			// kept.
			Assert.Null(DataCenterLevelResults.Instance.ResultForLevel(ServerRoomLevel.PrivateCloud));
			Assert.True(NoErrors);
		}

		[Fact]
		public void TheTestLineJudgesEachDeploymentAndThePanelSaysWhy()
		{
			Session s = Board();
			Deploy(s, "payroll", "Public Cloud");
			Deploy(s, "crm", "Infrastructure");
			// Email's and payroll's cubes have gone live, and crm's first.
			s.Execute("wait 57");
			s.Execute("click email");
			s.Execute("wait 0.02");
			Assert.True(Shows("No Solution Deployed"));
			Assert.False(Shows("Public Cloud\nCost: $20K Time: 1"));
			s.Execute("click payroll");
			s.Execute("wait 0.02");
			// Payroll's high security makes a public cloud deployment fail at the test line.
			Assert.True(Shows("Security: High") && Shows("(PublicCloud)") && Shows("High Risk Data cannot be stored in the Public Cloud"));
			s.Execute("click crm");
			s.Execute("wait 0.02");
			Assert.True(Shows("(Infrastructure)") && Shows("Non optimum solution"));
			// Only crm's partial success earns: a third of its value.
			Assert.True(Shows("Business Revenue:$25K"));
			Assert.True(NoErrors);
		}

		[Fact]
		public void OverspendingTheOptimumTakesItsShareOffTheScoreWhichStaysWithinZeroToAHundred()
		{
			Session s = Board();
			Deploy(s, "email", "Private Cloud");
			Deploy(s, "payroll", "Infrastructure");
			Deploy(s, "crm", "Infrastructure");
			s.Execute("wait 18.1");
			// Private Cloud's time of 2 and Infrastructure's time of 3 have both run out by now:
			// 405K minus 250K spent leaves 155K.
			Assert.Equal(155000, Status.GameState.BusinessState.BudgetLeft);
			// $250K against the optimum $200K takes 25 points off (3 / 4 / 2) * 100 = 37.5.
			Assert.Equal(13, Status.LevelScore);
			Deploy(s, "webshop", "Infrastructure");
			s.Execute("wait 18.1");
			// $350K takes 75 points off the (20K / 345K + 4 / 4) / 2 * 100 = 53 that four deployments and email's first
			// block make, and the score stops at 0.
			Assert.Equal(0, Status.LevelScore);
			Assert.True(NoErrors);
		}

		[Fact]
		public void TheCapacityGraphDrawsABandPerServiceWhoseStepAndChangePointMeetTheMarker()
		{
			var s = new Session("CloudRound");
			Assert.Equal(new[] { "email", "payroll", "crm", "webshop" }.Select(id => "Triggering Loss for " + id + " at time 0"),
				Engine.Log.Where(l => l.StartsWith("Triggering Loss")));
			// The demand marker starts at z 115 as soon as the scene loads, before Play is
			// pressed.
			Assert.Equal(115, Session.Find("DemandMarker").transform.position.z);
			// The icon only exists as an instantiated copy, which Unity names with a "(Clone)"
			// suffix, so looking it up by its plain name finds nothing.
			Assert.Null(GameObject.Find("ServiceIcon"));
			s.Execute("click ServiceIcon(Clone)");
			Assert.Contains("Selecting email", Engine.Log);
			s.Execute("wait 1");
			Assert.Equal(-1, Session.Find("DemandLine(Clone)").transform.position.x, 1);
			// The email band's capacity line and the demand line meet near x -1 after one second.
			Assert.Equal(-1, ((GraphGenerator)Object.FindObjectOfType(typeof(GraphGenerator))).CapacityLinePosition("email").x, 1);
			Assert.True(NoErrors);
		}

		[Fact]
		public void ResultsShowOnlyTheLevelsSavedAndEndMissionGoesToTheGlobe()
		{
			var s = new Session("DataCenterResults");
			// With no level results saved, only the overall score of 0 and the End Mission button
			// are shown.
			Assert.Equal(new[] { "Overall Score:", "0", "End Mission" }, GUI.Screen.Select(c => c.Text));
			s.Execute("press End Mission");
			Assert.Equal("globe", Application.loadedLevelName);
			Assert.True(NoErrors);
		}
	}
}
