using UnityEngine;

/// <summary>
/// Shows the poster of a ClickablePoster full screen while enabled; its close button hands the
/// player back.
/// </summary>
public class Poster : MonoBehaviour
{
	public Texture posterTexture;
	public Texture closeButton;

	void OnGUI()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1));
		GUI.Label(new Rect((1024 - posterTexture.width) / 2, (768 - posterTexture.height) / 2, posterTexture.width, posterTexture.height), posterTexture);
		if (GUI.Button(new Rect(1024 - 50, 10, 40, 40), closeButton, new GUIStyle()))
		{
			enabled = false;
			GetComponent<ClickablePoster>().Display(false);
		}
	}
}
