using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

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
		private Form m_Form;
		private IntPtr m_hRC;
		private bool m_bClosing;

		[STAThread]
		public static void Main(string[] args)
		{
			CreateManagers();
			CMain game = new CMain();
			if (Array.IndexOf(args, "-fullscreen") >= 0)
			{
				game.SetFullscreen(1);
			}
			game.CreateGLWindow("EDR", 800, 600);
			while (game.Frame())
			{
			}
			game.KillGLWindow();
		}

		public static void CreateManagers()
		{
			Globals.CameraMgr = new CCameraMgr();
			Globals.FontsMgr = new CFontsMgr();
			Globals.TextureMgr = new CTextureMgr();
			Globals.Input = new CInputSystem();
			Globals.Hud = new CHud();
			Globals.MapMgr = new CMapMgr();
			Globals.CharacterMgr = new CCharacterMgr();
			Globals.WeaponMgr = new CWeaponMgr();
			Globals.ZombieMgr = new CZombieMgr();
			Globals.MusicMgr = new CMusic();
		}

		// Opens the game window with a current OpenGL context, then sets up the game in state 1.
		public void CreateGLWindow(string title, int width, int height)
		{
			m_Form = new Form();
			m_Form.Text = title;
			m_Form.ClientSize = new Size(width, height);
			if (GetFullscreen() == 1)
			{
				m_Form.FormBorderStyle = FormBorderStyle.None;
				m_Form.WindowState = FormWindowState.Maximized;
			}
			m_Form.Show();
			// With no window manager no activation arrives, so the shown window is active.
			SetActive(1);

			m_hWnd = m_Form.Handle;
			m_hInstance = Marshal.GetHINSTANCE(typeof(CMain).Module);
			m_hDC = NativeMethods.GetDC(m_hWnd);
			NativeMethods.PIXELFORMATDESCRIPTOR pfd = new NativeMethods.PIXELFORMATDESCRIPTOR();
			pfd.nSize = 40;
			pfd.nVersion = 1;
			pfd.dwFlags = NativeMethods.PFD_DRAW_TO_WINDOW | NativeMethods.PFD_SUPPORT_OPENGL | NativeMethods.PFD_DOUBLEBUFFER;
			pfd.cColorBits = 24;
			pfd.cDepthBits = 16;
			NativeMethods.SetPixelFormat(m_hDC, NativeMethods.ChoosePixelFormat(m_hDC, ref pfd), ref pfd);
			m_hRC = NativeMethods.wglCreateContext(m_hDC);
			NativeMethods.wglMakeCurrent(m_hDC, m_hRC);

			InitGL();
			ResizeGLScene(m_Form.ClientSize.Width, m_Form.ClientSize.Height);
			m_iGameState = 1;

			m_Form.Resize += delegate { ResizeGLScene(m_Form.ClientSize.Width, m_Form.ClientSize.Height); };
			m_Form.KeyDown += delegate(object sender, KeyEventArgs e) { SetKey((uint)e.KeyValue, 1); };
			m_Form.KeyUp += delegate(object sender, KeyEventArgs e) { SetKey((uint)e.KeyValue, 0); };
			m_Form.Activated += delegate { SetActive(1); };
			m_Form.Deactivate += delegate { SetActive(0); };
			// Closing the window only ends the loop; KillGLWindow closes it after the shutdown.
			m_Form.FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				e.Cancel = !m_bClosing;
				m_bClosing = true;
			};
		}

		// Pumps the window's events and, while active, reads the input and shows one frame; false
		// once Escape or closing the window ends the game.
		public bool Frame()
		{
			Application.DoEvents();
			if (GetActive() == 1)
			{
				Globals.Input.Update();
				DrawGLScene();
				NativeMethods.SwapBuffers(GetHDC());
				CalculateFrameRate();
				m_Form.Text = "EDR - " + m_iFps + " fps";
			}
			return GetKey((uint)Keys.Escape) == 0 && !m_bClosing;
		}

		public void KillGLWindow()
		{
			Shutdown();
			NativeMethods.wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);
			NativeMethods.wglDeleteContext(m_hRC);
			NativeMethods.ReleaseDC(m_hWnd, m_hDC);
			m_bClosing = true;
			m_Form.Close();
		}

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
			if (Globals.Input != null)
			{
				Globals.Input.Release();
				Globals.Input = null;
			}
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
			NativeMethods.gluPerspective(45.0, (float)width / height, 0.1f, 1000.0);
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

		// The game scene: the map's floor seen from above its near edge, fading away from the view.
		private void RenderGame()
		{
			NativeMethods.glTranslatef(-1.5f, -1f, -9f);
			NativeMethods.glRotatef(90f, 1f, 0f, 0f);
			NativeMethods.glEnable(NativeMethods.GL_BLEND);
			NativeMethods.glBlendFunc(NativeMethods.GL_SRC_ALPHA, NativeMethods.GL_ONE_MINUS_SRC_ALPHA);
			Globals.MapMgr.DrawFadedQuad(3f, 6f, 1f, 1f, 0f, 0f);
			NativeMethods.glDisable(NativeMethods.GL_BLEND);
		}

		public void CalculateFrameRate()
		{
			m_iFrameCount++;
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
