/*
 * An orb with a random tint that fires along one or two diagonals and drags a chain of VineBit
 * pieces behind itself. AddTrail rebuilds the chain and links each piece to its neighbours. It
 * then loops every 0.15 seconds: each piece takes the previous piece's position, piece 0 takes the
 * orb's position, and every piece refreshes its sprites.
 */
using UnityEngine;
using System.Collections;

public class BuddyBall_Green : BB_Proto_Base {
	public GameObject[] bullet_UR;
	public GameObject[] bullet_DR;
	public int fireDirection;
	public int bulletLevel;
	
	public GameObject trailPrefab;
	public Color[] randColors;
	public int chainSize;
	public GameObject[] shipTrail;
	GameObject ship;
	// Use this for initialization
	
	public void Start() {
		// The int overload of Random.Range excludes the upper bound, so only the first three
		// colours can be picked.
		int rand = Random.Range(0, 3);
		this.GetComponent<SpriteRenderer>().color = randColors[rand];
	}

	public virtual void Fire() {
		// A value of 1 fires from bullet_UR, 2 from bullet_DR and 3 from both; any other value
		// fires nothing.
		if(fireDirection == 1 || fireDirection == 3) {
			Instantiate(bullet_UR[bulletLevel], gameObject.transform.position, bullet_UR[bulletLevel].transform.rotation);
		}
		if(fireDirection == 2 || fireDirection == 3) {
			Instantiate(bullet_DR[bulletLevel], gameObject.transform.position, bullet_DR[bulletLevel].transform.rotation);
		}
	}
	
	public void ToggleTrailVisiblity(bool tog) {
		if(tog == false) {
			for(int a = 0; a < chainSize; a++) {
				shipTrail[a].GetComponent<VineBit>().MakeInactive();
			}
		}
		else {
			for(int a = 0; a < chainSize; a++) {
				shipTrail[a].GetComponent<VineBit>().MakeActive();
			}
		}
	}
	
	public void AddTrail(int size) {
		StartCoroutine(DoAddTrail(size));
	}

	IEnumerator DoAddTrail(int size) {
		//SPAWN TRAIL
		yield return 0;
		
		// The trail of an earlier level is removed before the new one is built.
		for(int a = 0; a < chainSize; a++) {
			Destroy(shipTrail[a]);
		}
		chainSize = size;
		ship = this.gameObject;
		shipTrail = new GameObject[size];
		
		Vector3 spawnPos = GameObject.Find("TheForce_OffScreen").transform.position;
		
		// Pieces spawn at the off-screen marker and are linked both ways; piece 0's linkFrom is
		// this orb.
		for(int a = 0; a < chainSize; a++) {
			shipTrail[a] = Instantiate(trailPrefab, spawnPos, trailPrefab.transform.rotation) as GameObject;
			shipTrail[a].transform.SetParent(GameObject.Find("CameraMoveGroup").transform);
			shipTrail[a].name = "V_TRAIL_" + a;
			
			if(a > 0) {
				shipTrail[a].GetComponent<VineBit>().linkFrom = shipTrail[a-1];
				shipTrail[a-1].GetComponent<VineBit>().linkTo = shipTrail[a];
			}
			else {
				shipTrail[a].GetComponent<VineBit>().linkFrom = ship;
			}
		}
		
		// The chain is made visible here only during the InGame phase; otherwise its visibility is
		// left to a later ToggleTrailVisiblity call.
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame) {
			ToggleTrailVisiblity(true);
		}
		
		while(true) {
			UpdateTrail();
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	void UpdateTrail() {
		for(int a = chainSize-1; a > 0; a--) {
			shipTrail[a].transform.position = shipTrail[a-1].transform.position;
		}
		
		shipTrail[0].transform.position = ship.transform.position;
		
		//UPDATE ALL PIECES
		for(int a = 0; a < chainSize; a++) {
			shipTrail[a].GetComponent<VineBit>().UpdateSprites();
		}
	}
}
