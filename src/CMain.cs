using System;

namespace EDR
{
	public partial class CMain
	{
		private IntPtr m_hWnd;
		private IntPtr m_hInstance;
		private int m_iFps;
		private int m_iGameState;
		private int m_iFullscreen;
		private int m_iActive;
		private IntPtr m_hDC;
		private int[] m_Keys = new int[256];
		private float m_fLastTime;
		private int m_iFrameCount;
		private uint m_uiFrameStart;

		// Releases every subsystem.
		public void Shutdown()
		{
			if (Globals.CameraMgr != null)
			{
				Globals.CameraMgr.Shutdown();
				Globals.CameraMgr = null;
			}
			if (Globals.FontsMgr != null)
			{
				Globals.FontsMgr.Shutdown();
				Globals.FontsMgr = null;
			}
			if (Globals.TextureMgr != null)
			{
				Globals.TextureMgr.Shutdown();
				Globals.TextureMgr = null;
			}
			// Input has no Shutdown call here and is only dropped.
			Globals.Input = null;
			if (Globals.Hud != null)
			{
				Globals.Hud.Shutdown();
				Globals.Hud = null;
			}
			if (Globals.MapMgr != null)
			{
				Globals.MapMgr.Shutdown();
				Globals.MapMgr = null;
			}
			if (Globals.CharacterMgr != null)
			{
				Globals.CharacterMgr.Shutdown();
				Globals.CharacterMgr = null;
			}
			if (Globals.WeaponMgr != null)
			{
				Globals.WeaponMgr.Shutdown();
				Globals.WeaponMgr = null;
			}
			if (Globals.ZombieMgr != null)
			{
				Globals.ZombieMgr.Shutdown();
				Globals.ZombieMgr = null;
			}
			if (Globals.MusicMgr != null)
			{
				Globals.MusicMgr.Shutdown();
				Globals.MusicMgr = null;
			}
		}

		// Sets up the OpenGL state and initializes all subsystems.
		public int InitGL()
		{
			NativeMethods.glShadeModel(NativeMethods.GL_SMOOTH);
			NativeMethods.glClearColor(0f, 0f, 0f, 0.5f);
			NativeMethods.glClearDepth(1.0);
			NativeMethods.glEnable(NativeMethods.GL_DEPTH_TEST);
			NativeMethods.glDepthFunc(NativeMethods.GL_LEQUAL);
			NativeMethods.glHint(NativeMethods.GL_PERSPECTIVE_CORRECTION_HINT, NativeMethods.GL_NICEST);

			// Input starts first and MapMgr.Prepare runs last, after every manager it may depend
			// on has been initialized.
			Globals.Input.Initialize(m_hWnd, m_hInstance, true, 3);
			Globals.FontsMgr.Initialize();
			Globals.TextureMgr.Initialize();
			Globals.CameraMgr.Initialize();
			Globals.MapMgr.Initialize();
			Globals.CharacterMgr.Initialize();
			Globals.WeaponMgr.Initialize();
			Globals.ZombieMgr.Initialize();
			Globals.MusicMgr.Initialize();
			Globals.MapMgr.Prepare();
			return 1;
		}

		public void ResizeGLScene(int width, int height)
		{
			// avoid a division by zero
			if (height == 0)
			{
				height = 1;
			}

			NativeMethods.glViewport(0, 0, width, height);
			NativeMethods.glMatrixMode(NativeMethods.GL_PROJECTION);
			NativeMethods.glLoadIdentity();
			// Example: 800x600 gives an aspect of about 1.333; the near plane at 0.1 and far plane
			// at 1000 bound what is drawn.
			NativeMethods.gluPerspective(45.0, (float)width / (float)height, 0.1f, 1000.0);
			NativeMethods.glMatrixMode(NativeMethods.GL_MODELVIEW);
			NativeMethods.glLoadIdentity();
		}

		public IntPtr GetHDC()
		{
			return m_hDC;
		}

		public int GetActive()
		{
			return m_iActive;
		}

		public void SetActive(int truefalse)
		{
			m_iActive = truefalse;
		}

		public int GetFullscreen()
		{
			return m_iFullscreen;
		}

		public void SetFullscreen(int truefalse)
		{
			m_iFullscreen = truefalse;
		}

		public int GetKey(uint KeyNumber)
		{
			// KeyNumber must be below 256, or the array access throws.
			return m_Keys[KeyNumber];
		}

		public void SetKey(uint KeyNumber, int truefalse)
		{
			m_Keys[KeyNumber] = truefalse;
		}

		// Draws one frame and holds it for at least 25 ms.
		public int DrawGLScene()
		{
			// The frame start is read before any drawing, so the 25 ms hold covers render time
			// too.
			m_uiFrameStart = NativeMethods.GetTickCount();
			NativeMethods.glClear(NativeMethods.GL_COLOR_BUFFER_BIT | NativeMethods.GL_DEPTH_BUFFER_BIT);
			NativeMethods.glLoadIdentity();

			if (m_iGameState == 1)
			{
				RenderGame();
			}
			// The HUD is drawn in every game state, while the game scene is drawn only in state 1.
			Globals.Hud.Draw();

			// Busy-waits until 25 ms have passed, capping the rate near 40 frames per second; the
			// unchecked unsigned subtraction keeps the gap correct across a tick-count wrap.
			while (unchecked(NativeMethods.GetTickCount() - m_uiFrameStart) < 25u)
			{
			}
			return 1;
		}

		public void CalculateFrameRate()
		{
			m_iFrameCount = m_iFrameCount + 1;
			float fCurrentTime = NativeMethods.GetTickCount() * 0.001f;
			// Once more than a second has passed, the frames counted so far become the FPS figure
			// and the count restarts.
			if (fCurrentTime - m_fLastTime > 1f)
			{
				m_iFps = m_iFrameCount;
				m_iFrameCount = 0;
				m_fLastTime = NativeMethods.GetTickCount() * 0.001f;
			}
		}
	}
}
