using UnityEngine;

/// <summary>
/// Empty hooks that GameLoop calls. Unity does not call them itself.
/// </summary>
public class GameState : MonoBehaviour {

    // Use this for initialization
	public virtual void BeginGs () {
	
	}
	
	// Update is called once per frame
	public virtual void UpdateGs () {
	    
	}

    public virtual void DrawGs()
    {

    }

	public virtual void EndGs () {
	
	}
}
