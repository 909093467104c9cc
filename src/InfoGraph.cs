/*
 * Animates a bar made of child renderers. Every 0.2 seconds it shows the children up to
 * currentLevel, hides the rest, and then randomly moves the level up or down by one.
 */
using UnityEngine;

public class InfoGraph: MonoBehaviour {
    private int currentLevel;
    void Start() {
        currentLevel = Random.Range(0, transform.childCount);
        InvokeRepeating("ChangeGraphHeight", 0, 0.2f);
    }

    private void ChangeGraphHeight() {
        for(int i = 0; i < transform.childCount; i++) {
            if(i <= currentLevel) {
                transform.GetChild(i).renderer.enabled = true;
            } else {
                transform.GetChild(i).renderer.enabled = false;
            }
        }

        // The integer Random.Range excludes 50, so 0..49 (50 of 100 values) step up and -50..-1
        // step down, an even split.
        int choice = Random.Range(-50, 50);
        if(choice >= 0) {
            currentLevel++;
        } else {
            currentLevel--;
        }

        // At level childCount every child is shown, the same result as at childCount - 1.
        currentLevel = Mathf.Clamp(currentLevel, 0, transform.childCount);
    }
}
