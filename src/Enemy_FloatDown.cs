/*
 * A falling object built on the bullet mover: it starts with a random vertical speed, gains
 * gravityFactor each step, draws at whole-unit positions, and explodes on touching anything but
 * landscape or water, or landscape once ignoreLandscape is cleared.
 */
using UnityEngine;
using System.Collections;

public class Enemy_FloatDown : VectorBullet {
	public Sprite [] animFrames;
	public float animAltFrameRate;
	public float minYDropRate;
	public float maxYDropRate;
	public float gravityFactor;
	int loopAnimCounter;
	public GameObject explosion;
	public override void Start(){
		float yd = Random.Range (minYDropRate,maxYDropRate);
		bulletDirection.y = yd;
		// Faster drops animate more slowly: yd -20 gives a 1 second frame delay.
		animAltFrameRate = Mathf.Abs(yd*0.05f);
		realPos = transform.position;
		StartCoroutine (Movement ());
		if(animFrames.Length>0){
			StartCoroutine(DoAnimation());
		}
		ignoreLandscape = true;
		StartCoroutine (DoLandscapeImmunity ());
	}

	IEnumerator DoAnimation () {
		while(true) {
			// Increments before showing, so the first frame drawn is index 1 when there are two or
			// more frames.
			loopAnimCounter++;
			if (loopAnimCounter == animFrames.Length) {
				loopAnimCounter = 0;
			}
			gameObject.GetComponent<SpriteRenderer> ().sprite = animFrames [loopAnimCounter];
			yield return new WaitForSeconds(animAltFrameRate);
		}
	}

	public override void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.layer != LayerMask.NameToLayer("Landscape") && col.gameObject.layer != LayerMask.NameToLayer("WaterZone")) {
			Instantiate(explosion,transform.position,transform.rotation);
			Destroy(gameObject);
		} else if (col.gameObject.layer == LayerMask.NameToLayer ("Landscape") && !ignoreLandscape) {
			Instantiate(explosion,transform.position,transform.rotation);
			Destroy(gameObject);
		}
	}
	
	public override IEnumerator Movement() {
		while (!freezeBullet) {
			// realPos keeps the fractional position; only the drawn position is truncated.
			realPos += bulletDirection*speedMultiplier*(Time.deltaTime*ConquestProgress.timeDeltaTimeMultiplier);
			
			//divides internal logic from gritty pixels
			Vector3 tPos;
			tPos.x = (int)realPos.x;
			tPos.y = (int)realPos.y;
			tPos.z = 0;
			transform.position = tPos;
			// Gravity is added after the move, so it affects the next step.
			bulletDirection.y+=gravityFactor;
			yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		}
	}
}
