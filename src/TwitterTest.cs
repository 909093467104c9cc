/*
 * An IMGUI form, drawn in edit mode as well as play mode, collects a user name, password and
 * message and hands them to a Twitter component when Tweet is pressed. Start looks that component
 * up once, and OnGUI redraws the fields on every GUI event.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TwitterTest : MonoBehaviour {
    Twitter twitter;
    private string response = "";

    string userName = "demo_user";
    string passwd = "PASSWORD_PLACEHOLDER";
    string message = "";

    // Use this for initialization
    void Start() {
        twitter = (Twitter)FindObjectOfType(typeof(Twitter));

    }

    void OnGUI() {
        UnityEngine.Rect formArea = new Rect(20, 20, 500, 200);

        GUILayout.BeginArea(formArea);
        
        GUILayout.BeginHorizontal();
        GUILayout.Label("User name: ");
        // TextField returns the edited text, so assigning it back is what keeps typed input across
        // GUI events.
        userName = GUILayout.TextField(userName);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Password: ");
        passwd = GUILayout.TextField(passwd);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Message: ");
        message = GUILayout.TextField(message);
        GUILayout.EndHorizontal();

        if(GUIManager.Instance.LayoutButton("Tweet")) {
            Tweet();
        }

        GUILayout.EndArea();

        // Starts at y 320, below the form area, which ends at y 220 (20 + 200).
        var responseArea = new Rect(20, 320, 500, 200);

        GUILayout.BeginArea(responseArea);
        GUILayout.Label(response);
        GUILayout.EndArea();
    }

    public void Tweet() {
        Debug.Log("Tweeting");
        twitter.Tweet(userName, passwd, message);
        Debug.Log("Tweeted");
    }

}
