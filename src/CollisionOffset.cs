/*
 * Once at start, sets this object's BoxCollider2D offset to the Main Camera position minus the
 * Static Camera position, replacing any earlier offset.
 */
using UnityEngine;

public class CollisionOffset : MonoBehaviour {



	// Use this for initialization
	void Start () {
	    Vector3 gamePos = GameObject.Find("Static Camera").transform.position;
        Vector3 camPos = GameObject.Find("Main Camera").transform.position;
        
        float xdif = camPos.x - gamePos.x;
        float ydif = camPos.y - gamePos.y;

        Vector2 offset = gameObject.GetComponent<BoxCollider2D>().offset;
        offset.x = xdif;
        offset.y = ydif;
        gameObject.GetComponent<BoxCollider2D>().offset = offset;
	}

}
