/*
 * Holds only two turret object references, set in the Inspector; it has no behaviour.
 */
using UnityEngine;

public class Boss_AddOns : MonoBehaviour {
	
	public GameObject turret_Ceiling;
	public GameObject turret_Floor;
	
}
