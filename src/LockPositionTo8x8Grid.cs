/*
 * Snaps the local position to multiples of 8, then shifts by -4 on each axis whose sprite size is
 * not a whole multiple of 16.
 */
using UnityEngine;

public class LockPositionTo8x8Grid : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		float origOffsetX = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float origOffsetY = GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		
		Vector3 adjVector = new Vector3(0, 0, 0);
		
		if (origOffsetX/16 != (int)(origOffsetX/16))
		{
			adjVector.x = -4;
			
		}
		if (origOffsetY/16 != (int)(origOffsetY/16))
		{
			adjVector.y = -4;
		}
		
		Vector3 newPos = transform.localPosition;
		
		// The int cast truncates toward zero, so x 21 becomes 16 and -21 becomes -16. With a
		// sprite width of 24, x 21 ends at 12.
		newPos.x =  (int)(newPos.x / 8f) * 8;
		newPos.y =  (int)(newPos.y / 8f) * 8;
		
		newPos += adjVector;
		
		transform.localPosition = newPos;
	}
	
}
