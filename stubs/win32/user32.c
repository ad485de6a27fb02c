/* Stand-in for the Windows library user32.dll on Linux (X11): the keyboard state, the focused
   window and its process, title and class, window and cursor geometry, and the screen as the
   only monitor. Only the entry points the program's mapping, cursor-lock and wheel jobs call. */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "wide.h"

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t size; RECT monitor; RECT work; uint32_t flags; } MONITORINFO;

/* The mapping thread and the UI thread both call in: one Display, one lock. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display;

static Display *open_display(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

/* The X keysym of a Windows virtual-key code, 0 when the code has none here. */
static KeySym keysym_of(int vk)
{
    if (vk >= '0' && vk <= '9')
        return XK_0 + (vk - '0');
    if (vk >= 'A' && vk <= 'Z')
        return XK_a + (vk - 'A');
    if (vk >= 0x60 && vk <= 0x69)
        return XK_KP_0 + (vk - 0x60);
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + (vk - 0x70);
    switch (vk) {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x13: return XK_Pause;
    case 0x14: return XK_Caps_Lock;
    case 0x1B: return XK_Escape;
    case 0x20: return XK_space;
    case 0x21: return XK_Prior;
    case 0x22: return XK_Next;
    case 0x23: return XK_End;
    case 0x24: return XK_Home;
    case 0x25: return XK_Left;
    case 0x26: return XK_Up;
    case 0x27: return XK_Right;
    case 0x28: return XK_Down;
    case 0x2C: return XK_Print;
    case 0x2D: return XK_Insert;
    case 0x2E: return XK_Delete;
    case 0x5B: return XK_Super_L;
    case 0x5C: return XK_Super_R;
    case 0x5D: return XK_Menu;
    case 0x6A: return XK_KP_Multiply;
    case 0x6B: return XK_KP_Add;
    case 0x6C: return XK_KP_Separator;
    case 0x6D: return XK_KP_Subtract;
    case 0x6E: return XK_KP_Decimal;
    case 0x6F: return XK_KP_Divide;
    case 0x90: return XK_Num_Lock;
    case 0x91: return XK_Scroll_Lock;
    case 0xA0: return XK_Shift_L;
    case 0xA1: return XK_Shift_R;
    case 0xA2: return XK_Control_L;
    case 0xA3: return XK_Control_R;
    case 0xA4: return XK_Alt_L;
    case 0xA5: return XK_Alt_R;
    case 0xBA: return XK_semicolon;
    case 0xBB: return XK_equal;
    case 0xBC: return XK_comma;
    case 0xBD: return XK_minus;
    case 0xBE: return XK_period;
    case 0xBF: return XK_slash;
    case 0xC0: return XK_grave;
    case 0xDB: return XK_bracketleft;
    case 0xDC: return XK_backslash;
    case 0xDD: return XK_bracketright;
    case 0xDE: return XK_apostrophe;
    case 0xE2: return XK_less;
    default: return 0;
    }
}

static int keysym_down(Display *d, const char keys[32], KeySym sym)
{
    KeyCode code = sym ? XKeysymToKeycode(d, sym) : 0;
    return code && (keys[code / 8] & (1 << (code % 8)));
}

/* Bit 0x8000 while the key or mouse button is down. */
short GetAsyncKeyState(int vk)
{
    int down = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d) {
        if (vk == 0x01 || vk == 0x02 || vk == 0x04) {
            Window root, child;
            int rx, ry, wx, wy;
            unsigned int mask = 0;
            XQueryPointer(d, DefaultRootWindow(d), &root, &child, &rx, &ry, &wx, &wy, &mask);
            down = mask & (vk == 0x01 ? Button1Mask : vk == 0x02 ? Button3Mask : Button2Mask);
        } else {
            char keys[32];
            XQueryKeymap(d, keys);
            if (vk == 0x10)
                down = keysym_down(d, keys, XK_Shift_L) || keysym_down(d, keys, XK_Shift_R);
            else if (vk == 0x11)
                down = keysym_down(d, keys, XK_Control_L) || keysym_down(d, keys, XK_Control_R);
            else if (vk == 0x12)
                down = keysym_down(d, keys, XK_Alt_L) || keysym_down(d, keys, XK_Alt_R);
            else
                down = keysym_down(d, keys, keysym_of(vk));
        }
    }
    pthread_mutex_unlock(&lock);
    return down ? (short)0x8000 : 0;
}

/* The first item of a window's 32-bit property, 0 when it has none. */
static unsigned long first_item(Display *d, Window w, const char *name, Atom kind)
{
    Atom type;
    int format;
    unsigned long count, after, item = 0;
    unsigned char *data = NULL;
    if (XGetWindowProperty(d, w, XInternAtom(d, name, False), 0, 1, False, kind, &type, &format, &count, &after, &data) == Success && data && count == 1)
        item = *(unsigned long *)data;
    if (data)
        XFree(data);
    return item;
}

