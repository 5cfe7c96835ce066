/*
 * Fire button UI that sets its own, rim and overlay alpha to the shared UI transparency on wake.
 * It animates a case open or shut by stepping through overlay frames, and draws a charge ring by
 * picking rim frames from press time. caseState guards the animations: opening starts only from
 * Closed and closing only from Open, so calls made mid-animation do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FireButtonManager : MonoBehaviour {

	public enum GState{
		
		Closed,
		Opening,
		Open,
		Closing
	}

	public Sprite[] overlaySprites;
	
	public bool caseOpen;
	
	public GState caseState;
	
	public Sprite[] rimSprites;
	
	public GameObject fireButton_Rim;
	
	public GameObject fireButton_Overlay;
	
	// Use this for initialization
	void Awake () {

		float trans = ConquestProgress.uiTrans;


		Color c = this.GetComponent<Image>().color;
		c.a = trans;
		this.GetComponent<Image>().color = c;

		c = this.GetComponent<ETCButton>().normalColor;
		c.a = trans;
		this.GetComponent<ETCButton>().normalColor = c;

		c = this.GetComponent<ETCButton>().pressedColor;
		c.a = trans;
		this.GetComponent<ETCButton>().pressedColor = c;

		c = fireButton_Rim.GetComponent<Image>().color;
		c.a = trans;
		fireButton_Rim.GetComponent<Image>().color = c;

		c = fireButton_Overlay.GetComponent<Image>().color;
		c.a = trans;
		fireButton_Overlay.GetComponent<Image>().color = c;
	
	}
	
	public void CloseFireButtonCase()
	{
		StartCoroutine(Do_CloseFireButtonCase());
	}
	
	IEnumerator Do_CloseFireButtonCase()
	{
		
		if(caseState==GState.Open)
		{
			caseState=GState.Closing;
			// The rim resets to frame 0 before the overlay frames play backward.
			fireButton_Rim.GetComponent<Image>().sprite=rimSprites[0];
			for(int i=overlaySprites.Length-1;i>-1;i--)
			{
				fireButton_Overlay.GetComponent<Image>().sprite=overlaySprites[i];
				yield return new WaitForSeconds(0.01f);
			}
			caseState=GState.Closed;
		}
	}
	
	public void OpenFireButtonCase()
	{
		StartCoroutine(Do_OpenFireButtonCase());
	}
	
	IEnumerator Do_OpenFireButtonCase()
	{
		

		if(caseState==GState.Closed)
		{
			caseState=GState.Opening;
			for(int i=0;i<overlaySprites.Length;i++)
			{
				fireButton_Overlay.GetComponent<Image>().sprite=overlaySprites[i];
				yield return new WaitForSeconds(0.01f);
			}
			caseState=GState.Open;
		}
	}

	public void UpdateRim(float pressTime, float triggerTime)
	{


		if(pressTime>0)
		{
			// Splits triggerTime into eight steps. With triggerTime 2 and pressTime 0.6, speed is
			// 0.25 and index is 2. An index past the last rim sprite falls back to frame 0.
			float speed = triggerTime/8f;

			int index = (int)(pressTime/speed);

			if(index>=rimSprites.Length)
			{
				index = 0;
			}

			fireButton_Rim.GetComponent<Image>().sprite=rimSprites[index];
		}
	}

	public void ClearRim()
	{
		fireButton_Rim.GetComponent<Image>().sprite=rimSprites[0];
	}
}
