/*
 * Makes one body segment trail its followObject. One coroutine records followObject's position
 * every frame, and another replays those positions from the front after segmentGap seconds, so the
 * segment lags by that delay. Directional sprites, a looping animation and timed firing run
 * alongside, and KillSegment stops the trail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SnakeBodySegment : MonoBehaviour {
	public GameObject followObject;
	public int segmentOrder;
	public GameObject explosion;
	public Vector3[] positionBuffer;
	public float segmentGap;
	bool deathSequence;
	public bool useDirectionalSprites;
	public Sprite[] segmentDirectionSprite;
	public Sprite[] loopingSequence;
	public float animAltFrameRate = 0.2f;
	public bool allowRandomFrameStart;
	public GameObject bullet;
	public float fireFrequency;
	public AudioClip audio_Fire;
	public List<Vector3> posList;
	public int posList_Pointer;

	//-------------------------------------------------------------
	virtual public void Start() {
		if (fireFrequency>0){
			int difficultyModifier = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
			difficultyModifier +=1;
			float fireFrequency_Modifier = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().fireFrequency_Modifier;
			// Difficulty shortens the firing interval: with modifier 0.5 and difficulty 1, multi
			// is 0.05 and the factor is 1-0.05*2 = 0.9, so 2 seconds becomes 1.8.
			float fireFrequency_Multi = (1-fireFrequency_Modifier)/10;
			
			float tempModifier = 1-(fireFrequency_Multi*difficultyModifier);  // 0-1
			fireFrequency = fireFrequency*tempModifier;
			// It is started by name so that KillSegmentCoroutine can stop it with
			// StopCoroutine(string).
			StartCoroutine("EnemyFiring");
		}
		if (useDirectionalSprites==false && loopingSequence.Length>0){
			StartCoroutine(DoLoopingAnimation());
		}

		StartCoroutine(DoUpdatePositionList());
		StartCoroutine(DoTrackFollowObject());
	}
	
	
	IEnumerator DoUpdatePositionList(){
		while(!deathSequence){
			posList.Add(followObject.transform.position);
			yield return null;
		}
	}
	
	IEnumerator DoTrackFollowObject (){
		yield return new WaitForSeconds(segmentGap);
		while(!deathSequence){
			// The queue gains and loses one entry per frame, so its length stays near the frames
			// recorded during segmentGap.
			transform.position = posList[0];
			
			if (useDirectionalSprites){
				int direction = DetermineDirection();
				gameObject.GetComponent<SpriteRenderer>().sprite = segmentDirectionSprite[direction];
			}
			posList.Remove(posList[0]);
			yield return null;
		}
	}
	
	public void KillSegment (){
		if (deathSequence == false){
			deathSequence = true;
			StartCoroutine(KillSegmentCoroutine());
		}
	}
	
	IEnumerator KillSegmentCoroutine (){
		StopCoroutine("EnemyFiring");
		if (GetComponent<SpriteRenderer>().enabled==true){
			// Segment 0 explodes after 0.25 seconds and segment 2 after 0.75, so the body bursts
			// in order; hidden segments are destroyed at once with no explosion.
			yield return new WaitForSeconds(0.25f+(segmentOrder*0.25f));
			Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		}
		Destroy (gameObject);
	}
	
	
	/// <summary>
	/// Compares the next two queued positions and maps the step to 1 for up, 2 for up-right, then
	/// clockwise to 8 for up-left, with 5 also used when they are equal. The result indexes
	/// segmentDirectionSprite, which needs at least nine entries.
	/// </summary>
	int DetermineDirection (){
		Vector2 dirPoints = posList[1]-posList[0];
		int direction = 0;
		if (dirPoints.x==0 && dirPoints.y==0){
			direction = 5;
		}
		
		if (direction==0){  // 1-8 for directions
			if (dirPoints.x<0){
				if (dirPoints.y<0){
					direction = 6;
				}
				if (dirPoints.y==0){
					direction = 7;
				}
				if (dirPoints.y>0){
					direction = 8;
				}
			}
			
			if (dirPoints.x==0){
				if (dirPoints.y<0){
					direction = 5;
				}
				if (dirPoints.y>0){
					direction = 1;
				}
			}
			
			if (dirPoints.x>0){
				if (dirPoints.y<0){
					direction = 4;
				}
				if (dirPoints.y==0){
					direction = 3;
				}
				if (dirPoints.y>0){
					direction = 2;
				}		
			}
		}
		
		return direction;
	}

	void OnTriggerEnter2D(Collider2D col) {
	    EnemyHit(col.gameObject);
	}
	
	virtual public void EnemyHit(GameObject bullet){
	    // Only objects tagged PlayerBullet on the PlayerBullets layer are destroyed, and the
	    // segment itself takes no damage here.
	    if (bullet.CompareTag("PlayerBullet") && bullet.layer==LayerMask.NameToLayer("PlayerBullets")) {
			Destroy (bullet);
		}	
	}
	
	IEnumerator EnemyFiring(){
		while (true){
			if (audio_Fire!=null){
				GetComponent<AudioSource>().PlayOneShot(audio_Fire);
			}	
			Instantiate(bullet, gameObject.transform.position, bullet.transform.rotation);
			yield return new WaitForSeconds(fireFrequency);
		}
	}
	
	virtual public IEnumerator DoLoopingAnimation(){
		int loopAnimCounter=0;
		if (allowRandomFrameStart){
			loopAnimCounter = Random.Range(0, loopingSequence.Length);
		}
		while (true){
			GetComponent<SpriteRenderer>().sprite = loopingSequence[loopAnimCounter];
			loopAnimCounter +=1;
			if (loopAnimCounter == loopingSequence.Length){
				loopAnimCounter = 0;
			}
			yield return new WaitForSeconds(animAltFrameRate);
		}
	}
}
