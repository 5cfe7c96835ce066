/*
 * A world-space virtual joystick driven by mouse events on the object's collider. Pressing records
 * the grab offset and reports touchPanelID to the Input_Manager, dragging makes the object follow
 * the pointer (optionally with x fixed), and releasing snaps it back to its start. A coroutine
 * started in Start turns the object's offset from its start into one of eight directions, with a
 * 24-unit dead zone. It sends that direction only while ConquestProgress.useDragger is set.
 */
using UnityEngine;
using System.Collections;

public class Draggable : MonoBehaviour 
{
	
	public GameObject inputDestination;
	public bool dragging;
	
	private Vector3 offset;
	public Vector3 startPos;
	public Camera camera;

	public bool lockX;

	public int touchPanelID;
	
	// Use this for initialization
	void Start () 
	{
		startPos = transform.position;
		
		StartCoroutine(DoMonitorDirection());
		
		if(camera == null)
		{
			camera = Camera.main;
		}
	}
	
	void OnMouseDown()
	{
		// The object's screen depth is reused so that ScreenToWorldPoint returns a point in the
		// object's own plane rather than at the camera.
		float z = camera.WorldToScreenPoint(gameObject.transform.position).z;

		// Keeps the grab point under the pointer during the drag instead of jumping the object's
		// centre to it.
		offset = gameObject.transform.position - camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z));
		

		// Records on the Input_Manager which panel this drag came from.
		inputDestination.GetComponent<Input_Manager>().touchPanelID = touchPanelID;

		
	}
	
	
	void OnMouseDrag()
	{

		float z = camera.WorldToScreenPoint(gameObject.transform.position).z;
		Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, z);
		var mouseWP = camera.ScreenToWorldPoint(pos) + offset;
				
		if(lockX)
		{
			// With x pinned to the start, only vertical offsets remain, so the angle is 90 or 270
			// and the direction is always down, up or zero.
			mouseWP.x = startPos.x;
		}

		transform.position = mouseWP;
	}
	
	void OnMouseUp()
	{
		// Keeps z; on its next pass the coroutine reads distance zero, clears dragging and sends a
		// zero direction.
		transform.position =  new Vector3(startPos.x,startPos.y, transform.position.z);
	
	}

	
	
	IEnumerator DoMonitorDirection()
	{
		
		while(true)
		{
			
			Vector2 direction = new Vector2(0,0);
			Vector3 centrePos = new Vector3(startPos.x,startPos.y, transform.position.z);

			float dist = Vector3.Distance(centrePos,transform.position);
			
			if(dist > 24)
			{
				dragging = true;
				
				// The mapping matches CanvasDragController. Exact boundary angles leave the
				// direction zero.
				float angle = Mathf.Atan2(centrePos.y - transform.position.y , centrePos.x - transform.position.x) * 180 / Mathf.PI;
				
				// Atan2 gives -180 to 180; adding 360 to a negative value maps it into 0 to 360,
				// so -45, an object up and left of its start, becomes 315 and falls in the (-1,1)
				// sector.
				if (angle < 0)
				{
					angle += 360;
				}

				if(angle > 247.5f && angle < 292.5f)
				{
					direction = new Vector2(0.0f,1.0f);
				}
				
				if(angle > 67.5f && angle < 112.5f)
				{
					direction = new Vector2(0.0f,-1.0f);
				}
				
				if(angle < 22.5f || angle > 337.5f)
				{
					direction = new Vector2(-1.0f,0.0f);
				}
				
				if(angle > 157.5f && angle < 202.5f)
				{
					direction = new Vector2(1.0f,0.0f);
				}
				
				if(angle > 292.5f && angle < 337.5f)
				{
					direction = new Vector2(-1.0f,1.0f);
				}	
				
				if(angle > 22.5f && angle < 67.5f)
				{
					direction = new Vector2(-1.0f,-1.0f);
				}	
				
				if(angle > 202.5f && angle < 247.5)
				{
					direction = new Vector2(1.0f,1.0f);
				}	
				
				if(angle > 112.5f && angle < 157.5f)
				{
					direction = new Vector2(1.0f,-1.0f);
				}	
			}
			else
			{
				dragging = false;
			}
			
			// The direction and dragging are still computed every frame; only the send depends on
			// useDragger.
			if(ConquestProgress.useDragger)
			{
				inputDestination.GetComponent<Input_Manager>().VirtualJoystick_Direction(direction);
			}
			
			
			yield return null;
		}
	}
}
