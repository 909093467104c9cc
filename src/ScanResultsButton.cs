/*
 * A two-step button: the first click shows the typer and types the analysis text, then relabels
 * itself Next. A later click hides the screen objects, activates the storage policy object and
 * disables this button.
 */
using UnityEngine;
using System.Collections;

public class ScanResultsButton : MonoBehaviour
{
	public GameObject[] screenObjects;
	public TextAsset text;
	public TextTyper typer;
    public GameObject storagePolicyActivator;
	
	TextMesh display;
	bool analysisTyped = false;
	
	// Use this for initialization
	void Start ()
	{
		display = GetComponent<TextMesh>();
	}
	
	IEnumerator OnMouseDown ()
	{
		// A click while typing is under way matches neither branch and does nothing.
		if (!analysisTyped && !typer.Typing)
		{
			typer.gameObject.active = true;
			yield return new WaitForEndOfFrame();
			display.text = "";
			StartCoroutine(typer.TypeText(text.text));
			
			while (typer.Typing) { yield return 0; }
			
			display.text = "Next";
			
			analysisTyped = true;
		}
		else if (analysisTyped)
		{
			foreach (GameObject obj in screenObjects)
			{
                if (obj)
                    obj.SetActiveRecursively(false);
			}

            storagePolicyActivator.SetActiveRecursively(true);
			gameObject.active = false;
		}
	}
}
