namespace EDR
{
	public partial class CMapMgr
	{
		public CMapMgr()
		{
		}

		public void Initialize()
		{
		}

		public void Prepare()
		{
		}

		public void Shutdown()
		{
		}

		// Draws a cyan quad whose corners fade by their own alpha.
		public void DrawFadedQuad(float Length, float Width, float BottomLeft, float BottomRight, float TopRight, float TopLeft)
		{
			NativeMethods.glBegin(NativeMethods.GL_QUADS);
			NativeMethods.glColor4f(0.6f, 1f, 1f, BottomLeft);
			// The quad lies in the z = 0 plane, running from the origin to (Length, Width); each
			// corner's alpha is set just before its vertex.
			NativeMethods.glVertex3f(0f, Width, 0f);
			NativeMethods.glColor4f(0.6f, 1f, 1f, BottomRight);
			NativeMethods.glVertex3f(Length, Width, 0f);
			NativeMethods.glColor4f(0.6f, 1f, 1f, TopRight);
			NativeMethods.glVertex3f(Length, 0f, 0f);
			NativeMethods.glColor4f(0.6f, 1f, 1f, TopLeft);
			NativeMethods.glVertex3f(0f, 0f, 0f);
			NativeMethods.glEnd();
		}
	}
}
