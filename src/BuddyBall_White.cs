/*
 * An orb whose sprite follows the z rotation of realPos in eight 45-degree sectors, re-read every
 * 0.1 seconds. Fire spawns a bullet with the sprite and direction of the last sector seen.
 */
using UnityEngine;
using System.Collections;

public class BuddyBall_White : BB_Proto_Base {
	public Sprite[] dir_Sprites;
	public GameObject realPos;
	public GameObject bullet;
	public int bulletLevel;
	public Sprite[] dir_BulletSprites;
	Vector2[] bullet_Directions;
	public float angleOffset;
	int spriteIndex;

	// Use this for initialization
	void Start () {
		// Entries run counterclockwise from up in 45-degree steps. The diagonal entries have
		// length about 1.41, so bullets fired along them take longer steps.
		bullet_Directions = new Vector2[8];
		bullet_Directions[0] = new Vector2(0, 1);
		bullet_Directions[1] = new Vector2(-1, 1);
		bullet_Directions[2] = new Vector2(-1, 0);
		bullet_Directions[3] = new Vector2(-1, -1);
		bullet_Directions[4] = new Vector2(0, -1);
		bullet_Directions[5] = new Vector2(1, -1);
		bullet_Directions[6] = new Vector2(1, 0);
		bullet_Directions[7] = new Vector2(1, 1);
	
		StartCoroutine(UpdateDirectionFrame());
	}

	IEnumerator UpdateDirectionFrame () {
		while (true) {
			float angle;
			int index;
			
			angle = realPos.transform.rotation.eulerAngles.z;
			// Adding half a sector rounds to the nearest sector: z = 30 gives 41.25 and index 0,
			// while z = 40 gives 51.25 and index 1.
			angle += 11.25f; // 360 / 16 = 22.5f <--one half of the arrow
			
			// Wrapping subtracts 360 once only, so the angle must stay below 720.
			angle += angleOffset;
			
			if(angle >= 360.0f) {
				angle -= 360.0f;
			}
			
			index = (int)(angle / 45.0f); // 360 / 45 = 8
	
			spriteIndex = index;
			
			gameObject.GetComponent<SpriteRenderer>().sprite = dir_Sprites[index];
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Fire() {
		GameObject g = Instantiate(bullet, gameObject.transform.position, bullet.transform.rotation) as GameObject;
		g.GetComponent<SpriteRenderer>().sprite = dir_BulletSprites[spriteIndex];
		g.GetComponent<BulletTest>().movementDirection = bullet_Directions[spriteIndex];
	}
}
