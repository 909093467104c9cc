/*
 * Loads a PDF catalogue from an XML text asset, builds a PdfGroup from the document element's
 * first child, and passes the 20 most frequent tags with their counts to a CloudTag object if one
 * is found. A coroutine started in Awake then prepares the viewers on the level's default trail,
 * giving each PDF display the PdfInfo whose URL matches its view point. Start prints an XML item
 * list of the ten most viewed PDFs. Public methods filter PdfInfo lists by tag or by words in the
 * title.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Pdf;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using Utils;
using StateBehaviour;
using AdobePrinting;

public class PdfManager : MonoBehaviour
{
	public TextAsset pdfXmlDocument;
	public PdfGroup Pdfs { get { return pdfGroup; } }
	PdfGroup pdfGroup;
	GardenLaptop laptop;
	/// <summary>
	/// Both arrays are sized to match the 20 tags requested in Awake; if fewer tags come back, the
	/// trailing slots stay null or zero.
	/// </summary>
	string[] topTags = new string[20];
	int[] tagValues = new int[20];

	void Awake ()
	{
		XmlDocument xDoc = new XmlDocument ();
		xDoc.LoadXml (pdfXmlDocument.text);
		pdfGroup = new PdfGroup (xDoc.DocumentElement.FirstChild as XmlElement);
		
		var pdfTags = pdfGroup.TagsNumbers ();
		var topTagNames = pdfGroup.TopXTags (20);
		Dictionary<string, float> tagDictionary = new Dictionary<string, float> ();
		for (int i = 0; i < topTagNames.Count; i++) {
			topTags [i] = topTagNames [i];
			// pdfTags maps each tag name to its count, which is kept as an int here and as a float
			// for the cloud.
			tagValues [i] = pdfTags [topTagNames [i]];
			// Dictionary.Add throws if the same tag name appears twice in the list.
			tagDictionary.Add (topTagNames [i], (float)tagValues [i]);
		}
		StartCoroutine (SetupPdfDisplays ());
		
		GameObject cloudTagGO = GameObject.FindWithTag ("CloudTag");
		if (cloudTagGO) {
			cloudTagGO.GetComponent<CloudTag> ().CreateCloud (tagDictionary, true);
		}
		laptop = FindObjectOfType (typeof(GardenLaptop)) as GardenLaptop;
	}

	void Start ()
	{
		var topViewedPdfs = pdfGroup.TopXViewed (10);
		int displayNumber = 0;
		string topViewedString = "";
		foreach (PdfInfo p in topViewedPdfs) {
			displayNumber ++;
			// Displays are numbered from 1 in view order, so the second PDF gets location
			// "PdfDisplay2".
			topViewedString += string.Format ("<item title=\"{0}\" location=\"PdfDisplay{2}\" content_type=\"Pdf\" url=\"{1}\" />\n", p.Title, p.Url, displayNumber);
		}
		print (topViewedString);
	}
	
	IEnumerator DownloadAndPrint (string url)
	{
		WWW www = new WWW (url);
		Debug.Log ("Downloading " + url);
		yield return www;
		Debug.Log ("Downloading finished " + url);
		if (www.error == null) {
			var path = "C:/Users/jdoe/Desktop/downloadtoprinttest.pdf";
			using (var fileWriter = new BinaryWriter(File.Open (path, FileMode.Create))) {
				fileWriter.Write (www.bytes);
			}
			PdfPrinter.PrintWithAdobe(path);
		}
	}

	IEnumerator SetupPdfDisplays ()
	{
		// Waits until the end of the first frame before reading the trail state, so this runs
		// after Awake has returned.
		yield return new WaitForEndOfFrame ();
		if (!ContentTrailPathFinder.Instance.OnATrail) {
			ContentTrailManager contentTrailMngr = (ContentTrailManager)FindObjectOfType (typeof(ContentTrailManager));
			ContentTrail trail = contentTrailMngr.GetDefaultTrailForLevel ();
			if (trail != null) {
				foreach (ContentViewPoint viewPoint in trail.ViewPoints) {
					// View points whose transform cannot be found are skipped.
					if (viewPoint.FindTransform ()) {
						switch (viewPoint.Type) {
						case TrailContentType.Pdf:
							StartCoroutine (viewPoint.Transform.GetComponent<PdfContentViewer> ().DownloadContent (viewPoint.Url));
							viewPoint.Transform.GetComponent<PdfDisplay> ().Pdf = GetPdfInfoForUrl (viewPoint.Url);
							break;
						case TrailContentType.Video:
							StartCoroutine (viewPoint.Transform.GetComponent<VideoContentViewer> ().DownloadContent (viewPoint.Url));
							break;
						default:
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scans the list in order and returns the first PdfInfo whose Url matches exactly, or null if
	/// none matches.
	/// </summary>
	PdfInfo GetPdfInfoForUrl (string url)
	{
		PdfInfo foundPdf = null;
		foreach (PdfInfo pdf in pdfGroup.Pdfs) {
			if (pdf.Url == url) {
				foundPdf = pdf;
				break;
			}
		}
		return foundPdf;
	}
 
	public List<PdfInfo> SearchForTag (List<PdfInfo> pdfs, string tag)
	{
		List<PdfInfo> found = new List<PdfInfo> ();
		foreach (PdfInfo p in pdfs) {
			if (p.HasTag (tag)) {
				found.Add (p);
			}
		}
		return found;
	}
 
	public List<PdfInfo> SearchForText (List<PdfInfo> pdfs, string text)
	{
		List<PdfInfo> found = new List<PdfInfo> ();
		// split by non character symbols such as space, comma, or others.
		// text: "What Makes Instances..."
		// split: What
		string[] words = Regex.Split (text, @"\W+");
		foreach (PdfInfo p in pdfs) {
			bool allWordsIn = true;
			// search for it in the title of the pdf
			// title : "What Makes Instances Cooperate - A Game Theory Perspective On FISP"
			foreach (string word in words) {
				// Each word is used as a case-insensitive regex pattern matched anywhere in the
				// title, so "game" matches "Game Theory". An empty piece, which Split gives for
				// leading punctuation, matches every title.
				if (!Regex.IsMatch (p.Title, word, RegexOptions.IgnoreCase)) {
					allWordsIn = false;
					break;
				}
			}
			if (allWordsIn) {
				found.Add (p);
			}
		}
		return found;
	}
 
	public List<PdfInfo> SearchForText (string text)
	{
		return SearchForText (pdfGroup.Pdfs, text);
	}
	
	public void DisplayPdfsWithTag (string tag)
	{
		// Switches to the laptop view before showing the single tag there.
		GUIManager.Instance.ChangeView (GameView.LaptopView);
		laptop.DisplayTags (new string[]{ tag });
	}
}
