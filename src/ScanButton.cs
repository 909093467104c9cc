/*
 * Starts one scan when clicked and shows a scanning message while the left screen is in scanning
 * mode. When the scanner reports that it is done, it swaps the configured objects on and off,
 * hides the scanner and moves the left screen to scan analysis.
 */
using UnityEngine;
using System.Collections;

public class ScanButton : MonoBehaviour
{
	public Scanner scanner;
	public TextMesh display;
	public GameObject activateOnComplete;
	public GameObject[] deactivateOnComplete;
	
	bool pressed = false;
	
	void OnMouseDown ()
	{
		// pressed is never reset, so only the first click starts a scan.
		if (!pressed)
		{
			pressed = true;
			display.text = "Scanning...";
			StartCoroutine(Scan());
		}
	}
	
	IEnumerator Scan ()
	{
	    StorageScreenManager.Instance.ChangeScreenMode(StorageScreenMode.LeftScreenScanning, StorageScreen.LeftScreen);
		scanner.Scan();
		// Polls once per frame until the ring animation clears the scanner's flag.
		while (scanner.Scanning) { yield return 0; }
		
		if (activateOnComplete)
			activateOnComplete.active = true;

        foreach (GameObject obj in deactivateOnComplete)
        {
            if (obj)
                obj.active = false;
        }

        scanner.gameObject.SetActiveRecursively(false);

        StorageScreenManager.Instance.ChangeScreenMode(StorageScreenMode.LeftScreenScanAnalysis, StorageScreen.LeftScreen);

	}
}
