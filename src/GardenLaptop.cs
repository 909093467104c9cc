using UnityEngine;
using System.Collections.Generic;
using Pdf;

/// <summary>
/// Laptop screen that filters the document library by the top 20 tags and by free text, and opens
/// the chosen document's URL.
/// </summary>
public class GardenLaptop : Laptop 
{
	public Texture laptopBackgroundTexture;
	private PdfManager pdfManager;
	
	private List<PdfInfo> searchResults = new List<PdfInfo>();
	private bool showResults = false;
	
	/// <summary>
	/// Set by DisplayTags so the next LaptopWindow pass reruns the tag filter even though no toggle
	/// was clicked.
	/// </summary>
	private bool forceSelection = false;
	
	private Vector2 resultsScrollPos = Vector2.zero;
	
	private string[] tagList;
	private bool[] selectedTags;
	
	private string searchText = "";
	private List<string> tagsSelected = new List<string>();
	
	protected override void Start () 
	{
		pdfManager = (PdfManager)FindObjectOfType(typeof(PdfManager));
		
		// Sorted so the toggle grid shows tags alphabetically rather than by popularity rank.
		List<string> tagRankings = pdfManager.Pdfs.TopXTags(20);
		tagRankings.Sort();
		tagList = tagRankings.ToArray();
		// selectedTags is indexed in step with tagList, so both must keep the same length and
		// order.
		selectedTags = new bool[tagList.Length];
		
		for(int i = 0; i < selectedTags.Length; i++)
		{
			selectedTags[i] = false;
		}		
	}
	
	
	
	protected override void OnGUI()
	{
		if(windowOpen)
		{
			Vector3 position = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			float yStart = 20.0f;
			// GUI is laid out for a virtual 1024x768 screen and scaled; at 2048x1536 every unit
			// becomes two pixels.
			Vector3 scale = new Vector3(Screen.width / 1024.0f, Screen.height / 768.0f, 1);
			GUI.matrix = Matrix4x4.TRS(position, rotation, scale);
			// 512 is half the virtual width, so the background is centred horizontally.
			Rect laptopBackgroundRectangle = new Rect(512 - laptopBackgroundTexture.width / 2, 
														yStart, 
														laptopBackgroundTexture.width, 
														laptopBackgroundTexture.height);
			
			GUI.Label(laptopBackgroundRectangle, laptopBackgroundTexture, new GUIStyle());
			
			// Handle users clicks on close button
			if(GUIManager.Instance.Button(closeButtonRectangle, closeButtonTexture, new GUIStyle()))
			{
				GUIManager.Instance.ChangeView(GameView.ExploreView);
				GUIAudio.Instance.PlayButtonClick();
			}
		}
	}
	
	public override void LaptopWindow (int windowId) 
	{	
		float menuMargins = 20;
		
		GUI.contentColor = Color.black;
		Rect inputTagRect = new Rect(0, 
									 0 /* yStart */, 
									 windowRect.width, 
									 190);
		GUILayout.BeginArea(inputTagRect);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUI.contentColor = Color.white;
				                 									
		// Create a grid of tag toggle buttons, one for each tag
		bool hasChangedSelection = false;
		int itemsPerLine = 5;
		int itemsAdded = 0;
		// Rebuilt every GUI pass from the toggles, so it always reflects the current toggle state.
		tagsSelected.Clear();
		for(int i = 0; i < tagList.Length; i++)
		{
			// Counts position in the current row; it resets to 0 after every itemsPerLine tags, so
			// 12 tags give rows of 5, 5 and 2.
			itemsAdded++;
			
			// Create a new row if we need to with vertical centering an horiztonal alignment
			if(itemsAdded == 1)
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
			}
				
			bool oldValue = selectedTags[i];
			
			selectedTags[i] = GUILayout.Toggle(selectedTags[i], tagList[i], "Button", GUILayout.Width(100));
			
			if(selectedTags[i] != oldValue)
			{
				hasChangedSelection = true;
			}
			
			if(selectedTags[i])
			{
				tagsSelected.Add(tagList[i]);
			}
			// Start a new row if we have reach the number of tags per row
			if(itemsAdded == itemsPerLine)
			{
				itemsAdded = 0;
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			}
		}
		
