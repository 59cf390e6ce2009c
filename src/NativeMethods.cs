using System.Runtime.InteropServices;
using System.Security;

namespace EDR
{
	/// <summary>
	/// Skips the per-call stack walk for unmanaged permission, which these imports hit every frame;
	/// any caller can reach them without that check.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal static class NativeMethods
	{
		/// <summary>
		/// Values are the fixed enum and bitmask constants from the OpenGL headers; a wrong value
		/// passes silently and the driver reports it only through its error state.
		/// </summary>
		public const uint GL_QUADS = 0x0007;
		public const uint GL_LEQUAL = 0x0203;
		public const uint GL_DEPTH_TEST = 0x0B71;
		public const uint GL_PERSPECTIVE_CORRECTION_HINT = 0x0C50;
		public const uint GL_NICEST = 0x1102;
		public const uint GL_UNSIGNED_BYTE = 0x1401;
		public const uint GL_MODELVIEW = 0x1700;
		public const uint GL_PROJECTION = 0x1701;
		public const uint GL_SMOOTH = 0x1D01;
		/// <summary>
		/// The buffer and attribute bits are single-bit masks, so they can be OR-ed into one
		/// glClear or glPushAttrib argument.
		/// </summary>
		public const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
		public const uint GL_COLOR_BUFFER_BIT = 0x00004000;
		public const uint GL_LIST_BIT = 0x00020000;

		[DllImport("opengl32.dll")]
		public static extern void glDeleteLists(uint list, int range);

		[DllImport("opengl32.dll")]
		public static extern void glPushAttrib(uint mask);

		[DllImport("opengl32.dll")]
		public static extern void glPopAttrib();

		[DllImport("opengl32.dll")]
		public static extern void glListBase(uint listBase);

		/// <summary>
		/// The byte array is read as GL_UNSIGNED_BYTE list offsets, so n must not exceed its
		/// length.
		/// </summary>
		[DllImport("opengl32.dll")]
		public static extern void glCallLists(int n, uint type, byte[] lists);

		[DllImport("opengl32.dll")]
		public static extern void glMatrixMode(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glLoadIdentity();

		[DllImport("opengl32.dll")]
		public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);

		[DllImport("opengl32.dll")]
		public static extern void glBegin(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glEnd();

		[DllImport("opengl32.dll")]
		public static extern void glColor3f(float red, float green, float blue);

		[DllImport("opengl32.dll")]
		public static extern void glColor4f(float red, float green, float blue, float alpha);

		[DllImport("opengl32.dll")]
		public static extern void glVertex2f(float x, float y);

		[DllImport("opengl32.dll")]
		public static extern void glVertex3f(float x, float y, float z);

		[DllImport("opengl32.dll")]
		public static extern void glShadeModel(uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glClearColor(float red, float green, float blue, float alpha);

		[DllImport("opengl32.dll")]
		public static extern void glClearDepth(double depth);

		[DllImport("opengl32.dll")]
		public static extern void glEnable(uint cap);

		[DllImport("opengl32.dll")]
		public static extern void glDepthFunc(uint func);

		[DllImport("opengl32.dll")]
		public static extern void glHint(uint target, uint mode);

		[DllImport("opengl32.dll")]
		public static extern void glViewport(int x, int y, int width, int height);

		[DllImport("opengl32.dll")]
		public static extern void glClear(uint mask);

		/// <summary>
		/// GLU lives in a separate library from the core OpenGL entry points.
		/// </summary>
		[DllImport("glu32.dll")]
		public static extern void gluPerspective(double fovy, double aspect, double zNear, double zFar);

		/// <summary>
		/// Milliseconds since boot as an unsigned 32-bit count; it wraps to zero after about 49.7
		/// days.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern uint GetTickCount();
	}
}
