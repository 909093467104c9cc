/*
 * Turns a TextMesh into a one-line prompt: typed characters follow the Login: label, backspace
 * deletes, and Enter or Return ends input, hides the cursor and disables the component.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class Blinking3DCursor : MonoBehaviour 
{
	float lastBlink;
	float blinkTime = 0.5f;
	char cursorChar = '_';
	bool cursorOn;
	
	string enteredText = "";
	string initialText = "Login:";
	bool finished;
	TextMesh text;
    
	// Use this for initialization
	void Start () 
	{
		lastBlink = Time.time;		
		text = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () 
	{		
		foreach (char letter in Input.inputString) {
	        if (letter == '\b') {
				if(enteredText.Length > 0)
					enteredText = enteredText.Substring(0, enteredText.Length - 1);
        	}
			else if(letter == '\n' || letter == '\r')
        	{
				finished = true;
				Debug.Log("New Line Entered");
				// Characters after the line break in the same frame are dropped.
				break;
        	}
			else
			{
				enteredText += letter;
			}
    	}
		
		// Toggles the cursor at most once every half second; each toggle restarts the timer.
		if(Time.time - lastBlink > blinkTime)
		{	
			lastBlink = Time.time;
			if(cursorOn)
			{
				cursorOn = false;
			}
			else
			{
				cursorOn = true;
			}
		}		
		
		text.text = initialText + enteredText;
		if(cursorOn && !finished)
			text.text += cursorChar;
		
		if(finished)
			enabled = false;
	}
	
}
