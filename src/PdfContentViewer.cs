using UnityEngine;
using System.Collections;

using System.Text.RegularExpressions;

/// <summary>
/// Shows a document one page at a time, loading its bundle from a local file or downloading and
/// caching it to disk.
/// </summary>
public class PdfContentViewer : IContentViewer {
	
	public Texture closeButton;
	
	public Texture2D loadingTexture;
	
	private string defaultUrl;
	private Transform player;
	
	private PdfTexture pdfTexture;
	
    private float maxWidth = 970;
    
    private float pageWidth = 0;
    
    private Vector2 scrollPos = Vector2.zero;
    
    private int currentPageNumber;
    
    private Texture2D currentPage;
    
    private string fileName;
    
    private bool viewPdf = false;
    private bool viewingContent = false;
    public override bool ViewingContent
    {
    	get { return viewingContent; }
    }
    
    private bool loadingPdf = false;
    private AssetBundle assetBundle;
	
	private void Awake()
	{
		pdfTexture = GetComponentInChildren<PdfTexture>();
		if(!pdfTexture)
			Debug.LogError(name+" has no pdftexture");
		player = GameObject.FindWithTag("Player").transform;
	}
    
    // Public interface methods
	public override void ViewContent(string url)
	{
		Debug.Log ("VIEW CONTENT");
		
		viewingContent = true;
		
		// If the file name is not set then set it
		// We do this so we can set it before calling view content
		if(string.IsNullOrEmpty(fileName))
			fileName = ExtractFileName(url);
		
		StartCoroutine(DownloadAndViewContent());
	}
	
	/// <summary>
	/// Preloads the bundle in the background; does nothing if one is already held.
	/// </summary>
	public override IEnumerator DownloadContent(string url)
	{
		if(assetBundle == null)
		{
			Debug.Log ("Downloading content in background");
			
			// Set the file name from the url
			// We do this so we can set it before calling view content
			fileName = ExtractFileName(url);
			
			// If defaultUrl is not set then set it
			if(string.IsNullOrEmpty(defaultUrl))
				defaultUrl = url;
			
			yield return StartCoroutine(BackgroundLoadPdfAssetBundle());
		} else
		{
			Debug.Log("PAGES ALREADY DOWNLOADED");
		}
	}
	
	private IEnumerator DownloadAndViewContent()
	{
		// Download the pages if they are not already being loaded
		if(assetBundle == null && !loadingPdf)
		{
			yield return StartCoroutine(BackgroundLoadPdfAssetBundle());
		} else
		{
			if(loadingPdf)
				GUIManager.Instance.ChangeView(GameView.Loading);
		}

		while(loadingPdf)
			yield return 0;
		
		GUIManager.Instance.ChangeView(GameView.ExploreView);
		
		// Viewing, and holding the player, starts only when a front page was found; otherwise the
		// viewing flag is cleared so the object can be clicked again.
		if(assetBundle != null && currentPage)
		{
			player.SendMessage("DisableMovement");
			// Start viewing
			currentPageNumber = 0;
			viewPdf = true;
		} else
		{
			viewingContent = false;
		}
	}
	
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

	private IEnumerator BackgroundLoadPdfAssetBundle()
	{
		// Marked loading at once, so a view asked for in the same frame waits for this load; then
		// yields one frame before touching the rest so callers that just started this coroutine
		// finish their frame first.
		loadingPdf = true;
		yield return 0;
		
		if(pdfTexture)
			pdfTexture.SetTexture(loadingTexture);
		
		pageWidth = 0;
		
		// Make sure no content is loaded
		Unload ();
		
		// Get URL to asset bundle
		string url = "";

		bool isLocal = false;

		//used to find local asset bundles in standalone builds
		if(Application.platform != RuntimePlatform.WindowsWebPlayer 
		   && Application.platform != RuntimePlatform.OSXWebPlayer)
		{	
			// Standalone builds look first for a bundle cached under the data folder and use it
			// instead of downloading.
			url = Application.dataPath+"\\AssetBundles\\PDF\\"+fileName+".unity3d";
			if(System.IO.File.Exists(url))
			{	
				Debug.Log(string.Format("Local Asset Bundle {0} Found", url));
				url = "file://"+url;
				isLocal = true;
			}
				
		}

		if(isLocal == false)					
			url = "http://pdfassets.example/pdfassets/"+fileName+".unity3d";
				
		Debug.Log("Loading "+url);
		
		// Load asset bundle from url
		WWW assetBundlePages = new WWW(url);
		yield return assetBundlePages;
		
		// A server can return a 404 page without setting error, so the body text is also checked.
		if(assetBundlePages.error == null && !assetBundlePages.data.Contains("HTTP Error 404"))
		{
			//if web download then save to disk

			if(Application.platform != RuntimePlatform.WindowsWebPlayer 
			   && Application.platform != RuntimePlatform.OSXWebPlayer 
			   && isLocal == false)
			{
				// Caches the download so later sessions load it from the local path above.
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Open(string.Format("{0}\\AssetBundles\\PDF\\{1}.unity3d", Application.dataPath, fileName), System.IO.FileMode.Create)))
				{
					writer.Write(assetBundlePages.bytes);
				}
			}
			
