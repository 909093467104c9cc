/*
 * Tints a word's TextMesh red while hovered and, on click, asks the scene's PdfManager to show
 * documents tagged with the word's text.
 */
using UnityEngine;

public class WordSelector : MonoBehaviour {
	
    private Color originalColor;
	private Color mouseOverColor = Color.red;
	private PdfManager pdfManager;
	
	void Awake() {
		pdfManager = (PdfManager)FindObjectOfType(typeof(PdfManager));
	}

	void OnMouseEnter() {
		TextMesh textMesh = this.GetComponent<TextMesh>();
        // The colour is captured on every enter so exit restores whatever colour was showing.
        originalColor = textMesh.renderer.material.color;
        textMesh.renderer.material.color = mouseOverColor;
    }

	void OnMouseExit() {
		TextMesh textMesh = this.GetComponent<TextMesh>();
        textMesh.renderer.material.color = originalColor;
	}

	void OnMouseDown() {
		pdfManager.DisplayPdfsWithTag(this.GetComponent<TextMesh>().text);
	}	
}
