using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class BriefingController : MonoBehaviour 
{
	public TextAsset briefingText;
	public GameObject[] briefingObjects;
	
	string[] messages;
	TextTyper typer;
    float messagePause = 4;

    // Use this for initialization
    void Start () 
    {
        typer = (TextTyper)FindObjectOfType(typeof(TextTyper));

        // Messages are separated by END at the end of a line, with Windows or Unix line breaks.
        messages = Regex.Split(briefingText.text, "END\r?\n");

        foreach (string message in messages)
        {
            Debug.Log(message);
        }

        // A mismatch is only logged; with fewer messages than objects, RunBriefing stops at the
        // last message.
        if (briefingObjects.Length != messages.Length)
        {
            Debug.LogError("Briefing Objects numerbs dont match messages");
        }

        //disable all briefing objects
        foreach (GameObject item in briefingObjects)
        {
            item.SetActiveRecursively(false);
        }

        StartCoroutine(RunBriefing());
    }

    IEnumerator RunBriefing()
    {
        // Waiting one frame lets other Start methods run, including the typer's, before the first
        // message is typed.
        yield return 0;
        {
            for(int i = 0; i < briefingObjects.Length && i < messages.Length; i++)
            {
                briefingObjects[i].SetActiveRecursively(true); //enable the object
                StartCoroutine(typer.TypeText(messages[i])); //type the message

                // Each object stays active while its message types and for four seconds after,
                // then goes dark before the next begins.
                while (typer.Typing) //wait until the message has completed
                    yield return 0;

                yield return new WaitForSeconds(messagePause); //wait a little bit

                briefingObjects[i].SetActiveRecursively(false); //disable the object to get ready for the next one
            }
            Application.LoadLevel("StorageTestScene");
        }
    }
}
