/*
 * When its timer runs out, the vortex freezes in place, snaps to an 8-unit column and shows a
 * flash sprite. It then releases one of three fragment sets, one fragment every 0.05 s, and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Blue_Vortex : BulletTest {

	public Sprite flashFrame;
	public GameObject[] fragGroup_1;
	public GameObject[] fragGroup_2;
	public GameObject[] fragGroup_3;
	GameObject[] frags;

	public override void BulletTimedOut() {
		StartCoroutine(DoFrag());
	}
	IEnumerator DoFrag() {
		bool flip = false;
		Vector3 shipPos = GameObject.Find ("Ship").transform.position;
		// When the ship is to the right, every fragment's direction is mirrored horizontally, and
		// its sprite too if the fragment asks for it.
		if (shipPos.x>transform.position.x) {
			flip=true;
		}
		freezeBullet = true;
		gameObject.GetComponent<Animator>().enabled = false;
		Vector3 pos = transform.localPosition;
		// The int cast truncates toward zero, so x 37 becomes 32 and x -37 becomes -32.
		pos.x = (int)(pos.x/8)*8;
		transform.localPosition = pos;
		gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Explosions";
		gameObject.GetComponent<SpriteRenderer>().sprite = flashFrame;
		// The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2, and one
		// of the three cases always assigns frags.
		int rand = Random.Range(0,3);
		switch (rand) {
		case 0:
			frags = fragGroup_1;
			break;
		case 1:
			frags = fragGroup_2;
			break;
		case 2:
			frags = fragGroup_3;
			break;
		}
		for (int i=0;i<frags.Length;i++) {
			GameObject bull = Instantiate(frags[i], transform.position, frags[i].transform.rotation) as GameObject;
			if (flip) {
				bull.GetComponent<BulletTest>().movementDirection = Vector3.Scale(bull.GetComponent<BulletTest>().movementDirection, new Vector2(-1, 1));
				//now flip sprite
				if (bull.GetComponent<BulletTest>().flipSpriteRequired) {
					Vector3 scl = bull.transform.localScale;
					scl.x = -1;
					bull.transform.localScale = scl;
				}
				
			}
			yield return new WaitForSeconds(0.05f);
		}
		Destroy(gameObject);
		yield return null;
	}
}
