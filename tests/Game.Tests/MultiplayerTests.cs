using System.Linq;
using Host;
using SmartFoxClientAPI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		private static Session Open(string scene, bool chat = false)
		{
			var session = new Session(scene);
			session.Execute("wait 3");
			if (chat) session.Execute("press Chat");
			session.Execute("wait 0.1");
			return session;
		}

		private static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }

		private static void Say(Session session, string message, string button)
		{
			session.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " " + message);
			session.Execute("press " + button);
			session.Execute("wait 0.1");
		}

		private static TextMesh Board(string name) { return GameObject.Find(name + "/Text").GetComponent<TextMesh>(); }

		[Fact]
		public void HubConnectsLogsInJoinsAndPingsAndAMissionJoinsItsRoom()
		{
			var session = Open("Hub");
			string[] steps = { "On Connection callback got: True (error : <>)", "Logged in as Guest1", "OnRoomListUpdate", "OnJoinRoom", "Joining Smart Fox Hub" };
			Assert.Equal(steps, Engine.Log.Where(steps.Contains));
			Assert.Contains(SmartFox.Instance.CurrentRoom.GetUserList().Values.Cast<SmartFoxClientAPI.Data.User>(), u => u.GetName() == "Guest1");
			Assert.DoesNotContain("Pinging server", Engine.Log);
			session.Execute("wait 60");
			Assert.Single(Engine.Log, "Pinging server");

			Application.LoadLevel("ChatRoom");
			session.Execute("wait 3");
			Assert.Contains("Destroying SmartFox", Engine.Log);
			Assert.Contains("Joining SFS Room!!!!!!!!!!!!!!!!!!!! Hub", Engine.Log);
			Assert.Single(Engine.Log, l => l.StartsWith("On Connection callback"));
		}

		[Fact]
		public void ChatSendsPublicAndPrivateMessagesAndCloses()
		{
			var session = Open("ChatRoom", true);
			Server.AddUser("Bob", "Hub");
			Say(session, "Hello all", "Send Public");
			Assert.True(Shows(" You:") && Shows("Hello all"));

			session.Execute("press   Bob");
			Say(session, "Just you", "Send Private");
			Assert.True(Shows(" You (Private):") && Shows("Just you"));

			session.Execute("press closeButtonTexture");
			session.Execute("wait 0.1");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.DoesNotContain(GUI.Screen, c => c.Kind == "Window");
		}

		[Fact]
		public void WhosOnlineListsOtherUsersAndWhoJustLoggedIn()
		{
			var session = Open("ChatRoom", true);
			int bob = Server.AddUser("Bob", "Hub");
			session.Execute("wait 0.1");
			Assert.True(Shows("  Number Users Online: 2") && Shows("  Bob") && Shows("Bob has just logged in"));
			Assert.DoesNotContain(GUI.Screen, c => c.Text == "  Guest1");

			session.Execute("wait 1");
			Assert.False(Shows("Bob has just logged in"));
			Server.RemoveUser(bob);
			session.Execute("wait 0.1");
			Assert.True(Shows("  Number Users Online: 1") && !Shows("  Bob"));
		}

		[Fact]
		public void TipsShowOnTheBoardsAndAClickOpensThePopup()
		{
			var session = Open("ChatRoom");
			Assert.Equal("From: Ana\nDeduplicate first.", Board("Tip1").text);
			Assert.Equal("From: Tom\nTier your data: keep hot files on fast ...", Board("Tip2").text);

			session.Execute("click Tip2");
			Assert.Equal(GameView.PopupView, GUIManager.Instance.CurrentView);
		}

		[Fact]
		public void OthersMessagesShowByNameAndNothingIsSentWithoutTextOrRecipient()
		{
			var session = Open("ChatRoom", true);
			int bob = Server.AddUser("Bob", "Hub");
			Server.Send(bob, "Hi there");
			Server.Send(bob, "Psst", SmartFox.Instance.Connection.myUserId);
			session.Execute("wait 0.1");
			Assert.True(Shows(" Bob:") && Shows(" Bob (Private):"));

			session.Execute("press Send Public");
			Say(session, "To nobody", "Send Private");
			session.Execute("press   Bob");
			Server.RemoveUser(bob);
			Say(session, "Bob left", "Send Private");
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("PUBLIC MSG: User Guest1") || l.StartsWith("SendPrivateMessage"));
		}

		[Fact]
		public void LeavingTheRoomLeavesNoHandlerOfItsObjects()
		{
			var session = Open("ChatRoom");
			Application.LoadLevel("Hub");
			session.Execute("wait 3");
			int bob = Server.AddUser("Bob", "Hub");
			Server.Send(bob, "Anyone?");
			session.Execute("wait 0.1");
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("PUBLIC MSG") || l.StartsWith("OnUserEnterRoom"));

			Application.LoadLevel("ChatRoom");
			session.Execute("wait 3");
			Assert.Equal(2, Engine.Log.Count(l => l == "getTips response received"));
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void ANewTipWithALongNameIsCutToItsBoardAndAnOpenPopupTakesNoClick()
		{
			var session = Open("ChatRoom");
			((UserTipList)Object.FindObjectOfType(typeof(UserTipList))).PostNewTip("Maximilian Alexander Fitzgerald-Whitmoreland", "Label every tape.");
			session.Execute("wait 0.1");
			Assert.Equal("From: Maximilian Alexander Fitzgerald-Whitmorel\nLabel every tape.", Board("Tip1").text);
			Assert.True(Board("Tip1").renderer.bounds.size.z <= 0.95f && Board("Tip1").renderer.bounds.size.z > 0.93f);

			session.Execute("click Tip1");
			session.Execute("click Tip2");
			Assert.Single(Engine.Log, "Change into view: PopupView");
		}
	}
}
