using UnityEngine;

public class RotationButton : MonoBehaviour
{
	public GameObject activateOnPress;
	public StorageScreen targetScreen = StorageScreen.LeftScreen;
	public ScreenSwitcher screenSwitcher;
	
	void OnMouseDown ()
	{
        // Switches to targetScreen, the left screen unless set otherwise; screenSwitcher is not
        // read here.
        StorageScreenManager.Instance.ChangeScreen(targetScreen);
		// The button hides itself after one press.
		gameObject.active = false;
	}
}
