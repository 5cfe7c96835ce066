/*
 * On trigger, launches eight petals one after another, each gapBetweenPetalLaunches apart, while
 * the eye blinks. With the default gap of 1 s, the last petal leaves after 8 s.
 */
using UnityEngine;
using System.Collections;

public class Lev_Green_PetalThrower : BasicEnemy {

	public float gapBetweenPetalLaunches = 1f;



	
	public virtual IEnumerator M_Trigger_1() {

		StartCoroutine(BlinkEye());

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		// Each launch hides the matching petal sprite, P1 to P8, and spawns bulletType[i] at
		// gunPos[i]. Both arrays need at least eight entries.
		transform.FindChild("P1").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[0], gunPos[0].transform.position, bulletType[0].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P2").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[1], gunPos[1].transform.position, bulletType[1].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P3").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[2], gunPos[2].transform.position, bulletType[2].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P4").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[3], gunPos[3].transform.position, bulletType[3].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P5").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[4], gunPos[4].transform.position, bulletType[4].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P6").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[5], gunPos[5].transform.position, bulletType[5].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P7").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[6], gunPos[6].transform.position, bulletType[6].transform.rotation);

		yield return new WaitForSeconds(gapBetweenPetalLaunches);
		transform.FindChild("P8").GetComponent<SpriteRenderer>().enabled = false;
		Instantiate(bulletType[7], gunPos[7].transform.position, bulletType[7].transform.rotation);

		yield return null;
	}

	/// <summary>
	/// The eye stays open for 2 s, then closes and opens alternately for a random 0.2 to 1 s per
	/// phase, for as long as the coroutine runs.
	/// </summary>
	IEnumerator BlinkEye() {
		transform.FindChild("Eye").GetComponent<SpriteRenderer>().enabled = true;

		yield return new WaitForSeconds(2f);

		while(true){
			transform.FindChild("Eye").GetComponent<SpriteRenderer>().enabled = false;
			yield return new WaitForSeconds(Random.Range(0.2f, 1f));
			
			transform.FindChild("Eye").GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds(Random.Range(0.2f, 1f));
		}

	}

	
}
