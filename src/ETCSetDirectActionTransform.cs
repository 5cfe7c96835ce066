/*
 * On Start, registers this object's transform with ETCInput for each axis name that is set,
 * skipping null or empty names; both axes can point to the same transform.
 */
using UnityEngine;

[AddComponentMenu("EasyTouch Controls/Set Direct Action Transform ")]
public class ETCSetDirectActionTransform : MonoBehaviour {

	public string axisName1;
	public string axisName2;

	// Use this for initialization
	void Start () {

		if (!string.IsNullOrEmpty(axisName1)){
			ETCInput.SetAxisDirecTransform(axisName1, this.transform);
		}

		if (!string.IsNullOrEmpty(axisName2)){
			ETCInput.SetAxisDirecTransform(axisName2, this.transform);
		}

	
	}

}
