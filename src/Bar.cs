/*
 * Drives this bar's material _Progress float, tinting it with color and starting at 0.
 */
using UnityEngine;
using System.Collections;

public class Bar : MonoBehaviour 
{
	public Color color;
	float minValue = 0, maxValue = 10;
	
	// Use this for initialization
	void Start () 
	{
		renderer.material.color = color;
		SetValue(0);
	}
	
	public void SetValue(float newValue)
	{
		renderer.material.SetFloat("_Progress", newValue);	
	}
	
	/// <summary>
	/// Random walk: every 0.2 seconds the value steps one up or down, clamped to 0..10, while the
	/// object stays active.
	/// </summary>
	IEnumerator AdjustValue(float initialValue)
	{
		float value = initialValue;
		while(gameObject.active)
		{
			//random change in value
			float rndChance = Random.Range(0.0f, 1.0f);
			
			if(rndChance >= 0.5f)
				value += 1;
			else
				value -= 1;
			
			value = Mathf.Clamp(value, minValue, maxValue);		
			SetValue(value);
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}
