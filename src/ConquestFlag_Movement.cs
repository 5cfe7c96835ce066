/*
 * Raises the child named ConquestFlag in seven steps of 8 units, 0.2 seconds apart, a total of 56
 * units over about 1.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class ConquestFlag_Movement : MonoBehaviour 
{
	


	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DoFlagMove());	
	}
	
	IEnumerator DoFlagMove()
	{
		
		// The child must exist, or reading its position throws on the first step.
		Transform flg = transform.FindChild("ConquestFlag");
		for(int i = 0;i < 7;i++)
		{
			Vector3 pos = flg.transform.position;
			pos.y += 8;
			flg.transform.position = pos;
			
			yield return new WaitForSeconds(0.2f);
		}
		yield return null;
	}

}
