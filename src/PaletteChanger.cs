/*
 * Clones the renderer's main texture and tints up to the first three mip levels toward red, green
 * and blue, so each distance level shows a different colour.
 */
using UnityEngine;

public class PaletteChanger : MonoBehaviour
{
	public PaletteChanger ()
	{
	}

	void Start ()
	{
		Renderer renderer = this.GetComponent<Renderer> ();
		// The copy keeps the shared texture asset unchanged.
		Texture2D tex = (Instantiate(renderer.material.mainTexture) as Texture2D);
		renderer.material.mainTexture = tex;
		
		Color[] reds = new Color[3];
		reds [0] = Color.red;
		reds [1] = Color.green;
		reds [2] = Color.blue;
		int mipMapCount = Mathf.Min (3, tex.mipmapCount);
		for (int mip = 0; mip < mipMapCount; ++mip) {
			Color [] cols = tex.GetPixels(mip);
			for (int i =0; i < cols.Length; ++i){
				// Moves each pixel a third of the way to its level's colour, e.g. white becomes
				// (1, 0.67, 0.67) on mip 0.
				cols [i] = Color.Lerp (cols [i], reds [mip], 0.33f);
			}
			tex.SetPixels(cols, mip);
		}
		// False keeps Apply from regenerating mipmaps, which would overwrite the tinted levels.
		tex.Apply (false);
	}
}
