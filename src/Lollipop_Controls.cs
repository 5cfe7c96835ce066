/*
 * A draggable touch control that follows a finger while staying left of the Fire Button and inside
 * the screen. Setup waits one frame to find the Fire Button and Ship, then stores tp, the x limit.
 * Drag handlers move the control with the grab offset kept, and DraggerOn starts a per-frame loop
 * that clamps its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Lollipop_Controls : MonoBehaviour {
	
	 public Camera panelCam;
    public bool useTouchControl = true;

    /// <summary>
    /// Left boundary in screen x; set in DoDelayedSetup, so it is 0 until then.
    /// </summary>
    private float tp;
    private int id;
    public Vector3 offset;

    public GameObject fireButton;
    public GameObject ship;
    public Sprite[] frames;
    public Vector3 resetPos;

void Awake () {
		float a = ConquestProgress.uiTrans;
		Color log = GetComponent<Image>().color;
		log.a = a;
		GetComponent<Image>().color = log;
	}

    void Start(){
		StartCoroutine(DoDelayedSetup());    
    }

    IEnumerator DoDelayedSetup(){
        // wait a frame
        yield return 0;
        // Found after a frame so the sibling and Ship exist by then.
        fireButton = this.transform.parent.FindChild("Fire Button").gameObject;
        ship = GameObject.Find("Ship");
        float xp = fireButton.transform.position.x;
        float wd = fireButton.GetComponent<RectTransform>().rect.width / 2;
        // The button's x minus half its width, e.g. x=900, width 200 gives tp=800.
        tp = xp - wd;
        yield return null;
    }

    public void OnBeginDrag(){
        // The offset is recorded only when exactly one finger is down, keeping the grab point
        // under the finger.
        if (Input.touchCount == 1){
            float dist = panelCam.WorldToScreenPoint(gameObject.transform.position).z;
            Vector3 touchPos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            offset = gameObject.transform.position - touchPos;
        }
    }
    
    public void OnDrag(){
        // No movement while the ship is frozen.
        if(ship.GetComponent<PlayerShip>().freezeShip == false){
            for(int i=0; i<Input.touchCount; i++){
                if(Input.GetTouch(i).phase == TouchPhase.Moved){
                    Vector3 pos = Input.GetTouch(i).position;
                    pos.z = -5;
                    // Touches at or right of tp are ignored; with several moving touches, the last
                    // one in the loop sets the position.
                    if(pos.x < tp){
                        transform.position = pos + offset;
                    }
                }
            }
       }
    }


    public void DraggerOn(){
        StartCoroutine(DoDraggerOn());
    }

    IEnumerator DoDraggerOn(){
        // Records where the control was when turned on.
        resetPos = this.transform.position;
        StartCoroutine(DoBeyondLimitsCheck());

        for(int i=frames.Length-1; i>-1; i--){
            GetComponent<Image>().sprite = frames[i];
            yield return new WaitForSeconds(0.05f);
        }
        // Dragging is allowed only after the appear animation finishes.
        GetComponent<Image>().raycastTarget = true;
    }

    public void DraggerOff(){
        StartCoroutine(DoDraggerOff());
    }

    IEnumerator DoDraggerOff(){
        // Input stops first so the hide animation cannot be dragged.
        GetComponent<Image>().raycastTarget = false;
        for(int i=0; i<frames.Length; i++){
            GetComponent<Image>().sprite = frames[i];
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator DoBeyondLimitsCheck(){
        while(true){
            Vector3 pos = this.transform.position;
            // Clamps x to [0, tp] and y to [0, Screen.height] each frame, e.g. x=850 with tp=800
            // becomes 800.
            if(pos.x < 0){
                pos.x = 0;
            }    
            if(pos.x > tp){
                pos.x = tp;
            }   
            if(pos.y > Screen.height){
                pos.y = Screen.height;
            }
            if(pos.y < 0){
                pos.y = 0;
            }    
            this.transform.position = pos;
            yield return null;
        }
    }
}
