/*
 * Each frame sets the global speed factor, which rises linearly with distance up to SpeedMax; the
 * defaults give 2 at distance 250.
 */
using UnityEngine;

public class GlobalSpeedModifier : MonoBehaviour
{
	public float	SpeedInitial = 1.0f;
	public float	DistToMax = 500.0f;
	public float	SpeedMax = 3.0f;

	void Update()
	{
		float	speed = SpeedInitial + (SpeedMax - SpeedInitial) * Stats.Distance / DistToMax;

		if (speed > SpeedMax)
			speed = SpeedMax;

		Stats.SetGlobalSpeedFactor(speed);
	}
}
