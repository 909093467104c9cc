/*
 * Draws a line chart in the graph camera's view once after each point change, then turns the
 * camera off until the base class turns it back on. It draws black axes from viewport (0.1, 0.1)
 * to the right edge and to the top edge. It then adds two dashed cyan guide lines at heights 0.35
 * and 0.55, and finally the magenta series from the inherited points. The series is drawn as thin
 * lines when lineWidth is 1 and as quads otherwise. All coordinates are viewport fractions, mapped
 * to world space on the near clip plane.
 */
using UnityEngine;

public class BusinessPerformanceGraph : Graph {
    private void OnPostRender() {
        if (camera.enabled) {
            // Half the line thickness as a fraction of screen width; for example, lineWidth 4 on
            // an 800-pixel screen gives 1/800*4*0.5 = 0.0025.
            float halfWidth = 1.0f / (Screen.width) * lineWidth * 0.5f;
            lineMaterial.SetPass(0);
            GL.Begin(GL.LINES);
            GL.Color(Color.black);

            GL.Vertex(camera.ViewportToWorldPoint(new Vector3(0.1f, 0.1f, camera.nearClipPlane)));
            GL.Vertex(camera.ViewportToWorldPoint(new Vector3(0.9f, 0.1f, camera.nearClipPlane)));

            GL.Vertex(camera.ViewportToWorldPoint(new Vector3(0.1f, 0.1f, camera.nearClipPlane)));
            GL.Vertex(camera.ViewportToWorldPoint(new Vector3(0.1f, 0.9f, camera.nearClipPlane)));
            
            GL.Color(Color.cyan);

            // Each step draws a dash 0.05 wide and then leaves a gap of 0.05; floating-point
            // accumulation of 0.1 decides whether a final dash starting at 0.9 is drawn.
            for(float i = 0.1f; i <= 0.9f; i += 0.1f) {
                GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i, 0.35f, camera.nearClipPlane)));
                GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i + 0.05f, 0.35f, camera.nearClipPlane)));

                GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i, 0.55f, camera.nearClipPlane)));
                GL.Vertex(camera.ViewportToWorldPoint(new Vector3(i + 0.05f, 0.55f, camera.nearClipPlane)));
            }

            GL.Color(Color.magenta);

            if(lineWidth == 1) {
                for(int i = 0; i < points.Length - 1; i++) {
                    GL.Vertex(camera.ViewportToWorldPoint(new Vector3(points[i].x, points[i].y, camera.nearClipPlane)));
                    GL.Vertex(camera.ViewportToWorldPoint(new Vector3(points[i + 1].x, points[i + 1].y, camera.nearClipPlane)));
                }
            } else {
                // The LINES batch is closed and a QUADS batch opened so that wide segments are
                // drawn as filled strips; the final GL.End closes whichever batch is open.
                GL.End();
                GL.Begin(GL.QUADS);

                for(int i = 0; i < points.Length - 1; i++) {
                    // An offset scaled to halfWidth is added to and subtracted from both ends of
                    // the segment, giving the four quad corners in order.
                    Vector3 dir = (new Vector3(points[i + 1].y, points[i].x, camera.nearClipPlane) -
                                    new Vector3(points[i].y, points[i + 1].x, camera.nearClipPlane)).normalized * halfWidth;
                    Vector3 p0 = new Vector3(points[i].x, points[i].y, camera.nearClipPlane);
                    Vector3 p1 = new Vector3(points[i + 1].x, points[i + 1].y, camera.nearClipPlane);
                    GL.Vertex(camera.ViewportToWorldPoint(p0 - dir));
                    GL.Vertex(camera.ViewportToWorldPoint(p0 + dir));
                    GL.Vertex(camera.ViewportToWorldPoint(p1 + dir));
                    GL.Vertex(camera.ViewportToWorldPoint(p1 - dir));
                }
            }

            GL.End();
            // Turning the camera off stops further renders, so the chart is drawn once for each
            // AlterGraphPoints call.
            camera.enabled = false;
        }
    }
}
