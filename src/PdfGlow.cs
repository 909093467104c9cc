/*
 * Tints this object's material from a percentage, fading from blue toward red through their mix.
 * It also holds a helper that turns a six-digit hex string into a Color.
 */
using UnityEngine;

public class PdfGlow : MonoBehaviour 
{
	public void SetColorFromPercent(float pc)
    {
    	Debug.Log("PC: "+pc);
    	
    	float blue = 0;
    	
    	// Example: pc 75 gives blue 255 - 25 × 5.12 = 127 and red 255, which divide by 255 to
    	// about 0.5 and 1.
    	if(pc < 50)
    	{
    		blue = 255;
    	} else
    	{
    		blue = (255 - (pc-50)*5.12f);
    	}
    	
    	float red = 0;
    	
    	if(pc > 50)
    	{
    		red = 255;
    	} else
    	{
    		red = (pc * 5.12f);
    	}
    	
    	blue /= 255;
    	red /= 255;
    	
    	renderer.material.color = new Color(red, 0, blue);
    }
    
    private int HexToInt(char hexChar)
    {
    	switch(hexChar)
    	{
    		case '0': return 0;
    		case '1': return 1;
    		case '2': return 2;
    		case '3': return 3;
    		case '4': return 4;
    		case '5': return 5;
    		case '6': return 6;
    		case '7': return 7;
    		case '8': return 8;
    		case '9': return 9;
    		case 'A': return 10;
    		case 'B': return 11;
    		case 'C': return 12;
    		case 'D': return 13;
    		case 'E': return 14;
    		case 'F': return 15;
    	}
    	
    	return 0;
    }
    
    /// <summary>
    /// Reads six hex digits as red, green and blue pairs, e.g. "FF8000" gives 255, 128 and 0 before
    /// scaling to 0–1; lowercase or other characters count as 0.
    /// </summary>
    private Color HexToRGB(string color)
    {
    	Debug.Log("Color hex: "+color);
    	
    	// Convert to rgb
		float red = HexToInt(color[0])*16+HexToInt(color[1]);
		float green = HexToInt(color[2])*16+HexToInt(color[3]);
		float blue = HexToInt(color[4])*16+HexToInt(color[5]);
		
		red /= 255;
		blue /= 255;
		green /= 255;
		
		Debug.Log(string.Format("red {0}, green {1}, blue {2}",red,green,blue));
		
		Color newColor = new Color(red,green,blue);
		
		return newColor;
    }
}
