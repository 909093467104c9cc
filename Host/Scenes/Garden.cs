/*
 * Builds the two garden scenes from a shared base and a few placing helpers. GardenBase makes what
 * both gardens need: the player, the cameras, the ground, one GUI object carrying the garden GUI
 * components, and the kept mission status. It then returns a fresh root named after the level.
 * Each scene hangs its displays under that root, places its garden centre and a map copy of the
 * other garden, and adds triggers and waypoints. Every helper goes through Thing, which parents an
 * object before moving it, so each position given here is in world space.
 */
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The central garden: its displays, doors, map copy of the storage garden, tag cloud, tips, videos, poster and triggers.</summary>
		[Scene("garden")]
		static void Garden()
		{
			Transform garden = GardenBase("garden");
			Display(garden, "PdfDisplay1", new Vector3(-6, 1, 5));
			Display(garden, "PdfDisplay2", new Vector3(6, 1, 5));
			Thing("VideoDisplay1", new Vector3(0, 1, 8), garden, typeof(MeshRenderer), typeof(AudioSource), typeof(BoxCollider), typeof(VideoContentViewer));
			GardenCentre("CentralGardenCenter", "garden", "Central Garden");
			Thing("storageGardenDoor", new Vector3(20, 1, 0), null);
			Door("DoorToStorageGarden", new Vector3(20, 1, 3), null, "storageGarden", "Storage Garden");
			// Map copies stand 60 units off along x, and their children are named after the other
			// garden's objects; the storage garden's copy is at x 60.
			Transform map = MapGarden("storageGarden", new Vector3(60, 0, 0), "Storage Garden");
			Thing("gardenDoor", new Vector3(55, 1, 0), map);
			Thing("PdfDisplay1", new Vector3(60, 1, 5), map);

			GameObject word = Engine.MakePrefab(Make("Word", typeof(MeshRenderer), typeof(BoxCollider), typeof(TextMesh), typeof(WordSelector)));
			GameObject cloud = Thing("TagCloud", new Vector3(-10, 3, 15), null, typeof(CloudTag));
			cloud.tag = "CloudTag";
			cloud.GetComponent<CloudTag>().wordPrefab = word;

			Make("UserTipList", typeof(UserTipList)).GetComponent<UserTipList>().gardenCategory = "garden";
			GameObject board = Thing("TipBoard1", new Vector3(10, 1, 15), null, typeof(MeshRenderer), typeof(BoxCollider), typeof(UserTip));
			board.tag = "UserTip";
			board.transform.localScale = new Vector3(0.1f, 1, 2);
			// The text is a child of the board at the board's own position. With the board's scale
			// of (0.1, 1, 2), its local scale of (1, 0.5, 0.5) comes to (0.1, 0.5, 1) in the
			// world, turned 90 degrees about y.
			Transform tipText = Thing("TipText", new Vector3(10, 1, 15), board.transform, typeof(MeshRenderer), typeof(TextMesh)).transform;
			tipText.localScale = new Vector3(1, 0.5f, 0.5f);
			tipText.localRotation = Quaternion.Euler(0, 90, 0);

			VideoScreen("VideoScreen1", new Vector3(-4, 1, 20));
			VideoScreen("VideoScreen2", new Vector3(4, 1, 20));
			Thing("Poster1", new Vector3(0, 1, 22), null, typeof(BoxCollider), typeof(Poster), typeof(ClickablePoster)).tag = "ClickablePoster";
			Thing("InstructionBoard", new Vector3(-4, 1, -14), null, typeof(MeshRenderer), typeof(BoxCollider), typeof(InstructionViewer));

			GameObject pointer = Make("Pointer");
			Make("Arrow", pointer.transform, typeof(MeshRenderer));
			var sign = Trigger("SignPost", new Vector3(-10, 1, -20), typeof(NavigationTrigger)).GetComponent<NavigationTrigger>();
			sign.pointerPrefab = Engine.MakePrefab(pointer).transform;
			sign.displayText = "The Storage Garden is this way";
			sign.color = Color.yellow;
			// The object starts inactive, and the gate's trigger is given it as its enableOnEntry
			// list.
			GameObject whatToDo = Make("WhatToDo", typeof(WhatToDo));
			whatToDo.SetActive(false);
			Trigger("Gate", new Vector3(0, 1, -25), typeof(GameplayTrigger)).GetComponent<GameplayTrigger>().enableOnEntry = new[] { whatToDo };
			Trigger("Pond", new Vector3(10, 1, -20), typeof(SplashTrigger)).transform.localScale = new Vector3(4, 2, 4);

			// The hedge keeps the default layer, which the pathfinder's ignore mask does not
			// include. The lawn goes on layer 13 with the ground.
			Thing("Hedge", new Vector3(6, 1, -10), null, typeof(BoxCollider)).transform.localScale = new Vector3(1, 2, 6);
			GameObject lawn = Thing("Lawn", new Vector3(14, 0, -10), null, typeof(BoxCollider));
			lawn.layer = 13;
			lawn.transform.localScale = new Vector3(6, 0.1f, 6);
			foreach (Vector3 p in new[] { new Vector3(-3, 1, -16), new Vector3(9, 1, -16), new Vector3(12, 1, -10), new Vector3(16, 1, 0) })
				Thing("Waypoint", p, null).tag = "Waypoint";
		}

		/// <summary>The storage garden: its display, the door back, and the map copy of the central garden.</summary>
		[Scene("storageGarden")]
		static void StorageGarden()
		{
			Transform garden = GardenBase("storageGarden");
			Display(garden, "PdfDisplay1", new Vector3(0, 1, 5));
			Thing("gardenDoor", new Vector3(0, 1, -15), garden);
			Door("DoorToGarden", new Vector3(3, 1, -15), garden, "garden", "Central Garden");
			GardenCentre("storageGardenCenter", "storageGarden", "Storage Garden");
			Transform map = MapGarden("garden", new Vector3(-60, 0, 0), "Central Garden");
			// The central garden's copy sits at x -60, so its children stand where the central
			// garden's objects are, shifted 60 to the left. For example, the door at x 20 there is
			// at x -40 here.
			Thing("CentralGardenCenter", new Vector3(-60, 0, 0), map);
			Thing("storageGardenDoor", new Vector3(-40, 1, 0), map);
			// All three viewpoints share one spot in the copy.
			foreach (string viewPoint in new[] { "PdfDisplay1", "PdfDisplay2", "VideoDisplay1" })
				Thing(viewPoint, new Vector3(-60, 1, 5), map);
			foreach (Vector3 p in new[] { new Vector3(-3, 1, -12), new Vector3(3, 1, -12) })
				Thing("Waypoint", p, null).tag = "Waypoint";
		}

		/// <summary>
		/// What every garden holds: the kept mission status, SmartFox, the GUI and its parts, the player, the cameras, the
		/// ground the map walks on (layer 13, just below the triggers) and the garden's root. The map looks straight down
		/// on the ground, 3 pixels a metre around the screen point (896, 96).
		/// </summary>
		static Transform GardenBase(string level)
		{
			// Music is picked by level name, giving gardenMusic or storageGardenMusic for the two
			// gardens.
			LevelMusic(level + "Music");
			GameObject player = Thing("Player", new Vector3(0, 1, -10), null, typeof(CharacterController), typeof(AudioSource), typeof(AutoMover), typeof(Footsteps));
			player.tag = "Player";
			player.layer = 8;
			GameObject eye = Thing("PlayerCamera", new Vector3(0, 1.8f, -10), player.transform, typeof(Camera));
			eye.tag = "MainCamera";
			Camera mapCamera = Thing("MapCamera", new Vector3(0, 80, 0), null, typeof(Camera)).GetComponent<Camera>();
			// Working the numbers: the bottom right quarter of a 1024 by 768 screen is 256 by 192
			// pixels, centred at (896, 96). Orthographic size 32 shows 64 metres top to bottom,
			// and 192 / 64 = 3.
			mapCamera.rect = new Rect(0.75f, 0, 0.25f, 0.25f);
			mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
			mapCamera.orthographic = true;
			mapCamera.orthographicSize = 32;
			// The ground is a 60 by 60 slab whose top sits at y -0.05.
			GameObject ground = Thing("Ground", new Vector3(0, -0.1f, 0), null, typeof(BoxCollider));
			ground.layer = 13;
			ground.transform.localScale = new Vector3(60, 0.1f, 60);
			Camera overviewCamera = Thing("OverviewCamera", new Vector3(0, 60, -40), null, typeof(Camera)).GetComponent<Camera>();
			overviewCamera.transform.LookAt(Vector3.zero);
			overviewCamera.enabled = false;

			GameObject gui = Make("GUI", typeof(GardenGUIManager), typeof(GardenHUD), typeof(GardenLaptop), typeof(ChatGUI), typeof(WhosOnlineGUI),
				typeof(AudioSource), typeof(GUIAudio), typeof(MapNavigation), typeof(CameraSwitcher), typeof(GardenPlayerClick), typeof(WaypointPathfinder),
				typeof(PdfManager), typeof(ContentTrailManager), typeof(ContentTrailMap), typeof(ContentTrailPathFinder), typeof(PDFOpener));
			gui.GetComponent<GardenHUD>().style = new GUIStyle();
			var laptop = gui.GetComponent<GardenLaptop>();
			laptop.windowRect = new Rect(112, 120, 800, 520);
			laptop.closeButtonRectangle = new Rect(880, 30, 40, 40);
			gui.GetComponent<ChatGUI>().windowRect = new Rect(112, 120, 560, 400);
			gui.GetComponent<WhosOnlineGUI>().windowRect = new Rect(682, 120, 230, 400);
			gui.GetComponent<MapNavigation>().mapCamera = mapCamera;
			var switcher = gui.GetComponent<CameraSwitcher>();
			switcher.movableCamera = eye.GetComponent<Camera>();
			switcher.overviewCamera = mapCamera;
			switcher.fullScreenOverviewCamera = overviewCamera;
			// The mask is 4 + 256 + 8192 = 8452. It leaves out layer 2 (the triggers), layer 8
			// (the player) and layer 13 (the ground and the lawn).
			gui.GetComponent<WaypointPathfinder>().layerToIgnore = 1 << 2 | 1 << 8 | 1 << 13;
			gui.GetComponent<PdfManager>().pdfXmlDocument = Text("Garden/PdfCatalogue.xml");
			gui.GetComponent<ContentTrailManager>().trailsXml = Text("Garden/ContentTrails.xml");

			Make("MissionStatus", typeof(DontDestroy), typeof(GardenMissionStatus)).GetComponent<GardenMissionStatus>().instructions = Text("Garden/Instructions.txt");
			MakeSmartFox();
			// The level's root is made last and returned; the scenes parent their displays and
			// doors to it.
			return Make(level).transform;
		}

		static GameObject Thing(string name, Vector3 position, Transform parent, params Type[] components)
		{
			GameObject go = Make(name, components);
			// Parenting comes first, so the position that follows is set in world space whatever
			// the parent's transform is.
			go.transform.parent = parent;
			go.transform.position = position;
			return go;
		}

		/// <summary>A trigger volume, on the Ignore Raycast layer so walks are not blocked by it.</summary>
		static GameObject Trigger(string name, Vector3 position, params Type[] components)
		{
			GameObject go = Thing(name, position, null, components);
			// The box collider is added after the given components, so callers list only the
			// behaviours they want.
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.layer = 2;
			return go;
		}

		static void Display(Transform garden, string name, Vector3 position)
		{
			Thing(name, position, garden, typeof(MeshRenderer), typeof(BoxCollider), typeof(PdfTexture), typeof(PdfContentViewer), typeof(PdfDisplay)).tag = "PdfDisplay";
		}

		static void Door(string name, Vector3 position, Transform parent, string level, string gardenName)
		{
			GameObject door = Trigger(name, position, typeof(GardenDoor));
			// Re-parenting after Trigger keeps the door's world position, because the
			// Transform.parent setter preserves it.
			door.transform.parent = parent;
			door.GetComponent<GardenDoor>().levelName = level;
			door.GetComponent<GardenDoor>().gardenName = gardenName;
		}

		static void GardenCentre(string name, string level, string gardenName)
		{
			// The centre stands at the origin with a solid box, and its levelToLoad is the
			// garden's own scene.
			GameObject centre = Thing(name, Vector3.zero, null, typeof(BoxCollider), typeof(GardenTrigger));
			centre.tag = "GardenCenter";
			centre.GetComponent<GardenTrigger>().levelToLoad = level;
			centre.GetComponent<GardenTrigger>().gardenName = gardenName;
		}

		/// <summary>The overview's copy of another garden: clicking it offers to go there.</summary>
		static Transform MapGarden(string level, Vector3 position, string gardenName)
		{
			// The copy is named after the level it leads to, and its levelToLoad is that same
			// level.
			GameObject map = Thing(level, position, null, typeof(BoxCollider), typeof(GardenTrigger));
			map.tag = "MapGarden";
			map.GetComponent<GardenTrigger>().levelToLoad = level;
			map.GetComponent<GardenTrigger>().gardenName = gardenName;
			return map.transform;
		}

		static void VideoScreen(string name, Vector3 position)
		{
			GameObject screen = Thing(name, position, null, typeof(MeshRenderer), typeof(AudioSource), typeof(BoxCollider), typeof(ClickToPlayVideo));
			screen.tag = "VideoPlayer";
			// The movie and its sound are named after the screen, as in VideoScreen1Movie and
			// VideoScreen1Sound.
			screen.GetComponent<ClickToPlayVideo>().video = new MovieTexture { name = name + "Movie", audioClip = new AudioClip { name = name + "Sound" } };
		}
	}
}
