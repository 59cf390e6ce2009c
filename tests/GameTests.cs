/*
 * Runs the game's window, input, font, texture and HUD code against a real OpenGL context and a
 * real X display, and checks what each part leaves in GL state or on screen. Every test starts
 * from a fresh window built by the constructor and torn down by Dispose. Input arrives as real X
 * events sent through xdotool, then pumped into the window, so device state changes only after
 * Send returns. Pixels are read back with glReadPixels, whose origin is the bottom-left corner.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EDR.Tests
{
	// Each test opens the game window as Main does, with its managers and a current GL context.
	public class GameTests : IDisposable
	{
		private readonly CMain m_Game = new CMain();
		private readonly Form m_Window;

		public GameTests()
		{
			// Managers are created before the window, as the window setup needs them in place.
			CMain.CreateManagers();
			m_Game.CreateGLWindow("EDR", 800, 600);
			// Assumes the new game window is the only open form, so its handle is the target for
			// xdotool.
			m_Window = Application.OpenForms[0];
			// Focus is synced first so that later key events reach this window rather than
			// whatever had focus.
			Send("windowfocus --sync {0}");
		}

		public void Dispose()
		{
			// The first test shuts everything down itself and then checks that every Globals field
			// is null, so tearing down again is skipped.
			if (Globals.Hud != null)
			{
				m_Game.KillGLWindow();
			}
		}

		// Real X events through xdotool, then the window's event pump.
		private void Send(string commands)
		{
			// Commands are separated by ';', and each one's {0} is filled with the window handle;
			// each process is awaited so events arrive in order.
			foreach (string command in commands.Split(';'))
			{
				Process.Start("xdotool", string.Format(command, m_Window.Handle)).WaitForExit();
			}
			// Five pumps 20 ms apart give the X server and WinForms time to deliver and handle the
			// events before the test reads input.
			for (int i = 0; i < 5; i++)
			{
				Thread.Sleep(20);
				Application.DoEvents();
			}
		}

		private static int[] Pixel(int x, int y)
		{
			byte[] rgb = new byte[3];
			GL.glReadPixels(x, y, 1, 1, 0x1907, 0x1401, rgb);
			return new int[] { rgb[0], rgb[1], rgb[2] };
		}

		private static int LitPixels(int x, int y, int width, int height)
		{
			// Three bytes a pixel; non-zero bytes are counted, so one lit pixel may count up to
			// three times, and callers only compare against zero.
			byte[] rgb = new byte[width * height * 3];
			GL.glReadPixels(x, y, width, height, 0x1907, 0x1401, rgb);
			return Array.FindAll(rgb, b => b != 0).Length;
		}

		[Fact]
		public void GameShowsHeldFramesWithItsRateUntilEscapeThenShutsEverythingDown()
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < 1100)
			{
				// Frame stays true while running; about 1.1 s of frames gives the title a full
				// second to report its rate.
				Assert.True(m_Game.Frame());
			}
			// 25 ms a frame holds the rate at 40 at most.
			Assert.Matches("^EDR - (3[0-9]|40) fps$", m_Window.Text);

			Send("keydown Escape");
			// Escape held down makes the next frame report that the game should stop.
			Assert.False(m_Game.Frame());
			Send("keyup Escape");
			m_Game.KillGLWindow();
			Assert.All(typeof(Globals).GetFields(), field => Assert.Null(field.GetValue(null)));
		}

		[Fact]
		public void ResizeSetsTheViewportAndAZeroHeightBecomesOne()
		{
			int[] viewport = new int[4];
			m_Window.ClientSize = new System.Drawing.Size(640, 480);
			Application.DoEvents();
			GL.glGetIntegerv(0x0BA2, viewport);
			Assert.Equal(new[] { 0, 0, 640, 480 }, viewport);

			// A zero height would divide by zero in the aspect ratio, so the viewport must come
			// out one pixel high and the projection must hold no infinity or NaN.
			m_Game.ResizeGLScene(640, 0);
			float[] projection = new float[16];
			GL.glGetIntegerv(0x0BA2, viewport);
			GL.glGetFloatv(0x0BA7, projection);
			Assert.Equal(1, viewport[3]);
			Assert.All(projection, value => Assert.False(float.IsInfinity(value) || float.IsNaN(value)));
		}

		[Fact]
		public void KeysReachTheGameOnlyAtTheNextUpdate()
		{
			Send("keydown a;keydown semicolon");
			// GetKey reads the raw state at once, while Input only sees the key after its next
			// Update takes a snapshot.
			Assert.Equal(1, m_Game.GetKey((uint)Keys.A));
			Assert.False(Globals.Input.IsKeyDown((sbyte)Keys.A));
			Globals.Input.Update();
			Assert.True(Globals.Input.IsKeyDown((sbyte)Keys.A));
			// A negative sbyte reaches keys 128 to 255.
			Assert.True(Globals.Input.IsKeyDown(unchecked((sbyte)Keys.OemSemicolon)));

			Send("keyup a;keyup semicolon");
			Globals.Input.Update();
			Assert.True(Globals.Input.IsKeyUp((sbyte)Keys.A));
			Assert.Equal(0, m_Game.GetKey((uint)Keys.A));
		}

		[Fact]
		public void MouseGivesMovementButtonsWheelAndPositionInHudUnits()
		{
			Send("mousemove --window {0} 100 60");
			Globals.Input.Update();
			Send("mousemove --window {0} 400 300;mousedown 3;click 5");
			Globals.Input.Update();
			float dx, dy;
			Globals.Mouse.GetMovement(out dx, out dy);
			// The movement is the difference between the two positions, 400-100 and 300-60.
			Assert.Equal(new[] { 300f, 240f }, new[] { dx, dy });
			// X button 3 (right) is read as button 1, and one click of X button 5 (wheel down)
			// reads as -120.
			Assert.True(Globals.Input.IsMouseButtonDown(1));
			Assert.True(Globals.Input.IsMouseButtonUp(0));
			Assert.Equal(-120, Globals.Input.GetMouseWheelMovement());
			Assert.Equal(new[] { 66.5f, 50f }, new[] { Globals.Mouse.m_fX, Globals.Mouse.m_fY });

			Send("mouseup 3");
			Globals.Input.Update();
			Assert.True(Globals.Input.IsMouseButtonUp(1));
			// The wheel reading is cleared by the next Update when no new wheel event came.
			Assert.Equal(0, Globals.Input.GetMouseWheelMovement());
		}

		[Fact]
		public void ReleasedInputReadsNoDevice()
		{
			CKeyboard keyboard = Globals.Keyboard;
			Globals.Input.Release();
			Assert.Null(Globals.Keyboard);
			Assert.Null(Globals.Mouse);
			// With no mouse a button is neither down nor up.
			Assert.False(Globals.Input.IsMouseButtonDown(0) || Globals.Input.IsMouseButtonUp(0));
			Assert.False(Globals.Input.IsKeyDown((sbyte)Keys.A) || Globals.Input.IsKeyUp((sbyte)Keys.A));

			Send("keydown a");
			// A keyboard reference kept from before Release still updates but no longer sees key
			// presses.
			keyboard.Update();
			Assert.False(keyboard.IsKeyDown((byte)Keys.A));
			Send("keyup a");
		}

		[Fact]
		public void PrintWritesTheTextAtTheRasterPosition()
		{
			GL.glClear(0x4100);
			Globals.Hud.SetOrthoView();
			GL.glRasterPos2f(50f, 50f);
			Globals.FontsMgr.Print(Globals.FontsMgr.GetFont(0), "EDR");
			Assert.True(LitPixels(301, 300, 20, 10) > 0);
			Assert.Equal(0, LitPixels(250, 250, 50, 50));
		}

		[Fact]
		public void HudDrawLeavesTheWeaponSlotsAndTheCursor()
		{
			Send("mousemove --window {0} 400 300");
			Globals.Input.Update();
			GL.glClear(0x4000);
			Globals.Hud.Draw();
			Assert.True(LitPixels(24, 30, 200, 12) > 0);
			Assert.Equal(new[] { 255, 255, 255 }, Pixel(402, 302));
		}

		[Fact]
		public void FontListsAreFreedByKillFontAndShutdown()
		{
			uint uiBase = Globals.FontsMgr.GetFont(0);
			// A list above the font's base proves the font's block of lists exists before KillFont
			// frees it.
			Assert.Equal(1, GL.glIsList(uiBase + 95));
			Globals.FontsMgr.KillFont(uiBase);
			Assert.Equal(0, GL.glIsList(uiBase + 95));

			Globals.FontsMgr.Initialize();
			uiBase = Globals.FontsMgr.GetFont(0);
			Globals.FontsMgr.Shutdown();
			Assert.Equal(0, GL.glIsList(uiBase));
		}

		[Fact]
		public void EachTextureSetHoldsItsPlaceholder()
		{
			CTextureMgr textures = Globals.TextureMgr;
			// The first texture of each set is checked for the 8 by 8 size.
			foreach (uint texture in new[] { textures.GetTexture(0), textures.GetSpriteTexture(0), textures.GetItemTexture(0), textures.GetEffectTexture(0) })
			{
				int width, height;
				Assert.Equal(1, GL.glIsTexture(texture));
				GL.glBindTexture(0x0DE1, texture);
				GL.glGetTexLevelParameteriv(0x0DE1, 0, 0x1000, out width);
				GL.glGetTexLevelParameteriv(0x0DE1, 0, 0x1001, out height);
				Assert.Equal(new[] { 8, 8 }, new[] { width, height });
			}
		}

		[Fact]
		public void GameStateDrawsTheFloorFadingAwayFromTheView()
		{
			// The second frame shows that the HUD gave the scene its projection back.
			m_Game.DrawGLScene();
			m_Game.DrawGLScene();
			int[] near = Pixel(400, 60);
			int[] far = Pixel(400, 200);
			Assert.Equal(near[1], near[2]);
			// Near the bottom the floor is bright, with equal green and blue and less red; higher
			// up it is dimmer but not black, and the top half stays black.
			Assert.True(near[0] < near[1] && near[1] > 200);
			Assert.True(far[1] < near[1] / 2 && far[1] > 0);
			Assert.Equal(new[] { 0, 0, 0 }, Pixel(400, 400));
		}
	}

	internal static class GL
	{
		/// <summary>
		/// Direct calls into the system GL library; they only work while the window's context is
		/// current on this thread.
		/// </summary>
		[DllImport("libGL.so.1")]
		public static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels);

		[DllImport("libGL.so.1")]
		public static extern void glGetIntegerv(uint pname, int[] values);

		[DllImport("libGL.so.1")]
		public static extern void glGetFloatv(uint pname, float[] values);

		[DllImport("libGL.so.1")]
		public static extern void glClear(uint mask);

		[DllImport("libGL.so.1")]
		public static extern void glRasterPos2f(float x, float y);

		[DllImport("libGL.so.1")]
		public static extern byte glIsList(uint list);

		[DllImport("libGL.so.1")]
		public static extern byte glIsTexture(uint texture);

		[DllImport("libGL.so.1")]
		public static extern void glBindTexture(uint target, uint texture);

		[DllImport("libGL.so.1")]
		public static extern void glGetTexLevelParameteriv(uint target, int level, uint pname, out int value);
	}
}
