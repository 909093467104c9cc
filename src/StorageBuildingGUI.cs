/*
 * Draws a building as a stack of floor textures in a GUI space scaled from 1024x768, with a
 * particle render texture over the whole building. A click on a drawn floor marks it as displaced,
 * restores all the others and starts MoveFloor, which slides it toward (floorEndX, floorEndY).
 * OnGUI computes buildingRect and Update hit-tests clicks against it. The offsets are shared by
 * all floors, so only one floor is shown displaced at a time.
 */
using UnityEngine;
using System.Collections;


[ExecuteInEditMode]
public class StorageBuildingGUI : MonoBehaviour {


    public Texture buildingFloorTexture;
    public RenderTexture particleRenderTexture;
    public float buildingFloorHeight;

    private float offsetX = 0;
    private float offsetY = 0;
    
    private bool floorMoving = false;
    public float floorEndY;
    public float floorEndX;
    public float x;
    public float speed;
    private int numFloors= 8;
    private bool [] drawFloors;

    public float startY;

    private Rect buildingRect;

    private Camera playerCam;
    


    void Awake() {
		drawFloors = new bool[numFloors];
		for (int i=0; i<numFloors; i++) {
		   drawFloors[i] = true;
        }

        // Requires an object tagged Player that has a Camera in its children; otherwise
        // FindWithTag returns null and this line throws.
        playerCam = GameObject.FindWithTag("Player").GetComponentInChildren<Camera>();

    }

   


    void OnGUI() {

        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        //Scaling based on a ratio to a 1024x768 screen
        Vector3 screenRatio = new Vector3(Screen.width / 1024.0f, Screen.height / 768f, 1.0f);
        GUI.matrix = Matrix4x4.TRS(pos, rot, screenRatio);
              

        GUIStyle style = new GUIStyle();
        float y = startY;


        buildingRect.x = x;
        buildingRect.width = buildingFloorTexture.width;
        // Spans every floor step plus one full texture, e.g. 8 floors, a step of 40 and a texture
        // 100 high give 7*40+100 = 380.
        buildingRect.height = buildingFloorHeight * (numFloors-1) + buildingFloorTexture.height;

        for (int i = 0; i <numFloors; i++) {

            if (drawFloors[i]) {
                Rect tRect = new Rect(x, y, buildingFloorTexture.width, buildingFloorTexture.height);
                GUI.Label(tRect, buildingFloorTexture, style);
            }
            else {
                Rect tRect = new Rect(x + offsetX, y + offsetY, buildingFloorTexture.width, buildingFloorTexture.height);
                GUI.Label(tRect, buildingFloorTexture, style);
            }
            
            // Floor 0 is the lowest, and each later floor is drawn one step higher on screen.
            y -= buildingFloorHeight;
        }

        // Undoes the extra step taken after the last floor, e.g. startY 600 and step 40 leave y at
        // 280, giving 320, the top floor's y.
        buildingRect.y = y + buildingFloorHeight;

        GUI.Label(buildingRect, particleRenderTexture);


    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            // The mouse is scaled to the 1024x768 GUI space and y is flipped against 768 to match
            // GUI coordinates.
            if (buildingRect.Contains(new Vector2(Input.mousePosition.x * 1024f / Screen.width, 768f - Input.mousePosition.y * 768f / Screen.height))) {

                Debug.Log("Over Building");

                float mouseY = 768f - Input.mousePosition.y * 768f / Screen.height;
                Debug.Log(mouseY.ToString());

                float mouseX= Input.mousePosition.x * 1024f / Screen.width;

                
                for (int i = 0; i < numFloors;i++) {

                    // Floor i owns the band from startY+height-(i+1)*step (exclusive) to
                    // startY+height-i*step; with startY 600, height 100 and step 40, floor 0 is
                    // 660 to 700. A floor that is already displaced can't be clicked again.
                    if (drawFloors[i] && mouseY <= startY+buildingFloorTexture.height-i*buildingFloorHeight && mouseY > startY+buildingFloorTexture.height-(i+1)*buildingFloorHeight )
                    {
                        // Setting the other floors back to true also ends their MoveFloor loops,
                        // whose condition requires their floor to stay false.
                        for (int j = 0; j < drawFloors.Length; j++) {
                            if (j == i)
                            {
                                drawFloors[j] = false;
                                this.StartCoroutine(this.MoveFloor(j));
                            }
                            else
                            {
                                drawFloors[j] = true;
                            }
                        }
                    }
                }
            }
        }
    }

    IEnumerator MoveFloor(int floor)  {
        Debug.Log("Starting MoveFloor");

        //Reset offset to 0
        offsetX = 0;
        offsetY = 0;
        
        // Waits one frame before moving.
        yield return 0;

        // Keeps moving until both axes reach their end points, or until a click elsewhere restores
        // this floor.
        while ((x+offsetX < floorEndX || (startY - floor * buildingFloorHeight) + offsetY < floorEndY) && drawFloors[floor] == false) {

            offsetX += speed * Time.deltaTime;
            offsetY +=  speed * Time.deltaTime;


            // The minimum equals the value, so this only caps the offset at floorEndX - x,
            // stopping the floor exactly at floorEndX.
            offsetX = Mathf.Clamp(offsetX, offsetX, floorEndX - x);
            // Same cap on Y, measured from this floor's base y, startY minus floor steps.
            offsetY = Mathf.Clamp(offsetY, offsetY, floorEndY - (startY - floor * buildingFloorHeight));


            yield return 0;
        }

        Debug.Log("End MoveFloor");
    }
}
