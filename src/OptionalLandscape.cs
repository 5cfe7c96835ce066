/*
 * Asks ConquestProgress for a yes/no choice when it starts. On false, this object is destroyed
 * along with linkedEnemies, unless toggleLinkedEnemies is set. On true, the object stays and
 * linkedEnemies are destroyed only when toggleLinkedEnemies is set. With the toggle set, the
 * enemies appear only when the landscape does not.
 */
using UnityEngine;

public class OptionalLandscape : MonoBehaviour {

	public GameObject[] linkedEnemies;
	public bool toggleLinkedEnemies;
	// Use this for initialization
	void Start () {
		bool optChoice = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetOptionalChoice();
		if (!optChoice)
		{
			if (linkedEnemies.Length != 0 && !toggleLinkedEnemies)
			{
			for (int counter = 0; counter < linkedEnemies.Length; counter++)
			{
				Destroy(linkedEnemies[counter]);
			}
			}
			
			Destroy(this.gameObject);
		}
		else
		{
			if (linkedEnemies.Length != 0 && toggleLinkedEnemies)
			{
				for (int counter = 0; counter < linkedEnemies.Length; counter++)
				{
					Destroy(linkedEnemies[counter]);
				}
			}
		}
	}
}
