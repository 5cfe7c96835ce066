/*
 * A trail segment that stays one move behind its followObject. It buffers the leader's last
 * position, sprite and visibility. Whenever the leader's z changes, it takes those buffered values
 * and buffers the leader's current ones. It destroys itself once the leader is gone.
 */
using UnityEngine;

public class BounceBeam_Trail : MonoBehaviour {
	
	public GameObject followObject;
	private Vector3 positionBuffer;
	public Sprite[] segmentDirectionSprite;
	public int direction;
	private Sprite spriteBuffer;
	
	public int segmentOrder;
	
	public bool updateBool;
	public bool visibilityBuffer = true;
	// Use this for initialization
	void Start () {
		positionBuffer = followObject.transform.localPosition;
		spriteBuffer = followObject.GetComponent<SpriteRenderer>().sprite;
		visibilityBuffer = followObject.GetComponent<SpriteRenderer>().enabled;
	
	}
	
	void Update()
	{
		if(followObject != null)
		{
			Vector3 currPos = followObject.transform.localPosition;
			// The leader flips z on each step, so a changed z marks a new step.
			if(currPos.z != positionBuffer.z)
			{
				currPos.z = positionBuffer.z;
				UpdateSegmentPosition();
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void UpdateSegmentPosition()
	{
		// Applies the previous step's values first, then buffers the current ones, which keeps
		// this segment exactly one step behind.
		GetComponent<SpriteRenderer>().sprite = spriteBuffer;
		GetComponent<SpriteRenderer>().enabled = visibilityBuffer;
		Vector3 newPos = positionBuffer;
		transform.localPosition = newPos;
		positionBuffer = followObject.transform.localPosition;
		
		spriteBuffer = followObject.GetComponent<SpriteRenderer>().sprite;
		visibilityBuffer = followObject.GetComponent<SpriteRenderer>().enabled;
	
	}
}
