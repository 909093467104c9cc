/*
 * Builds the storage mission's two scenes, a briefing and the storage test scene, and the helpers
 * that make their repeated pieces. StorageTestScene puts a player in the middle that carries the
 * screen manager and switcher. It then hangs the centre, left and right screens, the scanner, the
 * scan results and the policy analysis off that player's fields. Many objects are made inactive,
 * to be switched on later by the storage scripts. The helpers return what they make, so a caller
 * can assign it straight to a component field in one line. PolicyAnalysis is the one place that
 * reads data at build time: it makes one service button per entry of ServiceStorageOptions.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("StorageBriefing")]
		static void StorageBriefing()
		{
			var briefing = Make("Briefing", typeof(BriefingController)).GetComponent<BriefingController>();
			briefing.briefingText = Text("Storage/Briefing.txt");
			// The three briefing objects are bare GameObjects with no components; the controller
			// gets only their references.
			briefing.briefingObjects = new[] { Make("GrowthChart"), Make("ServiceScan"), Make("PolicyDial") };
			Make("BriefingText", typeof(TextMesh), typeof(AudioSource), typeof(TextTyper));
			LevelMusic("briefingMusic");
		}

		[Scene("StorageTestScene")]
		static void StorageTestScene()
		{
			Make("MissionStatus", typeof(StorageMissionStatus));
			LevelMusic("storageMusic");
			Make("GUIManager", typeof(StorageGUIManager));
			Make("HUD", typeof(StorageHUD));
			// ScannableItem shares the object with StorageManager, so both scripts can reach each
			// other through GetComponent.
			Make("StorageManager", typeof(StorageManager), typeof(ScannableItem)).GetComponent<StorageManager>().storageXml = Text("Storage/Storage.xml");
			MakeSmartFox();
			Make("Loss", typeof(Loss));

			// The player's chair turns between the three screens; each screen camera marks a view.
			GameObject player = Make("Player", typeof(Camera), typeof(StorageScreenManager), typeof(ScreenSwitcher));
			player.tag = "Player";
			var switcher = player.GetComponent<ScreenSwitcher>();
			switcher.enabled = false;
			// The three cameras differ only in their turn about the vertical axis: -90, 0 and 90
			// degrees for left, centre and right.
			switcher.leftScreenCam = ScreenCam("LeftScreenCam", -90);
			switcher.centerScreenCam = ScreenCam("CentreScreenCam", 0);
			switcher.rightScreenCam = ScreenCam("RightScreenCam", 90);
			var screens = player.GetComponent<StorageScreenManager>();
			screens.screenOverlayCam = Make("ScreenOverlayCam", typeof(Camera)).GetComponent<Camera>();
			screens.leftScreenTexture = new RenderTexture(512, 512, 24) { name = "LeftScreenTexture" };
			screens.centerScreenTexture = new RenderTexture(512, 512, 24) { name = "CentreScreenTexture" };
			screens.rightScreenTexture = new RenderTexture(512, 512, 24) { name = "RightScreenTexture" };

			// Centre screen: wakes into the briefing, with the storage figures for years 1 and 4.
			GameObject centre = screens.centreScreen = Make("CentreScreen", typeof(MeshFilter), typeof(MeshRenderer), typeof(AwakeDisplay), typeof(CentreStorageScreen));
			// Inactive returns the object it switched off, so it can wrap Make or Clickable inside
			// an assignment.
			screens.briefingHeader = Inactive(Make("BriefingHeader", centre.transform));
			screens.briefingText = Inactive(Make("BriefingText", centre.transform));
			GameObject rotation = Inactive(Clickable("RotationButton", centre.transform, typeof(RotationButton)));
			// The rotation button starts inactive and is listed for AwakeDisplay, so it only comes
			// into play when the centre screen wakes.
			centre.GetComponent<AwakeDisplay>().enabledOnAwake = new[] { rotation };
			Stats("Year1Storage", centre.transform, 1);
			Stats("Year4Storage", centre.transform, 4);
			var timer = Make("StorageTimer", centre.transform, typeof(StorageTimer)).GetComponent<StorageTimer>();
			// The slices are stored by index into an array that StorageTimer must already hold
			// with at least five places. FillArt runs after this setup and only fills null fields,
			// so it cannot size this array in time.
			for (int i = 0; i < 5; i++) timer.timerSlices[i] = Make("TimerSlice" + i, timer.transform, typeof(MeshRenderer)).GetComponent<Renderer>();

			// Left screen: the scanner, the scan results, then the storage policy analysis.
			GameObject left = screens.leftScreen = Inactive(Make("LeftScreen", typeof(LeftStorageScreen)));
			var scanner = screens.scanner = Make("Scanner", left.transform, typeof(Scanner), typeof(StorageScanner)).GetComponent<Scanner>();
			// Range(0, 3) makes ScanRing0 to ScanRing2, and both colour arrays below have three
			// entries to match them one for one.
			scanner.scanRings = Enumerable.Range(0, 3).Select(i => Make("ScanRing" + i, scanner.transform, typeof(MeshRenderer))).ToArray();
			scanner.scanColors1 = new[] { Color.blue, Color.blue, Color.blue };
			scanner.scanColors2 = new[] { Color.green, Color.green, Color.green };
			scanner.scannerLights = Enumerable.Range(0, 2).Select(i => Make("ScannerLight" + i, scanner.transform, typeof(MeshRenderer))).ToArray();
			scanner.scannerLightColors = new[] { Color.yellow, Color.yellow };
			var scan = screens.scanButton = Clickable("ScanButton", left.transform, typeof(TextMesh), typeof(ScanButton)).GetComponent<ScanButton>();
			scan.scanner = scanner;
			scan.display = scan.GetComponent<TextMesh>();
			scan.display.text = "Scan";
			// The scan button lists itself to deactivate, so it hides once the scan is done.
			scan.deactivateOnComplete = new[] { scan.gameObject };
			GameObject results = screens.scanResults = Inactive(Make("ScanResults", left.transform));
			var resultsButton = Clickable("ScanResultsButton", results.transform, typeof(TextMesh), typeof(ScanResultsButton)).GetComponent<ScanResultsButton>();
			resultsButton.GetComponent<TextMesh>().text = "Analyse";
			resultsButton.text = Text("Storage/ScanResults.txt");
			resultsButton.typer = Make("ScanResultsText", results.transform, typeof(TextMesh), typeof(AudioSource), typeof(TextTyper)).GetComponent<TextTyper>();
			resultsButton.screenObjects = new[] { resultsButton.typer.gameObject };
			screens.screen2Panel = Inactive(Make("Screen2Panel", left.transform));
			// Unlike Screen2Panel, Screen5Panel is left active.
			screens.screen5Panel = Make("Screen5Panel", left.transform);
			// PolicyAnalysis returns the StoragePolicy object, already inactive, so the results
			// button has something to switch on.
			resultsButton.storagePolicyActivator = PolicyAnalysis(left.transform);

			screens.rightScreen = Inactive(Make("RightScreen", typeof(RightStorageScreen)));

			// The analyser panel and the storage building.
			Make("BusinessServiceSelector", typeof(BusinessServiceSelector));
			Make("BSStorageAnalyzer", typeof(BSStorageAnalyzer));
			// Each graph camera renders into its own named 128 by 128 texture rather than to the
			// screen.
			Make("TotalCostOfStorageGraph", typeof(Camera), typeof(TotalCostOfStorageGraph)).camera.targetTexture = new RenderTexture(128, 128, 24) { name = "TotalCostOfStorage" };
			Make("BusinessPerformanceGraph", typeof(Camera), typeof(BusinessPerformanceGraph)).camera.targetTexture = new RenderTexture(128, 128, 24) { name = "BusinessPerformance" };
			var building = Make("StorageBuilding", typeof(StorageBuildingGUI)).GetComponent<StorageBuildingGUI>();
			building.particleRenderTexture = new RenderTexture(64, 64, 24) { name = "Particles" };
			building.buildingFloorHeight = 40;
			building.x = 860;
			building.startY = 700;
			building.floorEndX = 960;
			building.floorEndY = 700;
			building.speed = 200;
		}

		/// <summary>The policy analysis: service and option buttons, EQ lines, bar chart, indicators and target lozenges.</summary>
		static GameObject PolicyAnalysis(Transform screen)
		{
			var analysis = Inactive(Make("StoragePolicy", screen, typeof(ServiceAnalysis))).GetComponent<ServiceAnalysis>();
			Transform t = analysis.transform;
			// The using block closes the file once it is read. A missing file throws from
			// File.OpenRead before any button is made.
			using (var file = File.OpenRead(Path.Combine(DataFolder, "Storage/ServiceStorageOptions.xml")))
				analysis.serviceOptions = (ServiceStorageOptions[])new XmlSerializer(typeof(ServiceStorageOptions[])).Deserialize(file);
			// Buttons follow the XML's entry order and are named after each entry's id, so two
			// entries with one id give two objects of the same name.
			analysis.serviceButtons = analysis.serviceOptions.Select(o => Clickable(o.id, t, typeof(ServiceSelectButton)).GetComponent<ServiceSelectButton>()).ToArray();
			analysis.optionButtons = Enumerable.Range(0, 5).Select(i => Clickable("Policy" + (i + 1), t, typeof(OptionButton)).GetComponent<OptionButton>()).ToArray();
			for (int i = 0; i < 5; i++)
			{
				// The casts give the five option buttons PolicyNumber values 0 to 4 in order.
				// policyOnIndicators is indexed like timerSlices, so it must already have five
				// places.
				analysis.optionButtons[i].policyNumber = (PolicyNumber)i;
				analysis.policyOnIndicators[i] = Make("PolicyOn" + (i + 1), t);
			}
			analysis.primaryEQ = EQ("PrimaryEQ", t);
			analysis.secondaryEQ = EQ("SecondaryEQ", t);
			analysis.archiveEQ = EQ("ArchiveEQ", t);
			analysis.barChart = Make("BarChart", t, typeof(BarChart)).GetComponent<BarChart>();
			// Four bars, Bar0 to Bar3, sit under the bar chart's object.
			analysis.barChart.bars = Enumerable.Range(0, 4).Select(i => Make("Bar" + i, analysis.barChart.transform, typeof(MeshRenderer), typeof(Bar)).GetComponent<Bar>()).ToArray();
			analysis.regulatoryTargetLozenge = Make("RegulatoryTarget", t, typeof(MeshRenderer));
			analysis.financeTargetLozenge = Make("FinanceTarget", t, typeof(MeshRenderer));
			analysis.businessTargetLozenge = Make("BusinessTarget", t, typeof(MeshRenderer));
			analysis.targetHitColor = Color.green;
			analysis.targetMissedColor = Color.red;
			analysis.targetsText = Make("TargetsText", t);
			analysis.serviceSelectText = Inactive(Make("SelectAServiceText", t));
			// Twelve objects are hidden on awake: the five option buttons, the three EQ lines, the
			// targets text and the three lozenges. The service buttons and the bar chart are left
			// out of this list.
			analysis.deactivateOnAwake = analysis.optionButtons.Select(b => b.gameObject)
				.Concat(new[] { analysis.primaryEQ.gameObject, analysis.secondaryEQ.gameObject, analysis.archiveEQ.gameObject, analysis.targetsText,
					analysis.regulatoryTargetLozenge, analysis.financeTargetLozenge, analysis.businessTargetLozenge }).ToArray();
			return analysis.gameObject;
		}

		static Camera ScreenCam(string name, float turn)
		{
			var cam = Make(name, typeof(Camera)).GetComponent<Camera>();
			cam.enabled = false;
			cam.transform.rotation = Quaternion.Euler(0, turn, 0);
			return cam;
		}

		/// <summary>Something the mouse can point at: a box to see and to hit.</summary>
		static GameObject Clickable(string name, Transform parent, params Type[] components)
		{
			// MeshRenderer and BoxCollider always come first, then any extra components. A null
			// parent leaves the object at the top of the scene.
			return Make(name, parent, new[] { typeof(MeshRenderer), typeof(BoxCollider) }.Concat(components).ToArray());
		}

		static GameObject Inactive(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		static void Stats(string name, Transform parent, int year)
		{
			var stats = Make(name, parent, typeof(MeshRenderer), typeof(StorageStats)).GetComponent<StorageStats>();
			stats.year = year;
			// The grid objects are named after the stats object, so Year1Storage and Year4Storage
			// get distinct names such as Year1StoragePrimaryGrid.
			stats.primaryGrid = Make(name + "PrimaryGrid", stats.transform, typeof(MeshRenderer));
			stats.secondaryGrid = Make(name + "SecondaryGrid", stats.transform, typeof(MeshRenderer));
			stats.primaryGridColor = Color.blue;
			stats.secondaryGridColor = Color.green;
		}

		static EQLine EQ(string name, Transform parent)
		{
			var eq = Make(name, parent, typeof(EQLine)).GetComponent<EQLine>();
			eq.eqSelector = Make(name + "Selector", eq.transform).transform;
			for (int i = 0; i < 5; i++)
			{
				// eqPositions must already hold five places. localPosition is set after parenting,
				// so the positions are spaced along the EQ line itself; for example, Level3 sits
				// at x 3 from the line.
				eq.eqPositions[i] = Make(name + "Level" + i, eq.transform).transform;
				eq.eqPositions[i].localPosition = new Vector3(i, 0, 0);
			}
			return eq;
		}
	}
}
