/*
 * Covers scenes and helpers outside the front end and the garden. These are the notebook, PDF
 * printing through an external reader or Print.exe, status posts from the Twitter view and form,
 * the login terminal, office animations, the showroom, the fly-through, the start scene and the
 * server room. Each test gets its own folder under the system temp path; the constructor creates
 * it, and Dispose deletes it, puts the registry back home and blanks the stored name and password.
 * The printing tests point Mono's file-based registry at that folder with UseRegistry, copy an
 * executable into it with Install and read back what it recorded with Printed. Type and Press each
 * send a command and then run one more short frame.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AdobePrinting;
using Host;
using Microsoft.Win32;
using TwitterStatus;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MiscTests : IDisposable
	{
		/// <summary>
		/// A fresh folder for each test instance, so tests never share registry files, notebooks or
		/// printed pages.
		/// </summary>
		private readonly string temp = Path.Combine(Path.GetTempPath(), "misc-" + Guid.NewGuid().ToString("N"));

		public MiscTests() { Directory.CreateDirectory(temp); }

		/// <summary>
		/// Undoes the global changes the tests make (the registry location, the cached reader path,
		/// and the status-post name and password) before removing the folder and everything in it.
		/// </summary>
		public void Dispose()
		{
			UseRegistry(null);
			ApplicationSettings.TwitterUserName = ApplicationSettings.TwitterPassword = "";
			Directory.Delete(temp, true);
		}

		/// <summary>
		/// Points Mono's registry (keys kept as files, the current user's under ~/.mono/registry) at a
		/// folder, or back home with null, and forgets the reader AdobePrinter found before.
		/// </summary>
		static void UseRegistry(string folder)
		{
			// KeyHandler and its fields are private to Mono's registry code, so they are reached
			// by reflection; clearing both handler tables makes keys open afresh from the new
			// folder instead of coming from cached handlers.
			Type handler = typeof(RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler");
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
			handler.GetField("user_store", flags).SetValue(null, folder);
			((Hashtable)handler.GetField("key_to_handler", flags).GetValue(null)).Clear();
			((Hashtable)handler.GetField("dir_to_handler", flags).GetValue(null)).Clear();
			// Clearing the cached install path makes the next check read the registry again.
			typeof(AdobePrinter).GetField("adobeReaderInstallPath", flags).SetValue(null, null);
		}

		/// <summary>The lines a stand-in printer recorded, once it has run.</summary>
		static string[] Printed(string folder)
		{
			string file = Path.Combine(folder, "printed.txt");
			// Waits up to 200 times 50 ms, 10 seconds, for the file to appear, then 100 ms more so
			// the writing program can finish; if the file never appears the result is empty.
			for (int i = 0; i < 200 && !File.Exists(file); i++) Thread.Sleep(50);
			Thread.Sleep(100);
			return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		}

		/// <summary>A stand-in program copied into a folder of its own.</summary>
		string Install(string program, string folder)
		{
			Directory.CreateDirectory(Path.Combine(temp, folder));
			string path = Path.Combine(temp, folder, program);
			// The program comes from the test run's output folder; the method returns the folder,
			// which is what the registry value and Printed take.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program), path);
			return Path.GetDirectoryName(path);
		}

		static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }

		/// <summary>Types into the text field after a label, then runs a frame so the field shows the text.</summary>
		static void Type(Session session, string label, string text)
		{
			// The field is taken to be the control right after its label, so the label's index
			// plus one; a missing label gives index -1 and thus control 0.
			session.Execute("type #" + (GUI.Screen.FindIndex(c => c.Text == label) + 1) + " " + text);
			session.Execute("wait 0.02");
		}

		/// <summary>Presses a control and runs one more frame, for a GUI that acts on a press after drawing.</summary>
		static void Press(Session session, string label) { session.Execute("press " + label); session.Execute("wait 0.02"); }

		[Fact]
		public void NotebookEntryOpensItsSavedChapterAndPagesThroughASection()
		{
			var session = new Session("notebook");
			Assert.DoesNotContain("No saved notebook found", Engine.Log);
			session.Execute("click NotebookEntry");
			Assert.Equal(GameView.NotebookView, GUIManager.Instance.CurrentView);
			// The scene's saved notebook opens at its chapter's contents page: the title, numbered
			// sections, and the contents and close buttons.
			Assert.Equal(new[] { "text1 Contents", "1: Scan", "2: Costs", "[contents]", "[close]" }, GUI.Screen.Select(c => c.Text));

			Press(session, "1: Scan");
			Assert.Equal(new[] { "Scan", "The scan of the server room" }, GUI.Screen.Take(2).Select(c => c.Text));
			// A section's first page ends with its last text line, then index, close, > for the
			// next page and >> for the next section, with no < since there is no earlier page.
			Assert.Equal(new[] { "ones to consolidate onto the", "[index]", "[close]", ">", ">>" }, GUI.Screen.Skip(10).Select(c => c.Text));
			Press(session, ">");
			// The second page is the section's last: < appears, > goes away, and >> still leads
			// on.
			Assert.Equal(new[] { "Scan", "newer cabinets, which leaves", "floor space, power and cooling", "free for the business to grow", "into.", "<", "[index]", "[close]", ">>" }, GUI.Screen.Select(c => c.Text));
			Press(session, ">>");
			// The last section's final page offers << back a section but no forward buttons.
			Assert.Equal(new[] { "Costs", "Every cabinet taken out saves", "its power and its cooling.", "<<", "[index]", "[close]" }, GUI.Screen.Select(c => c.Text));

			Press(session, "[index]");
			Press(session, "[contents]");
			// [index] returns to the chapter's contents, and [contents] returns to the notebook's
			// list of chapters.
			Assert.Equal(new[] { "Notebook Contents", "1: text1", "[close]" }, GUI.Screen.Select(c => c.Text));
			Press(session, "[close]");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			// Close returns to ExploreView and draws nothing.
			Assert.Empty(GUI.Screen);

			// Closed from a section's second page, the entry opens the chapter's index again, and the section at its start.
			session.Execute("click NotebookEntry");
			Press(session, "1: Scan");
			Press(session, ">");
			Press(session, "[close]");
			session.Execute("click NotebookEntry");
			Assert.Equal("text1 Contents", GUI.Screen[0].Text);
			Press(session, "1: Scan");
			Assert.Equal("The scan of the server room", GUI.Screen[1].Text);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		/// <summary>The notebook scene with the notebook open, the given Notebook.xml in the data folder (none for null).</summary>
		Session OpenNotebook(string xml)
		{
			// With null, no Notebook.xml is written, so the game finds no saved notebook;
			// GAME_DATA is set only while the session starts and is cleared in finally, so later
			// sessions use the normal data folder.
			if (xml != null) File.WriteAllText(Path.Combine(temp, "Notebook.xml"), xml);
			Environment.SetEnvironmentVariable("GAME_DATA", temp);
			try { var session = new Session("notebook"); session.Execute("click NotebookEntry"); return session; }
			finally { Environment.SetEnvironmentVariable("GAME_DATA", null); }
		}

		[Fact]
		public void NotebookSaysEmptyOnlyWithNoChaptersAtAll()
		{
			OpenNotebook(null);
			Assert.Equal(new[] { "Notebook Contents", "Notebook is empty", "[close]" }, GUI.Screen.Select(c => c.Text));
			Assert.Contains("No saved notebook found", Engine.Log);
			OpenNotebook("<notebook />");
			Assert.Equal(new[] { "Notebook Contents", "Notebook is empty", "[close]" }, GUI.Screen.Select(c => c.Text));
			// A chapter without visible="true" is left out of the list, but the numbering still
			// counts it: the second chapter shows as 2 even though the first is hidden.
			var session = OpenNotebook("<notebook><chapter id=\"hidden\" /><chapter id=\"Policies\" visible=\"true\" /></notebook>");
			Assert.Equal(new[] { "Notebook Contents", "2: Policies", "[close]" }, GUI.Screen.Select(c => c.Text));
			Press(session, "2: Policies");
			// A chapter with no sections says so when opened.
			Assert.True(Shows("No sections entered"));
		}

		[Fact]
		public void PrintWithAdobeStartsTheReaderTheRegistryNames()
		{
			new Session("expired");
			UseRegistry(Path.Combine(temp, "registry"));
			string reader = Install("AcroRd32.exe", "Reader");
			// The default value of the InstallPath key names the folder that holds the reader
			// program.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Adobe\Acrobat Reader\11.0\InstallPath"))
				key.SetValue("", reader);

			Assert.True(PdfPrinter.AdobeInstalled());
			PdfPrinter.PrintWithAdobe("/docs/Cloud Guide.pdf");
			// The reader records one line per job: "print" followed by the document path, with its
			// spaces kept.
			Assert.Equal(new[] { "print /docs/Cloud Guide.pdf" }, Printed(reader));
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void WithNoReaderInTheRegistryNothingIsPrinted()
		{
			new Session("expired");
			UseRegistry(Path.Combine(temp, "registry"));
			// Creating Software gives the new registry folder some content but no reader key, so
			// the install check has a registry to read and nothing to find.
			Registry.CurrentUser.CreateSubKey("Software").Close();
			Assert.False(PdfPrinter.AdobeInstalled());

			// A reader key whose folder holds no AcroRd32.exe is no reader either.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Adobe\Acrobat Reader\9.0\InstallPath"))
				key.SetValue("", temp);
			Assert.False(PdfPrinter.AdobeInstalled());
			// Printing with no reader found does nothing and logs no error.
			PdfPrinter.PrintWithAdobe("/docs/guide.pdf");
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void PrintSavesEachPageAsPngAndHandsThemToPrintExe()
		{
			new Session("expired");
			// Pages are saved in a PNG folder under Application.dataPath, which is the test folder
			// here.
			Application.dataPath = temp;
			string printer = Install("Print.exe", "Print");

			PdfPrinter.Print("Guide", new Texture2D("page one"), new Texture2D("page two"));
			Assert.Equal(new[] { "Guide-0.png", "Guide-1.png" }, Directory.GetFiles(Path.Combine(temp, "PNG")).Select(Path.GetFileName).OrderBy(f => f));
			// The first four bytes are the PNG file signature, so real PNG data was written.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(temp, "PNG", "Guide-1.png")).Take(4));
			string[] printed = Printed(printer);
			// Print.exe receives each page file once, in page order, with paths that use
			// backslashes.
			Assert.Equal(2, printed.Length);
			Assert.EndsWith(@"PNG\Guide-0.png", printed[0]);
			Assert.EndsWith(@"PNG\Guide-1.png", printed[1]);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void PrintWithoutPrintExeSavesThePagesAndSaysSo()
		{
			new Session("expired");
			Application.dataPath = temp;
			PdfPrinter.Print("Guide", new Texture2D("page one"));
			Assert.True(File.Exists(Path.Combine(temp, "PNG", "Guide-0.png")));
			// Without Print.exe the pages are still saved, and the last log line reports the
			// missing program.
			Assert.Equal("Error: No Print.exe Found", Engine.Log.Last());
		}

		/// <summary>
		/// Each recorded status reads as "name: text", joined by semicolons, so a single post gives
		/// a single entry.
		/// </summary>
		static string Posted(StatusService service) { return string.Join(";", service.Statuses.Select(s => s.Key + ": " + s.Value)); }

		[Fact]
		public void TwitterViewTakesNameAndPasswordAndTheCompletedLevelIsTweeted()
		{
			Session session = DataCentreRound1Tests.Round();
			// The service at Scenes.StatusUrl records each status posted to it; the tests read
			// them through Statuses before the using block disposes it.
			using (var service = new StatusService(Scenes.StatusUrl))
			{
				Press(session, "Twitter");
				Assert.Equal(GameView.TwitterView, GUIManager.Instance.CurrentView);
				Type(session, "Twitter name:", "ada");
				Type(session, "Password:", "secret");
				// Typing in the fields stores the name and password straight into
				// ApplicationSettings.
				Assert.Equal(new[] { "ada", "secret" }, new[] { ApplicationSettings.TwitterUserName, ApplicationSettings.TwitterPassword });

				MissionStatus.Instance.EndPhase(true);
				// Ending the phase as won posts one status under the user name, naming the level
				// and the mission.
				Assert.Equal("ada: #ActionableHeroes ada has completed Level 1 (Server Consolidation) of the Cloud Computing Mission", Posted(service));
				Assert.Contains(Engine.Log, l => l.StartsWith("Tweet posted: <status>"));
			}
		}

		[Fact]
		public void LevelCompleteTweetsOnlyWithBothNameAndPassword()
		{
			Session session = DataCentreRound1Tests.Round();
			using (var service = new StatusService(Scenes.StatusUrl))
			{
				ApplicationSettings.TwitterUserName = "ada";
				MissionStatus.Instance.EndPhase(true);
				// With a name but no password the phase still finishes, but nothing is posted.
				Assert.Equal(RoundPhase.Finished, MissionStatus.Instance.RoundPhase);
				Assert.Empty(service.Statuses);
			}
		}

		[Fact]
		public void TweetFormPostsWhatItHoldsAndAFailedPostIsLogged()
		{
			var session = new Session("TwitterTest");
			using (var service = new StatusService(Scenes.StatusUrl))
			{
				Type(session, "Message: ", "Cabinets consolidated");
				session.Execute("press Tweet");
				// The form posts its message under its own account name.
				Assert.Equal("demo_user: Cabinets consolidated", Posted(service));
			}
			session.Execute("press Tweet");
			// Once the service is disposed the post fails; the failure is the second-to-last log
			// line, so one more line is logged after it.
			Assert.StartsWith("Error: Tweet failed: ", Engine.Log.Reverse<string>().Skip(1).First());
		}

		static string TextOf(string name) { return Session.Find(name).GetComponent<TextMesh>().text; }

		/// <summary>
		/// Positions within 0.11 of each other count as equal, which allows for step error in
		/// moving objects.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.11f, expected + " != " + actual); }

		/// <summary>
		/// "On" here means the renderer is enabled, not merely that the object exists.
		/// </summary>
		static bool On(string name) { return Session.Find(name).renderer.enabled; }

		[Fact]
		public void TerminalTypesItsGreetingThenTheLoginPromptTakesTheKeys()
		{
			var session = new Session("login");
			// The prompt doesn't exist until the greeting has been typed out, which is done within
			// eight seconds.
			Assert.Null(GameObject.Find("LoginPrompt"));
			session.Execute("wait 8");
			Assert.Equal("Connecting to the data centre...\nWelcome back, operator.\nPlease log in.", TextOf("Terminal"));

			// Sixty single frames sample the prompt; only two texts appear, with and without the
			// cursor, so it blinks. Distinct and OrderBy keep the check independent of the blink
			// timing.
			var shown = Enumerable.Range(0, 60).Select(i => { session.Run(1); return TextOf("LoginPrompt"); }).Distinct();
			Assert.Equal(new[] { "Login:", "Login:_" }, shown.OrderBy(t => t));
			// Backspace removes the x, and Return ends input, which also turns the blinking cursor
			// off.
			foreach (string key in new[] { "a", "d", "x", "Backspace", "a", "Return" }) session.Execute("key " + key);
			session.Execute("wait 1");
			Assert.Equal("Login:ada", TextOf("LoginPrompt"));
			Assert.False(Session.Find("LoginPrompt").GetComponent<Blinking3DCursor>().enabled);
		}

		[Fact]
		public void OfficePeopleWalkWatchAndShowTheirMood()
		{
			var session = new Session("office");
			session.Execute("wait 3");
			// After three seconds the people have reached their spots, the printer keeps moving
			// and the manager is coloured green.
			Assert.Equal("idle", Session.Find("Receptionist").GetComponent<Animation>().clip.name);
			Near(new Vector3(0, 0, 2.7f), Session.Find("Visitor").transform.position);
			Near(new Vector3(0, 0, 3), Session.Find("Trolley").transform.position);
			Vector3 printer = Session.Find("Printer").transform.position;
			session.Run(1);
			Assert.NotEqual(printer, Session.Find("Printer").transform.position);
			Near(new Vector3(0, 2.3f, 1.5f), Session.Find("SecurityCamera").transform.position);
			Assert.Equal(Color.green, Session.Find("Manager").renderer.sharedMaterial.color);

			session.Execute("point Plant");
			// Pointing at the plant turns it yellow and shows its label; pointing elsewhere turns
			// both back.
			Assert.Equal(Color.yellow, Session.Find("Plant").renderer.sharedMaterial.color);
			Assert.True(On("PlantLabel"));
			session.Execute("point Trolley");
			Assert.Equal(Color.white, Session.Find("Plant").renderer.sharedMaterial.color);
			Assert.False(On("PlantLabel"));
			// 50 pixels above the door's middle the hit lies 0.75 from its centre: 0.375 of its height, 22.5 degrees.
			session.Execute("point ServerDoor 512 434");
			Near(new Vector3(0, 0, 22.5f), Session.Find("DoorPanel").transform.eulerAngles);
			session.Execute("point Plant");
			// Pointing away from the door closes its panel fully.
			Assert.Equal(Quaternion.identity, Session.Find("DoorPanel").transform.rotation);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void OfficeDisplaysComeOnInTurnAndCountUp()
		{
			var session = new Session("office");
			Assert.Equal("$8M Annum", TextOf("Savings"));
			// At the start only the third screen is on; the first joins after two seconds, and all
			// four are on after about five.
			Assert.Equal(new[] { false, false, true, false }, new[] { "Screen0", "Screen1", "Screen2", "Screen3" }.Select(On));
			Assert.False(On("Poster"));
			Assert.Equal(new[] { Color.red, Color.green, Color.blue }, new[] { "Segment0", "Segment1", "Segment2" }.Select(n => Session.Find(n).renderer.sharedMaterial.color));

			session.Execute("wait 2");
			Assert.Equal(new[] { true, false, true, false }, new[] { "Screen0", "Screen1", "Screen2", "Screen3" }.Select(On));
			Assert.True(On("Poster") && On("PosterFrame"));
			float alpha = Session.Find("Poster").renderer.sharedMaterial.color.a;
			// After two seconds the poster is part way through fading in, with alpha between 0.01
			// and 0.99; it reaches 1 later.
			Assert.InRange(alpha, 0.01f, 0.99f);
			bool sign = On("ExitSign");
			session.Execute("wait 0.52");
			// The exit sign is in the other state 0.52 seconds later.
			Assert.NotEqual(sign, On("ExitSign"));

			session.Execute("wait 3");
			// The savings figure counts up from $8M to $24M within about 5.5 seconds (2 + 0.52 +
			// 3).
			Assert.Equal("$24M Annum", TextOf("Savings"));
			Assert.True(new[] { "Screen0", "Screen1", "Screen2", "Screen3" }.All(On));
			// The desk lamp appears only later: it is absent at 5.52 seconds and present at 12.52.
			Assert.Null(GameObject.Find("DeskLamp"));
			session.Execute("wait 7");
			Assert.NotNull(GameObject.Find("DeskLamp"));
			Assert.Equal(1f, Session.Find("Poster").renderer.sharedMaterial.color.a);
			// Twenty samples 0.2 seconds apart count the lit bars out of five; the count must vary
			// and never fall to zero.
			var bars = Enumerable.Range(0, 20).Select(i => { session.Execute("wait 0.2"); return Enumerable.Range(0, 5).Count(b => On("Bar" + b)); }).ToList();
			Assert.True(bars.Distinct().Count() > 1 && bars.All(n => n >= 1));
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void ShowroomGlobeStopsWhenClickedAndTheRingShowsItsName()
		{
			var session = new Session("showroom");
			Transform globe = Session.Find("Globe").transform;
			session.Execute("wait 1");
			// After one second the globe's spin has it at 350 degrees; a click stops it, it holds
			// that angle 2.5 seconds later, and it spins again 4.5 seconds after the click.
			Assert.Equal(350, globe.eulerAngles.y, 0);
			session.Execute("click Globe");
			Assert.False(globe.GetComponent<Rotate>().enabled);
			session.Execute("wait 2.5");
			Assert.Equal(350, globe.eulerAngles.y, 0);
			session.Execute("wait 2");
			Assert.True(globe.GetComponent<Rotate>().enabled);

			Transform ring = Session.Find("MissionRing").transform;
			// The ring's letters together spell its name, each drawn in red; pointing at the ring
			// adds a highlight and shows the name as the only GUI text.
			Assert.Equal("Cloud", string.Concat(ring.GetComponentsInChildren<TextMesh>().Select(t => t.text)));
			Assert.All(ring.GetComponentsInChildren<TextMesh>(), t => Assert.Equal(Color.red, t.renderer.sharedMaterial.color));
			session.Execute("point MissionRing");
			Assert.NotNull(GameObject.Find("RingHighlight"));
			Assert.Equal(new[] { "Cloud" }, GUI.Screen.Select(c => c.Text));
		}

		[Fact]
		public void GlowPulsesBrochureGlowsByPercentAndTheViewOpensOut()
		{
			var session = new Session("showroom");
			Renderer cabinet = Session.Find("Cabinet").renderer;
			cabinet.GetComponent<AnimatedGlow>().Glow = GlowType.Hot;
			var alphas = Enumerable.Range(0, 30).Select(i => { session.Execute("wait 0.1"); return cabinet.sharedMaterial.color.a; }).ToList();
			// With Hot glow, samples taken every 0.1 seconds for three seconds show the alpha
			// pulsing between 0.05 and 0.25 while the colour stays red.
			Assert.Equal(0.25f, alphas.Max(), 3);
			Assert.Equal(0.05f, alphas.Min(), 3);
			Assert.Equal(Color.red, new Color(cabinet.sharedMaterial.color.r, cabinet.sharedMaterial.color.g, cabinet.sharedMaterial.color.b));

			Renderer brochure = Session.Find("Brochure").renderer;
			brochure.GetComponent<PdfGlow>().SetColorFromPercent(75);
			// The colour runs between red and blue: at 75 percent red is full and blue about half
			// (0.498), and at 25 percent blue is full and red about half (0.502).
			Assert.Equal(new[] { 1, 0, 0.498f }, new[] { brochure.sharedMaterial.color.r, brochure.sharedMaterial.color.g, (float)Math.Round(brochure.sharedMaterial.color.b, 3) });
			brochure.GetComponent<PdfGlow>().SetColorFromPercent(25);
			Assert.Equal(new[] { 0.502f, 0, 1 }, new[] { (float)Math.Round(brochure.sharedMaterial.color.r, 3), brochure.sharedMaterial.color.g, brochure.sharedMaterial.color.b });

			ExpandingCameraViewport view = Session.Find("ViewportCamera").GetComponent<ExpandingCameraViewport>();
			view.StartCoroutine(view.ExpandViewport());
			session.Execute("wait 0.3");
			// 0.3 seconds into the expansion the viewport is 0.2 high; by 2.3 seconds it covers
			// the whole screen.
			Assert.Equal(0.2f, view.camera.rect.height);
			session.Execute("wait 2");
			Assert.Equal(new Rect(0, 0, 1, 1), view.camera.rect);
		}

		[Fact]
		public void FlyThroughBlendsItsViewpointsThenLoadsTheOffice()
		{
			var session = new Session("flythrough");
			Camera fly = Session.Find("FlyCamera").camera;
			Assert.Equal(new Vector3(0, 10, -10), fly.transform.position);
			session.Execute("wait 1");
			// The camera moves (0, -2, 2.5) each second from (0, 10, -10): (0, 8, -7.5) after one
			// second with a field of view of 55, and (0, 2, 0) after four; the office has not
			// loaded at 4 seconds but has by 5.1.
			Near(new Vector3(0, 8, -7.5f), fly.transform.position);
			Assert.Equal(55, fly.fov, 1);
			session.Execute("wait 3");
			Near(new Vector3(0, 2, 0), fly.transform.position);
			Assert.Equal("flythrough", Application.loadedLevelName);
			session.Execute("wait 1.1");
			Assert.Equal("office", Application.loadedLevelName);
		}

		[Fact]
		public void ClickingAnythingStartsTheFirstLevel()
		{
			var session = new Session("click");
			session.Execute("click StartButton");
			// Clicking the start object loads MyFirstLevel.
			Assert.Equal("MyFirstLevel", Application.loadedLevelName);
		}

		[Fact]
		public void ControlPanelShowsTheChosenCabinetAndDecommissionsItAndABusinessServiceDragsAtItsDepth()
		{
			var session = new Session("ServerRoom");
			session.Execute("point CatalogueIBM");
			// Pointing at a catalogue model shows its specification line.
			Assert.Contains(GUI.Screen, c => c.Text == "IBM x3950: 2000 transactions a second, 8 kW");
			session.Execute("click CatalogueIBM");
			session.Execute("wait 0.02");
			// Clicking the catalogue entry puts no copy of it in the scene.
			Assert.Null(GameObject.Find("CatalogueIBM(Clone)"));
			Vector3 camera = Session.Find("MasterControlPanelCamera").transform.position, at = Session.Find("BusinessService").transform.position;
			session.Execute("drag BusinessService CatalogueIBM");
			Assert.NotEqual(at, Session.Find("BusinessService").transform.position);
			// Dragging onto the catalogue moves the business service but keeps its distance from
			// the control panel camera, to three decimal places.
			Assert.Equal(Vector3.Distance(camera, at), Vector3.Distance(camera, Session.Find("BusinessService").transform.position), 3);

			session.Execute("click c001");
			Transform copy = Session.Find("MasterControlPanel").transform.Find("Panel c001");
			// Clicking a cabinet puts a copy of its panel under the control panel at (-10, 0.5,
			// -10), without the panel's analysis trigger.
			Assert.Equal(new Vector3(-10, 0.5f, -10), copy.position);
			Assert.Null(copy.Find("AnalysisTrigger"));
			var status = (ServerRoomMissionStatus)MissionStatus.Instance;
			Assert.Equal(100, status.GameState.Network.Cabinets.Count);

			// Decommissioning removes the cabinet from the network, so the count goes from 100 to
			// 99, and it removes the panel copy and the button as well.
			Press(session, "Decomission");
			Assert.Equal(99, status.GameState.Network.Cabinets.Count);
			Assert.DoesNotContain(status.GameState.Network.Cabinets, c => c.Id == "c001");
			Assert.Null(Session.Find("MasterControlPanel").transform.Find("Panel c001"));
			Assert.DoesNotContain(GUI.Screen, c => c.Text == "Decomission");
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}

		[Fact]
		public void ServersHumOnceTheRoundRunsTheNpcsStayOfflineAndTheCoolerHasATooltip()
		{
			var session = new Session("ServerRoom");
			AudioSource hum = Session.Find("ServerHum").audio;
			session.Execute("wait 1");
			// The hum stays silent until the round runs.
			Assert.False(hum.isPlaying);
			session.Execute("click StartHereBlock");
				session.Execute("wait 0.02");
				session.Execute("press Play");
			session.Execute("wait 0.1");
			Assert.Equal(RoundPhase.Running, MissionStatus.Instance.RoundPhase);
			Assert.True(hum.isPlaying);
			// Once the round runs, the hum plays with a pitch between 0.9 and 1.15.
			Assert.InRange(hum.pitch, 0.9f, 1.15f);
			session.Execute("point CoolingUnit");
			Assert.Contains(GUI.Screen, c => c.Text == "Cooling unit");
			foreach (string npc in new[] { "Expert", "Manager" })
			{
				// Both characters go into their offline state and log that they are doing so.
				Assert.IsType<NPCOfflineState>(Session.Find(npc).GetComponent<NPC>().StateMachine.CurrentState);
				Assert.Contains(npc + " is going offline", Engine.Log);
			}
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}
	}
}
