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
	}
}
