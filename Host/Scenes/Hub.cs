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
			Make("FrontEnd", typeof(MainFrontEnd));
			Make("GUIManager", typeof(StorageGUIManager));
		}
	}
}
