using System;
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
		public const uint GL_SRC_ALPHA = 0x0302;
		public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
		public const uint GL_BLEND = 0x0BE2;
		public const uint GL_TEXTURE_2D = 0x0DE1;
		public const uint GL_RGBA = 0x1908;
		public const uint GL_LINEAR = 0x2601;
		public const uint GL_TEXTURE_MAG_FILTER = 0x2800;
		public const uint GL_TEXTURE_MIN_FILTER = 0x2801;
		public const uint GL_BGRA_EXT = 0x80E1;

		public const uint PFD_DOUBLEBUFFER = 0x01;
		public const uint PFD_DRAW_TO_WINDOW = 0x04;
		public const uint PFD_SUPPORT_OPENGL = 0x20;
		public const int FW_BOLD = 700;
		public const uint FIXED_PITCH = 0x01;
		public const uint FF_MODERN = 0x30;

		/// <summary>
		/// The 40-byte Windows pixel format record, with only the fields that are set named.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 40)]
		public struct PIXELFORMATDESCRIPTOR
		{
			[FieldOffset(0)] public ushort nSize;
			[FieldOffset(2)] public ushort nVersion;
			[FieldOffset(4)] public uint dwFlags;
			[FieldOffset(8)] public byte iPixelType;
			[FieldOffset(9)] public byte cColorBits;
			[FieldOffset(23)] public byte cDepthBits;
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern int ChoosePixelFormat(IntPtr hDC, ref PIXELFORMATDESCRIPTOR pfd);

		[DllImport("gdi32.dll")]
		public static extern int SetPixelFormat(IntPtr hDC, int format, ref PIXELFORMATDESCRIPTOR pfd);

		[DllImport("gdi32.dll")]
		public static extern int SwapBuffers(IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight, uint italic, uint underline, uint strikeOut, uint charSet, uint outPrecision, uint clipPrecision, uint quality, uint pitchAndFamily, string face);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern int DeleteObject(IntPtr hObject);

		[DllImport("opengl32.dll")]
		public static extern IntPtr wglCreateContext(IntPtr hDC);

		[DllImport("opengl32.dll")]
		public static extern int wglMakeCurrent(IntPtr hDC, IntPtr hRC);

		[DllImport("opengl32.dll")]
		public static extern int wglDeleteContext(IntPtr hRC);

		[DllImport("opengl32.dll")]
		public static extern IntPtr wglGetCurrentDC();

		[DllImport("opengl32.dll")]
		public static extern int wglUseFontBitmaps(IntPtr hDC, uint first, uint count, uint listBase);

		[DllImport("opengl32.dll")]
		public static extern uint glGenLists(int range);

		[DllImport("opengl32.dll")]
		public static extern void glRasterPos2f(float x, float y);

		[DllImport("opengl32.dll")]
		public static extern void glDisable(uint cap);

		[DllImport("opengl32.dll")]
		public static extern void glPushMatrix();

		[DllImport("opengl32.dll")]
		public static extern void glPopMatrix();

		[DllImport("opengl32.dll")]
		public static extern void glTranslatef(float x, float y, float z);

		[DllImport("opengl32.dll")]
		public static extern void glRotatef(float angle, float x, float y, float z);

		[DllImport("opengl32.dll")]
		public static extern void glBlendFunc(uint sfactor, uint dfactor);

		[DllImport("opengl32.dll")]
		public static extern void glGenTextures(int n, out uint texture);

		[DllImport("opengl32.dll")]
		public static extern void glBindTexture(uint target, uint texture);

		[DllImport("opengl32.dll")]
		public static extern void glTexParameteri(uint target, uint pname, int param);

		[DllImport("opengl32.dll")]
		public static extern void glTexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, IntPtr pixels);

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
