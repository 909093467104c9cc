using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The chat server connection: SmartFox on a child of an object kept across scenes, since a
		/// second copy destroys its parent. Every scene whose scripts use SmartFox.Instance has one.
		/// </summary>
		internal static void MakeSmartFox()
		{
			Make("SmartFox", Make("Multiplayer", typeof(DontDestroy)).transform, typeof(SmartFox));
		}

		[Scene("Hub")]
		static void Hub()
		{
			MakeSmartFox();
			Make("HubWorld", typeof(HubWorld));
		}

		/// <summary>
		/// A plain mission room with what the chat, who's online and user tips need (the garden's
		/// GUI manager and HUD, and two tip boards), standing in for the missions' own scenes.
		/// </summary>
		[Scene("ChatRoom")]
		static void ChatRoom()
		{
			MakeSmartFox();
			Make("GUIAudio", typeof(AudioSource), typeof(GUIAudio));
			Make("Player", typeof(AutoMover)).tag = "Player";
			Make("MissionStatus", typeof(StorageMissionStatus));
			Make("GUI", typeof(GardenGUIManager), typeof(GardenHUD)).GetComponent<GardenHUD>().style = new GUIStyle();
			GameObject chat = Make("Chat", typeof(ChatGUI), typeof(WhosOnlineGUI));
			chat.GetComponent<ChatGUI>().windowRect = new Rect(20, 330, 480, 300);
			chat.GetComponent<ChatGUI>().closeButtonRectangle = new Rect(470, 300, 30, 30);
			chat.GetComponent<WhosOnlineGUI>().windowRect = new Rect(520, 330, 300, 250);
			Make("Main Camera", typeof(Camera), typeof(UserTipList));
			for (int i = 1; i <= 2; i++)
			{
				GameObject board = Make("Tip" + i, typeof(MeshRenderer), typeof(BoxCollider), typeof(UserTip));
				board.tag = "UserTip";
				Make("Text", board.transform, typeof(TextMesh), typeof(MeshRenderer)).transform.localRotation = Quaternion.Euler(0, 90, 0);
				board.transform.position = new Vector3(5, 1, 2 * i);
				board.GetComponentInChildren<TextMesh>().characterSize = 0.04f;
			}
		}
	}
}
