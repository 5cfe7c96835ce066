using UnityEngine;
using System.Collections;

/// <summary>
/// A boss target that appears through an Animator trigger. It only takes hits after
/// TargetIntroAnimComplete turns off the animator and turns on its collider. Damage flashes the
/// sprite until health runs out. DeathSequence then swaps the sprite for its children's sprites and
/// reports to the WeakPointManager on the parent.
/// </summary>
public class BossWeakPoint : MonoBehaviour {
	
	public GameObject[] blackouts;
	public bool firstInChain;
	public GameObject nextInChain;
	public GameObject hit_Impact;
	public GameObject explosion;
	public Sprite defaultFrame;
	public Sprite flashFrame;
	public float appearanceTime = 5;
	int health = 10;
	// Use this for initialization
	void Start () {
	
	}
	public void StartWeakPoint() {
		gameObject.GetComponent<Animator>().SetTrigger("Appear");
	}
	public void TargetIntroAnimComplete() {
		gameObject.GetComponent<Animator>().enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
	}
	void OnTriggerEnter2D (Collider2D col) {
		EnemyHit(col.gameObject);
	}
	void OnTriggerStay2D(Collider2D col) {
		EnemyHit(col.gameObject);
	}
	
	public void EnemyHit(GameObject bullet) {
		if (bullet.CompareTag ("PlayerBullet")) {
			// Projectiles on PlayerBullets deal their own damage and are used up. Contact from
			// PlayerGroup deals 1 on entry and on each stay callback.
			if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
				int dmg = bullet.GetComponent<PlayerBulletDamage>().damageValue;
				Destroy(bullet);
				ReduceHealth(dmg);
			} else if (bullet.layer == LayerMask.NameToLayer("PlayerGroup")) {
				ReduceHealth(1);
			}
		}
	}
	public void ReduceHealth(int damageAmount) {
		// This guard makes DeathSequence run only once. For example, with health 10, hits of 4, 4
		// and 4 give 6, 2 and then -2, which causes the death, and any later calls return here.
		if (health<=0) return;
		health-=damageAmount;
		if (health<=0) {
			DeathSequence();
		} else {
			Instantiate(hit_Impact, gameObject.transform.position, hit_Impact.transform.rotation);
			StopCoroutine("FlashFrame");
			StartCoroutine ("FlashFrame");
		}
	}
	IEnumerator FlashFrame() {
		gameObject.GetComponent<SpriteRenderer>().sprite = flashFrame;
		yield return new WaitForSeconds(0.1f);
		// Always restores defaultFrame, not whatever sprite was showing before the flash.
		gameObject.GetComponent<SpriteRenderer>().sprite = defaultFrame;
	}
	public virtual void DeathSequence() {
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		foreach (Transform child in transform) {
			child.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		}
		// Needs a parent with a WeakPointManager.
		transform.parent.GetComponent<WeakPointManager>().WeakPointDestroyed();
	}
	/// <summary>
	/// Removes the object without an explosion and without telling the manager.
	/// </summary>
	public virtual void DiscreteDestroy() {
		Destroy(gameObject);
	}
}
