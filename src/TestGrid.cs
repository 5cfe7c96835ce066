/*
 * Snaps a marker to an 8-unit grid measured from the bottom-left corner object. Each frame, DoTest
 * finds which cell TestObject is in and turns that cell into a world position through screen
 * coordinates. DoGridPos, started alongside it, moves GridPosition to that position each frame
 * through the shared newWorldPosition field.
 */
using UnityEngine;
using System.Collections;

public class TestGrid : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(DoTest());
        StartCoroutine(DoGridPos());
	}

    public Vector3 newWorldPosition;


    private IEnumerator DoGridPos()
    {

        GameObject gp = GameObject.Find("GridPosition");

        while (true)
        {
            gp.transform.position = newWorldPosition;

            yield return null;
        }
    }

    private IEnumerator DoTest()
    {
        Vector3 scTR = GameObject.Find("SCTR").transform.position;
        Vector3 scBL = GameObject.Find("SCBL").transform.position;
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Vector3 TR_screenPos = camera.WorldToScreenPoint(scTR);
        Vector3 BL_screenPos = camera.WorldToScreenPoint(scBL);
        // Screen pixels per cell, assuming the width between the corners spans 32 cells; corners
        // 512 pixels apart give 16.
        float screenDivision = (TR_screenPos.x - BL_screenPos.x) / 32;

        scTR.x +=4;
        scTR.y +=4;
        scBL.x +=4;
        scBL.y +=4;
        GameObject obj = GameObject.Find("TestObject");
		float chX = 0;
		float chY = 0;
		Vector3 gPos;
        camera = Camera.main;

		while(true)
		{

            scTR = GameObject.Find("SCTR").transform.position;
            scBL = GameObject.Find("SCBL").transform.position;


            // The offset is cut to whole cells: 20.5 units right of the corner gives (int)20 / 8 =
            // 2.
            chX = obj.transform.position.x - scBL.x;
            chX = (int)chX / 8;

            chY = obj.transform.position.y - scBL.y;
            chY = (int)chY / 8;

            //Get bot lft of screen
            gPos = camera.WorldToScreenPoint(scBL);

            // Moves by whole cells in pixels from the corner's screen point, then converts back to
            // world space.
            gPos.x += (chX * screenDivision);
            gPos.y += (chY * screenDivision);

            newWorldPosition = camera.ScreenToWorldPoint(gPos);

			yield return null;
		}

    }
}
