using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a sparkle cloud, spawns an item halfway through it, then removes this spawner.
/// </summary>
public class ItemAppear : MonoBehaviour {

	public GameObject appearSparkleCloud;	// the prefab of sparkle effect
	public int radius;						// size of the sparkle effect
	public int duration;					// duration of the sparkle effect; the item appears halfway through

	public GameObject itemToAppear;			// the prefab of item would appear
	public GameObject asChildOf;		// new item parent

	void Start() {
		StartCoroutine(ProduceItem());
	}

	// produce the sparkle effect and then produce the item
	IEnumerator ProduceItem() {
		// The sparkle is parented here, so destroying this object after the item spawns also
		// removes the cloud.
		GameObject sc = Instantiate(appearSparkleCloud, transform.position, new Quaternion(0f,0f,0f,0f)) as GameObject;
		sc.transform.parent = transform;
		sc.GetComponent<MultiSplosion>().radius = radius;
		sc.GetComponent<MultiSplosion>().duration = duration;
		yield return new WaitForSeconds(duration * 0.5f);
		GameObject it = Instantiate(itemToAppear, transform.position, new Quaternion(0f,0f,0f,0f)) as GameObject;
		// With no parent set the item stays at the scene root.
		if (asChildOf != null) it.transform.parent = asChildOf.transform;
		// One frame passes before this spawner is destroyed.
		yield return null;
		Destroy(this.gameObject);
	}
}
