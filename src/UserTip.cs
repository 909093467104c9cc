using UnityEngine;

//Used by the storage game
//place in the gui empty, add a text box and this script to it as children
//set the textBoxes text to whatever you want the tip to appear as on the gui
//This script will then assign itself to the gui object with the tag userTip and display that tip
//If you want more userTips add more to the gui and this script will assign itself properly
public class UserTip : MonoBehaviour
{
    TextMesh textMesh;
    Tip tip;
    //Blue,Purple,Green
    Color[] colors = new Color[] { Color.cyan, Color.magenta, Color.green };
	bool clickable = true;

	public bool Clickable {
		set { clickable = value; }
	}


    // Use this for initialization
    void Awake()
    {
        textMesh = GetComponentInChildren<TextMesh>();
    }

    //properly 'wrap' the text and display it on the gui
    public Tip Tip
    {
        set { 
            tip = value;
			string name = tip.fromName;
            //obtain the bounds of the text box and the gui box
            textMesh.text = string.Format("From: {0}", name);
            // Width is read on the z axis because the text box is laid out along z.
            float textWidth = textMesh.renderer.bounds.size.z;
            float textHeight = textMesh.renderer.bounds.size.y;
            float boxHeight = renderer.bounds.size.y;
            // Keeps a 0.05 margin so the text does not touch the edge of the box.
            float boxLength = renderer.bounds.size.z - .05f;
            //if its too wide, trim from the right
            if (textWidth > boxLength)
            {
                // Adds one character at a time and stops at the first one that no longer fits.
                char[] chars = name.ToCharArray();
                name = "";
                foreach (var c in chars)
                {
                    name += c;
                    textMesh.text = string.Format("From: {0}", name);
                    textWidth = textMesh.renderer.bounds.size.z;
                    if (textWidth > boxLength)
                    {
						name = name.Substring(0, name.Length - 1);
                        textMesh.text = string.Format("From: {0}", name);
                        textWidth = textMesh.renderer.bounds.size.z;
                        break;
                    }
                }
                
            }
            //add words to the tip until the tip is too big
            string[] words = tip.text.Split(' ');
            if (words.Length > 0)
            {
                string tipText = words[0];
                int i = 1;
				string dotDotDot = " ...";
                // Grows the tip one word at a time until it is too wide or too tall, or every word
                // is shown.
                while (textWidth <= boxLength && textHeight <= boxHeight && i <= words.Length)
                {
                    tipText = string.Join(" ", words, 0, i);
					// The " ..." suffix is left off only once the last word has been added.
					if (i == words.Length)
						dotDotDot = "";
                    textMesh.text = string.Format("From: {0}\n{1}{2}", name, tipText, dotDotDot);
                    textWidth = textMesh.renderer.bounds.size.z;
                    textHeight = textMesh.renderer.bounds.size.y;
                    i++;

                }
                //removed last word that was too much for text box, did a newline but the box was too short
                if (textHeight > boxHeight)
                {
                    // i has gone two past the last word that fit, so this goes back to the words
                    // that fit.
                    tipText = string.Join(" ", words, 0, i - 2);
                    textMesh.text = string.Format("From: {0}\n{1} ...", name, tipText);
                    textWidth = textMesh.renderer.bounds.size.z;
                }
                if (textWidth > boxLength)
                {
                    tipText = string.Join(" ", words, 0, i - 2);
                    textMesh.text = string.Format("From: {0}\n{1} ...", name, tipText);
                }
                //random tip color from above
                textMesh.renderer.material.color = colors[Random.Range(0, colors.Length)];
            }
        }
    }
	
	void OnMouseDown() {
		if (clickable) {
			(GUIManager.Instance as GardenGUIManager).SelectedTip = tip;
			GUIManager.Instance.ChangeView (GameView.PopupView);
		}
	}
}

/// <summary>
/// A tip as stored on the server: sender name, text and garden category.
/// </summary>
public struct Tip
{
	public string fromName;
	public string text;
	public string category;
	
	public Tip (string text, string fromName, string category)
	{
		this.text = text;
		this.fromName = fromName;
		this.category = category;
	}
}
