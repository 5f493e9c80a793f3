// Stand-in for Steamworks.NET's SteamManager helper (a MonoBehaviour): Steam counts as initialized while a started SteamManager exists.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager instance;
	bool initialized;

	public static bool Initialized { get { return instance != null && instance.initialized; } }

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		initialized = true;
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		if (instance == null) instance = this;
	}

	void OnDestroy()
	{
		if (instance != this) return;
		instance = null;
		initialized = false;
	}
}
