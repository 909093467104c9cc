/*
 * Builds the SmarterBuilding scene from plain objects. A GUI object carries the HUD and analysis
 * windows, and the mission status gets its four XML files from the data folder. The player has a
 * camera, next to a top-down map camera and a camera switcher. A small server room holds the mount
 * points, the floor and the waypoints, and one cabinet prefab serves the factory's three vendor
 * fields. The chat connection comes last. Once this setup returns, the wrapper that Register
 * installs runs FillArt, so any texture, font, clip, material or array left unset here gets a
 * placeholder.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("SmarterBuilding")]
		static void SmarterBuilding()
		{
			// The GUI first, so its Update samples a click before the player's click handler reads it.
			GameObject gui = Make("GUI", typeof(SmarterBuildingGUIManager), typeof(SmarterBuildingHUD), typeof(BuildingAnalysisGUI),
				typeof(SmartBuildingCabinetAnalysisGUI), typeof(SmarterBuildingOverviewAnalysisGUI), typeof(SmarterBuildingLaptop), typeof(GUIAudio));
			// FillArt fills only textures, fonts, clips, materials and arrays, so a GUIStyle field
			// has to be set here.
			gui.GetComponent<SmarterBuildingHUD>().style = new GUIStyle();
			// This rect and the cabinet window's rect are the same 500 by 400 area at (262, 60),
			// so the two windows cover the same place on screen.
			gui.GetComponent<BuildingAnalysisGUI>().analysisWindowRect = new Rect(262, 60, 500, 400);
			gui.GetComponent<SmartBuildingCabinetAnalysisGUI>().analysisWindowRect = new Rect(262, 60, 500, 400);
			gui.GetComponent<SmarterBuildingOverviewAnalysisGUI>().windowRectangle = new Rect(20, 60, 200, 300);
			gui.GetComponent<SmarterBuildingLaptop>().windowRect = new Rect(262, 60, 500, 450);
			// The button spans x 740 to 770 and y 40 to 70. The laptop window's right edge is at
			// 262 + 500 = 762, so the button sits across the window's top-right corner.
			gui.GetComponent<SmarterBuildingLaptop>().closeButtonRectangle = new Rect(740, 40, 30, 30);

			var mission = Make("MissionStatus", typeof(SmarterBuildingMissionStatus)).GetComponent<SmarterBuildingMissionStatus>();
			// Text reads each file under the data folder and names the asset after the file
			// without its extension, here "Network". It throws when the folder or the file is
			// missing.
			mission.networkXml = Text("SmarterBuilding/Network.xml");
			mission.catalogueXml = Text("SmarterBuilding/Catalogue.xml");
			mission.servicesXml = Text("SmarterBuilding/Services.xml");
			mission.buildingXml = Text("SmarterBuilding/Building.xml");
			Make("MissionTimer", typeof(MissionTimer));
			LevelMusic("buildingMusic");

			GameObject player = Make("Player", typeof(AutoMover), typeof(SmarterBuildingPlayerClick));
			player.tag = "Player";
			// AutoMover keeps the player's own height while it walks, so the player stays at 0.5,
			// the same height as the waypoints below.
			player.transform.position = new Vector3(0, 0.5f, 0);
			Camera playerCamera = Make("PlayerCamera", player.transform, typeof(Camera)).GetComponent<Camera>();
			// The map in the HUD's lower right corner looks straight down on the room, 15.36 pixels a metre
			// around the screen point (865.28, 80.64) over (5, -1).
			Camera map = Make("IsometricView5", typeof(Camera)).GetComponent<Camera>();
			// In viewport fractions this spans x 0.695 to 0.995 and y 0.005 to 0.205.
			map.rect = new Rect(0.695f, 0.005f, 0.3f, 0.2f);
			// The camera is 20 above the floor's centre (5, -1), and a 90 degree turn about x
			// points it straight down.
			map.transform.position = new Vector3(5, 20, -1);
			map.transform.rotation = Quaternion.Euler(90, 0, 0);
			map.orthographic = true;
			map.aspect = 2;
			Camera fullScreen = Make("FullScreenOverview", typeof(Camera)).GetComponent<Camera>();
			// SwitchToOverview only reads this camera's state as the pose to blend the movable
			// camera to. Disabled, it does not render on its own.
			fullScreen.enabled = false;
			Make("LaptopCamera", typeof(Camera));
			var switcher = Make("CameraSwitcher", typeof(CameraSwitcher)).GetComponent<CameraSwitcher>();
			switcher.movableCamera = playerCamera;
			switcher.overviewCamera = map;
			switcher.fullScreenOverviewCamera = fullScreen;
			Make("MapNavigation", typeof(MapNavigation)).GetComponent<MapNavigation>().mapCamera = map;

			// A row of four mount points on the floor the map walks on (layer 13), a waypoint at each end of the aisle before it.
			GameObject room = Make("TheServerRoom");
			// The four mount points land at x = 2, 4, 6 and 8 on the line z = 0.
			for (int i = 1; i <= 4; i++)
			{
				GameObject mount = Make("MountPoint" + i, room.transform, typeof(MeshRenderer));
				mount.tag = "MountPoint";
				mount.transform.position = new Vector3(2 * i, 0, 0);
			}
			GameObject floor = Make("Floor", room.transform, typeof(BoxCollider));
			floor.layer = 13;
			floor.transform.position = new Vector3(5, 0, -1);
			// The floor is centred at (5, -1) with scale 14 by 8, so it covers x from -2 to 12 and
			// z from -5 to 3. That takes in every mount point and both waypoints at x -1 and 11, z
			// -3.
			floor.transform.localScale = new Vector3(14, 0.1f, 8);
			foreach (float x in new[] { -1f, 11f })
				Thing("Waypoint", new Vector3(x, 0.5f, -3), room.transform).tag = "Waypoint";
			// This is a bit mask with only layer 2 set, so its value is 4.
			Make("WaypointPathfinder", typeof(WaypointPathfinder)).GetComponent<WaypointPathfinder>().layerToIgnore = 1 << 2;
			GameObject cabinet = Make("Cabinet", typeof(BoxCollider), typeof(CabinetInfo));
			cabinet.tag = "Cabinet";
			Make("Glow", cabinet.transform, typeof(MeshRenderer), typeof(AnimatedGlow));
			Transform prefab = Engine.MakePrefab(cabinet).transform;
			var factory = Make("CabinetFactory", typeof(CabinetFactory)).GetComponent<CabinetFactory>();
			// All three vendor fields share one prefab, so every vendor's cabinet comes out the
			// same.
			factory.dellCabinet = factory.hpCabinet = factory.ibmCabinet = prefab;

			// The same connection setup as the hub, made before the chat windows.
			MakeSmartFox();
			Make("Chat", typeof(ChatGUI), typeof(WhosOnlineGUI));
		}
	}
}
