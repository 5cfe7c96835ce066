/*
 * Renders all listed cameras into one screen-sized render texture with a 16-bit depth buffer, then
 * copies it to the screen after this camera renders.
 */
using UnityEngine;

public class PP_Camera : MonoBehaviour
{	
	public Camera[] cams;
	private RenderTexture mainRenderTexture

		;
	// Use this for initialization
	void Start ()
	{
		mainRenderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		mainRenderTexture.Create();
		
		for(int i=0; i<cams.Length;i++){
			cams[i].targetTexture = mainRenderTexture;
		}
	}
	
	void OnPostRender()
	{
		// A null target sends the copy to the screen.
		Graphics.Blit(mainRenderTexture, null as RenderTexture);
	}
}
