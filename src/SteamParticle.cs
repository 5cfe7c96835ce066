using UnityEngine;
using System;

/// <summary>
/// Rises and drifts with per-frame steps that are not scaled by time.
/// </summary>
public class SteamParticle : MonoBehaviour {
	
	/// <summary>
	/// Not read here; the Animator drives the frames.
	/// </summary>
	public Sprite[] franes;
	
	float riseSpeed;
	float xDrift;
	
	float lifeSpan;
	float timeCounter;
	
	// alters pos based on where it's being stuck to
	public float xAdd;

	// Use this for initialization
	void Start () {
		
		// used to calculate animation motion hybrid
		riseSpeed = UnityEngine.Random.Range(0.4F, 0.6F );
		// The drift is random in either direction, up to 0.2 units per frame.
		xDrift = UnityEngine.Random.Range( -0.2F, 0.2F );
		
		// Used to calculate lifespan and play-through-speed
		lifeSpan = UnityEngine.Random.Range( 0.5F, 2.0F );
		
		// The Animator speed is 1/lifeSpan, so a 2-second life plays at half speed.
		gameObject.GetComponent<Animator>().speed = 1.0F / lifeSpan;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Lifetime uses Time.deltaTime, while movement below is per frame.
		timeCounter += Time.deltaTime;
		
		// Destroy after certain living time...
		if (timeCounter > lifeSpan) Destroy (gameObject);
		
		Vector3 pos = transform.position;
		// xAdd is added every frame, so it acts as a constant per-frame drift rather than a
		// one-off offset.
		pos.x = pos.x + xAdd + xDrift;
		pos.y = pos.y + riseSpeed;
		
		// The position is still updated on the frame Destroy is called.
		transform.position = pos;
	}
}
