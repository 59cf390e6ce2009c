using System;
using System.Text;

namespace EDR
{
	public partial class CFontsMgr
	{
		private uint[] m_Fonts;

		public CFontsMgr()
		{
		}

		// Builds the one font: 96 display lists, characters 32 to 127, from a bold fixed-width GDI
		// font about 16 pixels high selected into the current DC for the time it takes.
		public void Initialize()
		{
			uint uiBase = NativeMethods.glGenLists(96);
			IntPtr hDC = NativeMethods.wglGetCurrentDC();
			IntPtr hFont = NativeMethods.CreateFont(-16, 0, 0, 0, NativeMethods.FW_BOLD, 0, 0, 0, 0, 0, 0, 0, NativeMethods.FF_MODERN | NativeMethods.FIXED_PITCH, "Courier New");
			IntPtr hOldFont = NativeMethods.SelectObject(hDC, hFont);
			NativeMethods.wglUseFontBitmaps(hDC, 32, 96, uiBase);
			NativeMethods.SelectObject(hDC, hOldFont);
			NativeMethods.DeleteObject(hFont);
			m_Fonts = new uint[] { uiBase };
		}

		public void Shutdown()
		{
			uint uiBase = m_Fonts[0];
			if (uiBase != 0)
			{
				// Each font uses 96 consecutive display lists, one per printable ASCII character
				// from 32 upward.
				NativeMethods.glDeleteLists(uiBase, 96);
			}
		}

		public void KillFont(uint uiBase)
		{
			if (uiBase != 0)
			{
				NativeMethods.glDeleteLists(uiBase, 96);
			}
		}

		// Writes the text with the display lists of the given font.
		public void Print(uint uiBase, string text)
		{
			if (uiBase != 0 && text != null)
			{
				// Characters outside ASCII become '?', so each one still maps to an existing list.
				byte[] bytes = Encoding.ASCII.GetBytes(text);
				// The list base is saved and restored so the change does not leak into other list
				// calls.
				NativeMethods.glPushAttrib(NativeMethods.GL_LIST_BIT);
				// Subtracting 32 makes a character code add up to its own list, since the first
				// list holds character 32.
				NativeMethods.glListBase(uiBase - 32);
				NativeMethods.glCallLists(bytes.Length, NativeMethods.GL_UNSIGNED_BYTE, bytes);
				NativeMethods.glPopAttrib();
			}
		}

		public void DeleteFonts()
		{
			uint uiBase = m_Fonts[0];
			if (uiBase != 0)
			{
				NativeMethods.glDeleteLists(uiBase, 96);
			}
		}

		public uint GetFont(int number)
		{
			return m_Fonts[number];
		}
	}
}
