/*
 * Drives a boss vine that endlessly extends and withdraws its four children Sec_0, Sec_1, Sec_2
 * and Tip. TriggerEnemy starts DoVineGrow, which starts one section's animation coroutine and
 * waits until that coroutine sets the shared frameHit flag before starting the next. The sections
 * therefore overlap instead of playing strictly one after another. Growing goes from base to tip
 * and retracting from tip to base, with a one-second pause after each half.
 */
using UnityEngine;
using System.Collections;

public class Grassy_BossVine : BasicEnemy {
	/// <summary>
	/// Shared handshake between DoVineGrow and the section coroutines; a section coroutine sets it
	/// partway through its animation to release the next section.
	/// </summary>
	bool frameHit = false;
	
	public override void TriggerEnemy () {
		StartCoroutine(DoVineGrow());
		base.TriggerEnemy();
	}
	
	IEnumerator DoVineGrow () {
		while (true) {
			GameObject sec0 = transform.FindChild("Sec_0").gameObject; 
			GameObject sec1 = transform.FindChild("Sec_1").gameObject; 
			GameObject sec2 = transform.FindChild("Sec_2").gameObject; 
			GameObject tip = transform.FindChild("Tip").gameObject; 
			   
			// Cleared before each start so a true left over from the previous section cannot let
			// the wait loop pass at once.
			frameHit = false;
			StartCoroutine(DoGrowVineSection(sec0));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoGrowVineSection(sec1));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoGrowVineSection(sec2));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoGrowVineSection(tip));
			while (!frameHit)  {
				yield return null;
			}

			yield return new WaitForSeconds(1);
			
			frameHit = false;
			StartCoroutine(DoRetractVineSection(tip));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoRetractVineSection(sec2));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoRetractVineSection(sec1));
			while (!frameHit)  {
				yield return null;
			}
			
			frameHit = false;
			StartCoroutine(DoRetractVineSection(sec0));
			while (!frameHit)  {
				yield return null;
			}

			yield return new WaitForSeconds(1);

		}
		
	}
	
	IEnumerator DoGrowVineSection (GameObject section) {
		int i = 0;
		while (i < section.GetComponent<BasicEnemy>().animFrame.Length) {
			section.GetComponent<SpriteRenderer>().sprite = section.GetComponent<BasicEnemy>().animFrame[i];
			// Frame 4 is reached after four 0.1 s waits, 0.4 s in, so growing needs at least five
			// frames in animFrame; with fewer, frameHit stays false and DoVineGrow never moves
			// past this section.
			if (i == 4) {
				frameHit = true;
				section.GetComponent<BoxCollider2D>().enabled = true;
			}
			yield return new WaitForSeconds(0.1F);
			i++;
		}
		yield return null;
	}
	IEnumerator DoRetractVineSection (GameObject section) {
		// Plays the frames backwards at 0.05 s each; with 8 frames it shows 7, 6, 5, 4 and reaches
		// frame 3 after 0.2 s, releasing the next section and switching the collider off.
		int i = section.GetComponent<BasicEnemy>().animFrame.Length -1;
		while (i > -1) {
			section.GetComponent<SpriteRenderer>().sprite = section.GetComponent<BasicEnemy>().animFrame[i];
			if (i == 3) {
				frameHit = true;
				section.GetComponent<BoxCollider2D>().enabled = false;
			}
			yield return new WaitForSeconds(0.05F);
			i--;
		}
		yield return null;
	}
}
