/*
 * Empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class EnemyFireWeapon : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		
	}
}
