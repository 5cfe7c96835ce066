/*
 * On Start, this spawns copies of zogToDrop according to difficultyModifier, then destroys its own
 * GameObject, so it acts only once.
 */
using UnityEngine;

public class ZogDrop : MonoBehaviour {
	
	public GameObject zogToDrop;
	
	// Use this for initialization
	void Start () {
		bool test = false;
		// The children Pos_1 to Pos_4 must exist, because FindChild returns null for a missing
		// child and reading transform from it throws.
		Vector3 posOne = transform.FindChild("Pos_1").transform.position;
		Vector3 posTwo = transform.FindChild("Pos_2").transform.position;
		Vector3 posThree = transform.FindChild("Pos_3").transform.position;
		Vector3 posFour = transform.FindChild("Pos_4").transform.position;
		int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		
		// A difficulty of 1 or lower, including 0 or negative values, spawns four copies, one at
		// each position.
		if(difficulty <= 1){
			Object.Instantiate(zogToDrop, posOne, zogToDrop.transform.rotation);
			Object.Instantiate(zogToDrop, posTwo, zogToDrop.transform.rotation);
			Object.Instantiate(zogToDrop, posThree, zogToDrop.transform.rotation);
			Object.Instantiate(zogToDrop, posFour, zogToDrop.transform.rotation);
			test = true;
		}
		if(difficulty == 2 || difficulty == 3){
			Object.Instantiate(zogToDrop, posOne, zogToDrop.transform.rotation);
			Object.Instantiate(zogToDrop, posFour, zogToDrop.transform.rotation);
			test = true;
		}
		// Any value above 3, such as 4, reaches here and spawns a single copy at this object's own
		// position.
		if(test == false){
			Object.Instantiate(zogToDrop, transform.position, zogToDrop.transform.rotation);
			test = true;
		}
		Destroy (this.gameObject);
	}
}
