/*
 * On a click, asks the sibling PdfContentViewer to show the assigned PdfInfo's Url, but only when
 * one is set, the GUI is in ExploreView and nothing is already being viewed.
 */
using UnityEngine;

using System.Xml.Serialization;

public class PdfDisplay : MonoBehaviour {
	
	PdfContentViewer pdfContentViewer;
	
	Pdf.PdfInfo pdf;
	public Pdf.PdfInfo Pdf
	{
		set
		{
			pdf = value;
		}
	}
	
	private void Awake()
	{
		pdfContentViewer = GetComponent<PdfContentViewer>();
		
		if(!pdfContentViewer)
			Debug.LogError("PdfContentViewer not found");
	}
	
	private void OnMouseDown()
	{
		if(pdf != null && GUIManager.Instance.CurrentView == GameView.ExploreView && !pdfContentViewer.ViewingContent)
		{
			pdfContentViewer.ViewContent(pdf.Url);
		}
	}
}
