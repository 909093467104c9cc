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

		/// <summary>The tweet form, posting to the loopback status service.</summary>
		[Scene("TwitterTest")]
		static void TwitterTest()
		{
			Make("GUI", typeof(StorageGUIManager));
			Make("Twitter", typeof(Twitter), typeof(TwitterTest)).GetComponent<Twitter>().statusUrl = StatusUrl;
		}

		/// <summary>Where the Twitter component posts: the loopback stand-in of the status service.</summary>
		public const string StatusUrl = "http://127.0.0.1:8089/1/statuses/update.xml";
	}
}
