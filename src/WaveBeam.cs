/*
 * Beam that grows then shrinks along a fixed row of sections. Every movementDelay it switches on
 * the next section and switches off the one beamLength behind. The object destroys itself once
 * that trailing index passes the last section.
 */
using UnityEngine;
using System.Collections;

public class WaveBeam : BulletTest {

	public GameObject[] waveSection;
	int beamHead;
	int beamTail;
	public int direction = 1;

	bool triggered = true;

	public int beamLength = 4;


	public override void Start(){

		// Parenting to the camera group makes the beam scroll with the screen.
		transform.parent = GameObject.Find("CameraMoveGroup").transform;

		Vector3 newBulletScale = gameObject.transform.localScale;
		// A direction of -1 mirrors the whole beam to fire the other way.
		newBulletScale.x *= direction;
		gameObject.transform.localScale = newBulletScale;
		
		StartCoroutine(BeamMovement());


	}
	
	public override void Update(){

		if(beamTail >= waveSection.Length){

			Destroy(gameObject);

		}

	}

	public virtual IEnumerator BeamMovement(){

		while(triggered){

			if(beamHead < waveSection.Length){

				waveSection[beamHead].GetComponent<SpriteRenderer>().enabled = true;
				waveSection[beamHead].GetComponent<BoxCollider2D>().enabled = true;
			}


			// With 6 sections and beamLength 4, when beamHead reaches 10 the tail is 6, so Update
			// destroys the beam.
			beamTail = beamHead - beamLength;

			if(beamTail >= 0 && beamTail < waveSection.Length){

				waveSection[beamTail].GetComponent<SpriteRenderer>().enabled = false;
				waveSection[beamTail].GetComponent<BoxCollider2D>().enabled = false;

			}

			beamHead++;
			yield return new WaitForSeconds(movementDelay);
		}


	}
}
