/*
 * Loads a document's pages as textures from an asset bundle and shows them one at a time in an
 * immediate-mode GUI viewer. Display runs the load coroutine and turns viewing on only if pages
 * came back. OnGUI then reads the shared pages, pageWidth, currentPage and showPdf fields each
 * frame. Pages are bundle assets named "<name>-0", "<name>-1" and so on, with the name taken from
 * ExtractFileName. While pages are shown, the object tagged Player is sent DisableMovement, and it
 * gets EnableMovement when viewing ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PDFOpener : MonoBehaviour 
{
	public Texture closeButton;
	
	#region Properties
	
	private Texture2D[] pages;
	public Texture2D[] Pages
	{
		get { return pages; }
	}
	
	#region Page Loading
	
	private bool showPdf = false;
	/// <summary>
	/// True from the start of each load until that load finishes, whether it succeeds or fails.
	/// </summary>
	private bool loadingPdf = false;
	public bool LoadingPdf
	{
		get { return loadingPdf; }
	}
	
	#endregion
	
	#region Page Ordering
	
	/// <summary>
	/// Width of the widest page in the current set; it sizes the scroll area and places the close
	/// button.
	/// </summary>
	private float pageWidth = 0;
	private Vector2 scrollPos = Vector2.zero;
	
	private int currentPage;
	
	#endregion
	
    #endregion
    
	#region Unity methods
	
	private GameObject player = null;
	
    private void Awake()
    {
    	player = GameObject.FindWithTag("Player");
    }
	
	#endregion
	
	#region File Methods
	
	/// <summary>
	/// Example: "docs/My File.pdf" loses its last extension to become "docs/My File", keeps the
	/// part after the last slash, "My File", and ends as "My_File"; backslashes are not treated as
	/// separators.
	/// </summary>
	private string ExtractFileName(string fileName)
	{
		fileName = Regex.Replace(fileName, "\\.\\w+$", "");
		
    	if(fileName.Contains("/"))
		{
			fileName = fileName.Substring(fileName.LastIndexOf('/')+1);
		}
		
		fileName = Regex.Replace(fileName, " ", "_");
		return fileName;
	}
    
    private string ResourceStringFromFileName(string fileName)
	{
		// For "My_File" this gives "PDF/My_File/My_File-", so GetFrontPage asks Resources for
		// "PDF/My_File/My_File-0".
		return string.Format("PDF/{0}/{0}-",ExtractFileName(fileName));
	}
	
	public Texture2D GetFrontPage(string fileName)
	{
		return Resources.Load(ResourceStringFromFileName(fileName)+"0", typeof(Texture2D)) as Texture2D;
	}
	
	#endregion
	
	private string currentUrl;
	
	#region View Methods
    
    /// <summary>
    /// Waits for the load to finish before deciding whether to show anything; movement is disabled
    /// only when pages were found.
    /// </summary>
    private IEnumerator LoadAndViewPdfImagesFromAssetBundle(string fileName)
    {
    	yield return StartCoroutine(LoadPdfImagesFromAssetBundle(fileName));
			
		if(pages != null && pages.Length > 0)
		{
    		player.SendMessage("DisableMovement");
    		showPdf = true;
    		currentPage = 0;
    	}
    }
    
	public IEnumerator LoadPdfImagesFromAssetBundle(string fileName)
	{	
		// The Download button opens this value, the document's path or URL as given.
		currentUrl = fileName;
		fileName = ExtractFileName(fileName);
		// Cleared before loading so a failed load leaves no pages and a zero width.
		pageWidth = 0;
		pages = null;
		
		loadingPdf = true;

		string url;
		
		switch(Application.platform)
		{
			case RuntimePlatform.WindowsEditor:
				url = "file://C:\\workspace\\dev\\Unity Project\\AssetBundles\\PrintablePDF\\"+fileName+".unity3d";
				break;
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.WindowsPlayer:
				url = "file://"+Application.dataPath+"/AssetBundles/PDF/"+fileName+".unity3d";
				break;
			default:
				url = "http://pdfassets.example/pdfassets/"+fileName+".unity3d";
				break;
		}
		
		Debug.Log("Loading "+url);
		
		WWW assetBundlePages = new WWW(url);
		
		// The loading view covers only the download and is reverted before the bundle is read,
		// whatever the outcome.
		GUIManager.Instance.ChangeView(GameView.Loading);
		
		yield return assetBundlePages;
		
		GUIManager.Instance.RevertToPreviousView();
				
		if(assetBundlePages.error == null)
		{
			AssetBundle bundle = assetBundlePages.assetBundle;
			
			List<Texture2D> pdfPages = new List<Texture2D>();
			
			int pageNumber = 0;
			
			// Pages are read from number 0 upward and stop at the first missing number, so a
			// bundle holding -0, -1 and -3 yields two pages; without -0 nothing is loaded.
			if(bundle.Contains(string.Format("{0}-{1}",fileName,pageNumber)))
			{
				while(bundle.Contains(string.Format("{0}-{1}",fileName,pageNumber)))
				{
					pdfPages.Add(bundle.Load(string.Format("{0}-{1}",fileName,pageNumber)) as Texture2D);
					
					pageNumber++;
				}
				
				if(pdfPages.Count > 0)
				{
					pages = pdfPages.ToArray();
				
					foreach(Texture2D t in pages)
					{
						if(t.width > pageWidth)
							pageWidth = t.width;
					}
					
					Debug.Log("number of pages found in asset bundle: "+pdfPages.Count);
					
					player.SendMessage("DisableMovement");
				}
			} else 
			{
				Debug.Log("Bundle does not contain: "+string.Format("{0}-{1}",fileName,pageNumber));
			}
			
			// Passing false frees the bundle but keeps the textures already loaded from it, which
			// the viewer still draws.
			bundle.Unload(false);
		}
		else
		{
			Debug.Log(assetBundlePages.error);
		}
		assetBundlePages.Dispose();
		
		loadingPdf = false;
	}
	
	public void Display(string fileName)
    {
    	StartCoroutine(LoadAndViewPdfImagesFromAssetBundle(fileName));
    }
    
    private void OnGUI()
	{
		// Scale the gui based on screen size
		Vector3 guiTranslation = new Vector3(0,0,0);
		Quaternion guiRotation = Quaternion.identity;
		// Layout is written for a 1024x768 canvas, so x = 512 is the horizontal centre; at
		// 1920x1080 the scale is 1.875 by 1.40625.
		Vector3 guiScale = new Vector3(Screen.width/1024.0f, Screen.height/768.0f, 1);
		
		GUI.matrix = Matrix4x4.TRS(guiTranslation, guiRotation, guiScale);
		
		if(showPdf)
		{
			if(currentPage < pages.Length)
			{
				if(pages[currentPage] != null)
				{
					// The scroll area is centred on 512 and is 638 high; for a pageWidth of 800 it
					// starts at x 103 and is 816 wide, leaving room for the forced vertical
					// scrollbar.
					Rect scrollRect = new Rect(512-(pageWidth+18)/2,10,pageWidth+16,638);
					
					scrollPos = GUI.BeginScrollView(scrollRect, scrollPos, new Rect(512-(pages[currentPage].width/2),0,pages[currentPage].width,pages[currentPage].height), false, true);
					
					Rect pageRect = new Rect(512-(pages[currentPage].width/2),0,pages[currentPage].width,pages[currentPage].height);
					
					GUI.Label(pageRect,pages[currentPage],new GUIStyle());
					
					GUI.EndScrollView ();
				
					string buttonLabel = "[Next >>]";
					
					if(currentPage == (pages.Length-1))
					{
						buttonLabel = "[Close]";
					}
					
					// Sits inside the lower right of the scroll area, at y 618 (638 + 10 - 30).
					Rect buttonRect = new Rect(512+scrollRect.width/2-70, scrollRect.height+10-30, 50, 30);
					
					if(GUI.Button(buttonRect, buttonLabel, new GUIStyle()))
					{
						currentPage++;
						
						// Moving past the last page ends viewing, rewinds to page 0 and frees the
						// player; scrollPos is reset on every click so each page opens at its top.
						if(currentPage == pages.Length)
						{
							// End Viewing
							currentPage = 0;
							showPdf = false;
							
							player.SendMessage("EnableMovement");
						}
						
						scrollPos = Vector2.zero;
					}
					
					Rect downloadButtonRect = new Rect(512-scrollRect.width/2+10, scrollRect.height+10-30, 70, 30);
					
					if(GUI.Button(downloadButtonRect, "[Download]", new GUIStyle()))
					{
						if(Application.platform == RuntimePlatform.WindowsWebPlayer ||
							Application.platform == RuntimePlatform.OSXWebPlayer)
						{
							// Backslashes and single quotes are escaped so the URL stays inside
							// the quoted JavaScript string, e.g. a'b becomes a\'b.
							string safeUrl = currentUrl.Replace("\\", "\\\\").Replace("'", "\\'");
							Application.ExternalEval("window.open('"+safeUrl+"', 'GardenOfLearning')");
						} else
						{
							Application.OpenURL(currentUrl);
						}
					}
				}
				
				// Drawn even when the current texture is null, at the top right of the widest
				// page.
				Rect closeButtonRect = new Rect(512+pageWidth/2-5, 0, 50, 50);
				
				if(GUI.Button(closeButtonRect, closeButton, new GUIStyle()))
				{
					// End Viewing
					showPdf = false;
					player.SendMessage("EnableMovement");
				}
			}
		}
	}
	
	#endregion
}
