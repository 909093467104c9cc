/*
 * Hides this object and its direct children at start. After delayTime it shows them and fades each
 * material's alpha back up to the value it had at start, over fadeTime seconds. Start records each
 * original alpha in a dictionary keyed by GameObject instance ID and sets the alpha to zero. The
 * FadeIn coroutine reads those entries every frame and, at the end, sets them exactly. Only
 * immediate children are handled, not deeper descendants.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayedFadeIn: MonoBehaviour {
    public float delayTime = 1f;
    private float fadeTime = 10f;
    /// <summary>
    /// Holds the original alpha for each GameObject instance ID; an entry exists only for objects
    /// that had a renderer at start.
    /// </summary>
    private Dictionary<int, float> originalAlphas = new Dictionary<int,float>();

    void Start() {
        if(renderer) {
            originalAlphas.Add(gameObject.GetInstanceID(), renderer.material.color.a);
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);
            // Renderers are disabled as well as made transparent, so nothing shows during the
            // delay.
            renderer.enabled = false;
        }

        foreach(Transform t in transform) {
            Debug.Log(t.name);
            if(t.renderer) {
                originalAlphas.Add(t.gameObject.GetInstanceID(), t.renderer.material.color.a);
                t.renderer.material.color = new Color(t.renderer.material.color.r, t.renderer.material.color.g, t.renderer.material.color.b, 0);
                t.renderer.enabled = false;
            }
        }

        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn() {
        yield return new WaitForSeconds(delayTime);

        if(renderer) {
            transform.renderer.enabled = true;
        }

        foreach(Transform t in transform) {
            if(t.renderer) {
                t.renderer.enabled = true;
            }
        }
        
        float elapsed = 0;
        //Fade in elements
        while(elapsed < fadeTime) {
            if(renderer) {
                // The easing factor 1 - cos(t*pi/2) rises from 0 to 1. Because the lerp starts
                // from the current alpha rather than from 0, the steps compound: at t = 0.5 a step
                // closes about 29% of the remaining gap.
                float newAlpha = Mathf.Lerp(renderer.material.color.a, originalAlphas[gameObject.GetInstanceID()], 1 - Mathf.Cos(((elapsed / fadeTime) * Mathf.PI) / 2));
                renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, newAlpha);
            }
            foreach(Transform t in transform) {
                if(t.renderer) {
                    float newAlpha = Mathf.Lerp(t.renderer.material.color.a, originalAlphas[t.gameObject.GetInstanceID()], 1 - Mathf.Cos(((elapsed / fadeTime) * Mathf.PI) / 2));
                    t.renderer.material.color = new Color(t.renderer.material.color.r, t.renderer.material.color.g, t.renderer.material.color.b, newAlpha);
                }
            }
            // Using Time.deltaTime makes the fade last about fadeTime seconds at any frame rate.
            elapsed += Time.deltaTime;
            yield return 0;
        }

        //Ensure the alphas are set
        if(renderer) {
            // The loop can end before reaching the target alpha, so the recorded value is applied
            // once more.
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, originalAlphas[gameObject.GetInstanceID()]);
        }

        foreach(Transform t in transform) {
            if(t.renderer) {
                t.renderer.material.color = new Color(t.renderer.material.color.r, t.renderer.material.color.g, t.renderer.material.color.b, originalAlphas[t.gameObject.GetInstanceID()]);
            }
        }
    }

}
