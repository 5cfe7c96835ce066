/*
 * Gun part of a boss that picks a random bullet prefab from bulletRange when it starts and, on
 * death, leaves a static sprite showing the damage image where it was drawn.
 */
using UnityEngine;

public class Boss_DiagGuns : BasicEnemy {

public GameObject[] bulletRange;
public Sprite damage;

// Override Start()
public override void Start () {
	
	int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, bulletRange.Length, null);
	// The first bulletType entry is replaced before base.Start runs, so the base setup works with
	// the chosen bullet.
	bulletType[0] = bulletRange[rand];
	
	base.Start();
}

public override void DeathSequence() {
	
	// The remains copy position, rotation, scale, flip and sorting from this sprite and share its
	// parent, so they cover the same spot and draw on the same layer.
	GameObject damageFlash = new GameObject();
	damageFlash.name = "DamageRemains";
	damageFlash.transform.position = gameObject.transform.position;
	damageFlash.transform.rotation = gameObject.transform.rotation;
	damageFlash.transform.localScale = gameObject.transform.localScale;
	damageFlash.AddComponent<SpriteRenderer>();
	damageFlash.GetComponent<SpriteRenderer>().sprite = damage;
	damageFlash.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
	damageFlash.GetComponent<SpriteRenderer>().flipY = GetComponent<SpriteRenderer>().flipY;
	damageFlash.GetComponent<SpriteRenderer>().sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
	damageFlash.GetComponent<SpriteRenderer>().sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
	damageFlash.transform.parent = gameObject.transform.parent;

	base.DeathSequence();
}

}
