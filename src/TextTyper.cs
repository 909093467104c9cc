/*
 * Types a message into this object's TextMesh one character at a time as a coroutine, playing the
 * clip for each character and blinking a cursor. Finished lines are kept in a rolling list shown
 * above the line being typed, so about maxLines lines stay on screen. Start must have found the
 * TextMesh before TypeText runs. Callers start the coroutine and can poll Typing until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class TextTyper : MonoBehaviour {
    public AudioClip sound;
    bool cursorOn = false;
    TextMesh display;
    char cursor = '_';
    float typingDelay = 0.05f;
    float wordDelay = 0.15f;
    bool typing = false;
    public bool Typing
    {
        get	{
            return typing;
        }
    }
    public int maxLines = 4;
    void Start ()
    {
        display = GetComponent<TextMesh>();
        
        if (!display)
        {
            Debug.LogError("no display ");
        }
        display.text = "";
    }

    public IEnumerator TypeText(string message)
    {
        typing = true;
        display.text = cursor.ToString();

        // Splitting on the newline character means no line holds '\n', so the delay test below
        // never sees one.
        var lines = message.Split("\n"[0]);
        ArrayList screen = new ArrayList();
        int lineCount = 0;
        yield return new WaitForSeconds(typingDelay);
        // go in sequence for each line in passed in string
        foreach (var line in lines)
        {
            string progress = "";
            
            // Lines after the first begin with a newline so they sit below the joined earlier
            // lines.
            if (lineCount > 0)
            {
                progress += '\n';
            }

            foreach (var c in line.ToCharArray())
            {
                progress += c;

                // write the complete line plus the previous lines
                if (lineCount > 0)
                {
                    if (cursorOn)
                    {
                        display.text = string.Format("{0}{1}{2}", string.Join("\n", (string[]) screen.ToArray(typeof(string))), progress, cursor);
                    }
                    else
                    {
                        display.text = string.Format("{0}{1}", string.Join("\n", (string[]) screen.ToArray(typeof(string))), progress);
                    }
                }
                // write only the current line
                else
                {
                    // write text with curson
                    if (cursorOn)
                    {
                        display.text = string.Format("{0}{1}", progress, cursor);
                    }
                    else
                    {
                        // do not use a cursor
                        display.text = progress;
                    }
                }
                
                // play the typewrite sound
                if (sound)
                {
                    audio.PlayOneShot(sound);
                }
                // Letters wait 0.05 s and spaces 0.15 s, so words break with a longer pause.
                if (c != ' ')
                {
                    yield return new WaitForSeconds(typingDelay);
                }
                else if (c != '\n')
                {
                    yield return new WaitForSeconds(wordDelay);
                }

                // Toggling per character shows the cursor on every other character, which makes it
                // blink.
                cursorOn = ! cursorOn;
            }

            // progress through lines
            lineCount++;
            screen.Add(line);
            
            if (lineCount < lines.Length)
            {
                display.text = string.Format("{0}{1}", display.text, '\n');
                if (screen.Count == maxLines)
                {
                    screen.RemoveAt(0);
                }
                yield return new WaitForSeconds(wordDelay);
            }
        }

        // The final text is rebuilt from the list without cursor or trailing newline.
        display.text = string.Join("\n", (string[]) screen.ToArray(typeof(string)));
        typing = false;
        cursorOn = false;
        yield break;
    }
}
