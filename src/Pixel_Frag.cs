/*
 * Moves a fragment along an arc from a random starting velocity, one fixed step per delay, and
 * destroys it when its timer runs out or it falls to killLevel.
 */
using UnityEngine;
using System.Collections;

public class Pixel_Frag : MonoBehaviour 
{
	public float xForce;
	
	public float yForce;
	
	public float killLevel;

	public float xForceMin = -1;
	public float xForceMax = 1;
	
	public float yForceMin = 1;
	public float yForceMax = 2;
	
	public float gravity = -1;
	
	public float movementDelay = 0.1f;
	
	public float deathTimer = 3;

	// Use this for initialization
	public virtual void Start () 
	{
		xForce = Random.Range(xForceMin, xForceMax);
		yForce = Random.Range(yForceMin, yForceMax);
		
		StartCoroutine(DoMovement());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (transform.position.y <= killLevel)
		{
			Destroy (gameObject);
		}
	}
	
	
	private IEnumerator DoMovement()
	{	
		while (deathTimer > 0)
		{
			Vector3 realPos = transform.position;
			
			realPos.x += xForce;
			realPos.y += yForce;

			transform.position = realPos;
			
			// Gravity is applied per step, not per second. With yForce 2 and gravity -1 the frag
			// moves up 2, then 1, then 0, then falls 1, then 2, and so on.
			yForce += gravity;
			
			// Subtracts one frame's delta per movement step rather than the interval just waited.
			deathTimer -= Time.deltaTime;
			
			// A larger objectMoveModifier shortens the interval between steps, so the frag moves
			// faster.
			yield return new WaitForSeconds (movementDelay / Global_Vars.objectMoveModifier);
		}
		
		Destroy(gameObject);
		
		yield return null;
	}
}
