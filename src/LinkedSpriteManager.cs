/*
 * Runs after the base SpriteManager each frame. It reapplies the transforms of block sprites and
 * turns billboard quads to face the main camera, then uploads the vertices. Playing animations are
 * advanced next, and only buffers whose flags are set are pushed to the mesh.
 */
using UnityEngine;

using Sprite = SpriteManager.Sprite;	//akward but needed

public class LinkedSpriteManager : SpriteManager
{
	/// <summary>
	/// Reused across loop iterations instead of being declared as locals.
	/// </summary>
	Transform t;
	Vector3 pos;
	Sprite s;

	void Start () {
	
	}

	void TransformSprites () {
		//special case to reset transform and quads
		//nukes transformations on blocks
		for (int i=0; i<activeBlocks.Count; i++) {
			((Sprite)activeBlocks[i]).Transform();
		}		
		if ( activeBillboards.Count > 0 ) {
			t = Camera.main.transform;

			for (int i=0; i<activeBillboards.Count; i++) {
				s = ((Sprite)activeBillboards[i]);
				pos = s.clientTransform.position;
				// The corner offsets are rotated into the camera's orientation, so the quad always
				// faces it.
				vertices[ s.mv1 ] = pos + t.TransformDirection( s.v1 );
				vertices[ s.mv2 ] = pos + t.TransformDirection( s.v2 );
				vertices[ s.mv3 ] = pos + t.TransformDirection( s.v3 );
				vertices[ s.mv4 ] = pos + t.TransformDirection( s.v4 );
			}		
		}
	}
    
	void LateUpdate () {
		TransformSprites();
		
		mesh.vertices = vertices;
		
		if ( playingAnimations.Count > 0 ) {
			float deltaTime = Time.deltaTime;
			for (int i=0; i<playingAnimations.Count; i++) {
				Sprite s = ((Sprite)playingAnimations[i]);				//Casting the animator.. blehhh
				if ( s.StepAnim (deltaTime) == false ) {
					// After a removal the next sprite shifts into slot i, and stepping i back
					// keeps it from being skipped.
					playingAnimations.Remove( s );
					i--;
				}
			}
			uvsChanged = true;
		}
		
		// A change in vertex count forces every buffer to be re-uploaded and clears all the flags.
		if (vertCountChanged==true){
			mesh.uv 		= UVs;
			mesh.colors 	= colors;
			mesh.triangles 	= triIndices;
			vertCountChanged 	= false;
			uvsChanged 		= false;
			colorsChanged 	= false;
		}else{
			if (uvsChanged==true){
				mesh.uv 		= UVs;
				uvsChanged 		= false;
			}
			if (colorsChanged==true){
				colorsChanged 	= false;
				mesh.colors 	= colors;
			}
			if (updateBounds==true || autoUpdateBounds == true) {
				mesh.RecalculateBounds();
				updateBounds 	= false;
			}
		}
	}
}
