/*
 * Turns a UI element pulled like a virtual joystick into one of eight directions for an
 * Input_Manager. BeginDrag, OnDrag and EndDrag move the element with the pointer and snap it back
 * to its start. A coroutine started in Start measures, every frame, how far the element sits from
 * that start and sends the matching direction, or zero, to inputDestination. The shared dragging
 * flag lets OnClick fire only when the element was not pulled out of the centre.
 */
using UnityEngine;
using System.Collections;

public class CanvasDragController : MonoBehaviour 
{



	
	public GameObject inputDestination;
	public bool dragging;

	private Vector3 offset;
	public Vector3 startPos;
	public Camera camera;
	
	private float dragCount;
	
	// Use this for initialization
	void Start () 
	{
		startPos = transform.position;
		
		StartCoroutine(DoMonitorDirection());
		
		if(camera == null)
		{
			camera = Camera.main;
		}

		Debug.Log ("Starting Drag");
	}
	
	public void BeginDrag()
	{


		// Stores the element position minus the pointer position, so OnDrag keeps the grab point
		// under the pointer instead of jumping the element's centre to it.
		offset = gameObject.transform.position - Input.mousePosition;
		dragCount = 0;
		

	}
	
	
	public void OnDrag()
	{

		transform.position =  Input.mousePosition + offset;

	}
	
	public void EndDrag()
	{
		
		Debug.Log ("Drop");
		
		// Returns to the start x and y but keeps the current z, so on its next pass the coroutine
		// reads distance zero and sends a zero direction.
		transform.position =  new Vector3(startPos.x,startPos.y, transform.position.z);
		
		dragging = false;
	}
	
	
	public void OnClick()
	{
		// dragging is cleared here, by EndDrag or by the coroutine once the element is back within
		// 48 units, so a release after a real pull does not fire.
		if(!dragging)
		{
			Debug.Log ("Fire button");
			inputDestination.GetComponent<Input_Manager>().VirtualJoystick_FireButtonReleased();
		}
	}
	
	/// <summary>
	/// Loops for the object's lifetime and sends a direction every frame, zero inside the 48-unit
	/// dead zone; inputDestination must hold an Input_Manager or the send throws and the loop ends.
	/// </summary>
	IEnumerator DoMonitorDirection()
	{
		
		while(true)
		{
			
			Vector2 direction = new Vector2(0,0);
			Vector3 centrePos = new Vector3(startPos.x,startPos.y, transform.position.z);
			float dist = Vector3.Distance(centrePos,transform.position);
			
			if(dist > 48)
			{
				dragCount +=Time.deltaTime;
				
				Debug.Log ("drag count = " + dragCount);
				
				dragging = true;
				
				// The angle points from the element back to its start, so it is inverted. For an
				// element dragged straight up by 60, dy is -60 and the angle is -90, which
				// normalises to 270 and falls in the up sector (0,1).
				float angle = Mathf.Atan2(centrePos.y - transform.position.y , centrePos.x - transform.position.x) * 180 / Mathf.PI;
				
				if (angle < 0)
				{
					angle += 360;
				}
				
				Debug.Log ("angle = " + angle);
				
				// Each sector is 45 degrees wide and centred on a multiple of 45. The bounds are
				// strict, so an angle exactly on an edge, such as 22.5, matches no sector and
				// leaves the direction zero.
				if(angle > 247.5f && angle < 292.5f)
				{
					Debug.Log ("Trigger UP ");
					direction = new Vector2(0.0f,1.0f);
				}
				
				if(angle > 67.5f && angle < 112.5f)
				{
					Debug.Log ("Trigger Down");
					direction = new Vector2(0.0f,-1.0f);
				}
				
				// Left spans the wrap at 0/360, which is why this is the only test that uses OR.
				if(angle < 22.5f || angle > 337.5f)
				{
					Debug.Log ("Trigger Left");
					direction = new Vector2(-1.0f,0.0f);
				}
				
				if(angle > 157.5f && angle < 202.5f)
				{
					Debug.Log ("Trigger Right");
					direction = new Vector2(1.0f,0.0f);
				}
				
				if(angle > 292.5f && angle < 337.5f)
				{
					Debug.Log ("Trigger UP LEFT");
					direction = new Vector2(-1.0f,1.0f);
				}	
				
				if(angle > 22.5f && angle < 67.5f)
				{
					Debug.Log ("Trigger DOWN LEFT");
					direction = new Vector2(-1.0f,-1.0f);
				}	
				
				if(angle > 202.5f && angle < 247.5)
				{
					Debug.Log ("Trigger UP RIGHT");
					direction = new Vector2(1.0f,1.0f);
				}	
				
				if(angle > 112.5f && angle < 157.5f)
				{
					Debug.Log ("Trigger DOWN RIGHT");
					direction = new Vector2(1.0f,-1.0f);
				}	
			}
			else
			{
				dragging = false;
			}
			
			inputDestination.GetComponent<Input_Manager>().VirtualJoystick_Direction(direction);
			
			yield return null;
		}
	}

}
