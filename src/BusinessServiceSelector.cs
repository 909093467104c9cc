/*
 * Shows one button for each service of the assigned business and hands the clicked service to the
 * scene's BSStorageAnalyzer. Nothing is drawn until Business is set.
 */
using UnityEngine;
using StorageGame;

public class BusinessServiceSelector: MonoBehaviour {

    #region Fields

    BSStorageAnalyzer storageAnalyzer;
    StorageGame.Business business;

    #endregion

    #region Accessors

    public StorageGame.Business Business { set { business = value; } }

    #endregion

    #region Methods

    void Awake() {
        // The analyzer is looked up once at startup; if the scene has none, this stays null.
        storageAnalyzer = (BSStorageAnalyzer)FindObjectOfType(typeof(BSStorageAnalyzer));
    }

    void OnGUI() {
        if(business != null) { 
            foreach(BusinessServiceStorage service in business.Services) {
                if(GUILayout.Button(service.Id)) {
                    storageAnalyzer.Service = service;
                }
            }
        }
    }

    #endregion

}
