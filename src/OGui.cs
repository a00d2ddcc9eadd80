using UnityEngine;

/// <summary>
/// Lays out GUI in a 1024x768 design space, scaled into the largest centred rect with that aspect
/// ratio on the real screen.
/// </summary>
public class OGui : MonoBehaviour {
	
	public static float StdWidth = 1024;
	public static float StdHeight = 768;
	public static float StdRatio = StdWidth/StdHeight;
	/// <summary>
	/// Refreshed in Update; the buttons read Touches.Length, so Update must run before any button
	/// is drawn or it is still null.
	/// </summary>
	public static Touch[] Touches;

	/// <summary>
	/// Shared by every StdButton, so at most one button returns true per Time.time, even though
	/// OnGUI can run several times in a frame.
	/// </summary>
	static float LastPressTime = 0;

	void Update () {
		Touches = Input.touches;
	}

	public static void Log(string s) {
	}
	public static void LogWarning(string s) {
	}
	public static void LogError(string s) {
	}

	public static void StdLabel(Rect stdRect, string txt, Color color) {
		Rect rt = ComputeStdRect(stdRect);
		GUI.contentColor = color;
		GUI.Label(rt, txt);
	}

	public static void StdTexture (Rect stdRect, Texture tex) {
		Rect rt = ComputeStdRect(stdRect);
		GUI.DrawTexture (rt, tex);
	}

	public static void StdTextures (Rect stdRect, Texture tex1, Texture tex2) {
		Rect rt = ComputeStdRect(stdRect);
		GUI.DrawTexture (rt, tex1);
		GUI.DrawTexture (rt, tex2);
	}

	public static void StdTextures (Rect stdRect, Texture tex1, Texture tex2, Texture tex3) {
		Rect rt = ComputeStdRect(stdRect);
		GUI.DrawTexture (rt, tex1);
		GUI.DrawTexture (rt, tex2);
		GUI.DrawTexture (rt, tex3);
	}
	
	//Do not use GUI.Button(). It CANCELs multi-touch.
	//Use of GUI.Button on a Tablet will register a tap as a *press* and 
	//also send a mouse CANCEL when a second touch occurs.
	//You will only *see* one touch because the second touch will cause Unity
	//to consider the GUI.Button in a CANCEL state. You *Must* use custom buttons.
	//It is obnoxious.
	//
	//This fixes the Multitouch problems and Duplicate Hit problems.
	//Hits are detected on *press* and only occur once.
	public static bool StdButton (Rect stdRect, Texture tex) {
		Rect rt = ComputeStdRect(stdRect);
		// Far off-screen, so Contains fails when there is no mouse or touch input.
		Vector2 hit = new Vector2(-10000, -10000);
		bool isDown = true;
		bool justPressed = false;
		if (Input.GetMouseButtonDown (0) ) {
			justPressed = true;
			isDown = false;
		}
		if (Input.GetMouseButton (0)) {	//NOTE: Mouse acts like a touch
			hit = Input.mousePosition;
			isDown = true;
		}
		if (Input.GetMouseButtonUp (0)) {	//NOTE: Mouse acts like a touch
			hit = Input.mousePosition;
			isDown = false;
		}
		// Only the first touch is read, and it overrides the mouse state.
		if ( Touches.Length > 0 ) {
			Touch t = Touches[0];
			if ( t.phase == TouchPhase.Ended) {
				hit = t.position;
				isDown = false;	//on Ended we break. don't do weird hilight. doesn't highlight.
			}
			else {
				if (t.phase == TouchPhase.Began) {		
					justPressed = true;
				}
				isDown = true;
			}
		}
		
		// Input positions have a bottom-left origin and GUI rects a top-left one, so y is flipped.
		hit.y = Screen.height - hit.y;

		if (rt.Contains (hit) == true) {
			// While held inside, the texture is drawn 2 pixels larger on each side and false is
			// returned; true comes only on the release frame.
			if (isDown == true) {	//hilight the button
				if (justPressed == true) {

				}

				if (tex != null) {
					rt.xMin-=2; 
					rt.yMin-=2; 
					rt.xMax+=2; 
					rt.yMax+=2;
					GUI.DrawTexture (rt, tex);
				}

				return false;
			}
			else {	//no hilight, regular button
				if (LastPressTime != Time.time) {
					LastPressTime = Time.time;
					if (tex != null) {
						GUI.DrawTexture (rt, tex);
					}

					return true;
				}
			}
		}
		if (tex != null) {
			GUI.DrawTexture (rt, tex);
		}

		return false;
	}
	//immediate.
	//uses touch if its there. so best used alone.
	public static bool StdDirectButton (Rect stdRect, Texture tex) {
		Rect rt = ComputeStdRect(stdRect);
		Vector2 hit = new Vector2(-10000, -10000);
		bool isDown = false;
		if (Input.GetMouseButtonDown (0) ) {	//NOTE: Mouse acts like a touch
			hit = Input.mousePosition;
			isDown = true;
		}
		if ( Touches.Length > 0 ) {
			Touch t = Touches[0];
			if ( t.phase == TouchPhase.Began) {
				hit = t.position;
				isDown = true;
			}
		}

		hit.y = Screen.height - hit.y;
		
		if (tex != null) {
			GUI.DrawTexture (rt, tex);
		}
		if ( (rt.Contains (hit)==true) && (isDown == true) ) {
			return true;
		}
		else {
			return false;	
		}
	}

