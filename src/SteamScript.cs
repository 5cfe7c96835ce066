/*
 * When Steam is initialized, registers a handler for the Steam overlay opening and a call-result
 * slot for the current player count. Each Space press then asks Steam for that count, and the
 * answer arrives later in OnNumberOfCurrentPlayers.
 */
using UnityEngine;


using Steamworks;



public class SteamScript : MonoBehaviour {



	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	private CallResult<NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;

	// Use this for initialization
	void Start () {

		if (SteamManager.Initialized) {
			string name = SteamFriends.GetPersonaName ();
		}
	}

	private void OnEnable () {
		if (SteamManager.Initialized)
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);

		if (SteamManager.Initialized) {
			m_NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create (OnNumberOfCurrentPlayers);
        }
	}

	private void OnGameOverlayActivated (GameOverlayActivated_t pCallback) {
		if (pCallback.m_bActive != 0) {
        }
	}

	// Update is called once per frame
	void Update () {

		// The null check blocks the request when Steam was not initialized in OnEnable, because
		// the call-result slot is then never created.
		if (Input.GetKeyDown (KeyCode.Space) && m_NumberOfCurrentPlayers != null) { 
			SteamAPICall_t handle = SteamUserStats.GetNumberOfCurrentPlayers ();
			// Binding the handle to the slot is what routes the asynchronous answer to
			// OnNumberOfCurrentPlayers.
			m_NumberOfCurrentPlayers.Set (handle);
		}
	}

	private void OnNumberOfCurrentPlayers (NumberOfCurrentPlayers_t pCallback, bool bIOFailure) {
     	// The result counts as failed if Steam's success flag is anything other than 1 or if the
     	// request hit an I/O failure.
     	if (pCallback.m_bSuccess != 1 || bIOFailure) {
      	}
	}
}
