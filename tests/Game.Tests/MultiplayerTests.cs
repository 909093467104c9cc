/*
 * Drives the multiplayer scenes through a scripted Session against a host-side chat server.
 * Session.Execute presses, types, clicks and waits, while Server adds, removes and speaks for
 * other users. Assertions read the rendered GUI.Screen controls and the Engine.Log lines. The
 * tests cover the hub's connect, login, join and ping sequence, public and private chat in both
 * directions, the who's-online list, and the tip boards with their popup. Most tests start from
 * Open, which loads garden and waits out its connection before interacting.
 */
using System.Linq;
using Host;
using SmartFoxClientAPI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MultiplayerTests
	{
		/// <summary>
		/// Loads garden, opens the info panel and lets three seconds pass for the connection; with
		/// chat set, it also opens the chat window.
		/// </summary>
		private static Session Open(bool chat = false)
		{
			var session = new Session("garden");
			session.Execute("press Info");
			session.Execute("wait 3");
			if (chat) session.Execute("press Chat");
			session.Execute("wait 0.1");
			return session;
		}

		/// <summary>
		/// True when any control on screen has exactly this text, leading spaces included.
		/// </summary>
		private static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }

		private static void Say(Session session, string message, string button)
		{
			// Types into the first TextField on screen, addressed by its index, then presses the
			// button and waits a tenth of a second for the message to show.
			session.Execute("type #" + GUI.Screen.FindIndex(c => c.Kind == "TextField") + " " + message);
			session.Execute("press " + button);
			session.Execute("wait 0.1");
		}

		/// <summary>
		/// The text mesh of the first tip board, where the newest tip is drawn.
		/// </summary>
		private static TextMesh Board() { return GameObject.Find("TipBoard1/TipText").GetComponent<TextMesh>(); }

		[Fact]
		public void HubConnectsLogsInJoinsAndPingsAndAMissionJoinsItsRoom()
		{
			var session = new Session("Hub");
			session.Execute("wait 3");
			string[] steps = { "On Connection callback got: True (error : <>)", "Logged in as Guest1", "OnRoomListUpdate", "OnJoinRoom", "Joining Smart Fox Hub" };
			// Filtering the log down to the expected lines and comparing checks that each appears
			// once and in this order.
			Assert.Equal(steps, Engine.Log.Where(steps.Contains));
			Assert.Contains(SmartFox.Instance.CurrentRoom.GetUserList().Values.Cast<SmartFoxClientAPI.Data.User>(), u => u.GetName() == "Guest1");
			// No ping is logged within three seconds, and exactly one after a further minute.
			Assert.DoesNotContain("Pinging server", Engine.Log);
			session.Execute("wait 60");
			Assert.Single(Engine.Log, "Pinging server");

			// Each scene load joins its own room: the storage test scene joins Hub, and garden
			// joins GardenOfLearning.
			foreach (var (scene, room) in new[] { ("StorageTestScene", "Hub"), ("garden", "GardenOfLearning") })
			{
				Application.LoadLevel(scene);
				session.Execute("wait 3");
				Assert.Contains("Joining SFS Room!!!!!!!!!!!!!!!!!!!! " + room, Engine.Log);
			}
			Assert.Contains("Destroying SmartFox", Engine.Log);
			// Only one connection callback is logged across all three scenes, so the connection is
			// not reopened per scene.
			Assert.Single(Engine.Log, l => l.StartsWith("On Connection callback"));
		}

		[Fact]
		public void ChatSendsPublicAndPrivateMessagesAndCloses()
		{
			var session = Open(true);
			Server.AddUser("Bob", "GardenOfLearning");
			Say(session, "Hello all", "Send Public");
			Assert.True(Shows(" You:") && Shows("Hello all"));

			// Entries in the user list carry two leading spaces, and pressing one picks that user
			// as the private recipient.
			session.Execute("press   Bob");
			Say(session, "Just you", "Send Private");
			Assert.True(Shows(" You (Private):") && Shows("Just you"));

			session.Execute("press closeButtonTexture");
			session.Execute("wait 0.1");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.DoesNotContain(GUI.Screen, c => c.Kind == "Window");
		}

		[Fact]
		public void AnotherPlayerFromTheHostChatsAndAPrivateMessageReachesThem()
		{
			var session = Open();
			// user, say and tell are host commands that act as another player.
			session.Execute("user Grace");
			session.Execute("press Chat");
			Assert.True(Shows("  Grace") && Shows("Grace has just logged in"));
			session.Execute("say Grace hi all");
			session.Execute("tell Grace psst");
			Assert.True(Shows(" Grace:") && Shows("hi all") && Shows(" Grace (Private):") && Shows("psst"));

			session.Execute("press   Grace");
			Say(session, "Just you", "Send Private");
			// The host logs what Grace receives, showing the private reply reached her.
			Assert.Contains("Grace got a private message from Guest1: Just you", Engine.Log);
		}

		[Fact]
		public void WhosOnlineListsOtherUsersAndWhoJustLoggedIn()
		{
			var session = Open(true);
			int bob = Server.AddUser("Bob", "GardenOfLearning");
			session.Execute("wait 0.1");
			// The count includes the local player, but the list leaves out its own name.
			Assert.True(Shows("  Number Users Online: 2") && Shows("  Bob") && Shows("Bob has just logged in"));
			Assert.DoesNotContain(GUI.Screen, c => c.Text == "  Guest1");

			session.Execute("wait 1");
			// The logged-in notice is gone after a second.
			Assert.False(Shows("Bob has just logged in"));
			Server.RemoveUser(bob);
			session.Execute("wait 0.1");
			Assert.True(Shows("  Number Users Online: 1") && !Shows("  Bob"));
		}

		[Fact]
		public void TheNewestTipShowsCutToItsBoardAndAClickOpensThePopup()
		{
			var session = Open();
			// The board shows the sender and the tip cut short with an ellipsis, while the popup
			// shows the full text.
			Assert.Equal("From: Tom\nTier your data: keep hot files on ...", Board().text);

			session.Execute("click TipBoard1");
			session.Execute("wait 0.1");
			Assert.Equal(GameView.PopupView, GUIManager.Instance.CurrentView);
			Assert.True(Shows("Tier your data: keep hot files on fast disks and move the cold ones to tape, which costs far less per terabyte."));
		}

		[Fact]
		public void OthersMessagesShowByNameAndNothingIsSentWithoutTextOrRecipient()
		{
			var session = Open(true);
			int bob = Server.AddUser("Bob", "GardenOfLearning");
			Server.Send(bob, "Hi there");
			Server.Send(bob, "Psst", SmartFox.Instance.Connection.myUserId);
			session.Execute("wait 0.1");
			Assert.True(Shows(" Bob:") && Shows(" Bob (Private):"));

			// None of the three sends may go out: public with empty text, private with no
			// recipient chosen, and private to a user who has left.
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
			var session = Open();
			Application.LoadLevel("storageGarden");
			session.Execute("wait 3");
			int bob = Server.AddUser("Bob", "GardenOfLearning");
			Server.Send(bob, "Anyone?");
			session.Execute("wait 0.1");
			// After the scene change, each event is handled exactly once.
			Assert.Single(Engine.Log, l => l.StartsWith("PUBLIC MSG"));
			Assert.Single(Engine.Log, l => l.StartsWith("OnUserEnterRoom"));

			Application.LoadLevel("garden");
			session.Execute("wait 3");
			// Each of the two garden loads fetches tips once.
			Assert.Equal(2, Engine.Log.Count(l => l == "getTips response received"));
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error:"));
		}

		[Fact]
		public void ANewTipWithALongNameIsCutToItsBoardAndAnOpenPopupTakesNoClick()
		{
			var session = Open();
			((UserTipList)Object.FindObjectOfType(typeof(UserTipList))).PostNewTip("Maximilian Alexander Fitzgerald-Whitmoreland", "Label every tape.");
			session.Execute("wait 0.1");
			// The name line is cut to 39 characters, From: included.
			Assert.Equal("From: Maximilian Alexander Fitzgerald-W\nLabel every tape.", Board().text);
			// The text mesh depth must end up between 1.9 and 1.95.
			Assert.True(Board().renderer.bounds.size.z <= 1.95f && Board().renderer.bounds.size.z > 1.9f);

			session.Execute("click TipBoard1");
			// A second click while the popup is open changes nothing, so the view switches only
			// once.
			session.Execute("click TipBoard1");
			Assert.Single(Engine.Log, "Change into view: PopupView");
		}
	}
}
