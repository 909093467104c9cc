/*
 * Counts five minutes down and shows the time on five one-minute slices, setting the current
 * slice's _Progress.
 */
using UnityEngine;

public class StorageTimer : MonoBehaviour 
{
	public Renderer[] timerSlices = new Renderer[5];
	
	float timeRemaining = 5f*60f;
	
	void Update ()
	{
		timeRemaining -= Time.deltaTime;
		
		if(timeRemaining >= 0)
		{
			// With 150 s left, slice 2 gets 30/60 = 0.5.
			int currentSliceLoaded = Mathf.FloorToInt(timeRemaining/60);
			
			float secondsLeftInSlice = (timeRemaining - (currentSliceLoaded * 60));
			float remainingOfCurentSlice = secondsLeftInSlice/60f;
			
			timerSlices[currentSliceLoaded].material.SetFloat("_Progress", remainingOfCurentSlice );
		}
	}
}
