using System.Text;

namespace EDR
{
	public partial class CFontsMgr
	{
		private uint[] m_Fonts;

		public CFontsMgr()
		{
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
