/*
 * Compares two version strings number by number and returns true when currentVersion equals or
 * exceeds requireVersion.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace FenreTec {
	public static class VersionStringUtility {
		public static bool IsModern(string currentVersion, string requireVersion) {
			var regex = new Regex("[\\s.]+"); // カコワルイ
			var reqVerNumberStrings = regex.Split(requireVersion);
			var curVerNumberStrings = regex.Split(currentVersion);
			// Fields split on any run of dots or whitespace are compared pairwise up to the
			// shorter length, and the first difference decides, so "1.2.10" against "1.2.9" gives
			// true. A field that is not an int makes int.Parse throw.
			var length = (curVerNumberStrings.Length < reqVerNumberStrings.Length) ? curVerNumberStrings.Length : reqVerNumberStrings.Length;
			var index = 0;
			for(; index < length; index++) {
				var curVer = int.Parse(curVerNumberStrings[index]);
				var reqVer = int.Parse(reqVerNumberStrings[index]);
				
				if(curVer != reqVer)
					return curVer > reqVer;
			}

			// Extra required fields pass only if they are all zero: "1.2" meets "1.2.0" but not
			// "1.2.1". Extra fields on the current version are ignored.
			if(reqVerNumberStrings.Length > length) {
				for(; index < reqVerNumberStrings.Length; index++) {
					if(int.Parse(reqVerNumberStrings[index]) > 0) {
						return false;
					}
				}
			}
			
			return true;
		}
	}
}
