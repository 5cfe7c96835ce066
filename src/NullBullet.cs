using UnityEngine;

public class NullBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes itself on its first frame, so spawning it leaves nothing behind.
		Destroy(this.gameObject);	
	}
}
