/*
 * Draws a chain of numLinks copies of linkProto spaced evenly between this object and a second
 * end, which can be taken from the BasicEnemy that spawned it. Setup waits one frame, then waits
 * until end_2 exists before creating the links as children. Afterwards, optional coroutines keep
 * the links on the line and give them this object's material. When either end is gone, the
 * movement loop destroys the links and this object.
 */
using UnityEngine;
using System.Collections;

public class Link : MonoBehaviour {

	public GameObject linkProto;
	public int numLinks = 8;
	public GameObject end_1;
	public GameObject end_2;
	public float updateTime = 0.1f;
	public bool animated;
	public bool linkThisToParent;
	public bool flashWithParent = true;
	
	private GameObject[] links;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(DoInitialize());
	
	}
	
	private IEnumerator DoInitialize()
	{
	
		yield return 0;
		
		end_1 = this.gameObject;
		
		// If linkThisToParent is false, only an end_2 assigned from outside ends this wait.
		while (end_2 == null)
		{
			if (linkThisToParent)
			{
				end_2 = GetComponent<BasicEnemy>().spawnedFrom;
			}
			
			yield return null;
		}
		
		
		
		links = new GameObject[numLinks];
		int counter = 0;
		while (counter < numLinks)
		{
			if (end_1 != null && end_2 != null)
			{
				// Link k sits at fraction k/numLinks from end_1, so 8 links span 0 to 7/8 and none
				// lands on end_2.
				Vector3 linkPos = Vector3.Lerp(end_1.transform.position, end_2.transform.position, (1f/numLinks)*counter);
				
				links[counter] = Instantiate(linkProto, linkPos, linkProto.transform.rotation) as GameObject;
				links[counter].name = "Link from " + end_1.name + " to " + end_2.name + " #" + counter;
				links[counter].transform.SetParent(this.transform);
			}
			
			counter++;
		}
		
		if (animated)
		{
			StartCoroutine(DoMovement());
		}
		
		if (flashWithParent)
		{
			StartCoroutine(DoFlashCheck());
		}
	}
	
	private IEnumerator DoFlashCheck()
	{
		while (true)
		{
		
			int counter = 0;
			while (counter < numLinks)
			{
				if (links[counter] != null && links[counter].GetComponent<SpriteRenderer>())
				{
					// Links take this sprite's material every updateTime, so they flash along with
					// it.
					links[counter].GetComponent<SpriteRenderer>().material = GetComponent<SpriteRenderer>().material;
				}
				counter++;
			}
		yield return new WaitForSeconds(updateTime);
		}
		
	}
	
	public virtual IEnumerator DoMovement()
	{
		while (true)
		{
			if (!end_1 || !end_2)
			{
				EndDestroyed();
				yield return null;
			}
			int lCounter = 0;
			while (lCounter < numLinks)
			{
				Vector3 newPos = Vector3.Lerp(end_1.transform.position, end_2.transform.position, (1f/numLinks)*lCounter);
				links[lCounter].transform.position = newPos;
				lCounter++;
			}
			yield return new WaitForSeconds(updateTime);
			
		}
	}
	
	public virtual void EndDestroyed()
	{
		for (int i = 0; i < numLinks; i++)
		{
			Destroy(links[i]);
		}
		Destroy(this.gameObject);
	}
	
}
