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
			gui.GetComponent<SmarterBuildingHUD>().style = new GUIStyle();
			gui.GetComponent<BuildingAnalysisGUI>().analysisWindowRect = new Rect(262, 60, 500, 400);
			gui.GetComponent<SmartBuildingCabinetAnalysisGUI>().analysisWindowRect = new Rect(262, 60, 500, 400);
			gui.GetComponent<SmarterBuildingOverviewAnalysisGUI>().windowRectangle = new Rect(20, 60, 200, 300);
			gui.GetComponent<SmarterBuildingLaptop>().windowRect = new Rect(262, 60, 500, 450);
			gui.GetComponent<SmarterBuildingLaptop>().closeButtonRectangle = new Rect(740, 40, 30, 30);

			var mission = Make("MissionStatus", typeof(SmarterBuildingMissionStatus)).GetComponent<SmarterBuildingMissionStatus>();
			mission.networkXml = Text("SmarterBuilding/Network.xml");
			mission.catalogueXml = Text("SmarterBuilding/Catalogue.xml");
			mission.servicesXml = Text("SmarterBuilding/Services.xml");
			mission.buildingXml = Text("SmarterBuilding/Building.xml");
			Make("MissionTimer", typeof(MissionTimer));

			GameObject player = Make("Player", typeof(AutoMover), typeof(SmarterBuildingPlayerClick));
			player.tag = "Player";
			Camera playerCamera = Make("PlayerCamera", player.transform, typeof(Camera)).GetComponent<Camera>();
			// The map in the HUD's lower right corner.
			Camera map = Make("IsometricView5", typeof(Camera)).GetComponent<Camera>();
			map.rect = new Rect(0.695f, 0.005f, 0.3f, 0.2f);
			Camera fullScreen = Make("FullScreenOverview", typeof(Camera)).GetComponent<Camera>();
			fullScreen.enabled = false;
			Make("LaptopCamera", typeof(Camera));
			var switcher = Make("CameraSwitcher", typeof(CameraSwitcher)).GetComponent<CameraSwitcher>();
			switcher.movableCamera = playerCamera;
			switcher.overviewCamera = map;
			switcher.fullScreenOverviewCamera = fullScreen;
			Make("MapNavigation", typeof(MapNavigation)).GetComponent<MapNavigation>().mapCamera = map;

			GameObject room = Make("TheServerRoom");
			for (int i = 1; i <= 4; i++)
			{
				GameObject mount = Make("MountPoint" + i, room.transform, typeof(MeshRenderer));
				mount.tag = "MountPoint";
				mount.transform.position = new Vector3(2 * i, 0, 0);
			}
			GameObject cabinet = Make("Cabinet", typeof(BoxCollider), typeof(CabinetInfo));
			cabinet.tag = "Cabinet";
			Make("Glow", cabinet.transform, typeof(MeshRenderer), typeof(AnimatedGlow));
			Transform prefab = Engine.MakePrefab(cabinet).transform;
			var factory = Make("CabinetFactory", typeof(CabinetFactory)).GetComponent<CabinetFactory>();
			factory.dellCabinet = factory.hpCabinet = factory.ibmCabinet = prefab;

			MakeSmartFox();
			Make("Chat", typeof(ChatGUI), typeof(WhosOnlineGUI));
		}
	}
}
