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
		static string[] From(string first, int count) { return GUI.Screen.Select(c => c.Text).SkipWhile(t => t != first).Take(count).ToArray(); }

		/// <summary>The CloudRound scene with its round started and the ops screen open.</summary>
		static Session Board()
		{
			var s = new Session("CloudRound");
			s.Execute("press Next Page");
			s.Execute("press Play");
			s.Execute("wait 0.02");
			s.Execute("press Laptop");
			s.Execute("wait 0.02");
			return s;
		}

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
			Assert.True(Shows("Keep within the budget:\nevery deployment costs money.") && Shows("Next Page"));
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
			Assert.Equal(5, Session.Find("email").transform.position.x, 1);

			s.Execute("press Laptop");
			s.Execute("wait 0.02");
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
			Assert.Equal(385000, Status.GameState.BusinessState.BudgetLeft);
			Assert.True(Shows("Investment:$20K") && Shows("Services Deployed:1"));
			Assert.False(Shows("$385K"));
			s.Execute("wait 0.5");
			Assert.True(Shows("$385K"));

			// The first cube is tested at the test line, then earns its block at the go-live line.
			s.Execute("wait 20");
			Assert.Equal(UpgradeResult.Success, Session.Find("email").GetComponent<ServiceDemandCube>().Service.LastResult);
			Assert.Equal(0, DemandProfiles.Instance.Revenue);
			s.Execute("wait 8");
			Assert.True(Shows("Business Revenue:$20K"));
			Assert.True(NoErrors);
		}
	}
}
