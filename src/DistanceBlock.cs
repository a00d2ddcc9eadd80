/*
 * Runs one stretch of the course between StartDist and EndDist. While Stats.Distance is inside it,
 * a hide screen covers the swap to this block's landscape, and random wave sequences taken from
 * its children play back to back. Once distance leaves the range, the landscape and current wave
 * are removed HideScreenDelayOut seconds later. Enemies are killed when the landscape appears and
 * when it is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceBlock : MonoBehaviour
{
	public float		StartDist;
	public float		EndDist = 1000.0f;

	public GameObject	Landscape;

	public float		HideScreenDelayIn = 0.5f;
	public float		HideScreenDelayOut = 0.5f;
	public GameObject	HideScreen;
	GameObject			mHideScreen;
	float				mTimeToNext;
	float				mTimeToDestroyHide;
	float				mTimeToDespawn;

	GameObject[]		Sequences;
	GameObject			mWaveInstance;
	GameObject			mLandscapeInstance;
	float				mNextWaveSpawnTimeLeft;


	void	Start()
	{
		// Only active children with an enabled CinematicPlayer become wave templates, in hierarchy
		// order.
		List<GameObject>	childList = new List<GameObject>();

		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject	child = transform.GetChild(i).gameObject;
			if (child.activeSelf)
			{
				CinematicPlayer	cine = child.GetComponent<CinematicPlayer>();
				if (cine != null && cine.enabled)
				{
					childList.Add(transform.GetChild(i).gameObject);
				}
			}
		}

		Sequences = childList.ToArray();
	}

	void	HandleLandscape()
	{
		// First phase: with no landscape and no timer running, show the hide screen and start the
		// HideScreenDelayIn countdown.
		if (mLandscapeInstance == null && mTimeToNext <= 0 && mTimeToDestroyHide <= 0)
		{
			mTimeToNext = HideScreenDelayIn;
			if (HideScreen != null)
			{
				if (mHideScreen != null)
					Destroy(mHideScreen);
				mHideScreen = (GameObject)Instantiate(HideScreen);
			}
		}
		if (mTimeToNext > 0)
		{
			mTimeToNext -= Time.deltaTime;
			// Second phase: swap in the landscape behind the hide screen, clear enemies, then
			// start timing the hide screen's removal.
			if (mTimeToNext <= 0)
			{
				if (mLandscapeInstance != null)
					Destroy(mLandscapeInstance);
				if (Landscape != null)
					mLandscapeInstance = (GameObject)Instantiate(Landscape);

				mTimeToDestroyHide = HideScreenDelayOut;
				Ennemy.KillAll();
			}
		}
		if (mTimeToDestroyHide > 0)
		{
			mTimeToDestroyHide -= Time.deltaTime;
			if (mTimeToDestroyHide <= 0 && mHideScreen != null)
			{
				Destroy(mHideScreen);
				mHideScreen = null;
			}
		}
	}

	void	Update()
	{
		if (Stats.Paused)
			return;

		if (Stats.Distance >= StartDist && Stats.Distance < EndDist)
		{
			HandleLandscape();
			// This timer starts at zero, so the first wave spawns on the first in-range frame.
			// Each later wave replaces the previous one after its TotalLength has passed.
			mNextWaveSpawnTimeLeft -= Time.deltaTime;
			if (mNextWaveSpawnTimeLeft <= 0)
			{
				if (mWaveInstance != null)
				{
					Destroy(mWaveInstance);
					mWaveInstance = null;
				}

				int		toSpawn = Random.Range(0, Sequences.Length);

				mWaveInstance = (GameObject)Instantiate(Sequences[toSpawn]);

				CinematicPlayer	cine = mWaveInstance.GetComponent<CinematicPlayer>();
				cine.StartCine();
				mNextWaveSpawnTimeLeft = cine.TotalLength;
			}
		}
		else if (mLandscapeInstance != null && mTimeToDespawn == 0)
		{
			// A zero mTimeToDespawn means no countdown is running; this starts one once the block
			// is out of range.
			mTimeToDespawn = HideScreenDelayOut;
		}

		if (mTimeToDespawn != 0 && mLandscapeInstance != null)
		{
			mTimeToDespawn -= Time.deltaTime;
			if (mTimeToDespawn <= 0)
			{
				Destroy(mLandscapeInstance);
				if (mWaveInstance != null)
				{
					Destroy(mWaveInstance);
					mWaveInstance = null;				
				}
				Ennemy.KillAll();
				mLandscapeInstance = null;
				mTimeToDespawn = 0;
			}

		}
	}
}
