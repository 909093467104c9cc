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

	private App app;
	private Coords coordinates;
	private bool collectable = true;

	public App App
	{
		set { app = value; }
	}

	public Coords Coordinates
	{
		set { coordinates = value; }
	}

	public bool Collectable
	{
		set { collectable = value; }
	}

	public void FlipPiece()
	{
	}

	public void DisplayBackground(int appCapacity, bool flipped)
	{
	}

	public void RecordPosition()
	{
	}

	public void OnMouseDown()
	{
	}
}
