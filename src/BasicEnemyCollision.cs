/*
 * Lowers an enemy's health on each contact with an object tagged PlayerBullet and flashes a hit
 * sprite while health stays above zero. At zero it sets destroyed and can drop a power-up token.
 * Enter, stay and exit all call EnemyHit, so a bullet that stays inside the collider can count on
 * each of those callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class BasicEnemyCollision : MonoBehaviour {
	public GameObject explosion;
	public int health = 1;
	public bool destroyed;
	public Sprite flashFrame;
	public int tokenDeposit;
	public GameObject token;
	private Sprite restoreSprite;

	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnTriggerEnter2D (Collider2D col) {
		EnemyHit(col.gameObject);
	}
	void OnTriggerStay2D(Collider2D col) {
		EnemyHit(col.gameObject);
	}
	void OnTriggerExit2D(Collider2D col) {
		EnemyHit(col.gameObject);
	}
	void EnemyHit(GameObject bullet) {
		if (bullet.CompareTag ("PlayerBullet")) {
			health--;
			if (health<=0) {
				bool wasDestroyed = destroyed;
				destroyed = true;
				// wasDestroyed limits the token to one drop: later hits keep lowering health but
				// skip this block.
				if (tokenDeposit!=0 && !wasDestroyed) {
					GameObject pow = Instantiate (token, transform.position, token.transform.rotation) as GameObject;
					pow.GetComponent<PowerUp>().powerUpID = tokenDeposit;
					// Parenting under ScrollingLandscape makes the token move with that object.
					pow.transform.parent = GameObject.Find("ScrollingLandscape").transform;
				}
				if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
					Destroy (bullet);
				}
			} else {
				StopCoroutine("FlashFrame");
				StartCoroutine ("FlashFrame");
				if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
					Destroy (bullet);
				}
			}

		}
	}

	IEnumerator FlashFrame() {
		Sprite oldSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		// A second hit stops the running flash before it restores the sprite, so the sprite is
		// still flashFrame here; restoreSprite then gives back the sprite from before the first
		// flash.
		if (oldSprite == flashFrame && restoreSprite != null) {
			oldSprite = restoreSprite;
		}
		restoreSprite = oldSprite;
		if (flashFrame) {
			gameObject.GetComponent<SpriteRenderer>().sprite = flashFrame;
		}
		yield return new WaitForSeconds(0.05f);
		gameObject.GetComponent<SpriteRenderer>().sprite = oldSprite;
	}
}
