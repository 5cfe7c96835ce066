/*
 * Destroys this level section once the camera group's x position reaches a point just past the
 * section's right edge, checked every half second by a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class InitialiseLevelSection : MonoBehaviour
{
	public int minDifficultyLevel;
	public float initPos;
	public float sectionWidth = 256.0f;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(DoDeathCheck());
	}

	IEnumerator DoDeathCheck()
	{
		//position at which sections gets removed
		float deathMarker = initPos + sectionWidth + 32.0f;

		while (true)
		{
			float camPosX = GameObject.Find("CameraMoveGroup").transform.position.x;
			
			// For example, with initPos 512 and the default width 256, the marker is 512 + 256 +
			// 32 = 800, so the section is removed once camera x reaches 800.
			while (camPosX < deathMarker)
			{
				camPosX = GameObject.Find("CameraMoveGroup").transform.position.x;

				yield return new WaitForSeconds(0.5f);
			}

			Destroy(gameObject);

			yield return null;
		}
	}
}
