/*
 * Serializable Rect and Texture pair that Unity can store in inspector fields.
 */
using System;
using UnityEngine;

[Serializable]
public struct OGuiInfo{
	public Rect Rc;
	public Texture Tex;
}
