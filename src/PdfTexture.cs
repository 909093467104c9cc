using UnityEngine;

public class PdfTexture : MonoBehaviour {
    //Sets the texture of the PDF onto the gameObject and the bumpmap if present
    public void SetTexture(Texture2D pdf)
    {
        // The same texture also goes into the bump map slot when the shader has one.
        renderer.material.mainTexture = pdf;
        if (renderer.material.HasProperty("_BumpMap"))
        {
            renderer.material.SetTexture("_BumpMap", pdf);
        }
    }
}
