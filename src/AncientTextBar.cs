/*
 * Hides its object at once by setting the CanvasGroup alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AncientTextBar : MonoBehaviour 
{



	
	public void MakeDisappear()
	{
		GetComponent <CanvasGroup>().alpha = 0;
	}

}
