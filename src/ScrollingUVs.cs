using UnityEngine;

/// <summary>
/// Scrolls a material's texture offset by uvAnimationRate units per second, freezing while paused.
/// </summary>
public class ScrollingUVs : MonoBehaviour
{
     public int materialIndex = 0;
     public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
     public string textureName = "_MainTex";
        
     private Vector2 uvOffset = Vector2.zero ;

     void  LateUpdate()
     {
        
        if (Stats.Paused) {
			return;
		}
        
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        // The offset keeps advancing while the renderer is hidden, so scrolling resumes in step.
        if (renderer.enabled)
        {
            renderer.materials[materialIndex].SetTextureOffset( textureName, uvOffset );
        }
        
     }
}
