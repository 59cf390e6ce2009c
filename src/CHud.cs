using System;

namespace EDR
{
	public partial class CHud
	{
		private static readonly Random s_Random = new Random();

		private int m_iCounter;
		private int m_iVariant;
		private bool m_bShown;
		private int m_iPrimary;
		private int m_iSecondary;

		public CHud()
		{
			m_iCounter = 0;
			// Picks 1 or 2 at random, since Next(2) returns 0 or 1.
			m_iVariant = s_Random.Next(2) + 1;
			m_iSecondary = 1;
			m_iPrimary = 1;
			m_bShown = false;
		}

		public void Shutdown()
		{
		}

		// Draws the weapon slots and the cursor over the frame, then gives the scene its projection
		// back.
		public void Draw()
		{
			NativeMethods.glDisable(NativeMethods.GL_DEPTH_TEST);
			NativeMethods.glMatrixMode(NativeMethods.GL_PROJECTION);
			NativeMethods.glPushMatrix();
			SetOrthoView();
			NativeMethods.glColor3f(1f, 1f, 1f);
			NativeMethods.glRasterPos2f(4f, 95f);
			Globals.FontsMgr.Print(Globals.FontsMgr.GetFont(0), "Primary " + m_iPrimary + "  Secondary " + m_iSecondary);
			Globals.Input.DrawCursor();
			NativeMethods.glMatrixMode(NativeMethods.GL_PROJECTION);
			NativeMethods.glPopMatrix();
			NativeMethods.glMatrixMode(NativeMethods.GL_MODELVIEW);
			NativeMethods.glEnable(NativeMethods.GL_DEPTH_TEST);
		}

		// Switches to a flat projection for the on-screen display.
		public void SetOrthoView()
		{
			NativeMethods.glMatrixMode(NativeMethods.GL_PROJECTION);
			NativeMethods.glLoadIdentity();
			// A 133 by 100 unit space, about a 4:3 ratio, with y growing downward because top is 0
			// and bottom is 100.
			NativeMethods.glOrtho(0.0, 133.0, 100.0, 0.0, -100.0, 100.0);
			NativeMethods.glMatrixMode(NativeMethods.GL_MODELVIEW);
			NativeMethods.glLoadIdentity();
		}
	}
}
