/*
 * Keeps a chain of trailNum prefab copies following leadObject, moving them only when the leader
 * enters a new 8-unit cell. SpawnTrail must run first; LateUpdate does nothing until trailSpawned
 * is set. On each cell change, every piece takes the position of the piece ahead of it and piece 0
 * takes the last recorded cell. This object's sprite visibility follows the leader's, and when the
 * leader is destroyed the pieces and this object go too.
 */
using UnityEngine;

public class ObjectTrail : MonoBehaviour {

	
	private Vector3 oldTrailPos;
	public int trailNum;
	public GameObject[] trail;
	public GameObject trailPrefab;
	public Sprite[] trailSprites;
	public GameObject leadObject;
	public bool trailSpawned;
	
	public int spriteCounter = 1;
	
	
	public void SpawnTrail(int tNum)
	{
		trailNum = tNum;
		trail = new GameObject[trailNum];
		Vector3 adjPos = new Vector3((int)(leadObject.transform.position.x / 8) * 8, (int)(leadObject.transform.position.y / 8) * 8, (int)(leadObject.transform.position.z / 8) * 8);
		oldTrailPos = leadObject.transform.position;
		// Sprites are indexed from trailNum down to 1, so trailSprites needs at least trailNum + 1
		// entries. For example, 3 pieces use sprites 3, 2 and 1.
		spriteCounter = trailNum;
		for (int counter = 0; counter < trailNum; counter++)
		{
			trail[counter] = Instantiate(trailPrefab, adjPos, trailPrefab.transform.rotation) as GameObject;
			trail[counter].GetComponent<SpriteRenderer>().sprite = trailSprites[spriteCounter];
			spriteCounter--;
		}
		trailSpawned = true;
	}
	
	public void LateUpdate()
	{
		if (trailSpawned)
		{
			if (leadObject != null)
			{
				
				if (leadObject.GetComponent<SpriteRenderer>())
				{			
					GetComponent<SpriteRenderer>().enabled = leadObject.GetComponent<SpriteRenderer>().enabled;
				}
				
				Vector3 trPos =  new Vector3((int)(oldTrailPos.x / 8) * 8, (int)(oldTrailPos.y / 8) * 8, (int)(oldTrailPos.z / 8) * 8);
				Vector3 newPos =  new Vector3((int)(leadObject.transform.position.x/ 8) * 8, (int)(leadObject.transform.position.y/ 8) * 8, (int)(leadObject.transform.position.z/ 8) * 8);
				// Cells are compared, not raw positions. A leader moving from x 17 to 23 stays in
				// cell 16 and nothing shifts; reaching 24 triggers a shift.
				if (trPos != newPos)
				{
				// Shifting from the back first keeps each piece copying its neighbour's old
				// position before that neighbour moves.
				for (int counter = trailNum - 1; counter > 0; counter--)
				{
					trail[counter].transform.position = trail[counter - 1].transform.position;
				}
				trail[0].transform.position = oldTrailPos;
				oldTrailPos = new Vector3((int)(leadObject.transform.position.x / 8) * 8, (int)(leadObject.transform.position.y / 8) * 8, (int)(leadObject.transform.position.z / 8) * 8);
				}
				
			}
			else
			{
				for (int i = 0; i < trailNum; i++)
				{
					Destroy(trail[i]);
				}
				Destroy(this.gameObject);
				
			}
		}
	}
	
}
