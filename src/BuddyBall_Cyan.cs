/*
 * An orb that fires the bullet for its current level. RelegateToLink turns it into a still,
 * non-colliding link sprite by stopping its animator and swapping its sprite.
 */
using UnityEngine;

public class BuddyBall_Cyan : BB_Proto_Base {
	public Sprite linkSprite;
	public GameObject[] bullet;
	public int bulletLevel;

	public void RelegateToLink() {
		GetComponent<Animator>().enabled = false;
		GetComponent<SpriteRenderer>().sprite = linkSprite;
		GetComponent<BoxCollider2D>().enabled = false;
	}

	public virtual void Fire() {
		Instantiate(bullet[bulletLevel], gameObject.transform.position, bullet[bulletLevel].transform.rotation);
	}
}
