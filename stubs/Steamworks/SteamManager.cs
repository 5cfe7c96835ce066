// Replacement of Steamworks.NET's SteamManager: the one object that starts the (stand-in) Steam
// client and runs its callbacks each frame. It makes itself on first use of Initialized, as a
// GameObject "SteamManager" kept across scene loads. The stand-in client is always running.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager instance;

	public static bool Initialized
	{
		get
		{
			if (instance == null)
			{
				new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return true;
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
		Steamworks.SteamCalls.Clear();
	}

	void Update()
	{
		Steamworks.SteamCalls.RunCallbacks();
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
