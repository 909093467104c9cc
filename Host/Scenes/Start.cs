/*
 * Makes two one-object scenes: the splash with its expiry check, and the expired screen.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		[Scene("splash")]
		static void Splash()
		{
			Make("Splash", typeof(ExpiryCheck), typeof(SplashScreenScript));
		}

		[Scene("expired")]
		static void Expired()
		{
			Make("Expired", typeof(ExpiryGUI));
		}
	}
}
