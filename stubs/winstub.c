/* Stand-in for the Windows entry points EDR calls (user32, gdi32, kernel32 and opengl32's wgl and
   font calls) on Linux, over X11 and GLX: a device context is the X window, a rendering context a
   GLX context, a font an X core font. Linked to Mesa's libGL, so every gl* call that Mono maps here
   reaches real OpenGL. Built by src/EDR.csproj; mapped by src/App.config for non-Windows only. */
#include <GL/glx.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

static Display *s_pDisplay;
static XFontStruct *s_pSelected;

static XVisualInfo *VisualOf(void *hDC)
{
	XWindowAttributes attributes;
	XVisualInfo wanted;
	int count;
	XGetWindowAttributes(s_pDisplay, (Window)hDC, &attributes);
	wanted.visualid = XVisualIDFromVisual(attributes.visual);
	return XGetVisualInfo(s_pDisplay, VisualIDMask, &wanted, &count);
}

/* Mono makes a form's client window as large as the whole form, border included, and the parent
   window clips it to the client area: the window is fitted to its parent, so that the drawable is
   the client area, as a Windows DC is. */
static void FitToParent(Window window)
{
	Window root, parent, *children;
	unsigned int count;
	XWindowAttributes own, outer;
	XQueryTree(s_pDisplay, window, &root, &parent, &children, &count);
	XFree(children);
	XGetWindowAttributes(s_pDisplay, window, &own);
	XGetWindowAttributes(s_pDisplay, parent, &outer);
	if (own.width != outer.width || own.height != outer.height)
	{
		XResizeWindow(s_pDisplay, window, outer.width, outer.height);
		XSync(s_pDisplay, False);
	}
}

void *GetDC(void *hWnd)
{
	if (s_pDisplay == NULL)
	{
		s_pDisplay = XOpenDisplay(NULL);
	}
	FitToParent((Window)hWnd);
	return hWnd;
}

int ReleaseDC(void *hWnd, void *hDC)
{
	return 1;
}

/* The one pixel format is the window's own visual: its id when OpenGL can draw it with the double
   buffering asked for (bit 1 of dwFlags), else 0. */
int ChoosePixelFormat(void *hDC, const unsigned int *pfd)
{
	XVisualInfo *visual = VisualOf(hDC);
	int useGL = 0, doubleBuffer = 0, format = (int)visual->visualid;
	glXGetConfig(s_pDisplay, visual, GLX_USE_GL, &useGL);
	glXGetConfig(s_pDisplay, visual, GLX_DOUBLEBUFFER, &doubleBuffer);
	XFree(visual);
	return useGL && doubleBuffer >= (int)(pfd[1] & 1) ? format : 0;
}

int SetPixelFormat(void *hDC, int format, const void *pfd)
{
	return format != 0;
}

void *wglCreateContext(void *hDC)
{
	XVisualInfo *visual = VisualOf(hDC);
	GLXContext context = glXCreateContext(s_pDisplay, visual, NULL, True);
	XFree(visual);
	return context;
}

int wglMakeCurrent(void *hDC, void *hRC)
{
	return glXMakeCurrent(s_pDisplay, (GLXDrawable)hDC, hRC);
}

int wglDeleteContext(void *hRC)
{
	glXDestroyContext(s_pDisplay, hRC);
	return 1;
}

void *wglGetCurrentDC(void)
{
	return (void *)glXGetCurrentDrawable();
}

int SwapBuffers(void *hDC)
{
	FitToParent((Window)hDC);
	glXSwapBuffers(s_pDisplay, (GLXDrawable)hDC);
	return 1;
}

unsigned int GetTickCount(void)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return (unsigned int)(now.tv_sec * 1000 + now.tv_nsec / 1000000);
}

/* An X core font of the face, weight and pixel height asked for, or "fixed" when there is none. */
void *CreateFont(int height, int width, int escapement, int orientation, int weight, unsigned int italic,
	unsigned int underline, unsigned int strikeOut, unsigned int charSet, unsigned int outPrecision,
	unsigned int clipPrecision, unsigned int quality, unsigned int pitchAndFamily, const char *face)
{
	char pattern[256];
	XFontStruct *font;
	snprintf(pattern, sizeof pattern, "-*-%s-%s-r-*--%d-*", face, weight >= 700 ? "bold" : "medium", abs(height));
	font = XLoadQueryFont(s_pDisplay, pattern);
	return font != NULL ? font : XLoadQueryFont(s_pDisplay, "fixed");
}

void *SelectObject(void *hDC, void *hObject)
{
	XFontStruct *previous = s_pSelected;
	s_pSelected = hObject;
	return previous;
}

int DeleteObject(void *hObject)
{
	XFreeFont(s_pDisplay, hObject);
	return 1;
}

/* Mesa's lists for empty glyphs, such as the space, do not move the raster position: those are made
   again as a blank one-pixel bitmap that moves it by the glyph's width. */
int wglUseFontBitmaps(void *hDC, unsigned int first, unsigned int count, unsigned int listBase)
{
	static const GLubyte blank = 0;
	XFontStruct *font = s_pSelected;
	unsigned int c;
	glXUseXFont(font->fid, (int)first, (int)count, (int)listBase);
	for (c = first > font->min_char_or_byte2 ? first : font->min_char_or_byte2;
		font->per_char != NULL && c < first + count && c <= font->max_char_or_byte2; c++)
	{
		XCharStruct *glyph = &font->per_char[c - font->min_char_or_byte2];
		if (glyph->lbearing == glyph->rbearing)
		{
			glNewList(listBase + c - first, GL_COMPILE);
			glBitmap(1, 1, 0, 0, glyph->width, 0, &blank);
			glEndList();
		}
	}
	return 1;
}
