using System;
using System.Drawing;
using System.Windows.Forms;

namespace EDR
{
	public partial class CKeyboard
	{
		private byte[] m_Keys = new byte[256];
		private byte[] m_Held = new byte[256];
		private Control m_Window;

		// Follows the window's key events until Detach.
		public void Attach(Control window)
		{
			m_Window = window;
			m_Window.KeyDown += OnKeyDown;
			m_Window.KeyUp += OnKeyUp;
		}

		public void Detach()
		{
			m_Window.KeyDown -= OnKeyDown;
			m_Window.KeyUp -= OnKeyUp;
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			m_Held[e.KeyValue & 0xFF] = 0x80;
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			m_Held[e.KeyValue & 0xFF] = 0;
		}

		// Takes this frame's snapshot of the keys held.
		public void Update()
		{
			Array.Copy(m_Held, m_Keys, m_Keys.Length);
		}

		public bool IsKeyDown(byte key)
		{
			// The high bit of a key state byte marks the key as pressed.
			return (m_Keys[key] & 0x80) != 0;
		}

		public bool IsKeyUp(byte key)
		{
			return (m_Keys[key] & 0x80) == 0;
		}
	}

	public partial class CMouse
	{
		public float m_fX;
		public float m_fY;
		private int m_iDeltaX;
		private int m_iDeltaY;
		private int m_iWheel;
		private byte[] m_Buttons = new byte[8];
		private static readonly MouseButtons[] s_ButtonOrder = { MouseButtons.Left, MouseButtons.Right, MouseButtons.Middle, MouseButtons.XButton1, MouseButtons.XButton2 };
		private Control m_Window;
		private Point m_Position;
		private Point m_LastPosition;
		private int m_iWheelSum;

		public CMouse()
		{
		}

		// Follows the window's mouse events until Detach.
		public void Attach(Control window)
		{
			m_Window = window;
			m_Position = m_LastPosition = window.PointToClient(Control.MousePosition);
			m_Window.MouseMove += OnMouseMove;
			m_Window.MouseDown += OnMouseDown;
			m_Window.MouseUp += OnMouseUp;
			m_Window.MouseWheel += OnMouseWheel;
		}

		public void Detach()
		{
			m_Window.MouseMove -= OnMouseMove;
			m_Window.MouseDown -= OnMouseDown;
			m_Window.MouseUp -= OnMouseUp;
			m_Window.MouseWheel -= OnMouseWheel;
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			m_Position = e.Location;
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			SetButton(e.Button, 0x80);
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			SetButton(e.Button, 0);
		}

		private void SetButton(MouseButtons button, byte state)
		{
			int index = Array.IndexOf(s_ButtonOrder, button);
			if (index >= 0)
			{
				m_Buttons[index] = state;
			}
		}

		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			m_iWheelSum += e.Delta;
		}

		// The movement and wheel turns since the last Update, and the pointer's position over the
		// client area in the HUD's 133 by 100 units (CHud.SetOrthoView).
		public void Update()
		{
			m_iDeltaX = m_Position.X - m_LastPosition.X;
			m_iDeltaY = m_Position.Y - m_LastPosition.Y;
			m_LastPosition = m_Position;
			m_iWheel = m_iWheelSum;
			m_iWheelSum = 0;
			m_fX = m_Position.X * 133f / m_Window.ClientSize.Width;
			m_fY = m_Position.Y * 100f / m_Window.ClientSize.Height;
		}

		public bool IsButtonDown(int button)
		{
			// button must be between 0 and 7, the size of the button array.
			return (m_Buttons[button] & 0x80) != 0;
		}

		public bool IsButtonUp(int button)
		{
			return (m_Buttons[button] & 0x80) == 0;
		}

		public int GetWheelMovement()
		{
			return m_iWheel;
		}

