using UnityEngine;
using System.Collections;

/// <summary>
/// Scrolls the camera right to x = 1028, then stops.
/// </summary>
public class TestCamMover : MonoBehaviour {

	// Use this for initialization
		void Start ()
		{
			StartCoroutine(DoScroll());
		}

	private IEnumerator DoScroll()
	{
		// Waits one frame before reading the start position.
		yield return 0;
		float scrollSpeed = 14.0f;
		float scrollStep = 0.0f;

		Vector3 scrollToPos = transform.position;
		scrollToPos.x = 1028;

		Vector3 pos = transform.position;
		while(transform.position.x < scrollToPos.x)
		{
			if(ConquestProgress.smoothMode)
			{
				transform.position = Vector3.MoveTowards(transform.position, scrollToPos, Time.smoothDeltaTime * scrollSpeed);
			}else{
				//Replaces the smooth function above, after float-point shenanigans in the compiler killed independent pixel scrolling
				
				pos = gameObject.transform.position;
				// Fractional movement builds up until it reaches 1, then the camera moves one
				// whole unit. At 14 units/s and 60 fps, each frame adds about 0.23, so it steps
				// about every 4 to 5 frames.
				float stp = (Time.deltaTime * scrollSpeed);
				scrollStep += stp;
				if(scrollStep >= 1.0f){
					pos.x += 1.0f;
					scrollStep -= 1.0f;
					gameObject.transform.position = pos;
				}
			}

			yield return null;
		}
		//Once the target is reached, snap to it
		pos = transform.position;
		pos.x = scrollToPos.x;
		gameObject.transform.position = pos;

		yield return null;
	}
}
