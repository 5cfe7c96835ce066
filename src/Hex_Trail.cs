/*
 * Trail tile that soaks up bullets and breaks on contact with the player. Awake reads
 * difficultyModifier: below 2 the tile is removed at once, below 5 it survives one bullet,
 * otherwise two. Both player and enemy bullets are destroyed on contact and cost the tile a life.
 * Enemies break it only after the 0.25 s grace period that Start begins, and objects tagged
 * TrailLayer never do, while the PlayerGroup and TheForce layers always break it.
 */
using UnityEngine;
using System.Collections;

public class Hex_Trail : MonoBehaviour {
	
	public Sprite oddSprite;
	public Sprite evenSprite;
	public GameObject PixelFrag;
	
	int life = 2;
	bool invulnerabileToEnemies = true;
	
	void Awake () {
		// Both checks run, so at difficulty 1 life is set to 1 and the tile is then destroyed
		// anyway.
		if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier < 5) {
			life = 1;
		}
		if (GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier < 2) {
			Destroy(gameObject);
		}
	}
	
	void Start () {
		StartCoroutine(FreshlyLaidInvulnerability());
	}
	
	void OnTriggerEnter2D (Collider2D col) {
		EnemyHit(col.gameObject);
	}
	
	void EnemyHit (GameObject bullet) {
		// The three checks are separate ifs, not else-ifs, so a contact is tested against every
		// rule.
		if (bullet.layer == LayerMask.NameToLayer("PlayerBullets") || bullet.layer == LayerMask.NameToLayer("EnemyBullet")) {
			Destroy (bullet);
			DegradeTrail();
		}
		if (bullet.layer == LayerMask.NameToLayer("Enemies") && !invulnerabileToEnemies && !bullet.CompareTag("TrailLayer")) {
			//allow a little wiggle room in initial setting down, width of sprite will do it
			Instantiate(PixelFrag, transform.position, PixelFrag.transform.rotation);
			Destroy (gameObject);
		}
		if (bullet.layer == LayerMask.NameToLayer("PlayerGroup") || bullet.layer == LayerMask.NameToLayer("TheForce")) {
			Instantiate(PixelFrag, transform.position, PixelFrag.transform.rotation);
			Destroy (gameObject);
		}
	}
	
	void DegradeTrail () {
		life--;
		if (life == 0) {
			Instantiate(PixelFrag, transform.position, PixelFrag.transform.rotation);
			Destroy(gameObject);
		} else {
			// With life 2 the first hit leaves 1 and switches to evenSprite; the next hit destroys
			// the tile.
			gameObject.GetComponent<SpriteRenderer>().sprite = evenSprite;
		}
	}
	
	IEnumerator FreshlyLaidInvulnerability () {
		yield return new WaitForSeconds(0.25F);
		invulnerabileToEnemies = false;
	}
	
	
}
