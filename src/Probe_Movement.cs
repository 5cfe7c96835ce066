using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour.
/// </summary>
public class Probe_Movement : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
