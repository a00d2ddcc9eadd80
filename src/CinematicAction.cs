/*
 * Plays a timeline of blocs, each acting on a Target GameObject at its StartTime.
 * Cinematic.Execute takes the current time, keeps the time of its previous call, and hands each
 * CinematicBloc the interval between the two. One-shot actions fire when StartTime falls in that
 * interval. MoveX, MoveY and MoveZ set one local-position axis on every call whose interval
 * overlaps StartTime to StartTime + Duration, with optional easing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CinematicBloc
{
    public float StartTime;
    public float Duration;

    public CinematicBlocAction Action;

    public GameObject Target;

    public CinematicBlocEase Interpolation;

    public float Pos1 = -1;
    public float Pos2 = 1;
	
    public CinematicBloc()
    {
        Action = CinematicBlocAction.Nothing;
    }

    public CinematicBloc(CinematicBloc b)
    {
        StartTime = b.StartTime;
        Duration = b.Duration;
        Action = b.Action;
        Target = b.Target;
        Pos1 = b.Pos1;
        Pos2 = b.Pos2;
        Interpolation = b.Interpolation;
    }
	
    /// <summary>
    /// Fraction of the way a_fCoeffVal lies from a_fZeroVal to a_fOneVal, unclamped: (5 - 0) / (10
    /// - 0) = 0.5.
    /// </summary>
    public float GetLerpCoeff(float a_fZeroVal, float a_fCoeffVal, float a_fOneVal)
    {
        return (a_fCoeffVal - a_fZeroVal) / (a_fOneVal - a_fZeroVal);
    }
    /// <summary>
    /// Maps a_fVal from a_fIn1..a_fIn2 onto a_fOut1..a_fOut2; Mathf.Lerp clamps the fraction, so
    /// the result stays in the output range.
    /// </summary>
    public float Rescale(float a_fVal, float a_fIn1, float a_fIn2, float a_fOut1, float a_fOut2)
    {
        return Mathf.Lerp(a_fOut1, a_fOut2, GetLerpCoeff(a_fIn1, a_fVal, a_fIn2));
    }

    /// <summary>
    /// Maps the value onto half a cosine period so the motion starts and ends slowly; in range
    /// -1..1, -0.5 goes to -3π/4, and its cosine gives about -0.707.
    /// </summary>
    public float EaseInOutValue(float a_fVal, float a_fMin, float a_fMax)
    {
        
        a_fVal = Rescale(a_fVal, a_fMin, a_fMax, -Mathf.PI, 0);
        a_fVal = Rescale(Mathf.Cos(a_fVal), -1, 1, a_fMin, a_fMax);

        return a_fVal;
    }
    /// <summary>
    /// Uses the quarter period -π..-π/2, which starts slowly; in range -1..1 the midpoint 0 becomes
    /// cos(-3π/4) ≈ -0.707, rescaled to about -0.414.
    /// </summary>
    public float EaseInValue(float a_fVal, float a_fMin, float a_fMax)
    {
        a_fVal = Rescale(a_fVal, a_fMin, a_fMax, -Mathf.PI, -Mathf.PI/2);
        a_fVal = Rescale(Mathf.Cos(a_fVal), -1, 0, a_fMin, a_fMax);

        return a_fVal;
    }
    /// <summary>
    /// Uses -π/2..0, which ends slowly; in range -1..1 the midpoint 0 becomes cos(-π/4) ≈ 0.707,
    /// rescaled to about 0.414.
    /// </summary>
    public float EaseOutValue(float a_fVal, float a_fMin, float a_fMax)
    {
        a_fVal = Rescale(a_fVal, a_fMin, a_fMax, -Mathf.PI / 2, 0);
        a_fVal = Rescale(Mathf.Cos(a_fVal), 0, 1, a_fMin, a_fMax);

        return a_fVal;
    }

    public void Execute(float time1, float time2)
    {
        // Call at time(s)
        if (time1 <= StartTime && time2 > StartTime)
        {
            // Fires when StartTime lies in [time1, time2), so it fires once per pass. After Reset
            // time1 is -1, so a bloc at 0 fires on the first call with a positive time.
            switch(Action)
            {
                case CinematicBlocAction.PlayParticle:
                    Target.GetComponent<ParticleSystem>().Play();
                    break;
                case CinematicBlocAction.Show:
                    Target.renderer.enabled = true;
                    break;
                case CinematicBlocAction.Hide:
                    Target.renderer.enabled = false;
                    break;
                case CinematicBlocAction.PlaySound:
                    Target.audio.Stop();
                    Target.audio.Play();
                    break;
                case CinematicBlocAction.SpawnEntity:
                    GameObject.Instantiate(Target);
                    break;
                case CinematicBlocAction.KillHud:
                    PlayGs.Instance.KillHud();
                    break;
                case CinematicBlocAction.RestartGame:
                    Application.LoadLevel(Application.loadedLevel);
                    break;
                case CinematicBlocAction.WinGame:
                    Stats.WinGame();
                    PlayGs.Instance.GameWin();
                    break;                                        
            }
        }

        // Persistent actions
        if (time2 >= StartTime && time1 < StartTime + Duration)
        {
            // With StartTime 2 and Duration 4, a frame at 6.3 is clamped to 6, so the fraction is
            // exactly 1 and the axis ends on Pos2.
            if (time2 > StartTime + Duration)
                time2 = StartTime + Duration;

            switch (Action)
            {
                case CinematicBlocAction.MoveX:
                case CinematicBlocAction.MoveY:
                case CinematicBlocAction.MoveZ:
                    // With StartTime 2, Duration 4 and time2 4, the fraction is 0.5, and Pos1 -1
                    // and Pos2 1 give 0 before easing.
                    float val = Mathf.Lerp(Pos1, Pos2, ((time2 - StartTime) / Duration));

                    if(this.Interpolation == CinematicBlocEase.EaseIn)
                        val = EaseInValue(val, Pos1, Pos2);
                    if (this.Interpolation == CinematicBlocEase.EaseOut)
                        val = EaseOutValue(val, Pos1, Pos2);
                    if (this.Interpolation == CinematicBlocEase.EaseInOut)
                        val = EaseInOutValue(val, Pos1, Pos2);

                    Vector3 pos = Target.transform.localPosition;
                    if (Action == CinematicBlocAction.MoveX) pos.x = val;
                    if (Action == CinematicBlocAction.MoveY) pos.y = val;
                    if (Action == CinematicBlocAction.MoveZ) pos.z = val;
                    Target.transform.localPosition = pos;
                    break;
            }
        }
    }
}

[System.Serializable]
public class Cinematic
{
	public CinematicBloc[] Blocs= new CinematicBloc[0];
    /// <summary>
    /// Time of the previous Execute call; it is -1 before the first call so that blocs starting at
    /// 0 are included.
    /// </summary>
    float mLastTime = -1;

    public Cinematic()
    {
    }

    public void Reset()
    {
        mLastTime = -1;
    }

    public void Execute(float time)
    {
        float time1 = mLastTime;
        float time2 = time;
        mLastTime = time;

        if (Blocs == null || Blocs.Length == 0)
            return;

        foreach (CinematicBloc b in Blocs)
        {
            b.Execute(time1, time2);
        }
    }
}
