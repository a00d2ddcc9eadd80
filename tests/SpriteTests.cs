/*
 * Checks sprite behaviour on a running game level: the weapon definition's mapping from levels to
 * sheet and effect names, the shared sprite manager mesh that holds one quad per client and
 * animates its UVs, and the horse sheet's texture offset stepping through cells. Each test sets up
 * state with Intro or Play from SceneTest, advances frames with Host.Step or Host.Run, then reads
 * mesh or material data back.
 */
using UnityEngine;
using Xunit;

public class SpriteTests : SceneTest
{
	[Fact]
	public void WeaponLevelsMapToSheetsAndEffects()
	{
		Hero hero = Play();
		HeroWeaponDef def = HeroWeaponDef.Instance;
		Assert.Equal(42, def.GetMaxLevel());
		// The names are joined with bars so one assert checks several; the empty slots show level
		// 1 has no weapon or element sheet.
		Assert.Equal("Hero_BigSword||", def.GetHeroSpriteSheet(1) + "|" + def.GetWeaponSpriteSheet(1) + "|" + def.GetElementSpriteSheet(1));
		Assert.Equal("Weapon_BigSword", def.GetWeaponSpriteSheet(2));
		// Level 3 has an element sheet but no particle effect, while level 4 does have one.
		Assert.Equal("Element_BigSword_Neutral|", def.GetElementSpriteSheet(3) + "|" + def.GetParticleEffect(3));
		Assert.Equal("Particle_Neutral_Spark", def.GetParticleEffect(4));
		Assert.Equal("Element_BigSword_Earth|", def.GetElementSpriteSheet(7) + "|" + def.GetParticleEffect(7));
		Assert.Equal("Particle_Light_Glow", def.GetParticleEffect(14));
		Assert.Equal("Hero_Axe|", def.GetHeroSpriteSheet(15) + "|" + def.GetWeaponSpriteSheet(15));

		hero.LoadSpriteSheets();
		// After loading, only the hero sheet is set and the other two sprites stay null, which
		// matches the empty level 1 names above.
		Assert.Equal("Hero_BigSword", hero.SpriteHero.SpriteManagerName);
		Assert.Null(hero.SpriteWeapon.Sprite);
		Assert.Null(hero.SpriteElement.Sprite);
		Assert.Equal("Run", hero.SpriteHero.Sprite.CurAnim.name);
	}

	[Fact]
	public void SpriteManagerBatchesAndAnimatesSprites()
	{
		Intro();
		// The mesh is fetched before the client registers, so the asserts read the same mesh the
		// manager rebuilds each frame.
		Mesh mesh = Find("Ennemy_Sheet").GetComponent<MeshFilter>().mesh;
		GameObject client = new GameObject("Client");
		client.transform.position = new Vector3(1, 2, 3);
		client.transform.localScale = new Vector3(2, 2, 2);
		LookCamera look = client.AddComponent<LookCamera>();
		look.SpriteManagerName = "Ennemy_Sheet";
		SpriteManager.Sprite sprite = look.Sprite;
		Host.Step(Dt);
		Assert.Equal(4, mesh.vertices.Length);
		Assert.Equal(6, mesh.triangles.Length);
		// The quad spans position ± 1 on x and y at scale 2: for (1,2,3), mv1 is (0,3,3) and mv3
		// is (2,1,3).
		Assert.Equal(new Vector3(0, 3, 3), mesh.vertices[sprite.mv1]);
		Assert.Equal(new Vector3(2, 1, 3), mesh.vertices[sprite.mv3]);

		int ended = 0;
		sprite.SetAnimCompleteDelegate(s => ended++);
		UVAnimation run = sprite.FindAnim("run");
		sprite.PlayAnim(run);
		Host.Step(Dt);
		// On the first frame the UV is at the first cell, (0,0.75); 0.1 s later it has moved one
		// column over, by 0.25.
		Assert.Equal(new Vector2(0, 0.75f), (Vector2)mesh.uv[sprite.mv2]);
		Host.Run(0.1f, Dt);
		Assert.Equal(new Vector2(0.25f, 0.75f), (Vector2)mesh.uv[sprite.mv2]);
		Host.Run(0.5f, Dt);
		Assert.Equal(1, ended);
		Assert.Equal(run, sprite.CurAnim);

		// With loopCycles set to -1 the animation keeps looping, so no second completion callback
		// arrives.
		run.loopCycles = -1;
		sprite.PlayAnim(run);
		Host.Run(1, Dt);
		Assert.Equal(1, ended);
		sprite.PauseAnim();
		Vector2 paused = mesh.uv[sprite.mv2];
		Host.Run(0.3f, Dt);
		Assert.Equal(paused, (Vector2)mesh.uv[sprite.mv2]);

		sprite.hidden = true;
		sprite.SetColor(Color.red);
		Host.Step(Dt);
		// Hiding collapses every corner onto the client's position, yet the color is still written
		// to the vertex colors.
		Assert.Equal(client.transform.position, mesh.vertices[sprite.mv1]);
		Assert.Equal(client.transform.position, mesh.vertices[sprite.mv3]);
		Assert.Equal(Color.red, mesh.colors[sprite.mv4]);

		// Toggling enabled does not add a second quad; deactivating the object removes the quad
		// and leaves the mesh empty.
		look.enabled = false;
		look.enabled = true;
		Host.Step(Dt);
		Assert.Equal(4, mesh.vertices.Length);
		client.SetActive(false);
		Host.Step(Dt);
		Assert.Empty(mesh.vertices);
	}

	[Fact]
	public void SpriteSheetStepsThroughItsCells()
	{
		Hero hero = Play();
		Key(KeyCode.H);
		Key(KeyCode.H);
		Levels.Tap("PlaneHorse");
		Material material = hero.HorseSpriteSheet.renderer.material;
		// A scale of 0.25 on both axes shows one cell of a 4 by 4 grid.
		Assert.Equal(new Vector2(0.25f, 0.25f), material.GetTextureScale("_MainTex"));
		System.Collections.Generic.HashSet<float> columns = new System.Collections.Generic.HashSet<float>();
		// The predicate never returns true, so Until plays the full 0.5 s and records every x
		// offset seen.
		Levels.Until(() => { columns.Add(material.GetTextureOffset("_MainTex").x); return false; }, 0.5f);
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f }, System.Linq.Enumerable.OrderBy(columns, c => c));
		Assert.Equal(0.75f, material.GetTextureOffset("_MainTex").y);
	}
}