			assetBundle = assetBundlePages.assetBundle;
			
			// Set front page
			if(assetBundle.mainAsset == null)
			{
				Debug.Log("Main asset null");
			} else
			{
				// The bundle's main asset is used as the front page and shown on the in-world
				// texture.
				currentPage = assetBundle.mainAsset as Texture2D;
				
				pdfTexture.SetTexture(currentPage);

				// Pages wider than 970 are drawn squeezed to 970 so the panel stays inside the
				// 1024-wide layout.
				pageWidth = Mathf.Clamp(currentPage.width, 0, maxWidth);
			}
		}
		else if(assetBundlePages.error != null)
		{
			Debug.Log(assetBundlePages.error);
		} else
		{
			Debug.Log(assetBundlePages.data);
		}

		loadingPdf = false;
	}
	
	private void OnGUI()
	{
		// Scale the gui based on screen size
		Vector3 guiTranslation = new Vector3(0,0,0);
		Quaternion guiRotation = Quaternion.identity;
		Vector3 guiScale = new Vector3(Screen.width/1024.0f, Screen.height/768.0f, 1);
		
		GUI.matrix = Matrix4x4.TRS(guiTranslation, guiRotation, guiScale);
		
		if(viewPdf && currentPage != null)
		{
				// Display page
				Rect scrollRect = new Rect(512-(pageWidth+18)/2,10,pageWidth+16,638);
					
				scrollPos = GUI.BeginScrollView(scrollRect, scrollPos, new Rect(512-pageWidth/2,0,pageWidth,currentPage.height), false, true);
					
				Rect pageRect = new Rect(512-pageWidth/2,0,pageWidth,currentPage.height);
					
				GUI.Label(pageRect,currentPage,new GUIStyle());
					
				GUI.EndScrollView ();
				
				string buttonLabel = "[Next >>]";
				
				Rect buttonRect = new Rect(512+scrollRect.width/2-70, scrollRect.height+10-30, 50, 30);
				
				if(GUI.Button(buttonRect, buttonLabel, new GUIStyle()))
				{
					NextPage();
					
					scrollPos = Vector2.zero;
				}
				
				Rect closeButtonRect = new Rect(512+pageWidth/2-5, 0, 50, 50);
				
				if(GUI.Button(closeButtonRect, closeButton, new GUIStyle()))
				{
					EndViewContent();
				}
		}
	}
	
	private void NextPage()
	{
		currentPageNumber++;
		
		// The next page is "<name>-<n>"; the first missing index ends viewing.
		if(assetBundle.Contains(string.Format("{0}-{1}",fileName,currentPageNumber)))
		{
			currentPage = assetBundle.Load(string.Format("{0}-{1}",fileName,currentPageNumber)) as Texture2D;
			
			pageWidth = Mathf.Clamp(currentPage.width, 0, maxWidth);
		} else
		{
			EndViewContent();
		}
	}
	
	private void EndViewContent()
	{
		currentPageNumber = 0;
		
		currentPage = null;
		
		// Unload(true) also destroys the loaded textures, so all references to them are cleared
		// first.
		pdfTexture.SetTexture(null);
		
		Unload();
				
		viewingContent = false;
		
		player.SendMessage("EnableMovement");
		viewPdf = false;
		
		// Redownload in the background
		if(!string.IsNullOrEmpty(defaultUrl))
			StartCoroutine(DownloadContent(defaultUrl));
	}

    public override void Unload()
    {
    	if(assetBundle)
    	{
    		Debug.Log("Unloading Content for "+name);
    		
    		// Unload asset bundle
    		assetBundle.Unload(true);
    		assetBundle = null;
    	}
    }
}
