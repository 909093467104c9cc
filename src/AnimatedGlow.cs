/*
 * Pulses the alpha of this renderer's material colour between minAlpha and maxAlpha and tints it
 * by glow kind. Start launches IncreaseAlpha, which at the top starts DecreaseAlpha, which starts
 * IncreaseAlpha again, so the pulse keeps running. Both coroutines share the alpha field and call
 * SetColor each step, which changes nothing while the glow is Off.
 */
using UnityEngine;
using System.Collections;


public class AnimatedGlow : MonoBehaviour 
{
	Material originalMaterial;
	Material materialCopy;
	float updateTime = .2f;
	float maxAlpha = .25f;
	float minAlpha = .05f;
	float alpha;
	float glowSpeed = 0.2f;
	Color hotColor 	 = Color.red;
	Color coldColor  = Color.blue;
	Color averageColor = Color.yellow;
	GlowType glow;
	Color customColor; 
	
	public GlowType Glow
	{
		set	
		{
			glow = value;
			
			// Off is handled here because SetColor skips Off; the RGB is kept and only alpha drops
			// to zero.
			if( glow == GlowType.Off )
			{
				renderer.material.color = new Color( renderer.material.color.r, renderer.material.color.g, 
																	renderer.material.color.b, 0.0f );
			}
			else
			{
				SetColor( maxAlpha );
			}
		}
	}
	
	public void SetCustomGlow( Color color )
	{
		glow = GlowType.Custom;
		customColor = color;
		SetColor( maxAlpha );
	}
	
	// Use this for initialization
	void Awake () 
	{
		alpha = renderer.material.color.a;
		glow = GlowType.Off;
	}
	
	void Start()
	{
		SetColor( maxAlpha );
		StartCoroutine( IncreaseAlpha() );
	}

	IEnumerator IncreaseAlpha()
	{
		// Each step adds 0.04 (0.2 × 0.2) every 0.2 s, so rising from 0.05 to 0.25 takes about
		// five steps.
		for( ; alpha < maxAlpha; )
		{
			alpha += glowSpeed * updateTime;
			// The upper bound is maxAlpha, so the last step lands on the top.
			alpha = Mathf.Clamp( alpha, alpha, maxAlpha );
			SetColor( alpha );
			yield return new WaitForSeconds( updateTime );
		}
	
		yield return new WaitForSeconds( updateTime );		
		StartCoroutine( DecreaseAlpha() );
	}
	
	IEnumerator DecreaseAlpha()
	{
		for( ; alpha > minAlpha; )
		{
			alpha -= glowSpeed * updateTime;
			alpha = Mathf.Clamp( alpha, minAlpha, alpha );
			SetColor( alpha );
			yield return new WaitForSeconds( updateTime );
		}
		
		yield return new WaitForSeconds( updateTime );
		
		StartCoroutine( IncreaseAlpha() );
	}

	void SetColor( float alpha )
	{
		if( glow != GlowType.Off )
		{
			Color color = hotColor;
			switch( glow )
			{
			case GlowType.Hot: 		color = hotColor;   break;
			case GlowType.Cold:    	color = coldColor;  break;
			case GlowType.Average: 	color = averageColor; break;
			case GlowType.Custom:   color = customColor; break;
			default:
				color = renderer.material.color;
				alpha = 0;
				break;
			}
			
			renderer.material.color = new Color( color.r, color.g, color.b, alpha );
		}
	}
}
