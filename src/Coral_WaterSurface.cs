/*
 * Loops the sprite through the surface frames, changing every speed seconds (0.2 by default), so a
 * larger value animates more slowly.
 */
using UnityEngine;
using System.Collections;

public class Coral_WaterSurface : MonoBehaviour 
{
	
	public Sprite[] surface;
	
	public float speed = 0.2f;
	
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(DoSurface());	
	}
	
	IEnumerator DoSurface()
	{
		int index = 0;
		while(true)
		{
			// surface must hold at least one sprite, because index 0 is read on the first pass.
			GetComponent<SpriteRenderer>().sprite = surface[index];
			
			index++;
			
			if(index == surface.Length)
			{
				index = 0;
			}
			
			yield return new WaitForSeconds(speed);
		}
	}
}
