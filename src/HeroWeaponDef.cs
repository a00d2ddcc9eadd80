/*
 * Turns a 1-based level number into sprite-sheet and particle object names. Levels are split into
 * equal blocks per weapon, and the position inside a block picks the weapon layer, the element and
 * the particle. Instance is set in the constructor, so callers read the last one constructed.
 */
using UnityEngine;

public class HeroWeaponDef : MonoBehaviour
{ 
	public int Level;
	public string[] Weapon = new string[3];
	public string[] Elements = new string[3];
	public string[] Particles = new string[4];
	
	public static HeroWeaponDef Instance;

	public HeroWeaponDef()
	{
		Instance = this;
	}

	public string GetHeroSpriteSheet(int level)
	{
		level --;
		// With 3 elements and 4 particles, a block is 3 * 4 + 2 = 14 steps. Level 16 becomes 15,
		// which gives weapon 1 and step 1.
		int weapon = level / GetStepsByWeapon();
		return "Hero_" + Weapon[weapon];
	}

	public string GetWeaponSpriteSheet(int level)
	{
		level --;
		int weapon = level / GetStepsByWeapon();
		int i = level - (weapon * GetStepsByWeapon());
		if ( i == 0)
		{
			// Step 0 of each block has no weapon layer.
			return string.Empty;
		}
		else
		{
			return "Weapon_" + Weapon[weapon];
		}
	}

	public string GetElementSpriteSheet(int level)
	{
		level --;
		int weapon = level / GetStepsByWeapon();
		int i = level - (weapon * GetStepsByWeapon());
		if ( i < 2)
		{
			return string.Empty;
		}

		int element = (i - 2) / Particles.Length;
		return "Element_" + Weapon[weapon] + "_" + Elements[element];
	}

	public string GetParticleEffect(int level)
	{
		level --;
		int weapon = level / GetStepsByWeapon();
		int i = level - (weapon * GetStepsByWeapon());
		if ( i < 3)
		{
			return string.Empty;
		}
		// Step 7 gives element (7 - 2) / 4 = 1 and particle 5 % 4 = 1; particle 0 means no
		// particle object.
		int element = (i - 2) / Particles.Length;
		int particle = (i - 2) % Particles.Length;
		if ( particle == 0)
		{
			return string.Empty;
		}
		return "Particle_" + Elements[element] + "_" + Particles[particle];
	}

	public int GetStepsByWeapon()
	{
		// (base. normal + no upgrade) + element + superimposition of element and particle 
		return (Elements.Length * Particles.Length) + 2; 
	}

	public int GetMaxLevel()
	{
		// With 3 weapons of 14 steps each, the maximum level is 42.
		return GetStepsByWeapon() * Weapon.Length;
	}

	void Start()
	{
	}
	
	void Update()
	{
	}
}
