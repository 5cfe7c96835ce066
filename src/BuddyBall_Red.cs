/*
 * Fires upward bullets when fireDirection is 1, downward ones when it is 2, and both when it is 3.
 * Each array supplies the prefab for the current bullet level.
 */
using UnityEngine;

public class BuddyBall_Red : BB_Proto_Base {
	public GameObject[] bullet_Up;
	public GameObject[] bullet_Down;
	public int fireDirection;
	public int bulletLevel;
	// Use this for initialization

	void Start () {
	
	}

	public virtual void Fire() {
		if(fireDirection == 1 || fireDirection == 3) {
			Instantiate(bullet_Up[bulletLevel], gameObject.transform.position, bullet_Up[bulletLevel].transform.rotation);
		}
		if(fireDirection == 2 || fireDirection == 3) {
			Instantiate(bullet_Down[bulletLevel], gameObject.transform.position, bullet_Down[bulletLevel].transform.rotation);
		}
	}
}
