using UnityEngine;
using System.Collections;

public class ExpandingCameraViewport : MonoBehaviour 
{
	public Rect originalViewport;
	public Rect targetViewport;
			
	public float speed;	
	
	/// <summary>
	/// Width grows first, then height, each centred on the original rect and clamped between the
	/// original and target viewport.
	/// </summary>
	public IEnumerator ExpandViewport()
	{
		camera.rect = originalViewport;
		
		// expand the width of the viewport until it reaches the target width
		while( camera.rect.width != targetViewport.width )
		{
			float nextX = camera.rect.x;
			float newWidth =  camera.rect.width;
			
			// increase the width
			newWidth += speed * Time.deltaTime;
			
			// recenter the camera on the new viewport window
			nextX	-= (newWidth - camera.rect.width) / 2.0f;
			
			
			// set limits
			nextX = Mathf.Clamp( nextX, targetViewport.x, originalViewport.x );
			newWidth =  Mathf.Clamp( newWidth, originalViewport.width, targetViewport.width );
			
			camera.rect = new Rect( nextX, camera.rect.y, newWidth, camera.rect.height );
			
			yield return null;
		}
		// do the same for the height
		while( camera.rect.height != targetViewport.height )
		{
			float nextY = camera.rect.y;
			float newHeight = camera.rect.height;
			
			newHeight += speed * Time.deltaTime;
			nextY	  -= (newHeight - camera.rect.height) / 2.0f;
			
			nextY    = Mathf.Clamp( nextY, targetViewport.y, originalViewport.y );
			newHeight = Mathf.Clamp( newHeight, originalViewport.height, targetViewport.height );
			
			camera.rect = new Rect( camera.rect.x, nextY, camera.rect.width, newHeight );
			
			yield return null;
		}
	}
}
