/*
 * Sets up the small world scenes: login terminal, office, showroom, fly-through and
 * click-to-start, plus an empty scene. Each setup creates objects and wires references between
 * them. FillArt afterwards covers the art fields left null. The fly-through names "office" as the
 * scene to load when it completes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>Small scenes for the scripts that act only in the 3D world.</summary>
	public static partial class Scenes
	{
		/// <summary>A terminal types its greeting, then shows the login prompt.</summary>
		[Scene("login")]
		static void Login()
		{
			GameObject prompt = Make("LoginPrompt", typeof(TextMesh), typeof(Blinking3DCursor));
			// The prompt starts inactive and is handed to the typer as the object to activate once
			// typing completes.
			prompt.SetActive(false);
			AutoTyper typer = Make("Terminal", typeof(TextMesh), typeof(AudioSource), typeof(TextTyper), typeof(AutoTyper)).GetComponent<AutoTyper>();
			// This reads Misc/terminal.txt from the data folder as an asset named "terminal".
			typer.text = Text("Misc/terminal.txt");
			typer.activateAfterComplete = prompt;
		}

		/// <summary>The office: people at work, charts, displays and lights that come on in turn.</summary>
		[Scene("office")]
		static void Office()
		{
			Make("Receptionist", typeof(Animation), typeof(AnimatedGirl));
			// The visitor's route follows array order: first (0, 1, 4), then (4, 0, 4).
			Transform[] route = { Make("VisitorStop1").transform, Make("VisitorStop2").transform };
			route[0].position = new Vector3(0, 1, 4);
			route[1].position = new Vector3(4, 0, 4);
			GameObject visitor = Make("Visitor", typeof(CharacterController), typeof(MovingNPC));
			visitor.GetComponent<MovingNPC>().waypoints = route;
			Mood mood = Make("Manager", typeof(MeshRenderer), typeof(Mood)).GetComponent<Mood>();
			mood.happyColor = Color.green;
			mood.sadColor = Color.red;

			GameObject security = Make("SecurityCamera", typeof(Camera), typeof(CameraWaypointPath));
			// The path script moves the camera on its own object.
			security.GetComponent<CameraWaypointPath>().movingCamera = security.GetComponent<Camera>();
			// Two points at height 3, both tagged Waypoint.
			foreach (Vector3 at in new[] { new Vector3(0, 3, 2), new Vector3(2, 3, 0) })
			{
				GameObject point = Make("CameraPoint");
				point.tag = "Waypoint";
				point.transform.position = at;
			}

			Make("Trolley", typeof(ForwardMovement));
			Make("Printer", typeof(Shake));
			Make("ExitSign", typeof(MeshRenderer), typeof(FlashMaterial));
			GameObject plant = Clickable("Plant", null);
			Make("PlantLabel", plant.transform, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>().text = "Ficus";
			// This material is set here, so FillArt skips it and the highlight is yellow instead
			// of a blank placeholder.
			plant.AddComponent<Highlighter>().highlightMaterial = new Material((Shader)null) { name = "highlight", color = Color.yellow };
			Make("Main Camera", typeof(Camera)).tag = "MainCamera";
			GameObject door = Clickable("ServerDoor", null);
			door.transform.position = new Vector3(0, 0, 10);
			// The door stands at z = 10 as a slab 1 wide, 2 high and 0.2 deep.
			door.transform.localScale = new Vector3(1, 2, 0.2f);
			// The rotated panel is a separate top-level object, not a child of the door.
			door.AddComponent<TransformRotaterTrigger>().toRotate = Make("DoorPanel").transform;

			GameObject chart = Make("InfoGraph", typeof(InfoGraph));
			for (int i = 0; i < 5; i++) Make("Bar" + i, chart.transform, typeof(MeshRenderer));
			GameObject pie = Make("PieChart");
			List<GameObject> segments = new List<GameObject>();
			// Three segments are made, matched by index to the three colours below: red, green and
			// blue.
			for (int i = 0; i < 3; i++) segments.Add(Make("Segment" + i, pie.transform, typeof(MeshRenderer)));
			PieChart pieChart = pie.AddComponent<PieChart>();
			pieChart.pieSegments = segments.ToArray();
			pieChart.segmentColors = new[] { Color.red, Color.green, Color.blue };

			GameObject wall = Make("VideoWall", typeof(RendererActivator));
			// Of the four screens, only Screen2 starts with its renderer on. Screen1 uses a
			// LineRenderer rather than a MeshRenderer.
			Make("Screen0", wall.transform, typeof(MeshRenderer)).renderer.enabled = false;
			Make("Screen1", wall.transform, typeof(LineRenderer)).renderer.enabled = false;
			Make("Screen2", wall.transform, typeof(MeshRenderer));
			Make("Screen3", wall.transform, typeof(MeshRenderer)).renderer.enabled = false;
			GameObject poster = Make("Poster", typeof(MeshRenderer), typeof(DelayedFadeIn));
			Make("PosterFrame", poster.transform, typeof(MeshRenderer));
			GameObject lamp = Make("DeskLamp", typeof(MeshRenderer));
			// The lamp starts inactive and is handed to the timer as the object to activate.
			lamp.SetActive(false);
			Make("LampTimer", typeof(DelayedActivator)).GetComponent<DelayedActivator>().objectToActivate = lamp;
			Make("Savings", typeof(TextMesh), typeof(MoneySpinner));
		}

		/// <summary>The showroom: a spinning globe, the mission ring, a glowing cabinet, a brochure and a view that opens out.</summary>
		[Scene("showroom")]
		static void Showroom()
		{
			Make("Globe", typeof(Rotate), typeof(DragRotate));
			GameObject ring = Clickable("MissionRing", null);
			GameObject letter = Make("Letter", typeof(MeshRenderer), typeof(TextMesh));
			CircularText circle = ring.AddComponent<CircularText>();
			circle.letter = Engine.MakePrefab(letter).GetComponent<TextMesh>();
			circle.text = "Cloud";
			circle.highlight = Make("RingHighlight", ring.transform).transform;
			// The ring's highlight child starts hidden.
			circle.highlight.gameObject.SetActive(false);

			GameObject cabinet = Make("Cabinet", typeof(MeshRenderer), typeof(AnimatedGlow));
			// The alpha of 0.05 leaves the cabinet almost transparent.
			cabinet.renderer.sharedMaterial.color = new Color(1, 1, 1, 0.05f);
			Make("Brochure", typeof(MeshRenderer), typeof(PdfGlow));
			ExpandingCameraViewport view = Make("ViewportCamera", typeof(Camera), typeof(ExpandingCameraViewport)).GetComponent<ExpandingCameraViewport>();
			// The viewport starts as a 0.2 by 0.2 square centred on screen (0.4 to 0.6 on each
			// axis) and grows to the full screen at speed 1.
			view.originalViewport = new Rect(0.4f, 0.4f, 0.2f, 0.2f);
			view.targetViewport = new Rect(0, 0, 1, 1);
			view.speed = 1;
		}

		/// <summary>A fly-through of three viewpoints that ends in the office.</summary>
		[Scene("flythrough")]
		static void FlyThrough()
		{
			var points = new List<Camera>();
			for (int i = 0; i < 3; i++)
			{
				Camera point = Make("Viewpoint" + i, typeof(Camera)).GetComponent<Camera>();
				// i = 0 gives (0, 10, -10) with a 60 degree field of view, i = 1 gives (0, 6, -5)
				// with 50, and i = 2 gives (0, 2, 0) with 40. The viewpoint cameras are disabled,
				// so they only supply poses.
				point.transform.position = new Vector3(0, 10 - 4 * i, -10 + 5 * i);
				point.fov = 60 - 10 * i;
				point.enabled = false;
				points.Add(point);
			}
			FlyThroughCamera fly = Make("FlyCamera", typeof(Camera), typeof(FlyThroughCamera)).GetComponent<FlyThroughCamera>();
			fly.Waypoints = points;
			// There is one time for each of the three viewpoints.
			fly.TimeTillNext = new List<float> { 2, 2, 1 };
			// "office" is the scene that Office sets up in this file.
			fly.LoadSceneOnComplete = "office";
		}

		/// <summary>Click on anything to start.</summary>
		[Scene("click")]
		static void ClickToStart()
		{
			Make("Camera", typeof(Camera), typeof(Click));
			// The start button is the only clickable object in this scene.
			Clickable("StartButton", null);
		}

		/// <summary>Where Click leads: the scripts name it and nothing else.</summary>
		[Scene("MyFirstLevel")]
		static void MyFirstLevel()
		{
		}
	}
}
