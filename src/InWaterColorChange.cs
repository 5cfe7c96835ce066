/*
 * Drives a colour-swap lookup for one sprite: a 256 by 1 texture bound to the material's _SwapTex,
 * where each pixel index holds the replacement colour for one slot. Swaps are written to both the
 * texture and a cached colour array, and Apply uploads them; the water and normal methods change
 * only the outline slot.
 */
using UnityEngine;

public class InWaterColorChange : MonoBehaviour {

	private Texture2D mColorSwapTex;
    private Color[] mSpriteColors;
	public int inWaterZones;
	private SpriteRenderer mSpriteRenderer;
	// Use this for initialization
	void Awake () {
		mSpriteRenderer = GetComponent<SpriteRenderer>();
		InitColorSwapTex();
	}

	public void UseWaterColors(){
		Color32 outline = new Color32(0, 0, 254, 255);
		SwapColor(SwapIndex.Outline, outline);
		// SetPixel only changes the CPU copy, so Apply is needed before the shader sees the new
		// outline.
		mColorSwapTex.Apply();
	}

	public void UseNormalColors(){ 
		Color32 outline = new Color32(0, 0, 1, 255);
		SwapColor(SwapIndex.Outline, outline);
		mColorSwapTex.Apply();
	}

	/// <summary>
	/// Unpacks 0xRRGGBB, e.g. 0x1E90FF gives r=30, g=144, b=255, then sets alpha separately.
	/// </summary>
	public static Color ColorFromInt(int c, float alpha = 1f){
		int colR = (c >> 16) & 0xff;
        int colG = (c >> 8) & 0xff;
        int colB = c & 0xff;
        Color col = ColorFromIntRGB(colR, colG, colB);
        col.a = alpha;
        return col;
	}

	 public static Color ColorFromIntRGB(int r, int g, int b)
    {
        return new Color(r/255f, g/255f, b/255f, 1f);
    }

		
	public void InitColorSwapTex()
    {
        Texture2D tex = new Texture2D(256, 1, TextureFormat.RGBA32, false, false);  

        // Point filtering stops neighbouring slots from blending when the shader samples an index.
        tex.filterMode = FilterMode.Point;      
        for (int i = 0; i < tex.width; i++) {
            tex.SetPixel(i, 0, new Color(0f, 0f, 0f, 0f));
        }   
        tex.Apply();

		mSpriteRenderer.material.SetTexture("_SwapTex",tex);
		mSpriteColors = new Color[tex.width];
        mColorSwapTex = tex;
    }   

    public void SwapColor(SwapIndex index, Color color)
    {
        // The cache lets ResetAllSpritesColors rewrite the whole texture later.
        mSpriteColors[(int)index] = color;
        mColorSwapTex.SetPixel((int)index, 0, color);
    }   

    public void ResetAllSpritesColors()
    {
        for (int i = 0; i < mColorSwapTex.width; i++)
        {
            mColorSwapTex.SetPixel(i, 0, mSpriteColors[i]);
        }   

        mColorSwapTex.Apply();
    }   
}
