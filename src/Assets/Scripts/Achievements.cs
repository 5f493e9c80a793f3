using UnityEngine;

public static class Achievements {
	/// <summary>
	/// Indexed by the integer value of EAchievement, so entries must stay in enum order, one per
	/// value before AchievementCount.
	/// </summary>
	private static readonly string[] AchievementId =
	{
		"NEW_CHARMING_1", //Charming
		"NEW_SLICK_2", //Slick
		"NEW_SNAPPY_3", //Snappy
		"NEW_SOLID_4", //Solid
		"NEW_10(A+B)_5", //Ten_(A+B)
		"NEW_THEORETICALLYSPEAKING_6", //TheoreticallySpeaking
		"NEW_SPLITTHEATOM_7", //SplitTheAtom
		"NEW_SHAKETHATMASS_8", //ShakeThatMass
		"NEW_DOESNTMATTER_9", //DoesntMatter
		"NEW_STICKYSITUATION_10", //StickySituation
		"NEW_POSITIVELYSHOCKING_11", //PositivelyShocking
		"NEW_HUNTERHUNTED_12", //HunterHunted
		"NEW_ABSOLUTEZERO_13", //AbsoluteZero
		"NEW_SAFETYNET_14", //SafetyNet
		"NEW_HIGGSMODE_15", //HiggsMode
		"NEW_KEEPTHEPARTYGOING_16", //KeepThePartyGoing
		"NEW_CONVERSATIONALIST_17", //Conversationalist
		"NEW_GLUON_ABUSE_18"
	};

	/// <summary>
	/// Per-session cache, set only by Unlock after Steam accepts an achievement. It is never loaded
	/// from Steam, so it starts all false each run.
	/// </summary>
	private static bool[] already_unlocked = new bool[(int) EAchievement.AchievementCount];

	public enum EAchievement 
	{
		Charming = 0,
		Slick = 1,
		Snappy = 2,
		Solid = 3,
		Ten_A_plus_B = 4,
		TheoreticallySpeaking = 5,
		SplitTheAtom = 6,
		ShakeThatMass = 7,
		DoesntMatter = 8,
		StickySituation = 9,
		PositivelyShocking = 10,
		HunterHunted = 11,
		AbsoluteZero = 12,
		SafetyNet = 13,
		HiggsMode = 14,
		KeepThePartyGoing = 15,
		Conversationalist = 16,
		GluonAbuse = 17,

		/// <summary>
		/// Sizes already_unlocked and marks the end of valid values, so keep it last.
		/// </summary>
		AchievementCount = 18
	}

	// Unlocks specified achievement. Returns true if successful.
	public static bool Unlock(EAchievement achv)
	{
		// Check that steamworks is running
		if (!SteamManager.Initialized) {
			Debug.LogError("Achievements.Unlock() failed, steamworks not initialized");
			return false;
		}
		// Check that achievement is valid
		if( achv == EAchievement.AchievementCount) {
			// Only this sentinel is rejected. Other values outside 0..17 throw on the array
			// lookups.
			Debug.LogError("Achievements.Unlock() failed, invalid achievement id");
			return false;
		}
		// Don't unlock the same achievement again
		if (already_unlocked[(int)achv]) {
			// Reports success without asking Steam again.
			return true;
		}
		// Call the steamwork code
		bool ret = Steamworks.SteamUserStats.SetAchievement(AchievementId[(int) achv]);
		if (!ret) {
			Debug.LogError("Achievements.Unlock() failed, check achievement id string \""
							+ AchievementId[(int) achv] +"\" is correct");
		}
		else {
			Debug.Log("Achievement: "+ AchievementId[(int) achv] +" unlocked!");
			//Upload change of achievement to Steam
			Steamworks.SteamUserStats.StoreStats();
			// Set whatever StoreStats returns.
			already_unlocked[(int)achv] = true;
		}

		return ret;
	}


	// Returns true if achievement is unlocked
	public static bool IsUnlocked(EAchievement achv)
	{
		// Check that steamworks is running
		if(!SteamManager.Initialized)
		{
			Debug.LogError("Achievements.IsUnlocked() failed, steamworks not initialized");
			return false;
		}
		// Check that achievement is valid
		if( achv == EAchievement.AchievementCount) {
			Debug.LogError("Achievements.IsUnlocked() failed, invalid achievement id");
			return false;
		}

		// Call the steamwork code
		bool unlocked = false;
		bool ret = Steamworks.SteamUserStats.GetAchievement(AchievementId[(int) achv], out unlocked);
		if (!ret) {
			Debug.LogError("Achievements.IsUnlocked() failed, check achievement id string \""
							+ AchievementId[(int) achv] +"\" is correct");
		}
		
		// False means either locked or lookup failed.
		return unlocked && ret;
	}
}
