// Replacement of Steamworks.NET's SteamManager: the one object that starts the (stand-in) Steam
// client and runs its callbacks each frame. It makes itself on first use of Initialized, as a
// GameObject "SteamManager" kept across scene loads; Initialized says whether Steam is running
// (setting STEAM_RUNNING, see Steamworks.cs).
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager instance;
	bool initialized;

	public static bool Initialized
	{
		get
		{
			if (instance == null)
			{
				new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return instance.initialized;
		}
	}

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		initialized = System.Environment.GetEnvironmentVariable("STEAM_RUNNING") != "0";
		Steamworks.SteamCalls.Clear();
	}

	void Update()
	{
		if (initialized)
		{
			Steamworks.SteamCalls.RunCallbacks();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
