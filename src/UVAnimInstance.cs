using UnityEngine;

/// <summary>
/// Playback cursor over a UVAnimation's frames. Several instances can share one animation.
/// </summary>
public class UVAnimInstance
{
	public int curFrame 	= 0;
	public int numLoops 	= 0;				//counts loops and checks against maximum
	public int stepDir		= 1;					// quick way to jump backwards (normalized)

	public void Reset () {
		curFrame	= 0;
		stepDir		= 1;
		numLoops	= 0;
	}
	
	/// <summary>
	/// numLoops is left as it was.
	/// </summary>
	public void PlayInReverse( UVAnimation anim ) {
		stepDir 	= -1;
		curFrame 	= anim.frames.Length - 1;
	}
	
	/// <summary>
	/// Returns false once loopCycles is used up; -1 never ends. With loopReverse and loopCycles 0
	/// over 4 frames, calls yield 1,2,3,2,1,0 and then false.
	/// </summary>
	public bool GetNextFrame ( ref Vector2 uv, UVAnimation anim ) {
		if ( curFrame + stepDir >= anim.frames.Length ||
			 curFrame + stepDir < 0
		)	{//if too big or became negative
			// A forward end only bounces back; a loop is counted when the reverse pass runs past
			// frame 0.
			if ( stepDir > 0 && anim.loopReverse == true) {
				//adjust index and play backwards
				stepDir = -1;
				curFrame = Mathf.Clamp(curFrame + stepDir, 0, anim.frames.Length - 1);
				uv = anim.frames[curFrame];
			} else {
				//loop return first
				if (  numLoops + 1 > anim.loopCycles &&
						anim.loopCycles != -1
				) {
					return false;	//so caller knows we ended play
				}
				
				//count the number of times we looped
				numLoops ++;
				
				if ( anim.loopReverse == true ) {
					//adjust index and play backwards
					stepDir *= -1;	//FLIP
					curFrame = Mathf.Clamp(curFrame + stepDir, 0, anim.frames.Length - 1);	//reverse back
				} else {
					curFrame = stepDir > 0 ? 0 : anim.frames.Length - 1;
				}
				uv = anim.frames[curFrame];
				
			}
		} else {
			curFrame += stepDir;
			uv = anim.frames[curFrame];
		}
		
		return true;	//caller knows we didnt end play
	}
}
