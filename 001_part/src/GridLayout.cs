using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The virtualisation grid on the laptop screen, with the collected app pieces laid out beside it.
/// </summary>
public class GridLayout : MonoBehaviour
{
	private List<DraggablePiece> pieces = new List<DraggablePiece>();

	public List<DraggablePiece> Pieces
	{
		get { return pieces; }
	}

	public void LayoutGrid()
	{
	}

	public void ClearGrid()
	{
	}

	public void ClearPieces()
	{
	}

	public void VirtualizePositionedApps()
	{
	}
}
