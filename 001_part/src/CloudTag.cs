using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tag cloud of the PDF library: the top tags as words.
/// </summary>
public class CloudTag : MonoBehaviour
{
	public void CreateCloud(Dictionary<string, float> tags, bool sort)
	{
	}
}
