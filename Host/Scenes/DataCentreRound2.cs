using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] tetrisShapes = { "SingleCube", "Horizontal2Straight", "Horizontal3Straight", "Vertical2Straight", "Vertical3Straight",
			"Rectangle", "Square", "LShape", "ReverseLShape", "ChunkyLShape", "ReverseChunkyLShape" };

		/// <summary>
		/// The server room of round 2, with the laptop's grid and its camera away from the room, and a
		/// prefab per app shape (CabinetFactory's field of that name) on layer 16, where the player's
		/// clicks find them. Started here, the round plays on its own network.
		/// </summary>
		[Scene("ServerRoomPhase2")]
		static void ServerRoomPhase2()
		{
			ServerRoomMissionStatus status = ServerRoom(ServerRoomLevel.Virtualization);
			status.networkXml = status.virtualizationXml = Text("DataCentre/VirtualizationNetwork.xml");
			Make("GridCamera", typeof(Camera)).transform.position = new Vector3(200.1f, 0.1f, -1);
			GameObject grid = Make("Grid", typeof(GridLayout));
			grid.transform.position = new Vector3(200, 0, 0);
			grid.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

			var factory = (CabinetFactory)Object.FindObjectOfType(typeof(CabinetFactory));
			foreach (string shape in tetrisShapes)
			{
				GameObject piece = Make(shape, typeof(MeshRenderer), typeof(BoxCollider), typeof(DraggablePiece));
				piece.layer = 16;
				typeof(CabinetFactory).GetField(char.ToLower(shape[0]) + shape.Substring(1)).SetValue(factory, Engine.MakePrefab(piece).transform);
			}
			var overview = (OverviewAnalysisGUI)Object.FindObjectOfType(typeof(OverviewAnalysisGUI));
			overview.gameObject.AddComponent<AppVirtualizationGUI>();
			overview.tetrisShapes = tetrisShapes.Select(shape => new TetrisShape { name = shape, image = Blank(shape) }).ToArray();
		}
	}
}
