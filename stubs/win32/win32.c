/*
 * STAND-IN: this library replaces user32.dll, gdi32.dll and dwmapi.dll, which exist only on
 * Windows, for the program running under mono on an X display ($DISPLAY). stubs/mono.config maps
 * the three names to it. Only the members the program calls are here.
 *
 * Real work where the program needs a result: the screen is copied from the X root window, the
 * cursor position and image come from XFixes, windows are X windows (their id is the handle; a
 * form of the program answers the Handle mono gave it, found through X-Resource), and
 * a registered hot key is grabbed on the display and, when pressed, posts WM_HOTKEY to its window
 * the way mono's X11 driver takes a posted message. A device context is either the screen
 * (GetDC(0)) or, as mono hands it out from Graphics.GetHdc(), libgdiplus's graphics object, drawn
 * on through its cairo context. Plain where only a screen effect is asked: SetForegroundWindow
 * raises the window and SetWindowPos does nothing. Desktop composition (DWM) is reported off.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/extensions/Xfixes.h>
#include <X11/extensions/XRes.h>
#include <cairo/cairo.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int BOOL;
typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int size; int flags; void *cursor; POINT position; } CURSORINFO;
typedef struct { BOOL icon; int hotspot_x, hotspot_y; void *mask, *color; } ICONINFO;

/* libgdiplus, which mono's System.Drawing loads: an HICON is a GpBitmap there. */
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipBitmapSetPixel(void *bitmap, int x, int y, uint32_t argb);
extern int GdipDisposeImage(void *image);

/* libgdiplus's graphics object starts with its back end and its cairo context. */
typedef struct { int backend; cairo_t *ct; } GpGraphicsHead;

enum { SCREEN_DC_TAG = 0x5344, PEN_TAG = 0x5045, STOCK_TAG = 0x5354 };
typedef struct { int tag; } Object;
typedef struct { int tag; int style, width; uint32_t color; } Pen;
typedef struct { int tag; int index; } Stock;
typedef struct { void *hdc; int rop; void *pen, *brush; } DcState;

