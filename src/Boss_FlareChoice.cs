/*
 * Swaps itself for one prefab from options, picked by an index from ConquestProgress, placed at
 * this position under the same parent, then destroys its own object.
 */
using UnityEngine;

public class Boss_FlareChoice : MonoBehaviour {
	
	public GameObject[] options;
	
	void Start ()
	{
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,options.Length, null);
		if(options[rand])
		{
			GameObject newOption = (GameObject)Instantiate(options[rand],transform.position,options[rand].transform.rotation);
			newOption.transform.SetParent(transform.parent);
		}
		Destroy(this.gameObject);
	}
}
