using UnityEngine;
using System.Collections;
using SmartFoxClientAPI;

//This script should be attached to a camera for it to assign user tips
//properly, make the gui postit the main camera and the userTip script will
//assign itself as a refernce to the gui object with the tag userTip
public class UserTipList : MonoBehaviour {
	//the user tips
    UserTip[] userTips;
    //the tips retrieved from the server
    Tip[] tipList;
    //the current garden ( should be storage not storage_warehouse
	public string gardenCategory = "storage";


	
	
	
	// Use this for initialization
	void Start () {
        //find the gameObjects with userTip that this script will populate
	    GameObject[] tipObjects = GameObject.FindGameObjectsWithTag("UserTip");
        userTips = new UserTip[tipObjects.Length];
        for (int i = 0; i < tipObjects.Length; i++)
        {
            userTips[i] = tipObjects[i].GetComponent<UserTip>();
            Debug.Log(userTips[i].name);
        }
        StartCoroutine(AddEvents());
	}

    //wait for smart fox to be initialized and then subscribe to an event and obtain the tips
    IEnumerator AddEvents()
    {
        Debug.Log("Adding Events");
        yield return new WaitForEndOfFrame();
        while (!SmartFox.Instance.Initialized)
        {
            yield return new WaitForSeconds(1);
        }

        // The handler is added before the request is sent so the reply is not missed.
        SFSEvent.onExtensionResponse += OnUserTipsResponse;

        while (!SmartFox.Instance.HaveRoomList)
        {
            yield return new WaitForSeconds(1);
        }
        GetTipList(gardenCategory);
	}


    //wrap out get tips
    private void GetTipList(string category)
    {
        Debug.Log("SENDING EXT MESSAGE");
        Hashtable parameters = new Hashtable();
        parameters["category"] = category;
        parameters["numberOfTips"] = userTips.Length;
        SmartFox.Instance.Connection.SendXtMessage("userTips", "getTips", parameters);
    }

    //get the tips for the current garden, this will assign the first (user tips.length) number of tips to that gui tip
    private void OnUserTipsResponse(object obj, string type)
    {
        SmartFoxClientAPI.Data.SFSObject response = (SmartFoxClientAPI.Data.SFSObject)obj;
        //if the response is tipsList, assign all tips to the user tiips
        if (response.GetString("_cmd") == "tipsList")
        {
            Debug.Log("getTips response received");
            SmartFoxClientAPI.Data.SFSObject tips = response.GetObj("tips");
            Debug.Log("Number of tips: " + tips.Size());
            // A reply with more tips than there are displays would overrun userTips.
            tipList = new Tip[tips.Size()];
            int i = 0;
            foreach (var key in tips.Keys())
            {
                SmartFoxClientAPI.Data.SFSObject tip = (SmartFoxClientAPI.Data.SFSObject)tips.Get((string)key);
                string fromName = tip.GetString("name");
                string tipText = tip.GetString("tip");
                string category = tip.GetString("category");
                Tip fromServer = new Tip(tipText, fromName, category);
                tipList[i] = fromServer;
                
                userTips[i].Tip = fromServer;
                i++;
            }
        }
    }
	
	
	//put a new tip in the sever
	public void PostNewTip (string fromName, string tip) {
		Hashtable parameters = new Hashtable ();
		if (string.IsNullOrEmpty(fromName)) {
			fromName = "anonymous";
		}
        parameters["name"] = fromName;
		parameters["tip"] = tip;
		parameters["category"] = gardenCategory;
		SmartFox.Instance.Connection.SendXtMessage ("userTips", "addTip", parameters);
		//Update the tips
        GetTipList(gardenCategory);
	}
    //unsubsribe form scene calls
    public void UnregisterSFSSceneCallbacks()
    {
        SFSEvent.onExtensionResponse -= OnUserTipsResponse;
    }

    void OnDestroy()
    {
        UnregisterSFSSceneCallbacks();
    }
}
