/*
 * Picks a tint from the difficulty level, then keeps swapping the sprite for a random tile at
 * random intervals. It can also randomly mirror the sprite horizontally each time.
 */
using UnityEngine;
using System.Collections;

public class Sun_AnimTile : MonoBehaviour {
	
	public Sprite[] tiles;
	public float minTime = 0.05f;
	public float maxTime = 0.2f;
	public bool allow_X_Flip;

	public Color[] level_Tint;

	private void Start () {
		int pick_level = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().difficultyModifier;
		// Difficulty 2 or below uses tint 0, 3 to 5 uses tint 1, and 6 or above uses tint 2, so
		// level_Tint needs at least three entries.
		if (pick_level <= 2) {
			GetComponent<SpriteRenderer> ().color = level_Tint [0];
		} else if (pick_level >= 3 && pick_level <= 5) {
			GetComponent<SpriteRenderer> ().color = level_Tint [1];
		} else if (pick_level >= 6) {
			GetComponent<SpriteRenderer>().color = level_Tint[2];
		}
		// With no tiles assigned, the sprite stays as it is and no animation runs.
		if (tiles.Length > 0) {
			StartCoroutine (DoAnimTile ());
		}
	}

	private IEnumerator DoAnimTile () {
		SpriteRenderer sp = GetComponent<SpriteRenderer> ();
		while (true) {
			
			// The integer Random.Range excludes its maximum, so every index from 0 to tiles.Length
			// - 1 can be picked.
			int rand = Random.Range (0, tiles.Length);
			sp.sprite = tiles [rand];
			
			if (allow_X_Flip) {
				float sc = 1f;
				int rand2 = Random.Range (0, 2);
				if (rand2 == 1) {
					sc = -1f;
				}
				Vector3 fl = transform.localScale;
				// This sets the x scale to exactly 1 or -1, which replaces any other x scale set
				// in the scene.
				fl.x = sc;
				transform.localScale = fl;
			}
			
			float gap = Random.Range (minTime, maxTime);
			yield return new WaitForSeconds (gap);
		}
	}
}
