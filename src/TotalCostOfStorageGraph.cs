/*
 * Draws a graph with GL immediate mode after its camera renders, mapping viewport points to world
 * points on the near clip plane. It draws black axes along the left and bottom, cyan dashed guides
 * at 35% and 55% height, then the inherited points as a magenta line. The camera disables itself
 * after one draw, so the graph is drawn once until the camera is enabled again.
 */
using UnityEngine;

public class TotalCostOfStorageGraph : Graph 
{
	void OnPostRender() 
	{
		// If this is not the last camera to show:
		if (this.camera.enabled) 
		{
			// Half the line width in viewport units: width 4 on an 800-pixel screen gives 0.0025.
			float lineOffset = (1.0f / Screen.width) * this.lineWidth * 0.5f;
			this.lineMaterial.SetPass(0);
			GL.Begin(GL.LINES);
			GL.Color(Color.black);

			//Horizontal Lines
			GL.Vertex(camera.ViewportToWorldPoint(new Vector3(.1f, .1f, camera.nearClipPlane)));
			GL.Vertex(camera.ViewportToWorldPoint(new Vector3(.9f, .1f, camera.nearClipPlane)));
			
			//Do Vertical Lines
			GL.Vertex(camera.ViewportToWorldPoint(new Vector3(.1f, .1f, camera.nearClipPlane)));
			GL.Vertex(camera.ViewportToWorldPoint(new Vector3(.1f, .9f, camera.nearClipPlane)));
			
			
			GL.Color(Color.cyan);	
			
			//BaseLine
			for(float i = .1f; i <= .9f; i += .1f)
			{
				GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i, .35f, camera.nearClipPlane)));
				GL.Vertex(camera.ViewportToWorldPoint(new Vector3((i + .05f), .35f, camera.nearClipPlane)));
				
				GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i, .55f, camera.nearClipPlane)));
				GL.Vertex(camera.ViewportToWorldPoint(new Vector3((i + .05f), .55f, camera.nearClipPlane)));
				
			}
			
			//now render the data plot
			GL.Color(Color.magenta);
			
				
			
			// Width 1 reuses the open line batch; wider lines need quads, so that batch is closed
			// first.
			if(lineWidth == 1)
			{
				for(int i = 0; i < points.Length - 1; i++)
				{
					GL.Vertex(camera.ViewportToWorldPoint(new Vector3(points[i].x, points[i].y, camera.nearClipPlane)));
					GL.Vertex(camera.ViewportToWorldPoint(new Vector3(points[i + 1].x, points[i + 1].y,
													camera.nearClipPlane)));
				}
					
			}
			else
			{
				GL.End();
				
				GL.Begin( GL.QUADS );
				
				for( int i = 0; i < points.Length - 1; i++ )
				{
					// This is (y1−y0, x0−x1, 0), at right angles to the segment. For (0.2,0.5) to
					// (0.4,0.5) it points straight down, so the quad spreads vertically by
					// lineOffset each way.
					var segment = (new Vector3(points[i + 1].y, points[i].x ,camera.nearClipPlane) - 
						new Vector3(points[i].y, points[ i + 1].x , camera.nearClipPlane)).normalized * lineOffset;
				
					var start = new Vector3(points[i].x, points[ i].y, camera.nearClipPlane);	
					var end = new Vector3(points[i + 1].x, points[i + 1].y, camera.nearClipPlane);
					
					GL.Vertex(camera.ViewportToWorldPoint(start - segment));
					GL.Vertex(camera.ViewportToWorldPoint(start + segment));

					GL.Vertex(camera.ViewportToWorldPoint(end + segment));
					GL.Vertex(camera.ViewportToWorldPoint(end - segment));
				}
			}
			
			GL.End();
			
			this.camera.enabled = false;
		}
	}
}
