using UnityEngine;

public class SpriteSheetCs : MonoBehaviour
{
	public int colCount = 4;
	public int rowCount = 4;

	public int rowNumber = 0;
	/// <summary>
	/// These shift the first cell; the totalCells cells read from there must stay inside the sheet.
	/// </summary>
	public int colNumber = 0;

	public int totalCells = 4;
	public int fps = 10;
	// the desired fps for the animation

	private Vector2 offset;
	private Vector2 size;
		
	private float mCurrentTime = 0.0f;
		
	// Use this for initialization
	void  Start ()
	{
		// Calculate cell size
		size = new Vector2 (1.0f / colCount, 1.0f / rowCount);

		// apply the values to the texture
		renderer.material.SetTextureScale ("_MainTex", size);
		mCurrentTime = 0.0f;
	}
	
	// Update is called once per frame
	void  Update ()
	{
		SetSpriteAnimation();
	}
	

	private void SetSpriteAnimation ()
	{
		// Time stops accumulating, so the animation resumes on the same frame.
		if (Stats.Paused) {
			return;
		}
		
		// Calculate index
					
		mCurrentTime += Time.deltaTime;
		
		// At 10 fps, 0.75 s gives frame 7; with 4 cells it wraps to 3.
		int index = (int)(mCurrentTime * fps);
		index = index % totalCells;
	
		// Cells run left to right, then down rows: index 3 on 4 columns gives u 3, v 0.
		int u = index % colCount;
		int v = index / colCount;

		// split into horizontal and vertical index
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2 ((u + colNumber) * size.x, 1.0f - size.y - (v + rowNumber) * size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
	}
}
