/*
 * Stand-in for user32.dll (Windows' window manager library, which can't be had here).
 * Built as libuser32.so and placed beside the assemblies, where Mono finds it for
 * [DllImport("user32.dll")]. It does the work on the X display that Mono's WinForms uses:
 * FindWindow walks the window tree for a top-level window with that title and returns its
 * client window (the form's Handle); PostMessage sends the ClientMessage that Mono's message
 * loop delivers to that control's WndProc. A display is opened and closed in each call, since
 * the plug-in also calls them from its finalizer thread. With no display or no window, 0.
 */
#include <string.h>
#include <X11/Xlib.h>

static int IgnoreError(Display *display, XErrorEvent *error)
{
    return 0;
}

static Window FindTitled(Display *display, Window parent, const char *name)
{
    Window root, up, *children = NULL, found = 0;
    unsigned int count = 0, i;
    char *title = NULL;

    if (XFetchName(display, parent, &title) && title != NULL)
    {
        int same = strcmp(title, name) == 0;
        XFree(title);
        if (same)
        {
            if (XQueryTree(display, parent, &root, &up, &children, &count) && count > 0)
                found = children[0];
            if (children != NULL)
                XFree(children);
            return found;
        }
    }
    if (!XQueryTree(display, parent, &root, &up, &children, &count))
        return 0;
    for (i = 0; i < count && found == 0; i++)
        found = FindTitled(display, children[i], name);
    if (children != NULL)
        XFree(children);
    return found;
}

int FindWindow(const char *strClass, const char *strName)
{
    Display *display;
    XErrorHandler previous;
    Window found;

    if (strName == NULL || (display = XOpenDisplay(NULL)) == NULL)
        return 0;
    previous = XSetErrorHandler(IgnoreError);
    found = FindTitled(display, DefaultRootWindow(display), strName);
    XSync(display, False);
    XSetErrorHandler(previous);
    XCloseDisplay(display);
    return (int)found;
}

int PostMessage(int hWnd, int message, int wParam, int lParam)
{
    Display *display;
    XErrorHandler previous;
    XEvent event;
    Status sent;

    if (hWnd == 0 || (display = XOpenDisplay(NULL)) == NULL)
        return 0;
    memset(&event, 0, sizeof(event));
    event.xclient.type = ClientMessage;
    event.xclient.window = (Window)(unsigned int)hWnd;
    event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = (unsigned int)hWnd;
    event.xclient.data.l[1] = message;
    event.xclient.data.l[2] = wParam;
    event.xclient.data.l[3] = lParam;
    previous = XSetErrorHandler(IgnoreError);
    sent = XSendEvent(display, event.xclient.window, False, NoEventMask, &event);
    XSync(display, False);
    XSetErrorHandler(previous);
    XCloseDisplay(display);
    return sent != 0;
}

/* No cursor files are read here: 0 tells the caller to take a standard cursor. */
void *LoadCursorFromFileW(const void *fileName)
{
    return NULL;
}
