using System.Linq;
using Host;
using InteractiveNotebook;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MiscTests
	{
		static bool Shows(string text) { return GUI.Screen.Any(c => c.Text == text); }

		/// <summary>Presses a control and runs one more frame, for a GUI that acts on a press after drawing.</summary>
		static void Press(Session session, string label) { session.Execute("press " + label); session.Execute("wait 0.02"); }

		[Fact]
		public void NotebookEntryOpensItsChapterAndPagesThroughASection()
		{
			var session = new Session("notebook");
			Notebook notebook = NotebookGUI.Instance.Notebook;
			var chapter = new NotebookChapter("text1", true, notebook);
			notebook.AddChapter(chapter);
			notebook.AddChapter(new NotebookChapter("hidden", false, notebook));
			notebook.AddChapter(new NotebookChapter("Policies", true, notebook));
			chapter.AddText("Scan", Enumerable.Range(1, 12).Select(i => "line " + i).ToArray());
			chapter.AddText("Costs", "a cost");

			session.Execute("click NotebookEntry");
			Assert.Equal(GameView.NotebookView, GUIManager.Instance.CurrentView);
			Assert.Equal(new[] { "text1 Contents", "1: Scan", "2: Costs", "[contents]", "[close]" }, GUI.Screen.Select(c => c.Text));

			Press(session, "1: Scan");
			Assert.Equal(new[] { "Scan", "line 1" }, GUI.Screen.Take(2).Select(c => c.Text));
			Assert.Equal(new[] { "line 10", "[index]", "[close]", ">", ">>" }, GUI.Screen.Skip(10).Select(c => c.Text));
			Press(session, ">");
			Assert.Equal(new[] { "Scan", "line 11", "line 12", "<", "[index]", "[close]", ">>" }, GUI.Screen.Select(c => c.Text));
			Press(session, ">>");
			Assert.Equal(new[] { "Costs", "a cost", "<<", "[index]", "[close]" }, GUI.Screen.Select(c => c.Text));

			Press(session, "[index]");
			Press(session, "[contents]");
			Assert.Equal(new[] { "Notebook Contents", "1: text1", "3: Policies", "[close]" }, GUI.Screen.Select(c => c.Text));
			Press(session, "3: Policies");
			Assert.True(Shows("No sections entered"));
			Press(session, "[close]");
			Assert.Equal(GameView.ExploreView, GUIManager.Instance.CurrentView);
			Assert.Empty(GUI.Screen);
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
		}
	}
}
