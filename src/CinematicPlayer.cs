/*
 * Drives a Cinematic from the component's own clock. StartCine sets the clock to 0, each unpaused
 * frame adds Time.deltaTime and calls Execute, and StopCine returns it to -1.
 */
using UnityEngine;

public class CinematicPlayer : MonoBehaviour
{
    public bool AutoPlay;
    public Cinematic Cinematic;

    /// <summary>
    /// -1 means stopped; any other value is seconds since StartCine.
    /// </summary>
    float mCineTime = -1;
	// Use this for initialization
    void Start()
    {
        if (AutoPlay)
        {
            this.StartCine();
        }
    }

    public void StopCine()
    {
        mCineTime = -1;
        this.Cinematic.Reset();
    }

    public float TotalLength
    {
        get
        {
            if (this.Cinematic.Blocs == null)
                return 0;

            int l= this.Cinematic.Blocs.Length;
            if(l==0) 
                return 0;

            // Uses the end of the last element of Blocs, not of the bloc that ends latest.
            CinematicBloc b = this.Cinematic.Blocs[l-1];
            return b.StartTime+b.Duration;
        }
    }

    public void StartCine()
    {
        mCineTime = 0;
        this.Cinematic.Reset();
    }

    void Update()
    {
        if (Stats.Paused)
            return;

        if (mCineTime != -1)
        {
            mCineTime += Time.deltaTime;
            this.Cinematic.Execute(mCineTime);
        }
    }
}
