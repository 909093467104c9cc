/*
 * Draws an in-game notebook with Unity's immediate-mode GUI as one of three screens, chosen by
 * state. The screens are the list of visible chapters, one chapter's section index, or one
 * section's text paged a fixed number of lines at a time. Awake keeps a single shared instance.
 * Start loads the notebook from an XML file in the data folder, or builds one from the layout
 * fields, then disables the component so OnGUI draws nothing until it is enabled again.
 * DisplayChapter and the on-screen buttons move between screens by setting currentChapter,
 * currentSection, currentIndex and sectionIndex; the close buttons hand control to GUIManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using StateBehaviour;
using InteractiveNotebook;

public class NotebookGUI : MonoBehaviour
{
    // GUI Variables
	private float lineHeight = 43f;
	/// <summary>
	/// Lines of section text per page; the paging buttons move sectionIndex by this many.
	/// </summary>
	private int numberLines = 10;
	private int maxCharsPerLine = 32;
	
	public Texture2D notebookPage;
	public Texture2D notebookTexture;
	
    /// <summary>
    /// Index of the first text line on the current page; it starts at 0 and changes only in steps
    /// of numberLines.
    /// </summary>
    private int sectionIndex;
    /// <summary>
    /// Position of currentSection within currentChapter.Index, or -1 after the section view is
    /// closed with [index].
    /// </summary>
    private int currentIndex;
    private Notebook notebook;
    private static NotebookGUI instance;
    private NotebookChapter currentChapter;
    private string currentSection;

    public Notebook Notebook
    {
        get { return notebook; }
    }

    public static NotebookGUI Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
		// this object was created from another scene with DontDestroyOnLoad
		if (instance && instance != this) 
		{
			// Destroy takes effect at the end of the frame, so the check below still runs, but
			// instance is already set and keeps pointing at the first copy.
			Destroy (gameObject);
        }
			
		// first time, this object will bet set (even from another scene)
		if(!instance)
        {
			instance = this;
        }
    }
	

	void Start ()
	{
		// The saved notebook is read from Notebook.xml directly inside Application.dataPath.
		string notebookFile = Application.dataPath + "/Notebook.xml";
		if (File.Exists (notebookFile))
		{
			XmlDocument xml = new XmlDocument ();
			xml.Load (notebookFile);
			notebook = new Notebook (xml.DocumentElement);
		}
		else
		{
			Debug.Log ("No saved notebook found");
			// With no saved notebook one is built fresh here from the layout values, so these
			// fields must be set before Start.
			notebook = new Notebook (maxCharsPerLine, numberLines, lineHeight);
		}
		
        //Hide the notebook upon loading
		enabled = false;
	}

    public void DisplayChapter(string chapterId)
    {
        // The chapter opens at its index, whatever section was open before.
        currentChapter = notebook.GetChapterById(chapterId);
        // A null section makes OnGUI draw this chapter's index rather than a page.
        currentSection = null;
        sectionIndex = 0;
    }

	
	void OnGUI ()
	{
		// Initialise style
		GUIStyle lineStyle = new GUIStyle ();			
		lineStyle.fixedHeight = lineHeight;
		    
		lineStyle.normal.textColor = Color.black;
		
		
        // The page is the texture at 75% size, its left edge at the screen's horizontal centre; an
        // 800x1000 texture gives a 600x750 window.
        Rect notebookWindow = new Rect (Screen.width / 2, 50, notebookPage.width * 0.75f, notebookPage.height * 0.75f);

        GUILayout.BeginArea(notebookWindow, notebookPage);

        // Inner area, relative to the page; for the 600-wide page above it is 435 wide, starting
        // 55 in and 48 down.
        Rect contentWindow = new Rect(55, 48, notebookPage.width * 0.75f - 165, notebookPage.height * 0.75f - 50);
        GUILayout.BeginArea(contentWindow); // Padding for notebook

        // Draw a section of the page
        if (currentChapter != null && currentSection != null)
        {
            List<string> sectionText = currentChapter.GetSectionTextById(currentSection);

            // Display title
            GUILayout.Label(currentSection, lineStyle);
            // Display section text, up to 10 lines
            for (int i = sectionIndex; i < sectionText.Count && i < sectionIndex + numberLines; i++)
            {
                // Shows lines sectionIndex to sectionIndex + numberLines - 1, stopping at the end;
                // 23 lines with 10 per page gives pages 0-9, 10-19 and 20-22.
                GUILayout.Label(sectionText[i], lineStyle);
            }
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();

            // Set by << or >>; the new currentSection is looked up only after the button row has
            // been drawn.
            bool newSection = false;
            if (currentIndex > 0)
            {   // Back Section button
                if (GUILayout.Button("<<", lineStyle))
                {
                    currentIndex--;
                    sectionIndex = 0;
                    newSection = true;

                }
                GUILayout.Space(5);
            }

            // Paging
            if (sectionIndex > 0 && GUILayout.Button("<", lineStyle))
            {
                // Shown only when sectionIndex > 0, and since it moves in whole pages from 0 it
                // never goes negative.
                sectionIndex -= numberLines;
            }
            GUILayout.FlexibleSpace();
            bool closeIndex = false;

            // Close Index Button
            if (GUILayout.Button("[index]", lineStyle))
            {
                closeIndex = true;
            }

            // Close Notebook
            if (GUILayout.Button("[close]", lineStyle))
            {
                GUIManager.Instance.ChangeView(GameView.ExploreView);
            }
            GUILayout.FlexibleSpace();

            // Paging
            if (sectionText.Count > (sectionIndex + numberLines) && GUILayout.Button(">", lineStyle))
            {
                sectionIndex += numberLines;
            }

            // >> appears only when another section follows, so the currentIndex++ below stays
            // inside Index.
            if (currentIndex + 1 < currentChapter.Index.Count)
            {
                GUILayout.Space(5);
                if (GUILayout.Button(">>", lineStyle))
                {
                    currentIndex++;
                    sectionIndex = 0;
                    newSection = true;

                }
                GUILayout.Space(5);
            }
            GUILayout.EndHorizontal();

            if (closeIndex)
            {
			   	// With currentSection null the next pass draws the chapter index.
			   	currentIndex = -1;
                sectionIndex = 0;
                currentSection = null;
            }
            if (newSection)
            {
				// currentIndex was moved by one within the bounds checked for << and >>.
				currentSection = currentChapter.Index[currentIndex];
            }
        }
        else if (currentChapter != null)
        {
            // Draw the chapter index
            GUILayout.Label(currentChapter.Id + " Contents", lineStyle);
            if (currentChapter.Index.Count > 0)
            {
                for (int i = 0; i < currentChapter.Index.Count; i++)
                {
                    if (GUILayout.Button(string.Format("{0}: {1}", i + 1, currentChapter.Index[i]), lineStyle))
                    {
                        currentIndex = i;
                        currentSection = currentChapter.Index[i];
                    }
                }
            }
            else
            {
                GUILayout.Label("No sections entered", lineStyle);
            }
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            // Back to notebook contents button
            if (GUILayout.Button("[contents]", lineStyle))
            {
                // currentSection is already null here, so clearing the chapter returns to the
                // notebook list.
                currentChapter = null;
            }
            // Close button
            if (GUILayout.Button("[close]", lineStyle))
            {
                GUIManager.Instance.ChangeView(GameView.ExploreView);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

        }
        else
        {
            // No chapter selected, show the notebook index
            GUILayout.Label("Notebook Contents", lineStyle);
            int i = 0;
            foreach (NotebookChapter chapter in notebook.Chapters)
            {
                // i counts every chapter, hidden ones too, so numbers follow position in Chapters;
                // with the second chapter hidden the list shows 1 and 3.
                ++i;
                if(chapter.Visible)
                {
				    if (GUILayout.Button(string.Format("{0}: {1}", i, chapter.Id), lineStyle))
				    {
					    currentChapter = chapter;
				    }
                }
            }
            // Shown only when Chapters is empty; if every chapter is hidden, no entries and no
            // label are drawn.
            if (i < 1)
            {
			    GUILayout.Label("Notebook is empty", lineStyle);
            }
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            // Close button
            if (GUILayout.Button("[close]", lineStyle))
            {
                GUIManager.Instance.ChangeView(GameView.ExploreView);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        // The first EndArea closes the content area and the second the page area, matching the two
        // BeginArea calls.
        GUILayout.EndArea();
        GUILayout.EndArea();
	}
}
