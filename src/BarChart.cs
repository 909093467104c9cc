/*
 * Pushes values to bars by index; extra values or extra bars are ignored.
 */
using UnityEngine;

public class BarChart : MonoBehaviour 
{
	public Bar[] bars;
	
	public void SetValues(params float [] values)
	{
		Debug.Log(values.Length);
		for(int i = 0; i < values.Length && i < bars.Length; i++)
		{
			Debug.Log(values[i]);
			bars[i].SetValue(values[i]);
		}
	}
}
