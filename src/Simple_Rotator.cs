/*
 * Turns the object rotationStep degrees about Z every 0.03 seconds. When zeroChildRotation is set,
 * it resets each direct child's world rotation to identity so the children orbit without spinning.
 */
using UnityEngine;
using System.Collections;

public class Simple_Rotator : MonoBehaviour {
	public float rotationStep=1;
	float rotationDelay = 0.03f;
	public bool zeroChildRotation = true;
	//----------------------
	
	void Start () {
		StartCoroutine(DoRotation());
	}

	IEnumerator DoRotation (){
		while(true){
			transform.Rotate(0, 0, rotationStep);
			if (zeroChildRotation){
				foreach (Transform child in transform) {
					Quaternion rot = new Quaternion();
					rot.eulerAngles = new Vector3(0f, 0f, 0f);
					child.gameObject.transform.rotation = rot;
				}
			}
			yield return new WaitForSeconds(rotationDelay);
		}
	}
}
