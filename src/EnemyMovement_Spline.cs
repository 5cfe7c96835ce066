/*
 * While triggered, repeatedly moves this object onto the 8-unit grid cell holding realPos.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovement_Spline : MonoBehaviour {
	public enum Spd{Slow,Medium,Fast,VeryFast};
	public Spd speed = Spd.Medium;
	public GameObject realPos;
	public bool triggered;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual IEnumerator EnemyMovement() {
		while (triggered) {
			Vector3 rp = realPos.transform.position;
			rp.x = (int)rp.x / 8 * 8;
			rp.y = (int)rp.y / 8 * 8;
			transform.position = rp;
			// Delay falls as speed rises: Slow waits 0.4 s, Medium 0.3 s, VeryFast 0.1 s.
			yield return new WaitForSeconds((4-(int)speed)/10f);
		}
	}
}
