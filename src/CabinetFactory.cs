/*
 * Builds the scene's cabinets and app pieces from the mission's game state. One factory instance
 * per scene maps model keys to cabinet prefabs; in the Virtualization round it also maps shape
 * keys to piece prefabs. Awake registers the instance and records every object tagged MountPoint
 * as vacant. Start walks each cabinet in the network, colours its apps by utilisation in the
 * server-room mission and builds the cabinet on the mount point named by its Location.
 * InstantiateCabinet places the prefab, links it through CabinetInfo, lays out pieces via
 * InstantiateApp and marks the mount point occupied.
 */
using System.Collections.Generic;
using Game;

public class CabinetFactory : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform dellCabinet;
    public UnityEngine.Transform hpCabinet;
    public UnityEngine.Transform ibmCabinet;
    /// <summary>
    /// Maps a cabinet's Model string to its prefab; a prefab field left empty is still stored under
    /// its key.
    /// </summary>
    private Dictionary<string,UnityEngine.Transform> cabinetModels;

    public UnityEngine.Transform singleCube;
    public UnityEngine.Transform horizontal2Straight;
    public UnityEngine.Transform horizontal3Straight;
    public UnityEngine.Transform vertical2Straight;
    public UnityEngine.Transform vertical3Straight;
    public UnityEngine.Transform rectangle;
    public UnityEngine.Transform square;
    public UnityEngine.Transform lShape;
    public UnityEngine.Transform reverseLShape;
    public UnityEngine.Transform chunkyLShape;
    public UnityEngine.Transform reverseChunkyLShape;
    /// <summary>
    /// Maps App.Shape to a piece prefab; it is built only in Start during the Virtualization round,
    /// so InstantiateApp depends on that round.
    /// </summary>
    private Dictionary<string,UnityEngine.Transform> tetrisShapes;

    /// <summary>
    /// Filled in Awake from the MountPoint-tagged objects; UseMountPoint and FreeMountPoint move
    /// entries between this list and the occupied one.
    /// </summary>
    private List<UnityEngine.GameObject> vacantMountPoints;
    private List<UnityEngine.GameObject> occupiedMountPoints;

    /// <summary>
    /// Set by InstantiateCabinetOnMount and destroyed at the end of InstantiateCabinet.
    /// </summary>
    private UnityEngine.GameObject tempGameObject;

    private static CabinetFactory instance;

    private void Awake() {
        // A second factory destroys its own GameObject, so the first one keeps its lists and
        // dictionaries.
        if (instance && instance != this) {
            UnityEngine.Object.Destroy(gameObject);
        } else {
            instance = this;
            if (dellCabinet == null || hpCabinet == null ) {
                UnityEngine.Debug.LogError("Missing IBM Cabinet Prefabs in CabinetFactory");
            }
            cabinetModels = new Dictionary<string,UnityEngine.Transform>();
            cabinetModels["DellCabinetPE1800"] = dellCabinet;
            cabinetModels["HPCabinetProliant"] = hpCabinet;
            cabinetModels["IBMCabinetX3950"] = ibmCabinet;


            // Only objects that are tagged when Awake runs start out vacant; others enter this
            // list only through FreeMountPoint.
            vacantMountPoints = new List<UnityEngine.GameObject>(UnityEngine.GameObject.FindGameObjectsWithTag("MountPoint"));
            occupiedMountPoints = new List<UnityEngine.GameObject>();
        }
    }

	private void Start () {
        Game.GameState gameState;

        // Any mission status that is not a ServerRoomMissionStatus is cast to
        // SmarterBuildingMissionStatus, and that cast throws for any other type.
        if(MissionStatus.Instance is ServerRoomMissionStatus){
            if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization){
                tetrisShapes = new Dictionary<string,UnityEngine.Transform>();
                tetrisShapes["SingleCube"] = singleCube;
                tetrisShapes["Horizontal2Straight"] = horizontal2Straight;
                tetrisShapes["Horizontal3Straight"] = horizontal3Straight;
                tetrisShapes["Vertical2Straight"] = vertical2Straight;
                tetrisShapes["Vertical3Straight"] = vertical3Straight;
                tetrisShapes["Rectangle"] = rectangle;
                tetrisShapes["Square"] = square;
                tetrisShapes["LShape"] = lShape;
                tetrisShapes["ReverseLShape"] = reverseLShape;
                tetrisShapes["ChunkyLShape"]= chunkyLShape;
                tetrisShapes["ReverseChunkyLShape"] = reverseChunkyLShape;
            }
            gameState = ((ServerRoomMissionStatus)MissionStatus.Instance).GameState;
        }else{
            gameState = ((SmarterBuildingMissionStatus)MissionStatus.Instance).GameState;
        }

        // The object named TheServerRoom becomes the parent of every built cabinet, and its world
        // scale sets their size.
        UnityEngine.GameObject serverRoom = UnityEngine.GameObject.Find("TheServerRoom");
        UnityEngine.Transform parent = serverRoom.transform;

        foreach (ICabinet cabinet in gameState.Network.Cabinets) {
            if(MissionStatus.Instance is ServerRoomMissionStatus){
                foreach(Game.App app in cabinet.Apps){
                   // In Consolidation every app is recoloured each time Start runs; in other
                   // rounds only apps without a colour get one.
                   if(((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Consolidation || !app.HasColor){
                        UnityEngine.Color appColor;
                       // Both thresholds are inclusive: with high 80 and low 20, a cabinet at 80%
                       // gives red, one at 20% gives blue and one at 50% gives yellow.
                       if(cabinet.UsedCapacityPercentage >= ((ServerRoomMissionStatus)MissionStatus.Instance).highUtilisationPercent){
                            appColor = UnityEngine.Color.red;
                       }else if(cabinet.UsedCapacityPercentage <= ((ServerRoomMissionStatus)MissionStatus.Instance).lowUtilisationPercent){
                            appColor = UnityEngine.Color.blue;
                       }else{
                            appColor = UnityEngine.Color.yellow;
                       }
                       app.Color = new App.RGB(appColor.r,appColor.g,appColor.b); 
                       
                   }
                } 
            }

            // Find the mount point for this cabinet
            UnityEngine.GameObject mountPoint = UnityEngine.GameObject.Find(cabinet.Location);

            // A cabinet whose Location names no scene object is logged and skipped, so it gets no
            // model and no mount point is used.
            if (mountPoint == null){
                UnityEngine.Debug.LogError(string.Format("No mount point {0} found for cabinet {1} ", cabinet.Location, cabinet.Id));
            } else {
                InstantiateCabinetOnMount(cabinet,mountPoint,parent);
            }
        }
                  
    }

    /// <summary>
    /// Rewrites cabinet.Location to the mount point's name, so the game state records where the
    /// cabinet now sits.
    /// </summary>
    public UnityEngine.Transform InstantiateCabinetOnMount(ICabinet cabinet, UnityEngine.GameObject mountPoint, UnityEngine.Transform parent){
        // This throwaway object only carries the mount point's position and rotation;
        // InstantiateCabinet destroys it through the tempGameObject field.
        tempGameObject = new UnityEngine.GameObject();
        tempGameObject.transform.position = mountPoint.transform.position;
        tempGameObject.transform.rotation = mountPoint.transform.rotation;
        cabinet.Location = mountPoint.name;
        return InstantiateCabinet(cabinet,mountPoint,tempGameObject.transform,parent);
    }

    // Creates a cabinet at the given location on the mount point in the loaded level.
    public UnityEngine.Transform InstantiateCabinet(ICabinet cabinet, UnityEngine.GameObject mountPoint, UnityEngine.Transform location, UnityEngine.Transform parent) {
        if (cabinet == null)
        {
            UnityEngine.Debug.LogError("InstantiateCabinet cabinet is null!!!");
        }
        // Throws if cabinet.Model is not one of the three registered model keys; a null cabinet is logged but
        // still dereferenced here.
        UnityEngine.Transform cabinetModel =  (UnityEngine.Transform)UnityEngine.Object.Instantiate(cabinetModels[cabinet.Model],location.position,location.rotation);
        // The prefab must carry a CabinetInfo component, which links the scene object back to its
        // game-state cabinet for selection and metrics.
        CabinetInfo cabinetInfo = cabinetModel.GetComponent<CabinetInfo>();
        cabinetInfo.Cabinet = cabinet;
        
        if (mountPoint){
            cabinetInfo.MountPoint = mountPoint;
        }
        
        
        if(this.gameObject != null){
            // Shifts the cabinet along the mount point's up vector by the mount point's vertical
            // bounds extent times the parent's vertical scale: an extent of 0.5 under a parent of
            // scale 2 gives a 1-unit shift.
            cabinetModel.Translate(mountPoint.renderer.bounds.extents.y*mountPoint.transform.up*parent.lossyScale.y);
        }
        // Reparenting afterwards keeps world scale, so the cabinet ends up at the parent's world
        // scale.
        cabinetModel.localScale = parent.lossyScale;
        cabinetModel.name = cabinet.Id;
        cabinetModel.parent = parent;

        // Pieces are built only in the Virtualization round, which is the only round that fills
        // tetrisShapes.
        if(MissionStatus.Instance is ServerRoomMissionStatus && ((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.Virtualization){
            float width = .4f;
            float gapWidth = .1f;

            bool proportionalInstantiation = false;

            // Virtualised cabinets place each piece by its own X and Y grid cell; other cabinets
            // stack their pieces upward by list index.
            if(cabinet is Game.VirtualisedCabinet){
                proportionalInstantiation = true;
            }

            for(int i = 0; i < cabinet.Apps.Count;++i){
                Game.App app = cabinet.Apps[i];
                UnityEngine.Vector3 translation = UnityEngine.Vector3.zero;
                
                if(proportionalInstantiation){
                    // Each grid step is gapWidth: an app at X 2, Y 3 moves 0.3 up and 0.2 to the
                    // left.
                    translation = UnityEngine.Vector3.up * gapWidth * cabinet.Apps[i].Y - UnityEngine.Vector3.right * gapWidth * cabinet.Apps[i].X;
                }else{
                    // Stacked pieces sit 0.5 apart (width plus 0.1), so the third app (i = 2)
                    // rises 1.0.
                    translation = UnityEngine.Vector3.up*(width + .1f)*i;
                }
                bool addBackground = false;
                // A virtualised cabinet draws a single background with its first piece, while
                // stacked pieces each draw their own.
                if(!proportionalInstantiation || (proportionalInstantiation && i == 0)){
                    addBackground = true;
                }
                // Every piece starts at a point 0.65 of the cabinet's depth ahead of it and raised
                // by its half height, at scale 0.1 by 0.05 by 0.1, before its own offset is
                // applied.
                UnityEngine.Transform piece = InstantiateApp(app,cabinetModel.position + cabinetModel.forward * (cabinetModel.renderer.bounds.size.z *.65f) + cabinetModel.up*cabinetModel.renderer.bounds.extents.y,cabinetModel.rotation,new UnityEngine.Vector3(gapWidth,gapWidth/2,gapWidth),translation,addBackground);
  

                if(proportionalInstantiation){
                     // Pieces already placed inside a virtualised cabinet cannot be collected.
                     piece.GetComponent<DraggablePiece>().Collectable = false;
                }
            }
        }

        UnityEngine.Object.Destroy(tempGameObject);

        // Runs for each cabinet built; a mount point that is not in the vacant list is still added
        // to the occupied list.
        UseMountPoint(mountPoint);
        AnimatedGlow glow = cabinetModel.GetComponentInChildren<AnimatedGlow>();
        // Prefabs without an AnimatedGlow child are left as they are; any glow that is found
        // starts switched off.
        if (glow){
            glow.Glow = GlowType.Off;
        }
        return cabinetModel;
    }

    public UnityEngine.Transform InstantiateApp(Game.App app, UnityEngine.Vector3 position,UnityEngine.Quaternion rotation,UnityEngine.Vector3 scale,UnityEngine.Vector3 translate, bool addBackground){
        // app.Shape must be one of the eleven keys registered in Start, or the lookup throws.
        UnityEngine.Transform shape = (UnityEngine.Transform)UnityEngine.Object.Instantiate(tetrisShapes[app.Shape],position,rotation);
        shape.localScale = scale;
        // The offset is applied along the piece's own axes, so grid offsets follow the cabinet's
        // rotation.
        shape.Translate(translate);
        DraggablePiece piece = shape.GetComponent<DraggablePiece>();
        piece.App = app;
        if(app.Flipped){
            piece.FlipPiece();
        }
        if(addBackground){
            // The background is sized from the owning cabinet's app capacity.
            piece.DisplayBackground(app.Cabinet.AppCapacity,app.Flipped);
        }
        piece.Coordinates = new DraggablePiece.Coords(app.X,app.Y);
        // The fixed turns come after the grid cell is stored: 180 degrees about local up, then -90
        // degrees about local right.
        shape.Rotate(UnityEngine.Vector3.up,180);
        shape.Rotate(UnityEngine.Vector3.right,-90);
        // Runs last, after scaling, offset, flip and both turns, so it records the final pose.
        piece.RecordPosition();

        return shape;
    }
	
    #region Mount Points

    // Return a single vacant mount point
    public UnityEngine.GameObject GetVacantMountPoint(){
        // The first vacant point is returned without being reserved, so callers still need
        // UseMountPoint; the result is null when no point is vacant.
        if (vacantMountPoints.Count > 0)
            return vacantMountPoints[0];
        else
            return null;
    }

    // Update the occupied list for a given mount point
    public void UseMountPoint(UnityEngine.GameObject mountPoint){
        // Calling this twice for the same point lists it twice as occupied.
        occupiedMountPoints.Add(mountPoint);
        vacantMountPoints.Remove(mountPoint);
    }

    // Update the occupied list for a given mount point
    public void FreeMountPoint(UnityEngine.GameObject mountPoint){
        // Remove drops only the first match and Add does not check for duplicates, so the two
        // lists stay consistent only when each use is paired with exactly one free.
        occupiedMountPoints.Remove(mountPoint);
        vacantMountPoints.Add(mountPoint);
    }

    #endregion



    #region Properties

    /// <summary>
    /// Null until a factory's Awake has run; a duplicate factory never replaces it.
    /// </summary>
    public static CabinetFactory Instance {
        get {
            return instance;
        }
    }

    #endregion

}
