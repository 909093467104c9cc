/*
 * Turns numbers into short display strings for power, percentages, money and minute-second times.
 */
using System;
using UnityEngine;

public class Formatter
{
	
	public static string FormatWattage(double wattage) {
		if (wattage >= 1000000) {
			return String.Format("{0:0.0} MW", wattage / 1000000);
		} else if (wattage >= 1000) {
			// No decimals at this scale: 2400 becomes "2 kW".
			return String.Format("{0:0} kW", wattage / 1000);
		} else {
			return String.Format("{0:0} W", wattage);
		}
	}
	
	public static string FormatPercentage(double fraction) {
		// Truncates toward zero, so 0.999 shows as "99%".
		return String.Format("{0}%", (int)(100 * fraction));
	}
	
	public static string FormatCurrency(double dollars) {
		if (dollars > 1000000 ) {
			return String.Format( "${0:0.0}M", dollars / 1000000 );
		} else if ( dollars > 1000 ) {
			return String.Format( "${0:0}K", dollars / 1000 );
		} else if ( dollars >= -1000 ) {
			return String.Format( "${0:0}", dollars );
		} else if ( dollars >= -1000000) {
			return String.Format( "${0:0}K", dollars / 1000 );
		} else {
			return String.Format( "${0:0.0}M", dollars / 1000000 );
		}
	}
	
	public static string FormatTime(int numberSeconds) {
		// Minutes are not capped at 59: 6000 seconds gives "100:00", and 125 gives "02:05".
		int minutes = numberSeconds / 60;
		int seconds = numberSeconds % 60;
		return minutes.ToString("00") + ":" + seconds.ToString("00");
	}
}
