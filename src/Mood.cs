/*
 * Tints this object's material happyColor or sadColor: Start picks by the happy flag, and SetSad
 * or SetHappy switch it afterwards.
 */
using UnityEngine;

public class Mood : MonoBehaviour 
{
		public bool happy = true;
		public Color happyColor, sadColor;
		
		// Use this for initialization
		void Start () 
		{
			if(happy)
			{
				renderer.material.color = happyColor; 
			}
			else
			{
				renderer.material.color = sadColor;
			}

		}

		public void SetSad()
		{
			renderer.material.color = sadColor;
		}
		public void SetHappy()
		{
			renderer.material.color = happyColor;
		}

}
