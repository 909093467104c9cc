using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The mission notebook and an entry in the world that opens it.</summary>
		[Scene("notebook")]
		static void Notebook()
		{
			Make("Player", typeof(AutoMover)).tag = "Player";
			Make("GUI", typeof(StorageGUIManager));
			Make("MissionNotebook", typeof(MissionNotebook), typeof(NotebookGUI));
			Make("NotebookEntry", typeof(NotebookEntry), typeof(BoxCollider));
		}

		/// <summary>The tweet form beside a mission HUD, whose "Twitter" button opens the Twitter view.</summary>
		[Scene("TwitterTest")]
		static void TwitterTest()
		{
			Make("Player", typeof(AutoMover)).tag = "Player";
			GameObject gui = Make("GUI", typeof(GardenGUIManager), typeof(GardenHUD), typeof(AudioSource), typeof(GUIAudio));
			gui.GetComponent<GardenHUD>().style = new GUIStyle();
			Make("Twitter", typeof(Twitter), typeof(TwitterTest)).GetComponent<Twitter>().statusUrl = "http://127.0.0.1:8089/1/statuses/update.xml";
		}
	}
}