		// Close a partially filled last row
		if(itemsAdded > 0)
		{
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		// Perform the tag filtering
		if(hasChangedSelection || forceSelection)
		{
			// Cleared first so a forced refresh runs only once.
			forceSelection = false;
			
			Debug.Log("Selection has changed");
			
			// Reset so the first selected tag fetches from the whole library and each later tag
			// narrows that list, giving an AND of all selected tags. With no tag selected the
			// results stay hidden and empty, so a text filter searches the whole library.
			showResults = false;
			searchResults = new List<PdfInfo>();
			for(int i = 0; i < tagList.Length; i++)
			{
				if(selectedTags[i])
				{
					if(showResults)
					{
						Debug.Log("Searching in Results List");
						searchResults = pdfManager.SearchForTag(searchResults, tagList[i]);
					}
					else
					{
						Debug.Log("Getting Results List");
						searchResults = pdfManager.Pdfs.FindWithTag(tagList[i]);
					}
					
					// Reorders the current results by view count while keeping all of them, since
					// the count passed is the list size.
					searchResults = pdfManager.Pdfs.TopXViewed(searchResults.Count, searchResults.ToArray());
					
					showResults = true;
				}
			}
		}
		
		// Handle free text input
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Free Text Filter:");
		searchText = GUILayout.TextField(searchText, GUILayout.Width(300));
		if(GUILayout.Button("Filter"))
		{
			// An empty result list falls back to searching the whole library, so text that matched
			// nothing before is searched across everything again.
			if(searchResults.Count > 0)
			{
				searchResults = pdfManager.SearchForText(searchResults, searchText);
			}
			else
			{
				searchResults = pdfManager.SearchForText(searchText);
			}
			
			// Same view-count reordering as the tag filter, keeping every result.
			searchResults = pdfManager.Pdfs.TopXViewed(searchResults.Count, searchResults.ToArray());
			
			showResults = true;
		}			
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		
		if(tagsSelected.Count > 0)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Selected: ");
			foreach(string tag in tagsSelected)
			{
				GUILayout.Label(tag + " ");
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}

		
		if(!string.IsNullOrEmpty(searchText) || tagsSelected.Count > 0)
		{
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Clear Selection"))
			{
				for(int i = 0; i < selectedTags.Length; i++)
				{
					selectedTags[i] = false;
				}
							
				searchText = "";
				showResults = false;
				// Empty results make the next free-text filter search the whole library.
				searchResults.Clear();
				GUIAudio.Instance.PlayButtonClick();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
		
		// Starts at 200, just below the 190-high tag and filter area.
		Rect scrollMenuViewRect = new Rect(menuMargins,
		                                   200, 
		                                   windowRect.width - menuMargins, 
		                                   windowRect.height - 200);
				
		GUILayout.BeginArea(scrollMenuViewRect);
		
		resultsScrollPos = GUILayout.BeginScrollView(resultsScrollPos);
		
		if(showResults)
		{
			int counter = 0;
			foreach(PdfInfo result in searchResults)
			{
				counter++;
				if(GUILayout.Button(string.Format("{0}: {1}", counter, result.Title), "Label"))
				{
					// See if the platform is the web player, if it is, then we need to open the new location
					// in a new window.
					if(Application.platform == RuntimePlatform.OSXWebPlayer ||
					   Application.platform == RuntimePlatform.WindowsWebPlayer)
					{
						// Backslashes are escaped first so the backslashes added for quotes and
						// line breaks are not doubled; this keeps the URL inside the single-quoted
						// JavaScript string.
						string escapedUrl = (result.Url ?? "").Replace("\\", "\\\\").Replace("'", "\\'")
						                                      .Replace("\r", "\\r").Replace("\n", "\\n");
						Application.ExternalEval("window.open('" + escapedUrl + "', " + "'GardenOfLearning')");
					}
					else
					{
						// Outside the web player the URL opens through the platform's default
						// handler.
						Application.OpenURL(result.Url);
					}
				}
			}
		}
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();

	}
	
	/// <summary>Displays the tags, will clear the current display and show the given tags.</summary>
	/// <param name="tags">The tags to display</param>
	public void DisplayTags(params string[] tags)
	{
		// Reset our display
		for(int i = 0; i < selectedTags.Length; i++)
		{
			selectedTags[i] = false;
		}
		
		
		// Mark all the tags we have been told to display as selected
		for(int i = 0; i < tagList.Length; i++)
		{
			foreach(string tag in tags)
			{
				if(tag == tagList[i])
				{
					selectedTags[i] = true;
					break;
				}
			}
		}
		
		forceSelection = true;
	}
	
}
