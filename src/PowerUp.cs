using UnityEngine;

/// <summary>
/// Collectable token: touching the Player tag credits the ship once and removes the token.
/// </summary>
public class PowerUp : MonoBehaviour {

	private GameObject playerShip;

	public int powerUpID;

	// Use this for initialization
	void Start () {
		playerShip = GameObject.Find ("Ship");
	}
	
	// Update is called once per frame
	void Update () {
		

	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.CompareTag ("Player")) {
			playerShip.GetComponent<PlayerShip> ().TokenCollected ();
			// Destroying the token straight away stops it from being collected twice.
			Destroy (gameObject);
		}
	}
}
