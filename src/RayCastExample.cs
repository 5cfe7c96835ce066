/*
 * Holds only a public camera reference and defines no behaviour of its own.
 */
using UnityEngine;

public class RayCastExample : MonoBehaviour {

	public Camera mousecam;

}
