/*
 * Builds two data centre scenes from code: the private cloud round and the mission results.
 * CloudRound starts from DataCentreMission, which adds the kept mission status, the chat
 * connection, the music and the level results. It then lays out the player, the cameras, the GUI,
 * the demand board with its two trigger lines, and the capacity graph with every prefab its
 * generator is handed. The results scene makes only the level results, its music, and one object
 * carrying the results window, a GUI manager and the end-of-mission GUI.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The private cloud round: the demand board's cubes start at x 6 and scroll left, one slot
		/// (a cube's width) in about six seconds, through the test line at x 2 and the go-live line at
		/// x 0, one row a level; the capacity graph lies beyond it, from z 100.
		/// </summary>
		[Scene("CloudRound")]
		static void CloudRound()
		{
			// The status is the one DataCentreMission returns, so the cloud network text lands on
			// the same object that already holds the round and the other mission texts.
			DataCentreMission(ServerRoomLevel.PrivateCloud).cloudXml = Text("DataCentre/CloudNetwork.xml");
			Make("TheServerRoom");
			GameObject player = Make("Player", typeof(AutoMover));
			player.tag = "Player";
			Camera playerCamera = Make("PlayerCamera", player.transform, typeof(Camera)).camera;
			Make("MissionTimer", typeof(MissionTimer));
			Camera map = Make("IsometricView5", typeof(Camera)).camera;
			Make("LaptopCamera", typeof(Camera));
			Make("GraphCamera", typeof(Camera));

			// Unlike round 1's room, this GUI gets no map navigation, analysis windows or rack
			// mover, and the camera switcher gets no full-screen overview camera.
			GameObject gui = Make("GUI", typeof(DatacenterGUIManager), typeof(HUDScript), typeof(Laptop), typeof(ChatGUI), typeof(WhosOnlineGUI),
				typeof(AudioSource), typeof(GUIAudio), typeof(CameraSwitcher));
			gui.GetComponent<HUDScript>().style = new GUIStyle();
			gui.GetComponent<Laptop>().windowRect = new Rect(262, 80, 500, 480);
			gui.GetComponent<Laptop>().closeButtonRectangle = new Rect(712, 60, 40, 40);
			gui.GetComponent<CameraSwitcher>().movableCamera = playerCamera;
			gui.GetComponent<CameraSwitcher>().overviewCamera = map;
			Make("OpsScreen", typeof(OpsScreenActivator));
			Make("Twitter", typeof(Twitter)).GetComponent<Twitter>().statusUrl = StatusUrl;

			var profiles = Make("DemandProfiles", typeof(DemandProfiles)).GetComponent<DemandProfiles>();
			profiles.demandsXml = Text("DataCentre/CloudDemands.xml");
			profiles.servicesXml = Text("DataCentre/CloudServices.xml");
			profiles.startPosition = Make("DemandStart").transform;
			profiles.startPosition.position = new Vector3(6, 0, 0);
			GameObject cube = Make("ServiceDemandCube", typeof(MeshRenderer), typeof(BoxCollider), typeof(ServiceDemandCube));
			cube.tag = "ServiceDemand";
			profiles.serviceDemandCube = Engine.MakePrefab(cube).transform;
			// Both lines are thin trigger boxes, 0.1 wide in x and 4 deep in z, centred at z 1.
			// The name picks x: TestLine at 2 and GoLiveLine at 0.
			foreach (var line in new[] { Make("TestLine", typeof(BoxCollider), typeof(TestLine)), Make("GoLiveLine", typeof(BoxCollider), typeof(GoLiveLine)) })
			{
				line.collider.isTrigger = true;
				line.transform.position = new Vector3(line.name == "TestLine" ? 2 : 0, 0, 1);
				line.transform.localScale = new Vector3(0.1f, 1, 4);
			}

			var graph = Make("GraphGenerator", typeof(ServiceList), typeof(GraphGenerator)).GetComponent<GraphGenerator>();
			// The graph's service list reads the same services text as the demand profiles, so
			// both work from one set of services.
			graph.GetComponent<ServiceList>().servicesXml = profiles.servicesXml;
			graph.startPoint = Make("GraphStart").transform;
			graph.startPoint.position = new Vector3(0, 0, 100);
			graph.iconStartPoint = Make("IconStart").transform;
			graph.iconStartPoint.position = new Vector3(-5, 0, 100);
			graph.markerLine = Make("MarkerLine", typeof(BoxCollider), typeof(TimelineMarker)).transform;
			graph.markerLine.collider.isTrigger = true;
			// Scaled to 400 and centred at z 300, the marker's unit box runs from z 100 to z 500,
			// so it begins where the graph starts.
			graph.markerLine.localScale = new Vector3(0.1f, 1, 400);
			graph.markerLine.position = new Vector3(0, 0, 300);
			graph.timelineMarker = Make("DemandMarker").transform;
			graph.demandTargetPoint = Make("DemandTarget").transform;
			graph.demandTargetPoint.position = new Vector3(0, 0, 115);
			graph.horizontalDemandGraphPiece = Engine.MakePrefab(Make("DemandLine", typeof(MeshRenderer))).transform;
			graph.capacityGraphPiece = Engine.MakePrefab(Make("CapacityLine", typeof(MeshRenderer))).transform;
			GameObject step = Make("DemandStep", typeof(BoxCollider), typeof(DemandTrigger));
			step.tag = "VerticalDemand";
			graph.verticalDemandGraphPiece = Engine.MakePrefab(step).transform;
			GameObject change = Make("DemandChange", typeof(BoxCollider), typeof(DemandChangePoint));
			change.tag = "DemandChange";
			graph.demandChangePoint = Engine.MakePrefab(change).transform;
			graph.icon = Make("ServiceIcon", typeof(MeshRenderer), typeof(BoxCollider), typeof(ServiceSelector)).transform;
		}

		/// <summary>The mission's results: the level results kept from the rounds, their window, and the way back to the globe (through the plain GUI manager).</summary>
		[Scene("DataCenterResults")]
		static void DataCenterResults()
		{
			Make("DataCenterLevelResults", typeof(DontDestroy), typeof(DataCenterLevelResults));
			LevelMusic("resultsMusic");
			Make("Results", typeof(DataCenterResultsGUI), typeof(StorageGUIManager), typeof(EndMissionGUI)).GetComponent<DataCenterResultsGUI>().resultsWindowTexture = new Texture2D("resultsWindow", 624, 468);
		}
	}
}
