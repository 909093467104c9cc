using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// A tetris-shaped app piece that the player collects from a cabinet and drags onto the
/// virtualisation grid.
/// </summary>
public class DraggablePiece : MonoBehaviour
{
	public struct Coords
	{
		public int x;
		public int y;

		public Coords(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	// The cells of each shape, counted from its first cell: x to the right, y up.
	private static readonly Dictionary<string, Coords[]> shapeCells = new Dictionary<string, Coords[]>
	{
		{ "SingleCube", new[] { new Coords(0, 0) } },
		{ "Horizontal2Straight", new[] { new Coords(0, 0), new Coords(1, 0) } },
		{ "Horizontal3Straight", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(2, 0) } },
		{ "Vertical2Straight", new[] { new Coords(0, 0), new Coords(0, 1) } },
		{ "Vertical3Straight", new[] { new Coords(0, 0), new Coords(0, 1), new Coords(0, 2) } },
		{ "Rectangle", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(2, 0), new Coords(0, 1), new Coords(1, 1), new Coords(2, 1) } },
		{ "Square", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(0, 1), new Coords(1, 1) } },
		{ "LShape", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(0, 1), new Coords(0, 2) } },
		{ "ReverseLShape", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(1, 1), new Coords(1, 2) } },
		{ "ChunkyLShape", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(0, 1), new Coords(1, 1), new Coords(0, 2) } },
		{ "ReverseChunkyLShape", new[] { new Coords(0, 0), new Coords(1, 0), new Coords(0, 1), new Coords(1, 1), new Coords(1, 2) } },
	};

	// A flip turns the piece over its diagonal, so that its cells' x and y change places.
	private static readonly Vector3 diagonal = new Vector3(1, 1, 0);

	// The piece the player took hold of last on the grid: "F" flips it.
	private static DraggablePiece selected;

	private App app;
	private Coords coordinates;
	private bool collectable = true;
	private bool flipped = false;
	private Vector3 homePosition;
	private Quaternion homeRotation;
	private GridLayout grid;

	public App App
	{
		get { return app; }
		set
		{
			app = value;
			// Named after its app, as a cabinet is after its own, and coloured as the app is.
			name = app.Id;
			renderer.material.color = new Color(app.Color.r, app.Color.g, app.Color.b);
		}
	}

	public Coords Coordinates
	{
		get { return coordinates; }
		set { coordinates = value; }
	}

	public bool Collectable
	{
		set { collectable = value; }
	}

	public bool Flipped
	{
		get { return flipped; }
	}

	private void Awake()
	{
		grid = (GridLayout)FindObjectOfType(typeof(GridLayout));
	}

	/// <summary>
	/// The grid cells the piece covers when its first cell lies on the given one.
	/// </summary>
	public List<Coords> Cells(Coords at)
	{
		List<Coords> cells = new List<Coords>();
		foreach (Coords c in shapeCells[app.Shape])
		{
			cells.Add(flipped ? new Coords(at.x + c.y, at.y + c.x) : new Coords(at.x + c.x, at.y + c.y));
		}
		return cells;
	}

	public void FlipPiece()
	{
		flipped = !flipped;
		transform.Rotate(diagonal, 180);
	}

	/// <summary>
	/// Shows behind the piece the grid of the cabinet that runs it, appCapacity cells square. The
	/// square is its own mirror image over the diagonal, but a flipped piece faces the other way, so
	/// the background goes to its other side.
	/// </summary>
	public void DisplayBackground(int appCapacity, bool flipped)
	{
		GameObject background = GameObject.CreatePrimitive(PrimitiveType.Cube);
		background.name = "Background";
		Destroy(background.collider);
		background.transform.parent = transform;
		background.transform.localRotation = Quaternion.identity;
		background.transform.localScale = new Vector3(appCapacity, appCapacity, 0.1f);
		background.transform.localPosition = new Vector3((appCapacity - 1) / 2f, (appCapacity - 1) / 2f, flipped ? -1 : 1);
	}

	/// <summary>
	/// Keeps the pose the piece has on its cabinet, to go back to when it is put back.
	/// </summary>
	public void RecordPosition()
	{
		homePosition = transform.position;
		homeRotation = transform.rotation;
	}

	/// <summary>
	/// Puts the piece at a place of the grid, counted in cells, facing the grid camera as the grid does.
	/// </summary>
	public void MoveTo(Transform gridTransform, Vector3 cell)
	{
		gameObject.active = true;
		transform.position = gridTransform.TransformPoint(cell);
		transform.rotation = gridTransform.rotation;
		if (flipped)
		{
			transform.Rotate(diagonal, 180);
		}
	}

	/// <summary>
	/// Puts the piece back on its cabinet as it was there, no longer collected.
	/// </summary>
	public void PutBack()
	{
		app.Collected = false;
		flipped = app.Flipped;
		if (selected == this)
		{
			selected = null;
		}
		gameObject.active = true;
		transform.position = homePosition;
		transform.rotation = homeRotation;
	}

	/// <summary>
	/// Clicked on its cabinet in the explore view, the piece is collected: it leaves the cabinet for
	/// the laptop, which opens on the apps collected. On the laptop's grid the player takes hold of it.
	/// </summary>
	public void OnMouseDown()
	{
		if (GUIManager.Instance.CurrentView == GameView.GridView)
		{
			selected = this;
		}
		else if (collectable && !app.Collected && GUIManager.Instance.CurrentView == GameView.ExploreView)
		{
			app.Collected = true;
			grid.Pieces.Add(this);
			gameObject.active = false;
			GUIManager.Instance.ChangeView(GameView.LaptopView);
		}
	}

	/// <summary>
	/// Dragged over the grid, the piece follows the mouse from cell to cell, in front of the grid.
	/// </summary>
	private void OnMouseDrag()
	{
		Coords at;
		if (selected == this && GUIManager.Instance.CurrentView == GameView.GridView && grid.CellUnderMouse(out at))
		{
			MoveTo(grid.transform, new Vector3(at.x, at.y, -1));
		}
	}

	/// <summary>
	/// Let go, the piece lies with its first cell on the cell under the mouse if it fits there, or
	/// goes back below the grid.
	/// </summary>
	private void OnMouseUp()
	{
		Coords at;
		if (selected == this && GUIManager.Instance.CurrentView == GameView.GridView)
		{
			grid.Place(this, grid.CellUnderMouse(out at), at);
		}
	}

	private void Update()
	{
		if (selected == this && GUIManager.Instance.CurrentView == GameView.GridView && Input.GetKeyDown(KeyCode.F))
		{
			// A piece on the grid turns where it lies, if it still fits there.
			bool onGrid = grid.OnGrid(this);
			FlipPiece();
			grid.Place(this, onGrid, coordinates);
		}
	}
}