	/// <summary>
	/// Covers the whole screen at the given ratio and overflows on one axis. 1024x768 on 1920x1080
	/// gives 1920x1440 at y = -180.
	/// </summary>
	public static Rect ComputeBgRect(float w,  float h ) {
		float wd = Screen.width;
		float hd = Screen.height;
		float deviceRatio = wd / hd;
		float ratio = w / h;
		float rectW = 0;
		float rectH = 0;
		if (ratio < deviceRatio) {//width correct
			rectW = wd;
			rectH = rectW / ratio;	//device not wide enough.
		}
		else {
			rectH = hd;
			rectW = rectH * ratio;
		}

		float x = (wd-rectW)*0.5f;
		float y = (hd-rectH)*0.5f;
		return new Rect (x, y, rectW, rectH);	//return the resized rect
	}
	
	/// <summary>
	/// Fits entirely inside the screen at the given ratio, centred. 1024x768 on 1920x1080 gives
	/// 1440x1080 at x = 240.
	/// </summary>
	public static Rect ComputeSafeRect(float w, float h) {
		float wd = Screen.width;
		float hd = Screen.height;
		float deviceRatio = wd / hd;
		
		float ratio = w / h;
		
		float rectW = 0;
		float rectH = 0;
		if (ratio > deviceRatio) {//width correct
			rectW = wd;
			rectH = rectW / ratio;	//device not wide enough.
		}
		else {
			rectH = hd;
			rectW = rectH * ratio;
		}
		
		float x = (wd-rectW)*0.5f;
		float y = (hd-rectH)*0.5f;
		return new Rect (x,y, rectW, rectH);
	}

	/// <summary>
	/// With the 1920x1080 safe rect, x = 512 maps to 240 + 0.5 * 1440 = 960.
	/// </summary>
	public static float ComputeStdX ( float x ) {
		Rect r = ComputeSafeRect (StdWidth,StdHeight);
		return (r.x + ((x / StdWidth) * r.width));
	}

	public static float ComputeStdY ( float y ) {
		Rect r = ComputeSafeRect (StdWidth,StdHeight);
		return ( r.y + ( (y / StdHeight) * r.height) );
	}

	public static float ComputeStdWidth ( float x ) {
		Rect r = ComputeSafeRect (StdWidth,StdHeight);
		return ( (x / StdWidth) * r.width );
	}

	public static float ComputeStdHeight ( float y ) {
		Rect r = ComputeSafeRect (StdWidth,StdHeight);
		return ( (y / StdHeight) * r.height );
	}

	public static Rect ComputeStdRect ( Rect rc ) {
		return ComputeStdRect (rc.x,rc.y,rc.width,rc.height);
	}
	
	public static Rect ComputeStdRect( float x, float y, float w, float h ) {
		Rect r = new Rect (
			ComputeStdX (x), ComputeStdY (y),
			ComputeStdWidth (w), ComputeStdHeight (h)
		);
		return r;
	}
}
