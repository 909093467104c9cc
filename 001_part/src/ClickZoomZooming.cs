using UnityEngine;

public partial class ClickZoom : MonoBehaviour
{
	/// <summary>
	/// Zooms the mission camera to this mission's point on the globe and shows its overview, or
	/// zooms back out when already zoomed.
	/// </summary>
	public void Zoom()
	{
	}
}
