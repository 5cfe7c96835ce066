/*
 * Tints this object's sprite with one entry of colorRange, chosen by an index from
 * ConquestProgress.
 */
using UnityEngine;

public class Boss_TintBody : MonoBehaviour {
	
	public Color[] colorRange;
	
	void Start ()
	{
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,colorRange.Length, null);
		GetComponent<SpriteRenderer>().color = colorRange[rand];
	}
}
