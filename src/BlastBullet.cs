/*
 * Piercing shot: it is destroyed after health contacts with anything outside Landscape, or at once
 * on touching Landscape.
 */
using UnityEngine;

public class BlastBullet : BulletTest {
	public int health = 5;
	public override void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.layer!=LayerMask.NameToLayer("Landscape")) {
			health--;
			if (health==0) {
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}
}
