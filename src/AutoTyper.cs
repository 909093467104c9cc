/*
 * Types the text asset through the sibling TextTyper at start, then activates an optional object
 * once typing finishes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TextTyper))]
public class AutoTyper : MonoBehaviour 
{
	public GameObject activateAfterComplete;
	public TextAsset text;
	private TextTyper typer;
	
	// Use this for initialization
	void Awake () 
	{
		typer = GetComponent<TextTyper>();  
          
	}
	IEnumerator Start () 
	{
		StartCoroutine(typer.TypeText(text.text));
		while(typer.Typing) yield return 0;
		if(activateAfterComplete)
			activateAfterComplete.active = true;
			

	}
	
}
