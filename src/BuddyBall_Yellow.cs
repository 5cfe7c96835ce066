/*
 * An orb that works out which of eight directions it is moving in from its local position every
 * 0.1 seconds. When fired, it sends two bullets of its current level out at right angles to that
 * line, one each way.
 */
using UnityEngine;
using System.Collections;

public class BuddyBall_Yellow : BB_Proto_Base {
	public GameObject[] bullet;
	public int bulletLevel;
	Vector3 oldPos;
	Vector2 [] bull_1_dir;
	Vector2 [] bull_2_dir;
	
	Vector3[] dirs;
	int bball_Direction;
	
	// Use this for initialization
	void Start () {
		oldPos = transform.localPosition;
		// The coroutine's first pass runs at once, but oldPos was just set, so that pass does not
		// reach dirs before the array exists.
		StartCoroutine(DetermineDirection());
		
		dirs = new Vector3[8];
		dirs[0] = new Vector3(0, 1, 0);
		dirs[1] = new Vector3(1, 1, 0);
		dirs[2] = new Vector3(1, 0, 0);
		dirs[3] = new Vector3(1, -1, 0);
		dirs[4] = new Vector3(0, -1, 0);
		dirs[5] = new Vector3(-1, -1, 0);
		dirs[6] = new Vector3(-1, 0, 0);
		dirs[7] = new Vector3(-1, 1, 0);
		
		//HERE ARE 2 FORKED CONSECUTIVE ARRAYS TO DESCRIBE BUDDYBALL FIRING DIRECTIONS BASED ON THE BUDDYBALLS MOVEMENT DIRECTION
		bull_1_dir = new Vector2[8];
		// bull_1_dir[i] is dirs[i] turned 90 degrees counterclockwise, and bull_2_dir[i] is its
		// negative.
		bull_1_dir[0] = new Vector2(-1, 0);
		bull_1_dir[1] = new Vector2(-1, 1);
		bull_1_dir[2] = new Vector2(0, 1);
		bull_1_dir[3] = new Vector2(1, 1);
		bull_1_dir[4] = new Vector2(1, 0);
		bull_1_dir[5] = new Vector2(1, -1);
		bull_1_dir[6] = new Vector2(0, -1);
		bull_1_dir[7] = new Vector2(-1, -1);
		
		bull_2_dir = new Vector2[8];
		bull_2_dir[0] = new Vector2(1, 0);
		bull_2_dir[1] = new Vector2(1, -1);
		bull_2_dir[2] = new Vector2(0, -1);
		bull_2_dir[3] = new Vector2(-1, -1);
		bull_2_dir[4] = new Vector2(-1, 0);
		bull_2_dir[5] = new Vector2(-1, 1);
		bull_2_dir[6] = new Vector2(0, 1);
		bull_2_dir[7] = new Vector2(1, 1);
	}

	public virtual void Fire() {
		GameObject g;
		
		g = Instantiate(bullet[bulletLevel], gameObject.transform.position, bullet[bulletLevel].transform.rotation) as GameObject;
		g.GetComponent<PBullet_Red_L3>().movementDirection = bull_1_dir[bball_Direction];
		
		g = Instantiate(bullet[bulletLevel], gameObject.transform.position, bullet[bulletLevel].transform.rotation) as GameObject;
		g.GetComponent<PBullet_Red_L3>().movementDirection = bull_2_dir[bball_Direction];
	}
	
	IEnumerator DetermineDirection() {
		while(true) {
			if(this.transform.localPosition != oldPos) {
				// The heading points back from the new position to the old one. Dividing by 10 and
				// then rounding ten times each component comes down to rounding the unit vector. A
				// move to the right gives (-1,0,0), which is index 6, and Fire then shoots down
				// and up.
				Vector3 heading = (oldPos - this.transform.localPosition).normalized;
				heading /= 10;
				
				Vector3 roundHeading = new Vector3(Mathf.Round(heading.x * 10), Mathf.Round(heading.y * 10), Mathf.Round(heading.z * 10));
	
				oldPos = this.transform.localPosition;
				
				// The value stays -1 when no entry matches.
				bball_Direction = -1;//<--DEFAULT
				
				//GET ANGLE AND CHOOSE RIGHT BULLET IDEALLY BUT THATS TOO MUCH! :D
				for(int i = 0; i < 8; i++) {
					if(roundHeading == dirs[i]) {
						bball_Direction = i;
						break;
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}
