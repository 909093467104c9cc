/*
 * At start, gathers the direct children whose renderers are disabled and turns them on one at a
 * time, spread evenly over five seconds.
 */
using UnityEngine;
using System.Collections;

public class RendererActivator : MonoBehaviour
{
    float activateTime = 5f;
    Renderer[] renderers;
    // Use this for initialization
    void Start ()
	{
	    int count = 0;
	    // The first pass only counts disabled renderers so that the array can be sized exactly;
	    // the second pass fills it in the same order.
	    foreach (Transform child in transform)
	    {
	        if (!child.renderer.enabled)
	        {
	            count++;
	        }
	    }
        renderers = new Renderer[count];
        count = 0;
        foreach (Transform child in transform)
        {
            if (!child.renderer.enabled)
            {
                renderers[count] = child.renderer;
                count++;
            }
        }
        StartCoroutine(TurnOnRenderers());
	}

    IEnumerator TurnOnRenderers()
    {
        float start = Time.time;

        // Each renderer waits its share of activateTime before turning on; for example, 4
        // renderers wait 1.25 s each.
        float delay = activateTime / renderers.Length;

        Debug.Log(name + " activate delay: " + delay);
		foreach (Renderer child in renderers)
		{
			yield return new WaitForSeconds(delay);
			child.enabled = true;
		}

        Debug.Log("Time Taken:" + (Time.time - start));
    }
}
