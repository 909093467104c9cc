/*
 * Blinks this block by toggling its renderer every 0.2 seconds; a click plays a button sound and
 * starts StartLevel.
 */
using UnityEngine;
using System.Collections;

public partial class StartHereBlock : MonoBehaviour
{
    private float flashTime = 0.2f;
    private Color flashColor;
    
    void Start()
    {
        renderer.material.color = flashColor;
        renderer.material.shader = Shader.Find("TransparentUnlit");
        StartCoroutine("Flash");
    }
    
    IEnumerator Flash()
    {
        while(true)
        {
            // The loop never exits by itself; it runs until the object stops its coroutines.
            renderer.enabled = !renderer.enabled;
            
            yield return new WaitForSeconds(flashTime);
        }
    }
    
    void OnMouseDown()
    {
        GUIAudio.Instance.PlayButtonClick();
        StartCoroutine(StartLevel());
    }
}
