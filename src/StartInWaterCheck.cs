/*
 * Switches each fully opaque child sprite to the water material of a WaterZone trigger it enters,
 * copying the sprite's tint into that material.
 */
using UnityEngine;

public class StartInWaterCheck : MonoBehaviour {

	public void OnTriggerEnter2D(Collider2D col) 
	{
		if(col.gameObject.layer == LayerMask.NameToLayer("WaterZone"))
		{
			SpriteRenderer[] spr = GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer s in spr)
			{
				if(s.color.a == 1.0f)
				{
					s.material = col.gameObject.GetComponent<InWaterCheck>().waterMaterial;
					s.material.SetColor("_Color", s.color);
				}
			}
		}
	}
}
