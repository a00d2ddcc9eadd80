/*
 * Enemy that moves along +z toward MaxPosition and registers in the static GlobalList so that
 * KillAll can reach every instance. Hit subtracts damage and either knocks the enemy back or kills
 * it. Killing only sets a flag; the next Update removes the enemy from the list and destroys its
 * object and sprite.
 */
using UnityEngine;
using System.Collections.Generic;

using Sprite = SpriteManager.Sprite;	//akward but needed

public class Ennemy : MonoBehaviour
{
	static public List<Ennemy> GlobalList = new List<Ennemy>();

	Sprite				mSprite;

	public float		Speed = 1;
	float				mCurrentSpeed;
	public float		CurrentSpeed
	{
		get { return mCurrentSpeed; }
		set { mCurrentSpeed = value; }
	}
	public float		MaxHp = 3;
	public float		KnockBackSpeed = 15;
	public float		KnockBackTime = 0.5f;
	public float		MaxPosition = 40;
	public Color		MultiplyColor = Color.white;
	public float		UseAmbientcolor = 0.0f;
	public PowerType	PowerType = PowerType.Neutral;

	float				mHP = 3;

	bool				mToKill = false;
	float				mKnockTimeLeft = 0;

	public bool	IsLiving			{ get { return !mToKill; } }

	/// <summary>
	/// Returns true when this hit kills. Only this path reports the death through Stats.EnnemyDead;
	/// KillAll and passing MaxPosition do not.
	/// </summary>
	public bool Hit(float damage)
	{
		mHP -= damage;
		if (mHP <= 0)
		{
			Kill();
			Stats.EnnemyDead();
			return true;
		}
		else
		{
			KnockBack();
		}

		return false;
	}

	static public Color	GetPowerColor(PowerType type)
	{
		if (type == PowerType.Earth)
			return Color.green;
		if (type == PowerType.Electricity)
			return Color.blue;
		if (type == PowerType.Neutral)
			return Color.white;
		// Fire falls through to black.
		return Color.black;
	}

	/// <summary>
	/// Kill only sets a flag, so the list is not changed during this foreach; removal happens in
	/// each enemy's Update.
	/// </summary>
	static public void KillAll()
	{
		foreach(var ennemy in GlobalList)
		{
			if (ennemy.IsLiving)
				ennemy.Kill();
		}
	}

	public void	Kill()
	{
		mToKill = true;
	}

	void KnockBack()
	{
		mKnockTimeLeft = KnockBackTime;
		mSprite.PauseAnim();
	}

	// Use this for initialization
	void Start ()
	{
		mSprite = GetComponent<LookCamera>().Sprite;
		mSprite.FindAnim("run").loopCycles = -1;
		mSprite.PlayOrContinueAnim("run");
		GlobalList.Add(this);
		mHP = MaxHp;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Stats.DrawQuad(transform);
	}

	void OnDestroy()
	{
		GlobalList.Remove(this);
	}

	// Update is called once per frame
	void Update ()
	{
		Color	col = MultiplyColor;

		if (UseAmbientcolor > 0.0f)
		{
			// UseAmbientcolor is the blend weight: 0.5 gives a colour halfway between
			// MultiplyColor and MultiplyColor tinted by the ambient light.
			col = Color.Lerp(MultiplyColor, MultiplyColor * RenderSettings.ambientLight, UseAmbientcolor);
		}

		mSprite.SetColor(col);

		if (mToKill)
		{
			GlobalList.Remove(this);
			Destroy(gameObject);
			GetComponent<LookCamera>().DestroySprite();
		}
		else if (!Stats.Paused)
		{
			Vector3		pos = transform.position;
			pos.z += CurrentSpeed * Time.deltaTime;
			// The extra speed shrinks by a factor of (1 - 5·dt) each frame. At 60 fps that is
			// about 0.92, so it fades out within about a second.
			CurrentSpeed = CurrentSpeed * (1 - Time.deltaTime * 5);

			// While knocked back, the enemy moves toward -z at KnockBackSpeed with its animation
			// paused. Otherwise it advances at Speed scaled by Stats.GlobalSpeedFactor.
			if (mKnockTimeLeft > 0)
			{
				mKnockTimeLeft -= Time.deltaTime;

				if (mKnockTimeLeft <= 0)
					mSprite.UnpauseAnim();
				else
					pos.z -= KnockBackSpeed * Time.deltaTime;
			}
			else
			{
				pos.z += Speed * Time.deltaTime * Stats.GlobalSpeedFactor;
			}
			if (pos.z > MaxPosition)
				mToKill = true;

			transform.position = pos;
		}
	}
}
