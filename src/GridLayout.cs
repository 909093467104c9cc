using System.Collections.Generic;
using UnityEngine;
using Game;
using Coords = DraggablePiece.Coords;

/// <summary>
/// The virtualisation grid on the laptop screen, with the collected app pieces laid out beside it.
/// </summary>
public class GridLayout : MonoBehaviour
{
	// The grid is appCapacity cells square: one virtualised cabinet runs the apps that fill it.
	private const int appCapacity = 3;

	private List<DraggablePiece> pieces = new List<DraggablePiece>();

	// The piece lying on each cell of the grid, or null.
	private DraggablePiece[,] cells = new DraggablePiece[appCapacity, appCapacity];

	private Camera gridCamera;

	public List<DraggablePiece> Pieces
	{
		get { return pieces; }
	}

	private void Start()
	{
		gridCamera = GameObject.Find("GridCamera").GetComponent<Camera>();
	}

	/// <summary>
	/// Makes the grid's cells, the first time, and lays each collected piece that is not on the grid
	/// out in a row below it.
	/// </summary>
	public void LayoutGrid()
	{
		if (transform.childCount == 0)
		{
			for (int x = 0; x < appCapacity; x++)
			{
				for (int y = 0; y < appCapacity; y++)
				{
					GameObject cell = GameObject.CreatePrimitive(PrimitiveType.Cube);
					cell.name = string.Format("Cell{0}{1}", x, y);
					cell.layer = gameObject.layer;
					cell.transform.parent = transform;
					cell.transform.localPosition = new Vector3(x, y, 0);
					cell.transform.localRotation = Quaternion.identity;
					cell.transform.localScale = new Vector3(0.9f, 0.9f, 0.1f);
				}
			}
		}
		for (int i = 0; i < pieces.Count; i++)
		{
			if (!OnGrid(pieces[i]))
			{
				pieces[i].MoveTo(transform, new Vector3(i * (appCapacity + 1), -appCapacity - 1, -1));
			}
		}
	}

	public bool OnGrid(DraggablePiece piece)
	{
		foreach (DraggablePiece p in cells)
		{
			if (p == piece)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Answers if the mouse is over a cell of the grid, seen through the grid camera, and which one.
	/// </summary>
	public bool CellUnderMouse(out Coords at)
	{
		RaycastHit hit;
		at = new Coords();
		if (!Physics.Raycast(gridCamera.ScreenPointToRay(Input.mousePosition), out hit, 10000.0f, 1 << gameObject.layer)
			|| hit.collider.transform.parent != transform)
		{
			return false;
		}
		Vector3 cell = hit.collider.transform.localPosition;
		at = new Coords(Mathf.RoundToInt(cell.x), Mathf.RoundToInt(cell.y));
		return true;
	}

	/// <summary>
	/// Lays the piece on the grid with its first cell on the given one when every cell it covers is
	/// on the grid and free; otherwise it goes back below the grid.
	/// </summary>
	public void Place(DraggablePiece piece, bool onGrid, Coords at)
	{
		for (int x = 0; x < appCapacity; x++)
		{
			for (int y = 0; y < appCapacity; y++)
			{
				if (cells[x, y] == piece)
				{
					cells[x, y] = null;
				}
			}
		}
		List<Coords> covered = piece.Cells(at);
		if (onGrid && covered.TrueForAll(c => c.x >= 0 && c.y >= 0 && c.x < appCapacity && c.y < appCapacity && cells[c.x, c.y] == null))
		{
			foreach (Coords c in covered)
			{
				cells[c.x, c.y] = piece;
			}
			piece.Coordinates = at;
			piece.MoveTo(transform, new Vector3(at.x, at.y, -1));
		}
		else
		{
			LayoutGrid();
		}
	}

	/// <summary>
	/// Takes every piece off the grid and lays them all out below it again.
	/// </summary>
	public void ClearGrid()
	{
		cells = new DraggablePiece[appCapacity, appCapacity];
		LayoutGrid();
	}

	/// <summary>
	/// Puts every collected piece back on its cabinet.
	/// </summary>
	public void ClearPieces()
	{
		foreach (DraggablePiece piece in pieces)
		{
			piece.PutBack();
		}
		pieces.Clear();
		cells = new DraggablePiece[appCapacity, appCapacity];
	}

	/// <summary>
	/// The apps whose pieces lie on the grid go to a new virtualised cabinet, each at its place on
	/// the grid and turned as its piece; their pieces leave the laptop, as the new cabinet shows its
	/// own.
	/// </summary>
	public void VirtualizePositionedApps()
	{
		List<DraggablePiece> positioned = pieces.FindAll(OnGrid);
		if (positioned.Count == 0)
		{
			return;
		}
		App[] apps = new App[positioned.Count];
		for (int i = 0; i < apps.Length; i++)
		{
			apps[i] = positioned[i].App;
			apps[i].X = positioned[i].Coordinates.x;
			apps[i].Y = positioned[i].Coordinates.y;
			apps[i].Flipped = positioned[i].Flipped;
			apps[i].Collected = false;
			pieces.Remove(positioned[i]);
			Destroy(positioned[i].gameObject);
		}
		cells = new DraggablePiece[appCapacity, appCapacity];
		((ServerRoomMissionStatus)MissionStatus.Instance).VirtualizeApps(appCapacity, apps);
	}
}
