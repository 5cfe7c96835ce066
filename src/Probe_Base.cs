/*
 * Runs a probe that flies out from the ship, roams, and docks back at the front or rear. Start
 * parents it beside the ship and starts an endless frame animation and DoProbeBehaviour, which
 * waits for the ship's gotForce and then loops: launch, send, roam until the player touches it,
 * dock, and wait for SendCommandIssued. The flags sendComplete, inDockingRange and probeSent hand
 * each phase over between the loop, the check coroutines and the trigger. Subclasses override the
 * fire methods, which read the ship's forceDocked side.
 */
using UnityEngine;
using System.Collections;

public class Probe_Base : MonoBehaviour {

	public Sprite[] probe_Frames;
	private int probeAnimIndex;
	public float animSpeed = 0.2f;

	public GameObject standardBullet;


	public StIndx stateIndex;
	public enum StIndx{NotGot = 0, Docked = 1, Thrusting = 2, Free = 3};

	public AudioClip 	audio_ForceDock;
	public AudioClip 	audio_ForceDetach;
	public AudioClip 	audio_ForceFire;
	
	public int grade;

	public bool inDockingRange;
	public bool probeSent;
	public bool sendComplete;
	
	/// <summary>
	/// Copied to the movement component in Start; it is added at the front dock and negated at the
	/// rear dock.
	/// </summary>
	public Vector3 offSet;

	public virtual void Start () {
		
		transform.name = "Probe";
		transform.parent = GameObject.Find ("Ship").transform.parent;

		stateIndex = StIndx.NotGot;
		GetComponent<Sattelite_movement_V2> ().offSet = offSet;
		GetComponent<AudioSource> ().pitch = 1.2f;

		StartCoroutine (DoProbeAnimation ());
		StartCoroutine (DoProbeBehaviour ());
	}

		

	public IEnumerator DoProbeBehaviour () {

		// Waits one frame before reading the game phase and finding the ship.
		yield return 0;

		bool lockToFrontDock = false;
		if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().game_Phase == ConquestProgress.GPhase.LoadoutBay) {
			lockToFrontDock = true;
		} 

		float default_MD = GetComponent<Sattelite_movement_V2> ().movementDelay;
		// Thrusting uses three quarters of the normal movement delay, so 0.4 becomes 0.3.
		float fast_MD = default_MD * 0.75f;

		GameObject ship = GameObject.Find ("Ship");
		while (!ship.GetComponent<PlayerShip> ().gotForce) {
			yield return null;
		}
			
		stateIndex = StIndx.Thrusting;
		GetComponent<Sattelite_movement_V2> ().movementDelay = fast_MD;
		GetComponent<AudioSource>().PlayOneShot(audio_ForceDetach);
		GetComponent<Sattelite_movement_V2> ().TriggerSattelite (GameObject.Find("ForceAttack_Forward"));
		GetComponent<BoxCollider2D> ().enabled = true;