/* The child of the root window that holds w: the top-level window. */
static Window top_level(Display *d, Window w)
{
    Window root = DefaultRootWindow(d);
    while (w && w != root) {
        Window r, parent, *children = NULL;
        unsigned int count;
        if (!XQueryTree(d, w, &r, &parent, &children, &count))
            return 0;
        if (children)
            XFree(children);
        if (parent == root)
            return w;
        w = parent;
    }
    return 0;
}

/* The focused top-level window: the window manager's active window, else the input focus. */
uintptr_t GetForegroundWindow(void)
{
    Window result = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d) {
        result = first_item(d, DefaultRootWindow(d), "_NET_ACTIVE_WINDOW", XA_WINDOW);
        if (!result) {
            int revert;
            XGetInputFocus(d, &result, &revert);
            if (result == PointerRoot)
                result = 0;
        }
        result = result ? top_level(d, result) : 0;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* The window's _NET_WM_PID; returns 1 as the thread id when known. */
uint32_t GetWindowThreadProcessId(uintptr_t hwnd, uint32_t *pid)
{
    uint32_t found = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && hwnd)
        found = (uint32_t)first_item(d, (Window)hwnd, "_NET_WM_PID", XA_CARDINAL);
    pthread_mutex_unlock(&lock);
    if (pid)
        *pid = found;
    return found ? 1 : 0;
}

int GetWindowTextW(uintptr_t hwnd, uint16_t *buffer, int max)
{
    int n = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && hwnd && max > 0) {
        Atom type;
        int format;
        unsigned long count, after;
        unsigned char *data = NULL;
        Atom name = XInternAtom(d, "_NET_WM_NAME", False);
        Atom utf8 = XInternAtom(d, "UTF8_STRING", False);
        if (XGetWindowProperty(d, (Window)hwnd, name, 0, 1024, False, utf8, &type, &format, &count, &after, &data) == Success && data && count > 0) {
            n = utf8_to_utf16((char *)data, buffer, max);
        } else {
            char *plain = NULL;
            if (XFetchName(d, (Window)hwnd, &plain) && plain) {
                n = utf8_to_utf16(plain, buffer, max);
                XFree(plain);
            }
        }
        if (data)
            XFree(data);
    }
    if (max > 0 && n == 0)
        buffer[0] = 0;
    pthread_mutex_unlock(&lock);
    return n;
}

/* The class half of WM_CLASS. */
int GetClassNameW(uintptr_t hwnd, uint16_t *buffer, int max)
{
    int n = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    XClassHint hint = { NULL, NULL };
    if (d && hwnd && max > 0 && XGetClassHint(d, (Window)hwnd, &hint)) {
        n = utf8_to_utf16(hint.res_class, buffer, max);
        XFree(hint.res_name);
        XFree(hint.res_class);
    } else if (max > 0) {
        buffer[0] = 0;
    }
    pthread_mutex_unlock(&lock);
    return n;
}

static int geometry(Display *d, Window w, int *x, int *y, int *width, int *height)
{
    XWindowAttributes a;
    Window child;
    if (!w || !XGetWindowAttributes(d, w, &a))
        return 0;
    XTranslateCoordinates(d, w, DefaultRootWindow(d), 0, 0, x, y, &child);
    *width = a.width;
    *height = a.height;
    return 1;
}

int GetClientRect(uintptr_t hwnd, RECT *rect)
{
    int x, y, w, h, ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && geometry(d, (Window)hwnd, &x, &y, &w, &h)) {
        rect->left = rect->top = 0;
        rect->right = w;
        rect->bottom = h;
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int GetWindowRect(uintptr_t hwnd, RECT *rect)
{
    int x, y, w, h, ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && geometry(d, (Window)hwnd, &x, &y, &w, &h)) {
        rect->left = x;
        rect->top = y;
        rect->right = x + w;
        rect->bottom = y + h;
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int ClientToScreen(uintptr_t hwnd, POINT *point)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && hwnd) {
        int x, y;
        Window child;
        ok = XTranslateCoordinates(d, (Window)hwnd, DefaultRootWindow(d), point->x, point->y, &x, &y, &child);
        if (ok) {
            point->x = x;
            point->y = y;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int GetCursorPos(POINT *point)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d) {
        Window root, child;
        int wx, wy;
        unsigned int mask;
        ok = XQueryPointer(d, DefaultRootWindow(d), &root, &child, &point->x, &point->y, &wx, &wy, &mask);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int SetCursorPos(int x, int y)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d) {
        XWarpPointer(d, None, DefaultRootWindow(d), 0, 0, 0, 0, x, y);
        XFlush(d);
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* The screen is the only monitor. */
uintptr_t MonitorFromWindow(uintptr_t hwnd, uint32_t flags)
{
    (void)hwnd;
    (void)flags;
    return 1;
}

int GetMonitorInfoW(uintptr_t monitor, MONITORINFO *info)
{
    int ok = 0;
    pthread_mutex_lock(&lock);
    Display *d = open_display();
    if (d && monitor == 1 && info) {
        Screen *s = DefaultScreenOfDisplay(d);
        info->monitor.left = info->monitor.top = 0;
        info->monitor.right = WidthOfScreen(s);
        info->monitor.bottom = HeightOfScreen(s);
        info->work = info->monitor;
        info->flags = 1; /* the primary monitor */
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
