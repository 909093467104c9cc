/*
 * Checks start-up by driving a Session with text commands and reading the engine's static state:
 * Engine.Log, GUI.Screen, Application.loadedLevelName and Engine.HasQuit. Parallel runs are off
 * for the assembly because every test shares that static state.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void SplashIsPastItsExpiryAndCloseQuits()
		{
			var session = new Session();
			Assert.Equal("expired", Application.loadedLevelName);
			Assert.Contains(GUI.Screen, c => c.Text.StartsWith("This application has expired"));

			session.Execute("press Visit http://velveren.info");
			Assert.Contains("OpenURL: http://velveren.info/ibmvsim/play.php", Engine.Log);

			session.Execute("press Close");
			Assert.True(Engine.HasQuit);
		}

		[Fact]
		public void EveryScenePlaysAFewSecondsWithoutAnError()
		{
			new Session();
			var errors = Engine.Scenes.Keys.ToList().SelectMany(scene =>
			{
				new Session(scene).Execute("wait 3");
				return Engine.Log.Where(l => l.StartsWith("Error:")).Select(l => scene + ": " + l);
			});
			// Nothing runs until ToList here, because SelectMany is deferred.
			Assert.Empty(errors.ToList());
		}
	}
}
