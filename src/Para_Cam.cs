/*
 * Sets this object's x to half the main camera's x every frame, keeping y and z, so it scrolls as
 * a parallax layer.
 */
using UnityEngine;
using System.Collections;

public class Para_Cam : MonoBehaviour {

    private GameObject ship_Cam;


    private void Start()
    {
        StartCoroutine(DoPara());
    }

    private IEnumerator DoPara()
    {
        yield return new WaitForSeconds(0.1f);
        ship_Cam = GameObject.Find("Main Camera");
        while (true)
        {
            Vector3 pos = transform.position;
            // For example, a camera at x 10 puts this at 5.
            pos.x = ship_Cam.transform.position.x * 0.5f;
            transform.position = pos;
            yield return null;
        }
    }


}
