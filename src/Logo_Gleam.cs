/*
 * Moves the object 8 units per step in the direction set by dir, 36 times about 0.01 s apart (288
 * units for dir 1), then destroys it.
 */
using UnityEngine;
using System.Collections;

public class Logo_Gleam : MonoBehaviour {

	public int dir;
	// Use this for initialization
	void Start () {
		StartCoroutine (DoGleam());
	}
	
	private IEnumerator DoGleam()
	{
		int moves = 36;
		while (moves > 0)
		{
			Vector3 pos = this.transform.position;
			pos.x += 1f * 8 * dir;
			transform.position = pos;
			moves -= 1;
			yield return new WaitForSeconds(0.01f);
		}
		Destroy(this.gameObject);
		yield return null;
	}
}
