using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tag cloud of the PDF library: the top tags as words, each a copy of the word prefab (a
/// TextMesh with a WordSelector) named after its tag, sized by the tag's weight and laid out in
/// rows under this object.
/// </summary>
public class CloudTag : MonoBehaviour
{
	public GameObject wordPrefab;
	public int wordsPerRow = 5;
	public float wordSpacing = 2.0f;
	public float maxSize = 1.5f;

	/// <summary>
	/// With sort the words are laid out alphabetically, otherwise in the dictionary's order; the
	/// heaviest tag gets maxSize and the others their share of it.
	/// </summary>
	public void CreateCloud(Dictionary<string, float> tags, bool sort)
	{
		List<string> words = new List<string>(tags.Keys);
		if (sort)
		{
			words.Sort(string.CompareOrdinal);
		}

		float heaviest = 0;
		foreach (float weight in tags.Values)
		{
			heaviest = Mathf.Max(heaviest, weight);
		}

		for (int i = 0; i < words.Count; i++)
		{
			GameObject word = (GameObject)Instantiate(wordPrefab);
			word.name = words[i];
			word.transform.parent = transform;
			word.transform.localPosition = new Vector3((i % wordsPerRow) * wordSpacing, -(i / wordsPerRow) * wordSpacing, 0);
			TextMesh textMesh = word.GetComponent<TextMesh>();
			textMesh.text = words[i];
			textMesh.characterSize = maxSize * tags[words[i]] / heaviest;
		}
	}
}
