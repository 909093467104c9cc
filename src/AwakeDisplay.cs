/*
 * Plays a one-off reveal of this mesh: a progress shader sweeps up over awakeTime seconds, an
 * optional glow then travels up the object's height and back, and finally the screen manager
 * switches mode and the listed objects are enabled. Awoken turns true only after the whole
 * sequence, so other code can poll it.
 */
using UnityEngine;
using System.Collections;

public class AwakeDisplay : MonoBehaviour 
{
    public Transform glow;
    private float awakeTime = 2;
    public GameObject [] enabledOnAwake;
    public StorageScreenMode modeOnAwake = StorageScreenMode.CentreScreenBriefing;
    public StorageScreen screen = StorageScreen.CenterScreen;
    private float awakeSpeed;
    private float progress;
    private float maxProgress;
    private Shader originalShader;
    bool awoken = false;

    public bool Awoken
    {
        get { return awoken; }
    }

	// Use this for initialization
	void Start () 
    {
        // The highest UV y sets the end point of the sweep; maxProgress starts at 0, so a mesh
        // whose UVs are all non-positive skips the sweep entirely.
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        foreach(Vector2 item in mesh.uv)
        {
            if (item.y > maxProgress)
                maxProgress = item.y;
        }

        // Example: a highest UV y of 1 over 2 seconds gives 0.5 per second.
        awakeSpeed = maxProgress / awakeTime;

        if (glow)
            glow.gameObject.active = false;

        StartCoroutine(AwakenDisplay());
	}

    IEnumerator AwakenDisplay()
    {
        originalShader = renderer.material.shader;
        renderer.material.shader = Shader.Find("Custom/Vertical Progress");
        Debug.Log(renderer.material.shader);
        while (progress < maxProgress)
        {
            progress += awakeSpeed * Time.deltaTime;
            renderer.material.SetFloat("_Progress", progress);
            yield return 0;
        }

        renderer.material.shader = originalShader;

        if (glow)
        {
            glow.gameObject.active= true;
            float travelled = 0;
            float moveHeight = renderer.bounds.size.y;
            while (travelled < moveHeight)
            {
                // The glow moves at twice awakeSpeed in world units per second, and the return
                // loop retraces the distance it counted on the way up.
                float moveDist = awakeSpeed * 2 * Time.deltaTime;
                travelled += moveDist;
                glow.Translate(Vector3.up * moveDist);
                yield return 0;
            }

            while (travelled > 0)
            {
                float moveDist = awakeSpeed * 2 * Time.deltaTime;
                travelled -= moveDist;
                glow.Translate(-Vector3.up * moveDist);
                yield return 0;
            }

            Object.Destroy(glow.gameObject);
        }

        gameObject.active = true;
        StorageScreenManager.Instance.ChangeScreenMode(modeOnAwake, screen);
        foreach (GameObject item in enabledOnAwake)
        {
            if (item)
                item.active = true;
        }
        Debug.Log("END AWAKE DISPLAY");
        awoken = true;
	}
}
