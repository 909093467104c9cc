using UnityEngine;
using StorageGame;
using InteractiveNotebook;

public class NotebookEntry: MonoBehaviour 
{
	private NotebookGUI notebookGUI;
		
	public string notebookEntryId = "text1";
	
	void Awake()
	{
		
	}
				
	public void OnMouseDown() 
	{
		
	}	
}
