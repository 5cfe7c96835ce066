/*
 * A beam projectile that moves in timed steps, reflecting off Landscape colliders one axis at a
 * time and cycling sprites from a 5×2 table. A chain of BounceBeam_Trail segments follows it, each
 * one step behind the one ahead. When it hits a corner or leaves the ±128 by ±96 area it hides its
 * sprite. That hidden state passes down the trail, and Update destroys the beam and every segment
 * once the last segment is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BounceBeam : BulletTest {
	
	public bool playerBeam = true;
	public GameObject beamTrailProto;
	public int beamLength = 1;
	private GameObject[] beamSegs;
	
	public Vector3 lineStart;
	public Vector3 lineEnd;
	
	public bool bounce;
	public Sprite[] segmentDirectionSprite;
	private int direction;
	public int newX;
	public int newY;
	
	public bool stuck;
	
	public Sprite[] beamSprites;
	private Sprite[,] beamSpriteArray;
	int beamSpriteCounter;
	
	public override void Start () {
		transform.parent = GameObject.Find("CameraMoveGroup").transform;
		
		// Rows are animation frames using sprite pairs in the order 0,1,2,1,0, a ping-pong cycle;
		// columns are the direction index 0 or 1. beamSprites needs at least six entries.
		beamSpriteArray = new Sprite[5,2];
		beamSpriteArray[0,0] = beamSprites[0];
		beamSpriteArray[0,1] = beamSprites[1];
		
		beamSpriteArray[1,0] = beamSprites[2];
		beamSpriteArray[1,1] = beamSprites[3];
		
		beamSpriteArray[2,0] = beamSprites[4];
		beamSpriteArray[2,1] = beamSprites[5];
		
		beamSpriteArray[3,0] = beamSprites[2];
		beamSpriteArray[3,1] = beamSprites[3];
		
		beamSpriteArray[4,0] = beamSprites[0];
		beamSpriteArray[4,1] = beamSprites[1];
		
			
		beamSegs = new GameObject[beamLength];
		// Decided once from the start heading and handed to every segment so their sprites match.
		direction = DetermineDirection();
		for(int s = 0; s < beamLength; s++)
		{
			// Segment 0 follows the beam and each later segment follows the one before it, forming
			// a chain.
			beamSegs[s] = (GameObject)Instantiate(beamTrailProto,transform.position,beamTrailProto.transform.rotation);
			beamSegs[s].transform.parent = transform.parent;
			beamSegs[s].GetComponent<BounceBeam_Trail>().segmentOrder = s;
			beamSegs[s].name = beamSegs[s].name + " " + s;
			if(s == 0) {beamSegs[s].GetComponent<BounceBeam_Trail>().followObject = gameObject;}
			else {beamSegs[s].GetComponent<BounceBeam_Trail>().followObject = beamSegs[s-1];}
			beamSegs[s].transform.parent = transform.parent;
			
			beamSegs[s].GetComponent<BounceBeam_Trail>().direction = direction;
			beamSegs[s].GetComponent<SpriteRenderer>().sprite = beamSegs[s].GetComponent<BounceBeam_Trail>().segmentDirectionSprite[direction];
		}
		Vector3 pos = transform.localPosition;
		pos.z = 1f;
		transform.localPosition = pos;
		StartCoroutine(BeamMovement());
	}
	
	public override void Update()
	{
		// Requires beamLength of at least 1; the last segment hides only after the hidden state
		// has passed through the whole chain.
		if(!beamSegs[beamLength-1].GetComponent<SpriteRenderer>().enabled)
		{
			for(int s= 0; s < beamLength;s++)
			{
				Destroy(beamSegs[s]);
			}
			Destroy(gameObject);
		}
	}
	
	IEnumerator BeamMovement()
	{
		while(true)
		{
			Vector2 bounceOffset = new Vector2(0f,0f);
			if(!stuck)
			{
				Vector2 vecX = movementDirection;
				vecX.y = 0f;
				Vector2 vecY = movementDirection;
				vecY.x = 0f;
				
				lineStart = transform.position;
				lineEnd = lineStart + (Vector3)vecX*movementMultiplier;
				
				Debug.DrawLine(lineStart, lineEnd, Color.green);
				// A Landscape hit on the horizontal probe stores the reversed x sign in newX and
				// toggles the sprite column. The bounce offset cancels the reversed move for this
				// step: moving x = +1 with multiplier 4 gives newX = -1 and offset +4, so x moves
				// -4 + 4 = 0 now and away next step.
				if(Physics2D.Linecast (lineStart, lineEnd, 1 << LayerMask.NameToLayer("Landscape")))
				{
					newX = (int)movementDirection.x*-1;
					movementDirection.x = 0f;
					direction++;
					if(direction == 2) {direction = 0;}
					bounceOffset.x += -newX*movementMultiplier;
				}
				
				lineEnd = lineStart + (Vector3)vecY*movementMultiplier;
				
				Debug.DrawLine(lineStart, lineEnd, Color.green);
				if(Physics2D.Linecast (lineStart, lineEnd, 1 << LayerMask.NameToLayer("Landscape")))
				{
					newY = (int)movementDirection.y*-1;
					movementDirection.y = 0f;
					direction++;
					if(direction == 2) {direction = 0;}
					bounceOffset.y += -newY*movementMultiplier;
				}
			}
			
			// The counter advances before use, cycling 1,2,3,4,0.
			beamSpriteCounter++;
			if(beamSpriteCounter==5){beamSpriteCounter = 0;}
			GetComponent<SpriteRenderer>().sprite = beamSpriteArray[beamSpriteCounter,direction];
			
			Vector3 pos= gameObject.transform.localPosition;
			
			// && binds tighter than ||, so this is "blocked on both axes" or "outside the bounds".
			// Being stuck skips the probes from then on.
			if(newX != 0 && newY != 0 || transform.localPosition.x < -128f || transform.localPosition.x > 128f || transform.localPosition.y < -96f || transform.localPosition.y > 96f)
			{
				stuck = true;
				GetComponent<SpriteRenderer>().enabled = false;
			}
			if(newX != 0 )
			{
				movementDirection.x = newX;
				newX = 0;
			}
			if(newY != 0 )
			{
				movementDirection.y = newY;
				newY = 0;
			}
			pos += (Vector3)movementDirection*movementMultiplier;
			pos += (Vector3)bounceOffset;
			
			
			pos.z *= -1f;
			gameObject.transform.localPosition = pos;
			yield return new WaitForSeconds(movementDelay);
		}
	}
	
	private int DetermineDirection()
	{
		// Returns 1 for down-left or up-right headings and 0 for up-left, down-right or any
		// heading with a zero component.
		Vector3 pTarget = transform.localPosition + (Vector3)movementDirection*movementMultiplier;
		Vector2 vec = (Vector2)(pTarget - transform.localPosition);
		int dirIndex = 0;
		if(dirIndex == 0)
		{
			if(vec.x < 0f)
			{
				if(vec.y < 0f)
				{
					dirIndex = 1;
				}
				if(vec.y > 0f)
				{
					dirIndex = 0;
				}
			}
			if(vec.x > 0f)
			{
				if(vec.y < 0f)
				{
					dirIndex = 0;
				}
				if(vec.y > 0f)
				{
					dirIndex = 1;
				}
			}
		}
		return dirIndex;
	}
	
	/// <summary>
	/// Overridden with an empty body, so trigger contacts do nothing for this beam.
	/// </summary>
	public override void OnTriggerEnter2D(Collider2D col)
	{
	}
}
