/* Stand-in for Windows' user32.dll under Mono on X11: the three calls CustomControls makes.
 * WindowFromPoint finds the deepest mapped X window under a root-window point (under Mono's X11
 * driver that is the Control.Handle of the control there), AnimateWindow shows the window at once
 * and reports success, MessageBeep rings the X bell. Built by CustomControls.csproj into
 * libuser32.so, which Mono loads for [DllImport("user32.dll")]. */
#include <stdint.h>
#include <pthread.h>
#include <X11/Xlib.h>

/* POINT as Windows passes it by value: two 32-bit ints. */
typedef struct
{
    int32_t x;
    int32_t y;
} POINT;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display = NULL;

/* One connection of our own, opened on first use from $DISPLAY; NULL when there is no display. */
static Display *get_display(void)
{
    if (display == NULL)
        display = XOpenDisplay(NULL);
    return display;
}

/* Returns the deepest mapped window containing the point, or 0 when the point is over the root
 * window only or there is no display. */
void *WindowFromPoint(POINT pt)
{
    Window found = 0;
    pthread_mutex_lock(&lock);
    Display *d = get_display();
    if (d != NULL)
    {
        Window root = DefaultRootWindow(d);
        Window current = root;
        Window child = None;
        int x, y;
        /* Each step asks which mapped child of the current window holds the point, then goes
         * into it, until a window has no child there. */
        while (XTranslateCoordinates(d, root, current, pt.x, pt.y, &x, &y, &child) && child != None)
            current = child;
        if (current != root)
            found = current;
    }
    pthread_mutex_unlock(&lock);
    return (void *)(uintptr_t)found;
}

/* The window is already shown by WinForms; no animation is played. */
int AnimateWindow(void *hwnd, int time, int flags)
{
    (void)hwnd;
    (void)time;
    (void)flags;
    return 1;
}

/* Rings the X bell for every sound type; fails when there is no display. */
int MessageBeep(unsigned int type)
{
    int ok = 0;
    (void)type;
    pthread_mutex_lock(&lock);
    Display *d = get_display();
    if (d != NULL)
    {
        XBell(d, 0);
        XFlush(d);
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
