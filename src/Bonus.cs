/*
 * Keeps every started bonus in a shared list. Bonuses drift along +z and are flagged to die when
 * their hit points run out, when they pass MaxPosition, or when KillAll runs. The object is
 * actually destroyed in the next unpaused Update.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

public class Bonus : MonoBehaviour
{
	public static List<Bonus> GlobalList = new List<Bonus>();

	bool mToKill = false;

	public float Speed = 1;
	public float MaxHp = 3;
	public float MaxPosition = 40;

	public BonusType Type = BonusType.Health;
	public int BonusAmount = 1;

	/// <summary>
	/// Reset to MaxHp in Start.
	/// </summary>
	float mHP = 3;

	public bool IsLiving { get { return !mToKill; } }

	public bool Hit(float damage)
	{
		mHP -= damage;

		if (mHP <= 0)
		{
			Kill();
			return true;
		}
	
		return false;
	}

    public static void KillAll() 
    {
        // Kill only sets a flag, so the list is not changed while it is being iterated.
        foreach (var bonus in GlobalList)
        {
            if (bonus.IsLiving)
            {
                bonus.Kill();
            }
        }
    }

	public void Kill()
	{
		mToKill = true;
	}

	// Use this for initialization
	void Start()
	{
		GlobalList.Add(this);
		mHP = MaxHp;
	}

	void OnDrawGizmos()
	{
	}

	void OnDestroy()
	{
		GlobalList.Remove(this);
	}

	// Update is called once per frame
	void Update()
	{
		// While paused, both movement and pending destruction are held back.
		if (Stats.Paused)
		{
			return;
		}

		if (mToKill)
		{
			GlobalList.Remove(this);
			// OnDestroy removes the bonus again; removing an item that is no longer in the list
			// has no effect.
			Destroy(gameObject);
		}
		else
		{
			var pos = transform.position;
			pos.z += Speed * Time.deltaTime * Stats.GlobalSpeedFactor;

			if (pos.z > MaxPosition)
			{
				mToKill = true;
			}

			transform.position = pos;
		}
	}
}
