/*
 * Checks the OGui helpers that map a 1024 by 768 layout onto the real screen, its buttons under
 * mouse and touch, the font colours, and the loader's full-screen image, load and fade.
 */
using UnityEngine;
using Xunit;

public class GuiTests : SceneTest
{
	[Fact]
	public void OGuiScalesTheLayoutAndHandlesButtons()
	{
		Host.SetScreen(1920, 1080);
		Intro();
		Rect std = OGui.ComputeStdRect(new Rect(512, 384, 1024, 768));
		// At 1920 by 1080 the scale is 1080 / 768 = 1.40625 with 240 pixels of margin per side, so
		// x 512 maps to 720 + 240 = 960; the background scales by 1920 / 1024 instead, its 1440
		// height centred at y -180.
		Assert.Equal(new Rect(960, 540, 1440, 1080), std);
		Assert.Equal(new Rect(0, -180, 1920, 1440), OGui.ComputeBgRect(1024, 768));
		OGui.StdLabel(new Rect(0, 0, 100, 50), "hello", Color.red);
		GuiDraw label = GUI.Drawn[GUI.Drawn.Count - 1];
		Assert.Equal("hello|240|0|140.625|" + Color.red, label.text + "|" + label.rect.x + "|" + label.rect.y + "|" + label.rect.width + "|" + label.color);

		Rect whole = new Rect(0, 0, 1024, 768), corner = new Rect(0, 0, 10, 10);
		Texture tex = new Texture();
		Host.MouseDown(0, new Vector2(960, 540));
		Host.Step(Dt);
		Assert.True(OGui.StdDirectButton(whole, tex));
		Assert.False(OGui.StdDirectButton(corner, tex));
		Assert.False(OGui.StdButton(whole, tex));
		Assert.Equal(1444, GUI.Drawn[GUI.Drawn.Count - 1].rect.width);
		Host.MouseUp(0, new Vector2(960, 540), 0);
		Host.Step(Dt);
		Assert.True(OGui.StdButton(whole, tex));
		Assert.False(OGui.StdButton(whole, tex));

		// Screen y 1070 is GUI y 1080 - 1070 = 10, inside the corner rect scaled to 240..254 by
		// 0..14.
		Host.Touch(TouchPhase.Began, new Vector2(250, 1070));
		Host.Step(Dt);
		Assert.True(OGui.StdDirectButton(corner, null));

		Assert.Equal(Color.yellow, FontManager.ColorYellow);
		Assert.NotNull(FontManager.BigLabel);
		Assert.NotSame(FontManager.BigLabel, FontManager.SmallLabel);
	}

	[Fact]
	public void LoaderShowsItsTextureLoadsTheGameAndFades()
	{
		Host.LoadLevel(0);
		Host.Step(Dt);
		GuiDraw loading = Assert.Single(GUI.Drawn);
		Assert.Equal("Loading", loading.texture.name);
		Assert.Equal(new Rect(0, 0, 1024, 768), loading.rect);
		Assert.Null(Find("Game"));
		Host.Step(Dt);
		Assert.NotNull(Find("Game"));
		Assert.NotNull(Find("Loader"));
		Host.Step(Dt);
		Assert.InRange(Assert.Single(GUI.Drawn).color.a, 0.5f, 0.99f);
		Host.Run(1, Dt);
		Assert.Empty(GUI.Drawn);
	}
}
