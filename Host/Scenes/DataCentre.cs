using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>What the data centre scenes hold: the mission status with its data and the level results, kept across the mission's scenes, the chat connection and the music.</summary>
		static ServerRoomMissionStatus DataCentreMission(ServerRoomLevel round)
		{
			var status = Make("ServerRoomMissionStatus", typeof(DontDestroy)).AddComponent<ServerRoomMissionStatus>();
			status.round = round;
			status.networkXml = Text("DataCentre/Network.xml");
			status.catalogueXml = Text("DataCentre/CabinetCatalogue.xml");
			status.virtualizeTemplateId = "V";
			status.consolidationBriefing = Text("DataCentre/ConsolidationBriefing.txt");
			status.consolidationInstructions = Text("DataCentre/ConsolidationInstructions.txt");
			status.virtualizationInstructions = Text("DataCentre/VirtualizationInstructions.txt");
			status.cloudInstructions = Text("DataCentre/CloudInstructions.txt");
			MakeSmartFox();
			Make("Music", typeof(AudioSource), typeof(GameMusic));
			LevelMusic("levelMusic");
			Make("DataCenterLevelResults", typeof(DontDestroy), typeof(DataCenterLevelResults));
			return status;
		}

		[Scene("ConsolidationBriefing")]
		static void ConsolidationBriefing()
		{
			DataCentreMission(ServerRoomLevel.MissionBriefing);
			var comic = Make("Comic", typeof(ComicBookGUI)).GetComponent<ComicBookGUI>();
			comic.comicXml = Text("DataCentre/BriefingComic.xml");
			comic.comicBackgrounds = new Texture[] { Blank("frame1"), Blank("frame2"), Blank("frame3") };
			Make("GUIAudio", typeof(AudioSource), typeof(GUIAudio));
			// The briefing note shows when the mission status plays it.
			Make("BriefingNote", typeof(MissionBriefingGUI)).GetComponent<MissionBriefingGUI>().enabled = false;
			Make("MissionBriefingScreen", typeof(MeshRenderer));
			Make("DatacenterCamera", typeof(Camera));
			Make("StartPointCamera", typeof(Camera));
			Make("PopupCamera", typeof(Camera), typeof(PopupCamera));
			GameObject player = Make("Player");
			player.tag = "Player";
			Make("PlayerCamera", player.transform, typeof(Camera));
		}

		/// <summary>
		/// Round 1's room, with the master control panel by the entrance (a cabinet clicked in the room
		/// shows on its stand, the catalogue beside it), the expert and the manager, the servers' hum,
		/// and a cooling unit with a tooltip.
		/// </summary>
		[Scene("ServerRoom")]
		static void ServerRoom()
		{
			ServerRoom(ServerRoomLevel.Consolidation);
			var factory = (CabinetFactory)Object.FindObjectOfType(typeof(CabinetFactory));
			foreach (Transform cabinet in new[] { factory.dellCabinet, factory.hpCabinet, factory.ibmCabinet })
			{
				cabinet.gameObject.AddComponent<CabinetSelector>();
				Engine.MakePrefab(Make("AnalysisTrigger", cabinet, typeof(AnalysisTrigger)));
			}
			Camera panelCamera = Make("MasterControlPanelCamera", typeof(Camera)).camera;
			panelCamera.transform.position = new Vector3(-10, 1, -16);
			panelCamera.enabled = false;
			var panel = Make("MasterControlPanel", typeof(MasterControlPanel)).GetComponent<MasterControlPanel>();
			panel.activeCabinetLocation = Make("ActiveCabinetLocation", panel.transform, typeof(PositionGizmo)).transform;
			panel.transform.position = new Vector3(-10, 0, -10);
			panel.catalogueRect = new Rect(20, 20, 300, 200);
			panel.serviceRect = new Rect(20, 240, 300, 200);
			panel.decomissionRect = new Rect(20, 460, 300, 100);
			var item = Clickable("CatalogueIBM", null).AddComponent<CatalogueItem>();
			item.transform.position = new Vector3(-12, 1, -12);
			item.masterControlPanelCamera = panelCamera;
			item.catalogueText = "IBM x3950: 2000 transactions a second, 8 kW";
			var service = Clickable("BusinessService", null).AddComponent<DraggableBusinessService>();
			service.transform.position = new Vector3(-8, 1, -12);
			service.masterControlPanelCamera = panelCamera;

			Make("Expert", typeof(ExpertNPC));
			Make("Manager", typeof(ManagerNPC));
			Make("ServerHum", typeof(AudioSource), typeof(PitchRandomiser)).audio.clip = new AudioClip { name = "hum" };
			GameObject cooler = Clickable("CoolingUnit", null);
			cooler.transform.position = new Vector3(14, 1, -10);
			cooler.AddComponent<GameObjectTooltip>().text = "Cooling unit";
		}

		/// <summary>
		/// Ten rows of ten cabinets (x 0 to 9, z 0 to 54) on mount points mp001 to mp100, two free
		/// mount points beyond them, aisles before the rows (floor strips Aisle0 to Aisle10 on the
		/// map's layer 13) with a waypoint at each end, and the player outside the front aisle.
		/// </summary>
		static ServerRoomMissionStatus ServerRoom(ServerRoomLevel round)
		{
			ServerRoomMissionStatus status = DataCentreMission(round);
			Make("TheServerRoom");
			for (int i = 0; i < 102; i++)
			{
				GameObject mountPoint = Make(string.Format("mp{0:000}", i + 1), typeof(MeshRenderer), typeof(CabinetGizmo));
				mountPoint.tag = "MountPoint";
				mountPoint.transform.position = i < 100 ? new Vector3(i % 10, 0, 6 * (i / 10)) : new Vector3(i - 100, 0, 60);
			}
			for (int k = 0; k < 11; k++)
			{
				GameObject aisle = Make("Aisle" + k, typeof(BoxCollider));
				aisle.layer = 13;
				aisle.transform.position = new Vector3(4.5f, 0, 6 * k - 3);
				aisle.transform.localScale = new Vector3(10, 0.1f, 4);
				foreach (float x in new[] { -2f, 11.5f })
				{
					GameObject waypoint = Make("Waypoint", typeof(WaypointGizmo));
					waypoint.tag = "Waypoint";
					waypoint.transform.position = new Vector3(x, 0.5f, 6 * k - 3);
				}
			}

			var factory = Make("CabinetFactory", typeof(CabinetFactory)).GetComponent<CabinetFactory>();
			factory.dellCabinet = CabinetPrefab("DellCabinetPE1800");
			factory.hpCabinet = CabinetPrefab("HPCabinetProliant");
			factory.ibmCabinet = CabinetPrefab("IBMCabinetX3950");

			GameObject player = Make("Player", typeof(BoxCollider), typeof(AutoMover), typeof(PlayerClick));
			player.tag = "Player";
			player.layer = 2;
			player.transform.position = new Vector3(4.5f, 0.5f, -8);
			Camera playerCamera = Make("PlayerCamera", player.transform, typeof(Camera)).camera;
			GameObject trigger = Make("TimerStartTrigger", typeof(BoxCollider), typeof(TimerStartTrigger));
			trigger.layer = 2;
			trigger.collider.isTrigger = true;
			trigger.transform.position = new Vector3(4.5f, 0.5f, -5.5f);
			trigger.transform.localScale = new Vector3(16, 2, 1);
			Make("StartHereBlock", typeof(MeshRenderer), typeof(BoxCollider), typeof(StartHereBlock)).transform.position = new Vector3(4.5f, 0.5f, -10);
			Make("MissionTimer", typeof(MissionTimer));
			Make("WaypointPathfinder", typeof(WaypointPathfinder)).GetComponent<WaypointPathfinder>().layerToIgnore = 1 << 2;

			// The map in the HUD's bottom right corner, and the cameras the views switch to.
			Camera map = Make("IsometricView5", typeof(Camera)).camera;
			map.rect = new Rect(712 / 1024f, 4 / 768f, 307 / 1024f, 153.5f / 768f);
			Camera overview = Make("OverviewCamera", typeof(Camera)).camera;
			overview.transform.position = new Vector3(4.5f, 60, 27);
			overview.transform.rotation = Quaternion.Euler(90, 0, 0);
			overview.enabled = false;
			Make("LaptopCamera", typeof(Camera));
			Make("AnalysisCamera", typeof(Camera));
			Make("StartViewCam", typeof(Camera)).camera.enabled = false;

			GameObject gui = Make("GUI", typeof(DatacenterGUIManager), typeof(HUDScript), typeof(Laptop), typeof(CabinetAnalysisGUI),
				typeof(OverviewAnalysisGUI), typeof(ChatGUI), typeof(WhosOnlineGUI), typeof(AudioSource), typeof(GUIAudio), typeof(MapNavigation), typeof(CameraSwitcher),
				typeof(RackDeviceMoverGUI));
			gui.GetComponent<HUDScript>().style = new GUIStyle();
			gui.GetComponent<Laptop>().windowRect = new Rect(262, 80, 500, 480);
			gui.GetComponent<Laptop>().closeButtonRectangle = new Rect(712, 60, 40, 40);
			gui.GetComponent<CabinetAnalysisGUI>().analysisWindowRect = new Rect(262, 80, 500, 480);
			gui.GetComponent<OverviewAnalysisGUI>().windowRectangle = new Rect(780, 20, 220, 260);
			gui.GetComponent<MapNavigation>().mapCamera = map;
			var switcher = gui.GetComponent<CameraSwitcher>();
			switcher.movableCamera = playerCamera;
			switcher.overviewCamera = map;
			switcher.fullScreenOverviewCamera = overview;
			Make("Twitter", typeof(Twitter), typeof(TwitterPopup)).GetComponent<Twitter>().statusUrl = StatusUrl;
			return status;
		}

		/// <summary>A cabinet model as CabinetFactory instantiates it: its data, a box to click, and a glow.</summary>
		static Transform CabinetPrefab(string model)
		{
			GameObject cabinet = Make(model, typeof(MeshRenderer), typeof(BoxCollider), typeof(CabinetInfo), typeof(AnimatedGlow), typeof(ServerInfo));
			cabinet.tag = "Cabinet";
			return Engine.MakePrefab(cabinet).transform;
		}
	}
}
