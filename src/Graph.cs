/*
 * Base class for charts rendered by a camera. It builds an alpha-blended line material and lays
 * out five points evenly along the x axis at random heights. It then turns on the camera so that a
 * subclass's OnPostRender can draw them. AlterGraphPoints picks new random heights and turns the
 * camera on again; GetTexture returns the camera's render target so the chart can be shown
 * elsewhere.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Graph: MonoBehaviour {

    protected Material lineMaterial;
    protected Vector2[] points = new Vector2[0];
    protected int lineWidth = 1;
    protected float xOrigin = 0.1f;
    protected float yOrigin = 0.1f;
    protected float xMax = 0.9f;
    protected float yMax = 0.9f;

    void Awake() {
        CreateLineMaterial();
        // Five points spread evenly from the origin to the end of the x axis, at random heights.
        points = new Vector2[5];
        for(int i = 0; i < points.Length; i++) {
            // With origin 0.1 and max 0.9, the x values are 0.1, 0.3, 0.5, 0.7 and 0.9.
            points[i].x = xOrigin + i * (xMax - xOrigin) / (points.Length - 1);
        }
        AlterGraphPoints();
    }

    protected virtual void CreateLineMaterial() {

        lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
                        "SubShader { Pass {   " +
                        "BindChannels { Bind \"Color\",color }   " +
                        "Blend SrcAlpha OneMinusSrcAlpha   " +
                        "ZWrite Off Cull Off Fog { Mode Off }} } }");
        // The material is hidden and not saved, so it has to be destroyed explicitly, which
        // OnApplicationQuit does.
        lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
    }

    public void AlterGraphPoints() {
        for(int i = 0; i < points.Length; i++) {
            points[i].y = Random.Range(0.1f, 0.9f);
        }
        camera.enabled = true;
    }

    public RenderTexture GetTexture() {
        return camera.targetTexture;
    }

    void OnApplicationQuit() {

        DestroyImmediate(lineMaterial);
    }
}
