/*
 * Manages a boss's weak points. It trims them to the difficulty level, starts them one by one
 * after the boss triggers, and lowers the boss shield as each is destroyed.
 */
using UnityEngine;
using System.Collections;

public class WeakPointManager : MonoBehaviour {

	public float startDelay = 5;
	public float scanDelay = 5;
	public float betweenGap = 1;


	public GameObject[] weakPoint;
	GameObject boss;
	bool triggered = false;

	int weakPointNum;


	// Use this for initialization
	void Start () {

		int diff = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;

		boss = transform.parent.gameObject;

		weakPointNum = weakPoint.Length;

		// Keeps the first diff weak points. For example, with 5 weak points and diff 3, indices 3
		// and 4 are destroyed.
		if(weakPointNum > diff){
			for(int i = diff; i < weakPointNum; i++){
				Destroy(weakPoint[i]);
			}
			weakPointNum = diff;
		}

		// With no weak points left, the shield drops at once.
		if(weakPointNum == 0){
			transform.parent.GetComponent<Boss_Enemy>().ShieldDown();
			}


	
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!triggered){
			// Polls each frame until the boss triggers, then starts the sequence only once.
			if(boss.GetComponent<Boss_Enemy>().triggered){
				triggered = true;


				StartCoroutine(TriggerWeakPoints());



			}
		}
	
	}

	IEnumerator TriggerWeakPoints(){

		yield return new WaitForSeconds(startDelay);
		
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanBoss_WeakPoints(weakPointNum);
		
		yield return new WaitForSeconds(scanDelay);
		
		// The count is copied so that weak points destroyed during the start-up gaps don't shorten
		// this loop.
		int startCount = weakPointNum;
		for(int i = 0; i < startCount; i++){
			weakPoint[i].GetComponent<BossWeakPoint>().StartWeakPoint();
			yield return new WaitForSeconds(betweenGap);


		}

	
	}

	public void WeakPointDestroyed(){

		weakPointNum--;

		if(weakPointNum == 0){
			transform.parent.GetComponent<Boss_Enemy>().ShieldDown();
		}else{
			transform.parent.GetComponent<Boss_Enemy>().ShieldReduced();
		}


	}
}
