/*
 * Swaps in a highlight material and shows a child TextMesh while the pointer is over this object,
 * then restores both on exit.
 */
using UnityEngine;

public class Highlighter : MonoBehaviour {
	
	public Material highlightMaterial;
	private Material normalMaterial;
	
	private TextMesh highlightText;

	void Awake() {
		highlightText = this.GetComponentInChildren<TextMesh>();
		highlightText.renderer.enabled = false;
	}

	void OnMouseEnter() {
		if (highlightMaterial) {
			// The material is saved only here, so exit restores nothing until an enter has run
			// with a highlight set.
			normalMaterial = this.renderer.material;
			this.renderer.material = highlightMaterial;
		}
		
		if (highlightText) {
			highlightText.renderer.enabled = true;
		}
	}
	
	void OnMouseExit() {
		if (normalMaterial) {
			this.renderer.material = normalMaterial;
		}
		
		if (highlightText) {
			highlightText.renderer.enabled = false;
		}
	}
}
