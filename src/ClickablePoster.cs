using UnityEngine;

/// <summary>
/// Clicking shows the Poster component and freezes the player with the DisableMovement message.
/// Display(false) only sends EnableMovement and clears the flag. Awake finds the Player-tagged
/// object and hides the Poster, so a click is ignored while a poster is already displayed.
/// </summary>
public class ClickablePoster : MonoBehaviour 
{
    private Poster poster;
    GameObject player;
    private bool displayPoster;
	
    public void Display(bool display)
    {
            if (display)
            {
                player.SendMessage("DisableMovement");
				displayPoster = true;
                poster.enabled = true;
                displayPoster = true;
                
            }
            else
            {
                player.SendMessage("EnableMovement");
        		displayPoster = false;
            }
    }

    void Awake()
    {
        player = GameObject.FindWithTag("Player");
		poster = GetComponent<Poster>();
        poster.enabled = false;
    }
	
	void OnMouseDown() {

        if (!displayPoster)
            Display(true);
	}
}