static Display *display;
static Object screen_dc = { SCREEN_DC_TAG };
static Stock stock[20];
static DcState states[16];
static int last_hotspot_x, last_hotspot_y;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static Display *Dpy(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

static int x_error;
static int IgnoreError(Display *d, XErrorEvent *e) { (void)d; (void)e; x_error = 1; return 0; }

/* Runs an X call that may name a window that is gone, and tells whether it succeeded. */
#define CHECKED(call) ({ XErrorHandler old_ = XSetErrorHandler(IgnoreError); x_error = 0; int r_ = (call); XSync(Dpy(), False); XSetErrorHandler(old_); r_ && !x_error; })

/* ---- windows ---- */

void *GetDC(void *window) { (void)window; return &screen_dc; }
int ReleaseDC(void *window, void *dc) { (void)window; (void)dc; return 1; }

BOOL GetCursorPos(POINT *point)
{
    Window root, child;
    int wx, wy;
    unsigned int mask;
    return XQueryPointer(Dpy(), DefaultRootWindow(Dpy()), &root, &child, &point->x, &point->y, &wx, &wy, &mask);
}

/* Tells whether the X server counts the window as made by this process. */
static int OwnWindow(Window window)
{
    XResClientIdSpec spec = { window, XRES_CLIENT_ID_PID_MASK };
    XResClientIdValue *values = NULL;
    long count = 0, i;
    int own = 0;
    if (XResQueryClientIds(Dpy(), 1, &spec, &count, &values) != Success)
        return 0;
    for (i = 0; i < count; i++)
        own |= XResGetClientIdType(&values[i]) == XRES_CLIENT_ID_PID && XResGetClientPid(&values[i]) == getpid();
    XResClientIdsDestroy(count, values);
    return own;
}

/* Mono gives each of the program's forms an outer X window holding the form's own window, which is
 * the form's Handle; for one of those outer windows that inner one is answered, as Windows answers
 * the form's handle. */
static Window ProgramHandle(Window window)
{
    Window root, parent, *children = NULL, inner = window;
    unsigned int count;
    if (CHECKED(XQueryTree(Dpy(), window, &root, &parent, &children, &count)) && count == 1)
        inner = children[0];
    if (children)
        XFree(children);
    return inner;
}

void *WindowFromPoint(POINT point)
{
    Window root = DefaultRootWindow(Dpy()), window = root, child;
    int x, y;
    while (XTranslateCoordinates(Dpy(), root, window, point.x, point.y, &x, &y, &child) && child != None) {
        if (window == root && OwnWindow(child))
            return (void *)ProgramHandle(child);
        window = child;
    }
    return (void *)window;
}

static Window Parent(Window window)
{
    Window root, parent = None, *children = NULL;
    unsigned int count;
    if (CHECKED(XQueryTree(Dpy(), window, &root, &parent, &children, &count)) && children)
        XFree(children);
    return parent;
}

void *GetAncestor(void *handle, unsigned int flags)
{
    Window root = DefaultRootWindow(Dpy()), window = (Window)handle, parent;
    if (window == root || window == None)
        return handle;
    if (flags == 1)
        return (void *)Parent(window);
    while ((parent = Parent(window)) != root && parent != None)
        window = parent;
    return (void *)(OwnWindow(window) ? ProgramHandle(window) : window);
}

BOOL GetWindowRect(void *handle, RECT *rect)
{
    XWindowAttributes attributes;
    Window child;
    int x, y;
    if (!handle || !CHECKED(XGetWindowAttributes(Dpy(), (Window)handle, &attributes)))
        return 0;
    XTranslateCoordinates(Dpy(), (Window)handle, DefaultRootWindow(Dpy()), 0, 0, &x, &y, &child);
    rect->left = x;
    rect->top = y;
    rect->right = x + attributes.width;
    rect->bottom = y + attributes.height;
    return 1;
}

/* Copies UTF-8 text into a UTF-16 buffer of count characters. */
static int CopyText(const unsigned char *text, uint16_t *buffer, int count)
{
    int n = 0;
    while (text && *text && n < count - 1) {
        unsigned int c = *text++;
        if (c >= 0xE0 && text[0] && text[1]) { c = ((c & 0x0F) << 12) | ((text[0] & 0x3F) << 6) | (text[1] & 0x3F); text += 2; }
        else if (c >= 0xC0 && text[0]) { c = ((c & 0x1F) << 6) | (text[0] & 0x3F); text++; }
        buffer[n++] = (uint16_t)c;
    }
    if (count > 0)
        buffer[n] = 0;
    return n;
}

int GetClassName(void *handle, uint16_t *buffer, int count)
{
    XClassHint hint = { NULL, NULL };
    int n;
    if (!CHECKED(XGetClassHint(Dpy(), (Window)handle, &hint)))
        return CopyText(NULL, buffer, count);
    n = CopyText((unsigned char *)hint.res_class, buffer, count);
    XFree(hint.res_name);
    XFree(hint.res_class);
    return n;
}

int GetWindowText(void *handle, uint16_t *buffer, int count)
{
    Atom type, name = XInternAtom(Dpy(), "_NET_WM_NAME", False);
    int format, n;
    unsigned long items, after;
    unsigned char *text = NULL;
    if (!CHECKED(XGetWindowProperty(Dpy(), (Window)handle, name, 0, 1024, False, AnyPropertyType, &type, &format, &items, &after, &text) == Success) || !text)
        CHECKED(XFetchName(Dpy(), (Window)handle, (char **)&text));
    n = CopyText(text, buffer, count);
    if (text)
        XFree(text);
    return n;
}

BOOL SetForegroundWindow(void *handle)
{
    return CHECKED(XRaiseWindow(Dpy(), (Window)handle));
}

BOOL SetWindowPos(void *handle, void *after, int x, int y, int width, int height, unsigned int flags)
{
    (void)handle; (void)after; (void)x; (void)y; (void)width; (void)height; (void)flags;
    return 1;
}

static void ExposeTree(Window window)
{
    Window root, parent, *children = NULL;
    unsigned int count, i;
    XClearArea(Dpy(), window, 0, 0, 0, 0, True);
    if (XQueryTree(Dpy(), window, &root, &parent, &children, &count)) {
        for (i = 0; i < count; i++)
            ExposeTree(children[i]);
        if (children)
            XFree(children);
    }
}

/* Has the window and its children paint themselves again. */
BOOL RedrawWindow(void *handle, void *rect, void *region, unsigned int flags)
{
    XErrorHandler old = XSetErrorHandler(IgnoreError);
    (void)rect; (void)region; (void)flags;
    ExposeTree((Window)handle);
    XSync(Dpy(), False);
    XSetErrorHandler(old);
    return 1;
}

/* ---- the cursor ---- */

BOOL GetCursorInfo(CURSORINFO *info)
{
    XFixesCursorImage *image = XFixesGetCursorImage(Dpy());
    if (!image)
        return 0;
    info->flags = 1;
    info->cursor = (void *)(uintptr_t)(image->cursor_serial ? image->cursor_serial : 1);
    info->position.x = image->x;
    info->position.y = image->y;
    XFree(image);
    return 1;
}

/* The copy is the cursor shown now, as a libgdiplus bitmap. */
void *CopyIcon(void *cursor)
{
    XFixesCursorImage *image = XFixesGetCursorImage(Dpy());
    void *bitmap = NULL;
    int x, y;
    (void)cursor;
    if (!image)
        return NULL;
    if (GdipCreateBitmapFromScan0(image->width, image->height, 0, 0x26200A, NULL, &bitmap) == 0)
        for (y = 0; y < image->height; y++)
            for (x = 0; x < image->width; x++)
                GdipBitmapSetPixel(bitmap, x, y, (uint32_t)image->pixels[y * image->width + x]);
    pthread_mutex_lock(&lock);
    last_hotspot_x = image->xhot;
    last_hotspot_y = image->yhot;
    pthread_mutex_unlock(&lock);
    XFree(image);
    return bitmap;
}

BOOL GetIconInfo(void *icon, ICONINFO *info)
{
    if (!icon)
        return 0;
    memset(info, 0, sizeof(*info));
    pthread_mutex_lock(&lock);
    info->hotspot_x = last_hotspot_x;
    info->hotspot_y = last_hotspot_y;
    pthread_mutex_unlock(&lock);
    return 1;
}

BOOL DestroyIcon(void *icon)
{
    return icon && GdipDisposeImage(icon) == 0;
}

/* ---- hot keys ---- */

typedef struct { Window window; int id; KeyCode code; unsigned int modifiers, vk; } HotKey;
static HotKey hotkeys[32];
static int hotkey_count;
static Display *hotkey_display;
static const unsigned int lock_masks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static KeySym KeySymFromVirtualKey(unsigned int vk)
{
    if ((vk >= '0' && vk <= '9') || (vk >= 'A' && vk <= 'Z'))
        return vk | 0x20 * (vk >= 'A');
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + (vk - 0x70);
    switch (vk) {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x13: return XK_Pause;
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
    default: return NoSymbol;
    }
}

static unsigned int ModifierMask(int modifiers)
{
    return (modifiers & 1 ? Mod1Mask : 0) | (modifiers & 2 ? ControlMask : 0) | (modifiers & 4 ? ShiftMask : 0);
}

/* Posts WM_HOTKEY to the window of each hot key pressed, as mono's _SWF_PostMessageAtom message. */
static void *HotKeyLoop(void *unused)
{
    Atom post = XInternAtom(hotkey_display, "_SWF_PostMessageAtom", False);
    (void)unused;
    for (;;) {
        XEvent event;
        int i;
        XNextEvent(hotkey_display, &event);
        if (event.type == DestroyNotify) {
            pthread_mutex_lock(&lock);
            for (i = 0; i < hotkey_count; i++)
                if (hotkeys[i].window == event.xdestroywindow.window)
                    hotkeys[i--] = hotkeys[--hotkey_count];
            pthread_mutex_unlock(&lock);
        }
        if (event.type != KeyPress)
            continue;
        pthread_mutex_lock(&lock);
        for (i = 0; i < hotkey_count; i++) {
            HotKey *key = &hotkeys[i];
            if (key->code == event.xkey.keycode && key->modifiers == (event.xkey.state & (ShiftMask | ControlMask | Mod1Mask))) {
                XEvent message;
                memset(&message, 0, sizeof(message));
                message.xclient.type = ClientMessage;
                message.xclient.window = key->window;
                message.xclient.message_type = post;
                message.xclient.format = 32;
                message.xclient.data.l[0] = (long)key->window;
                message.xclient.data.l[1] = 0x0312;
                message.xclient.data.l[2] = key->id;
                message.xclient.data.l[3] = (long)((key->vk << 16) | key->modifiers);
                XSendEvent(hotkey_display, key->window, False, NoEventMask, &message);
                XFlush(hotkey_display);
            }
        }
        pthread_mutex_unlock(&lock);
    }
    return NULL;
}

BOOL RegisterHotKey(void *handle, int id, int modifiers, unsigned int vk)
{
    KeySym symbol = KeySymFromVirtualKey(vk);
    unsigned int i;
    pthread_t thread;
    if (symbol == NoSymbol || hotkey_count == 32)
        return 0;
    pthread_mutex_lock(&lock);
    if (!hotkey_display) {
        hotkey_display = XOpenDisplay(NULL);
        pthread_create(&thread, NULL, HotKeyLoop, NULL);
    }
    HotKey key = { (Window)handle, id, XKeysymToKeycode(hotkey_display, symbol), ModifierMask(modifiers), vk };
    hotkeys[hotkey_count++] = key;
    /* A destroyed window's keys go with it, so no message is posted to a window that is gone. */
    XSelectInput(hotkey_display, key.window, StructureNotifyMask);
    for (i = 0; i < 4; i++)
        XGrabKey(hotkey_display, key.code, key.modifiers | lock_masks[i], DefaultRootWindow(hotkey_display), True, GrabModeAsync, GrabModeAsync);
    XFlush(hotkey_display);
    pthread_mutex_unlock(&lock);
    return 1;
}

BOOL UnregisterHotKey(void *handle, int id)
{
    int i, found = 0;
    unsigned int m;
    pthread_mutex_lock(&lock);
    for (i = 0; i < hotkey_count; i++) {
        if (hotkeys[i].window == (Window)handle && hotkeys[i].id == id) {
            for (m = 0; m < 4; m++)
                XUngrabKey(hotkey_display, hotkeys[i].code, hotkeys[i].modifiers | lock_masks[m], DefaultRootWindow(hotkey_display));
            XFlush(hotkey_display);
            hotkeys[i--] = hotkeys[--hotkey_count];
            found = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return found;
}

/* ---- gdi32 ---- */

static DcState *State(void *hdc)
{
    int i, free_slot = 0;
    for (i = 0; i < 16; i++) {
        if (states[i].hdc == hdc)
            return &states[i];
        if (!states[i].hdc)
            free_slot = i;
    }
    memset(&states[free_slot], 0, sizeof(DcState));
    states[free_slot].hdc = hdc;
    states[free_slot].rop = 13;
    return &states[free_slot];
}

/* Copies the screen into a graphics object. The raster operation is a copy with or without
 * CAPTUREBLT; the X screen has no layered windows apart, so both copy what is shown. */
BOOL BitBlt(void *destination, int dx, int dy, int width, int height, void *source, int sx, int sy, int rop)
{
    Window root = DefaultRootWindow(Dpy());
    XWindowAttributes attributes;
    XImage *image;
    cairo_t *ct;
    int x0, y0, x1, y1, x, y;
    (void)rop;
    if (source != &screen_dc || !destination || width <= 0 || height <= 0)
        return 0;
    XGetWindowAttributes(Dpy(), root, &attributes);
    x0 = sx < 0 ? 0 : sx;
    y0 = sy < 0 ? 0 : sy;
    x1 = sx + width > attributes.width ? attributes.width : sx + width;
    y1 = sy + height > attributes.height ? attributes.height : sy + height;
    if (x1 <= x0 || y1 <= y0)
        return 1;
    /* As on Windows, the copy holds no cursor: the X server may draw it into the screen. */
    XFixesHideCursor(Dpy(), root);
    XSync(Dpy(), False);
    image = XGetImage(Dpy(), root, x0, y0, x1 - x0, y1 - y0, AllPlanes, ZPixmap);
    XFixesShowCursor(Dpy(), root);
    XFlush(Dpy());
    if (!image)
        return 0;
    cairo_surface_t *surface = cairo_image_surface_create(CAIRO_FORMAT_ARGB32, image->width, image->height);
    unsigned char *data = cairo_image_surface_get_data(surface);
    int stride = cairo_image_surface_get_stride(surface);
    int rshift = __builtin_ctzl(image->red_mask), gshift = __builtin_ctzl(image->green_mask), bshift = __builtin_ctzl(image->blue_mask);
    unsigned long rmax = image->red_mask >> rshift, gmax = image->green_mask >> gshift, bmax = image->blue_mask >> bshift;
    for (y = 0; y < image->height; y++) {
        uint32_t *row = (uint32_t *)(data + y * stride);
        for (x = 0; x < image->width; x++) {
            unsigned long p = XGetPixel(image, x, y);
            row[x] = 0xFF000000u | (uint32_t)(((p & image->red_mask) >> rshift) * 255 / rmax) << 16
                | (uint32_t)(((p & image->green_mask) >> gshift) * 255 / gmax) << 8 | (uint32_t)(((p & image->blue_mask) >> bshift) * 255 / bmax);
        }
    }
    cairo_surface_mark_dirty(surface);
    XDestroyImage(image);
    ct = ((GpGraphicsHead *)destination)->ct;
    cairo_save(ct);
    cairo_set_operator(ct, CAIRO_OPERATOR_SOURCE);
    cairo_set_source_surface(ct, surface, dx + x0 - sx, dy + y0 - sy);
    cairo_rectangle(ct, dx + x0 - sx, dy + y0 - sy, x1 - x0, y1 - y0);
    cairo_fill(ct);
    cairo_restore(ct);
    cairo_surface_flush(cairo_get_target(ct));
    cairo_surface_destroy(surface);
    return 1;
}

void SetROP2(void *hdc, int mode) { State(hdc)->rop = mode; }

void *CreatePen(int style, int width, int color)
{
    Pen *pen = calloc(1, sizeof(Pen));
    pen->tag = PEN_TAG;
    pen->style = style;
    pen->width = width < 1 ? 1 : width;
    pen->color = (uint32_t)color;
    return pen;
}

void DeleteObject(void *object)
{
    if (object && ((Object *)object)->tag == PEN_TAG) {
        ((Object *)object)->tag = 0;
        free(object);
    }
}

void *GetStockObject(int index)
{
    if (index < 0 || index >= 20)
        return NULL;
    stock[index].tag = STOCK_TAG;
    stock[index].index = index;
    return &stock[index];
}

void *SelectObject(void *hdc, void *object)
{
    DcState *state = State(hdc);
    void *old;
    if (object && ((Object *)object)->tag == PEN_TAG) {
        old = state->pen;
        state->pen = object;
    } else {
        old = state->brush;
        state->brush = object;
    }
    return old;
}

/* Outlines the shape with the selected pen; R2_NOT, R2_XORPEN and R2_NOTXORPEN invert what is
 * under the pen, so drawing the same shape twice leaves the picture as it was. */
static BOOL Shape(void *hdc, int x1, int y1, int x2, int y2, int ellipse)
{
    DcState *state = State(hdc);
    Pen *pen = state->pen;
    cairo_t *ct;
    double dashes[] = { 2.0 };
    if (hdc == &screen_dc || !hdc)
        return 0;
    ct = ((GpGraphicsHead *)hdc)->ct;
    cairo_save(ct);
    if (ellipse) {
        cairo_save(ct);
        cairo_translate(ct, (x1 + x2) / 2.0, (y1 + y2) / 2.0);
        cairo_scale(ct, abs(x2 - x1) > 1 ? abs(x2 - x1) / 2.0 : 0.5, abs(y2 - y1) > 1 ? abs(y2 - y1) / 2.0 : 0.5);
        cairo_arc(ct, 0, 0, 1, 0, 6.283185307179586);
        cairo_restore(ct);
    } else {
        cairo_rectangle(ct, x1 + 0.5, y1 + 0.5, x2 - x1, y2 - y1);
    }
    if (state->rop == 6 || state->rop == 7 || state->rop == 10) {
        cairo_set_operator(ct, CAIRO_OPERATOR_DIFFERENCE);
        cairo_set_source_rgb(ct, 1, 1, 1);
    } else if (pen) {
        cairo_set_source_rgb(ct, (pen->color & 0xFF) / 255.0, ((pen->color >> 8) & 0xFF) / 255.0, ((pen->color >> 16) & 0xFF) / 255.0);
    }
    cairo_set_line_width(ct, pen ? pen->width : 1);
    if (pen && pen->style == 2)
        cairo_set_dash(ct, dashes, 1, 0);
    cairo_stroke(ct);
    cairo_restore(ct);
    cairo_surface_flush(cairo_get_target(ct));
    return 1;
}

BOOL Rectangle(void *hdc, int x1, int y1, int x2, int y2) { return Shape(hdc, x1, y1, x2, y2, 0); }
BOOL Ellipse(void *hdc, int x1, int y1, int x2, int y2) { return Shape(hdc, x1, y1, x2, y2, 1); }

/* ---- dwmapi ---- */

int DwmIsCompositionEnabled(BOOL *enabled)
{
    *enabled = 0;
    return 0;
}
