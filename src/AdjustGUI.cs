/*
 * Rescales GUI textures and texts from a 480x320 reference layout to the current screen once, in
 * Awake, by multiplying insets and offsets by width and height ratios. Texts also switch fonts,
 * taking the first font when the width ratio is at most 1 and the second font otherwise.
 */
using UnityEngine;

/// <summary>
/// Adjust GUI depending on the resolution of the screen
/// </summary>

[System.Serializable]
public class AdjustGUI : MonoBehaviour
{
    public GUITexture[] TextureArray;
    public GUIText[] NumberTextArray1;
    public GUIText[] StringTextArray2;

    public Font numberFont1;
    public Font numberFont2;

    public Font stringFont1;
    public Font stringFont2;

    public float wmult; //width multiplier
    public float hmult; //height multiplier

    public void Awake ()
    {
		// The float cast avoids integer division; a 960x640 screen gives wmult 2 and hmult 2.
		wmult = (float)Screen.width / 480;
		hmult = (float)Screen.height / 320;
		int x;
		
		//================================
		
		for(x = 0; x < TextureArray.Length; x++)
		{
			// Rect is a struct, so the inset is copied, scaled, then assigned back.
			Rect inset = TextureArray[x].pixelInset;
			inset.x *= wmult;		
			inset.y *= hmult;		
			inset.width *= wmult;		
			inset.height *= hmult;	
			TextureArray[x].pixelInset = inset;
		}
		
		//================================
		
		int y;
		
		for(y = 0; y < NumberTextArray1.Length; y++)
		{
			Vector2 numberOffset = NumberTextArray1[y].pixelOffset;
			numberOffset.x *= wmult;	
			numberOffset.y *= hmult;	
			NumberTextArray1[y].pixelOffset = numberOffset;
			
			// Font choice depends on width only, so a screen 480 wide or narrower gets
			// numberFont1.
			if(wmult<=1)
				NumberTextArray1[y].font = numberFont1;
			else
				NumberTextArray1[y].font = numberFont2;
		}
		
		//================================

		int z;
		
		for(z = 0; z < StringTextArray2.Length; z++)
		{
			Vector2 stringOffset = StringTextArray2[z].pixelOffset;
			stringOffset.x *= wmult;	
			stringOffset.y *= hmult;	
			StringTextArray2[z].pixelOffset = stringOffset;
			
			if(wmult<=1)
				StringTextArray2[z].font = stringFont1;
			else
				StringTextArray2[z].font = stringFont2;
		}
    }
}
