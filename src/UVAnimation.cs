using UnityEngine;

/// <summary>
/// A named run of cells on a sprite sheet, set on its SpriteManager: frames hold the lower-left UV
/// of each cell, built by SpriteManager.LoadAnimations.
/// </summary>
[System.Serializable]
public class UVAnimation
{
	public string name;
	public int firstCell = 0;
	public int cellCount = 1;
	public float framerate = 10;
	public int loopCycles = 0;			// 0 plays once, -1 loops forever
	public bool loopReverse = false;

	[System.NonSerialized]
	public Vector2[] frames;

	/// <summary>
	/// Cells run left to right from the top row of a sheet cut into cells of cellSize.
	/// </summary>
	public void BuildFrames(Vector2 cellSize)
	{
		int columns = (int)Mathf.Max(1, Mathf.Round(1.0f / cellSize.x));
		frames = new Vector2[cellCount];
		for (int i = 0; i < cellCount; i++)
		{
			int cell = firstCell + i;
			frames[i] = new Vector2((cell % columns) * cellSize.x, 1.0f - (cell / columns + 1) * cellSize.y);
		}
	}
}
