/*
 * Spawns a linker whose Link joins this object to its parent, then parents the linker here so it
 * moves with this object.
 */
using UnityEngine;

public class SpawnLink : MonoBehaviour {
	public GameObject linker;
	//--------------------------

	void Start () {
		GameObject newLinker = Instantiate(linker, transform.position, linker.transform.rotation) as GameObject;
		newLinker.GetComponent<Link>().end_1 = gameObject;
		newLinker.GetComponent<Link>().end_2 = transform.parent.gameObject;
		
		newLinker.transform.SetParent(transform);
	}
}