		public void GetMovement(out float dx, out float dy)
		{
			dx = m_iDeltaX;
			dy = m_iDeltaY;
		}
	}

	public class CGamepad
	{
		private IntPtr m_pDevice;
		private IntPtr m_pDirectInput;

		public CGamepad()
		{
			m_pDevice = IntPtr.Zero;
			m_pDirectInput = IntPtr.Zero;
		}
	}

	public partial class CInputSystem
	{
		private CGamepad m_Gamepad;
		private bool m_bCursorHidden;

		// Reads the devices that flags names (1 the keyboard, 2 the mouse, 4 the gamepad) from the
		// window's own events, so hInstance has no use. Exclusive input hides the system pointer,
		// since the HUD draws the game's own cursor.
		public void Initialize(IntPtr hWnd, IntPtr hInstance, bool isExclusive, int flags)
		{
			Control window = Control.FromHandle(hWnd);
			if ((flags & 1) != 0)
			{
				Globals.Keyboard = new CKeyboard();
				Globals.Keyboard.Attach(window);
			}
			if ((flags & 2) != 0)
			{
				Globals.Mouse = new CMouse();
				Globals.Mouse.Attach(window);
			}
			if ((flags & 4) != 0)
			{
				m_Gamepad = new CGamepad();
			}
			if (isExclusive)
			{
				Cursor.Hide();
				m_bCursorHidden = true;
			}
		}

		public void ReleaseKeyboard()
		{
			if (Globals.Keyboard != null)
			{
				Globals.Keyboard.Detach();
				Globals.Keyboard = null;
			}
		}

		public void ReleaseMouse()
		{
			if (Globals.Mouse != null)
			{
				Globals.Mouse.Detach();
				Globals.Mouse = null;
			}
			if (m_bCursorHidden)
			{
				Cursor.Show();
				m_bCursorHidden = false;
			}
		}

		public void ReleaseGamepad()
		{
			m_Gamepad = null;
		}

		public bool IsMouseButtonDown(int button)
		{
			// Returns false when no mouse exists, so IsMouseButtonUp is also false then; the two
			// are not always opposites.
			return Globals.Mouse != null && Globals.Mouse.IsButtonDown(button);
		}

		public bool IsMouseButtonUp(int button)
		{
			return Globals.Mouse != null && Globals.Mouse.IsButtonUp(button);
		}

		public int GetMouseWheelMovement()
		{
			if (Globals.Mouse != null)
			{
				return Globals.Mouse.GetWheelMovement();
			}
			return 0;
		}

		public bool IsKeyDown(sbyte key)
		{
			// The cast keeps the bit pattern, so a negative sbyte reaches keys 128 to 255.
			return Globals.Keyboard != null && Globals.Keyboard.IsKeyDown((byte)key);
		}

		public bool IsKeyUp(sbyte key)
		{
			return Globals.Keyboard != null && Globals.Keyboard.IsKeyUp((byte)key);
		}

		public bool Update()
		{
			if (Globals.Keyboard != null)
			{
				Globals.Keyboard.Update();
			}
			if (Globals.Mouse != null)
			{
				Globals.Mouse.Update();
			}
			// Always reports success, whatever the devices do.
			return true;
		}

		// Draws a small white square at the mouse position.
		public void DrawCursor()
		{
			// The square is drawn in the current projection's units, one unit wide, ending at the
			// mouse point.
			float x = Globals.Mouse.m_fX;
			float y = Globals.Mouse.m_fY;

			NativeMethods.glColor3f(1f, 1f, 1f);
			NativeMethods.glBegin(NativeMethods.GL_QUADS);
			NativeMethods.glVertex2f(x, y - 1f);
			NativeMethods.glVertex2f(x + 1f, y - 1f);
			NativeMethods.glVertex2f(x + 1f, y);
			NativeMethods.glVertex2f(x, y);
			NativeMethods.glEnd();
		}

		public void Release()
		{
			ReleaseKeyboard();
			ReleaseMouse();
			ReleaseGamepad();
		}
	}
}
