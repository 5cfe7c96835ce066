/*
 * Component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class Flesh_Claw : MonoBehaviour {

	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
