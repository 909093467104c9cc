/*
 * Clicking this object switches to the notebook view and opens the chapter named by
 * notebookEntryId at its contents list.
 */
using UnityEngine;
using StorageGame;
using InteractiveNotebook;

public class NotebookEntry: MonoBehaviour 
{
	private NotebookGUI notebookGUI;
		
	public string notebookEntryId = "text1";
	
	void Awake()
	{
		// Found once here, so each click reuses the same notebook display.
		notebookGUI = (NotebookGUI)FindObjectOfType(typeof(NotebookGUI));
	}
				
	public void OnMouseDown() 
	{
		GUIManager.Instance.ChangeView(GameView.NotebookView);
		notebookGUI.DisplayChapter(notebookEntryId);
	}	
}
