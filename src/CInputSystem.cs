using System;

namespace EDR
{
	public partial class CKeyboard
	{
		private byte[] m_Keys = new byte[256];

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

		public CMouse()
		{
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
