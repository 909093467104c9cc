/*
 * Counts a TextMesh from startValue to endValue over spinnerTime seconds, updating every 0.1
 * seconds and formatting each value into spinnerString.
 */
using UnityEngine;
using System.Collections;

public class MoneySpinner: MonoBehaviour {
    TextMesh display;

    public float startValue = 8;
    public float endValue = 24;
    public float spinnerTime = 5;
    public string spinnerString = "${0}M Annum";

    void Start() {
        display = GetComponent<TextMesh>();
        display.text = string.Format(spinnerString, startValue);
        StartCoroutine(RunSpinner());
   }

    IEnumerator RunSpinner() {
        float startTime = Time.time;
        float tick = 0.1f;
        // The step per tick; with the defaults, (24 - 8) / (5 / 0.1) = 16 / 50 = 0.32.
        float incrementAmount = (endValue - startValue) / (spinnerTime / tick);
        float currentValue = startValue;
        for(float i = 0; i < spinnerTime; i += tick) {
            
            yield return new WaitForSeconds(tick);
            // The clamp bounds follow the direction of the count, so a countdown where endValue is
            // below startValue also stays between the two values.
            if(incrementAmount > 0) {
                currentValue = Mathf.Clamp((currentValue + incrementAmount), this.startValue, this.endValue);
            } else {
                currentValue = Mathf.Clamp((currentValue + incrementAmount), this.endValue, this.startValue);
            }
            // Intermediate values are cut to whole numbers, while the start and end texts format
            // the float itself.
            display.text = string.Format(spinnerString, (int)currentValue);
        }
        // Sets the exact end value in case the accumulated steps fall short of it.
        display.text = string.Format(spinnerString, endValue);

        Debug.Log("Time Taken:" + (Time.time - startTime));
    }

}
