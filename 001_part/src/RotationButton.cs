using UnityEngine;

public class RotationButton : MonoBehaviour
{
	public GameObject activateOnPress;
	public StorageScreen targetScreen = StorageScreen.LeftScreen;
	public ScreenSwitcher screenSwitcher;
	
	void OnMouseDown ()
	{
        // Always switches to the left screen; targetScreen and screenSwitcher are not read here.
        StorageScreenManager.Instance.ChangeScreen(StorageScreen.LeftScreen);
		// The button hides itself after one press.
		gameObject.active = false;
	}
}