		while (true) {
			
			sendComplete = false;
			// Both checks race to set sendComplete, so a send ends within 8 units of the target or
			// after 2 seconds, whichever comes first.
			StartCoroutine (DoSendTargetReachedCheck ());
			StartCoroutine (DoSendTimerCheck ());

			while (!sendComplete) {
				yield return null;
			}
			
			stateIndex = StIndx.Free;
			GetComponent<Sattelite_movement_V2> ().movementDelay = default_MD;
			ship.GetComponent<PlayerShip> ().ForceReadyForRecall ();
			inDockingRange = false;

			while (!inDockingRange) {
				yield return null;
			}

			stateIndex = StIndx.Docked;
			ship.GetComponent<PlayerShip> ().DockTheForce ();
			GetComponent<AudioSource>().PlayOneShot(audio_ForceDock);
			GetComponent<Sattelite_movement_V2> ().StopMovement ();

			yield return 0;


			// Docks at the front if the probe is ahead of the ship, and always at the front in the
			// loadout bay; forceDocked becomes 1 or -1 for the fire methods.
			if (transform.position.x > ship.transform.position.x || lockToFrontDock) {

				transform.position = GameObject.Find ("ForceDock_Forward").transform.position + offSet;
				ship.GetComponent<PlayerShip> ().forceDocked = 1;
				GetComponent<Sattelite_movement_V2> ().followObject = GameObject.Find ("ForceAttack_Forward");
			
			} else {

				transform.position = GameObject.Find ("ForceDock_Rear").transform.position + offSet * -1f;
				Vector3 sc = transform.localScale;
				// Mirrors the sprite at the rear dock; the scale is set back to 1 on relaunch.
				sc.x = -1f;
				transform.localScale = sc;
				ship.GetComponent<PlayerShip> ().forceDocked = -1;
				GetComponent<Sattelite_movement_V2> ().followObject = GameObject.Find ("ForceAttack_Rear");

			}

			// Parenting to the ship keeps the docked probe moving with it; the launch reparents it
			// to the ship's parent.
			transform.SetParent (ship.transform);

			probeSent = false;

			while (!probeSent) {
				yield return null;

			}

			transform.SetParent (ship.transform.parent);

			stateIndex = StIndx.Thrusting;
			GetComponent<AudioSource>().PlayOneShot(audio_ForceDetach);
			Vector3 s = transform.localScale;
			s.x = 1f;
			transform.localScale = s;
		
			GetComponent<Sattelite_movement_V2> ().movementDelay = fast_MD;
			GetComponent<Sattelite_movement_V2> ().RestartMovement (ship);
		}

	}

	IEnumerator DoSendTargetReachedCheck () {
		
		
		while (GetComponent<Sattelite_movement_V2> ().distanceToTarget > 8f) {
			yield return null;
		}
		sendComplete = true;
		
		yield break;
	}

	IEnumerator DoSendTimerCheck () {

		float sendTimer = 2f;
		while (sendTimer > 0) {
			sendTimer -= Time.deltaTime;
			yield return null;		
		}

		sendComplete = true;

		yield break;
	}


	/// <summary>
	/// Ignored unless the probe is docked.
	/// </summary>
	public void SendCommandIssued () {
		if (stateIndex == StIndx.Docked) {
			probeSent = true;
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		
		// Only a free probe can be docked by touching the player.
		if (col.gameObject.CompareTag ("Player") && stateIndex == StIndx.Free) {
			inDockingRange = true;
		}
	}


	public virtual void FireWeapon_Docked () {
		GetComponent<AudioSource> ().PlayOneShot (audio_ForceFire);
	
		int fD = GameObject.Find ("Ship").GetComponent<PlayerShip> ().forceDocked;

		// Rear-docked shots reverse the x of the bullet's direction, so (1, 0.2, 0) becomes (-1,
		// 0.2, 0); the sprite flips only if the bullet asks for it.
		if (fD == 1) {
			Instantiate (standardBullet, transform.position, standardBullet.transform.rotation);
		} else {
			GameObject bullet;
			bullet = Instantiate (standardBullet, transform.position, standardBullet.transform.rotation) as GameObject;
			bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
			if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
				Vector3 s = bullet.transform.localScale;
				s.x = -1f;
				bullet.transform.localScale = s;
			}
		}
	}

	public virtual void FireWeapon_Detached () {
		
	}

	IEnumerator DoProbeAnimation() {
		
		while (true) {
			
			transform.GetComponent<SpriteRenderer> ().sprite = probe_Frames [probeAnimIndex];
			probeAnimIndex ++;
			// Wraps to frame 0, showing one frame every animSpeed seconds: 0.2 gives 5 frames per
			// second.
			if (probeAnimIndex == probe_Frames.Length) {
				probeAnimIndex = 0;
			}
			
			yield return new WaitForSeconds (animSpeed);
			
		}
		
	}

	public void RecallForce () {
		GameObject ship = GameObject.Find ("ShipCentre");
		GetComponent<Sattelite_movement_V2> ().followObject = ship;
	}

}
