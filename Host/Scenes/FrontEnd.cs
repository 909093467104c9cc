/*
 * Builds the front-end scenes: the globe with one ring per mission, and three small scenes that
 * each hold a single scripted object. Globe makes the main and midpoint cameras, the globe and one
 * shared letter prefab, then calls Ring four times. Each ring is parented to the globe and wired
 * to its own highlight and camera, the shared midpoint camera and the shared letter.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("globe")]
		static void Globe()
		{
			Make("PlanetGUI", typeof(PlanetGUI));
			Make("GUIAudio", typeof(GUIAudio));
			Make("Music", typeof(AudioSource), typeof(GameMusic));
			LevelMusic("globeMusic");
			GameObject main = Make("Main Camera", typeof(Camera));
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0, 0, -30);
			Camera midPoint = Make("MidPointCamera", typeof(Camera)).camera;
			midPoint.enabled = false;
			midPoint.transform.position = new Vector3(0, 20, -20);
			midPoint.transform.LookAt(Vector3.zero);
			Transform globe = Make("Globe", typeof(BoxCollider), typeof(MissionListClick), typeof(Rotate), typeof(DragRotate)).transform;
			TextMesh letter = Engine.MakePrefab(Make("Letter", typeof(TextMesh), typeof(MeshRenderer))).GetComponent<TextMesh>();
			// The data centre ring loads the ConsolidationBriefing scene, while its overview text
			// comes from CloudComputingBriefing.txt. The level name and the briefing file are
			// separate arguments.
			Ring("DataCentreRing", "Cloud Computing Mission", "ConsolidationBriefing", "CloudComputingBriefing", new Vector3(0, 0, -5), globe, midPoint, letter);
			Ring("StorageRing", "Storage Mission", "StorageBriefing", "StorageBriefing", new Vector3(5, 0, 0), globe, midPoint, letter);
			Ring("GardenRing", "Garden of Learning", "garden", "GardenBriefing", new Vector3(0, 0, 5), globe, midPoint, letter);
			Ring("BuildingRing", "Smarter Building", "SmarterBuilding", "SmarterBuildingBriefing", new Vector3(-5, 0, 0), globe, midPoint, letter);
		}

		/// <summary>A mission's ring on the globe, with its highlight, its camera and its briefing.</summary>
		static void Ring(string name, string text, string levelName, string briefing, Vector3 position, Transform globe, Camera midPoint, TextMesh letter)
		{
			GameObject ring = Make(name, globe, typeof(BoxCollider), typeof(CircularText), typeof(ClickZoom), typeof(MissionOverviewGUI));
			ring.transform.position = position;
			Transform highlight = Make(name + "Highlight", ring.transform).transform;
			highlight.gameObject.SetActive(false);
			Camera camera = Make(name + "Camera", ring.transform, typeof(Camera)).camera;
			camera.enabled = false;
			// The camera sits at twice the ring's offset from the origin and looks back at the
			// ring. For the data centre ring at (0, 0, -5), it stands at (0, 0, -10).
			camera.transform.position = position * 2;
			camera.transform.LookAt(ring.transform);
			CircularText circularText = ring.GetComponent<CircularText>();
			circularText.text = text;
			circularText.letter = letter;
			circularText.highlight = highlight;
			ClickZoom zoom = ring.GetComponent<ClickZoom>();
			zoom.globe = globe;
			zoom.missionCamera = camera;
			zoom.midPointCamera = midPoint;
			zoom.highlight = highlight;
			MissionOverviewGUI overview = ring.GetComponent<MissionOverviewGUI>();
			overview.levelName = levelName;
			overview.missionBriefing = Text("FrontEnd/" + briefing + ".txt");
			overview.enabled = false;
		}

		[Scene("splashscreen")]
		static void SplashScreen()
		{
			Make("SplashScreen", typeof(SplashScreenScript));
		}

		[Scene("closesplash")]
		static void CloseSplash()
		{
			// Inside Scenes the name CloseSplash means this method, so the component type has to
			// be named through global::.
			Make("CloseSplash", typeof(global::CloseSplash));
		}

		[Scene("planeclick")]
		static void PlaneClick()
		{
			Make("Main Camera", typeof(Camera)).tag = "MainCamera";
			Make("Plane", typeof(BoxCollider), typeof(PlaneClickScript));
		}
	}
}
