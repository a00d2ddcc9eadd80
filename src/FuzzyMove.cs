/*
 * Bobs the object around its start position with a separate sine wave on each axis. It freezes
 * while paused and snaps back to the start once the game is won.
 */
using UnityEngine;

public class FuzzyMove : MonoBehaviour {
	
	public Vector3	Amplitude = new Vector3(0.5f, 0.5f, 0.5f);
	public Vector3	Frequence = new Vector3(1, -0.5f, 0.1f);
	public Vector3	XOffsetCompensation = new Vector3(0, 0, 0);

	public float	mTotalTime = 0;

	Vector3				mInitPos;
	// Use this for initialization
	void Start ()
	{
		mInitPos = transform.position;
	}

	void Update()
	{
		if (Stats.IsWinGame)
		{
			transform.position = mInitPos;			
		}
		else if (!Stats.Paused)
		{
		mTotalTime += Time.deltaTime;

		// Frequence is in cycles per second: Frequence.x of 1 gives a one-second period.
		Vector3	offset = new Vector3(Amplitude.x * Mathf.Sin(Frequence.x * mTotalTime * 2 * Mathf.PI),
					Amplitude.y * Mathf.Sin(Frequence.y * mTotalTime * 2 * Mathf.PI),
					Amplitude.z * Mathf.Sin(Frequence.z * mTotalTime * 2 * Mathf.PI));

		offset += XOffsetCompensation * offset.x;

		transform.position = mInitPos + offset;
		}
	}
}
