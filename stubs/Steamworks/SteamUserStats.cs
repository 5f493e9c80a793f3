// Stand-in for Steamworks.NET's SteamUserStats (Steamworks): achievements kept in memory, answered only while a SteamManager runs.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static HashSet<string> achieved = new HashSet<string>();

		public static bool SetAchievement(string pchName)
		{
			if (!SteamManager.Initialized || string.IsNullOrEmpty(pchName)) return false;
			achieved.Add(pchName);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			if (!SteamManager.Initialized || string.IsNullOrEmpty(pchName)) return false;
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		/// <summary>
		/// Uploads nothing, unlike Steamworks' StoreStats.
		/// </summary>
		public static bool StoreStats() { return SteamManager.Initialized; }
	}
}
