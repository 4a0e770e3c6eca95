/* A stand-in for Windows' user32.dll on X11, for Mono: the four functions the program calls
 * (GetAsyncKeyState, SetWindowsHookEx, CallNextHookEx, UnhookWindowsHookEx), written from its callers.
 * Mono resolves [DllImport("user32.dll")] to libuser32.so in the program's folder.
 * Build: gcc -shared -fPIC -o libuser32.so stubs/user32.c -lX11 -lXi -lpthread */
#include <stdint.h>
#include <stdlib.h>
#include <pthread.h>
#include <sys/select.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XInput2.h>

#define WH_MOUSE_LL 14
#define WM_MOUSEWHEEL 0x020A
#define WHEEL_DELTA 120

typedef intptr_t (*HOOKPROC)(int nCode, uintptr_t wParam, intptr_t lParam);

typedef struct {              /* same layout as the C# MSLLHOOKSTRUCT */
    int32_t x, y;             /* POINT pt */
    uint32_t mouseData, flags, time;
    uintptr_t dwExtraInfo;
} MSLLHOOKSTRUCT;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;

/* Maps a virtual-key code (System.Windows.Forms.Keys) to up to two key symbols; returns how many. */
static int vk_to_keysyms(int vk, KeySym ks[2])
{
    ks[1] = NoSymbol;
    if (vk >= 'A' && vk <= 'Z') { ks[0] = XK_a + (vk - 'A'); return 1; }
    if (vk >= '0' && vk <= '9') { ks[0] = XK_0 + (vk - '0'); return 1; }
    if (vk >= 0x70 && vk <= 0x87) { ks[0] = XK_F1 + (vk - 0x70); return 1; }
    if (vk >= 0x60 && vk <= 0x69) { ks[0] = XK_KP_0 + (vk - 0x60); return 1; }
    switch (vk) {
    case 0x08: ks[0] = XK_BackSpace; return 1;
    case 0x09: ks[0] = XK_Tab; return 1;
    case 0x0D: ks[0] = XK_Return; ks[1] = XK_KP_Enter; return 2;
    case 0x10: ks[0] = XK_Shift_L; ks[1] = XK_Shift_R; return 2;
    case 0x11: ks[0] = XK_Control_L; ks[1] = XK_Control_R; return 2;
    case 0x12: ks[0] = XK_Alt_L; ks[1] = XK_Alt_R; return 2;
    case 0x13: ks[0] = XK_Pause; return 1;
    case 0x14: ks[0] = XK_Caps_Lock; return 1;
    case 0x1B: ks[0] = XK_Escape; return 1;
    case 0x20: ks[0] = XK_space; return 1;
    case 0x21: ks[0] = XK_Prior; return 1;
    case 0x22: ks[0] = XK_Next; return 1;
    case 0x23: ks[0] = XK_End; return 1;
    case 0x24: ks[0] = XK_Home; return 1;
    case 0x25: ks[0] = XK_Left; return 1;
    case 0x26: ks[0] = XK_Up; return 1;
    case 0x27: ks[0] = XK_Right; return 1;
    case 0x28: ks[0] = XK_Down; return 1;
    case 0x2C: ks[0] = XK_Print; return 1;
    case 0x2D: ks[0] = XK_Insert; return 1;
    case 0x2E: ks[0] = XK_Delete; return 1;
    case 0x5B: ks[0] = XK_Super_L; return 1;
    case 0x5C: ks[0] = XK_Super_R; return 1;
    case 0x5D: ks[0] = XK_Menu; return 1;
    case 0x6A: ks[0] = XK_KP_Multiply; return 1;
    case 0x6B: ks[0] = XK_KP_Add; return 1;
    case 0x6C: ks[0] = XK_KP_Separator; return 1;
    case 0x6D: ks[0] = XK_KP_Subtract; return 1;
    case 0x6E: ks[0] = XK_KP_Decimal; ks[1] = XK_KP_Delete; return 2;
    case 0x6F: ks[0] = XK_KP_Divide; return 1;
    case 0x90: ks[0] = XK_Num_Lock; return 1;
    case 0x91: ks[0] = XK_Scroll_Lock; return 1;
    case 0xA0: ks[0] = XK_Shift_L; return 1;
    case 0xA1: ks[0] = XK_Shift_R; return 1;
    case 0xA2: ks[0] = XK_Control_L; return 1;
    case 0xA3: ks[0] = XK_Control_R; return 1;
    case 0xA4: ks[0] = XK_Alt_L; return 1;
    case 0xA5: ks[0] = XK_Alt_R; ks[1] = XK_ISO_Level3_Shift; return 2;   /* AltGr */
    case 0xBA: ks[0] = XK_semicolon; return 1;
    case 0xBB: ks[0] = XK_equal; return 1;
    case 0xBC: ks[0] = XK_comma; return 1;
    case 0xBD: ks[0] = XK_minus; return 1;
    case 0xBE: ks[0] = XK_period; return 1;
    case 0xBF: ks[0] = XK_slash; return 1;
    case 0xC0: ks[0] = XK_grave; return 1;
    case 0xDB: ks[0] = XK_bracketleft; return 1;
    case 0xDC: ks[0] = XK_backslash; return 1;
    case 0xDD: ks[0] = XK_bracketright; return 1;
    case 0xDE: ks[0] = XK_apostrophe; return 1;
    case 0xE2: ks[0] = XK_less; return 1;   /* OemBackslash, the 102nd key */
    }
    return 0;
}

static unsigned int button_mask(int vk)
{
    switch (vk) {
    case 0x01: return Button1Mask;   /* LButton */
    case 0x02: return Button3Mask;   /* RButton */
    case 0x04: return Button2Mask;   /* MButton */
    }
    return 0;   /* XButton1/XButton2 (5, 6): X keeps no pointer mask for buttons 8 and 9 */
}

short GetAsyncKeyState(int vKey)
{
    KeySym ks[2];
    unsigned int mask = button_mask(vKey);
    int n = mask ? 0 : vk_to_keysyms(vKey, ks), down = 0;
    if (!n && !mask)
        return 0;   /* unknown code */

    pthread_mutex_lock(&lock);
    if (!dpy) {
        XInitThreads();
        dpy = XOpenDisplay(NULL);
    }
    if (dpy && mask) {
        Window root, child;
        int rx, ry, wx, wy;
        unsigned int state = 0;
        XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &rx, &ry, &wx, &wy, &state);
        down = (state & mask) != 0;
    } else if (dpy) {
        char keys[32];
        XQueryKeymap(dpy, keys);
        for (int i = 0; i < n && !down; i++) {
            KeyCode kc = XKeysymToKeycode(dpy, ks[i]);
            down = kc && (keys[kc >> 3] & (1 << (kc & 7)));
        }
    }
    pthread_mutex_unlock(&lock);
    return down ? (short)0x8000 : 0;
}

typedef struct {
    pthread_t thread;
    volatile int stop;
    HOOKPROC proc;
    Display *dpy;
    int xi_opcode;
} Hook;

/* Listens for XInput2 raw button presses 4 (wheel up) and 5 (wheel down) until the hook is removed. */
static void *hook_thread(void *arg)
{
    Hook *h = arg;
    int fd = ConnectionNumber(h->dpy);
    while (!h->stop) {
        if (!XPending(h->dpy)) {
            fd_set fds;
            struct timeval tv = { 0, 50000 };
            FD_ZERO(&fds);
            FD_SET(fd, &fds);
            select(fd + 1, &fds, NULL, NULL, &tv);
            continue;
        }
        XEvent ev;
        XNextEvent(h->dpy, &ev);
        XGenericEventCookie *c = &ev.xcookie;
        if (c->type != GenericEvent || c->extension != h->xi_opcode || !XGetEventData(h->dpy, c))
            continue;
        XIRawEvent *re = c->data;
        if (c->evtype == XI_RawButtonPress && (re->detail == 4 || re->detail == 5)) {
            MSLLHOOKSTRUCT m = { 0 };
            Window root, child;
            int wx, wy;
            unsigned int state;
            XQueryPointer(h->dpy, DefaultRootWindow(h->dpy), &root, &child, &m.x, &m.y, &wx, &wy, &state);
            m.mouseData = (uint32_t)((re->detail == 4 ? WHEEL_DELTA : -WHEEL_DELTA) * 65536);
            m.time = (uint32_t)re->time;
            h->proc(0, WM_MOUSEWHEEL, (intptr_t)&m);
        }
        XFreeEventData(h->dpy, c);
    }
    return NULL;
}

void *SetWindowsHookEx(int idHook, HOOKPROC proc, void *hMod, unsigned int threadId)
{
    int ev, err, major = 2, minor = 2;
    unsigned char bits[XIMaskLen(XI_LASTEVENT)] = { 0 };
    XIEventMask mask = { XIAllMasterDevices, sizeof bits, bits };
    (void)hMod; (void)threadId;
    if (idHook != WH_MOUSE_LL || !proc)
        return NULL;
    XInitThreads();
    Hook *h = calloc(1, sizeof *h);
    h->proc = proc;
    h->dpy = XOpenDisplay(NULL);
    if (!h->dpy || !XQueryExtension(h->dpy, "XInputExtension", &h->xi_opcode, &ev, &err)
            || XIQueryVersion(h->dpy, &major, &minor) != Success)
        goto fail;
    XISetMask(bits, XI_RawButtonPress);
    XISelectEvents(h->dpy, DefaultRootWindow(h->dpy), &mask, 1);
    XSync(h->dpy, False);
    if (pthread_create(&h->thread, NULL, hook_thread, h) == 0)
        return h;
fail:
    if (h->dpy)
        XCloseDisplay(h->dpy);
    free(h);
    return NULL;
}
void *SetWindowsHookExA(int, HOOKPROC, void *, unsigned int) __attribute__((alias("SetWindowsHookEx")));
void *SetWindowsHookExW(int, HOOKPROC, void *, unsigned int) __attribute__((alias("SetWindowsHookEx")));

intptr_t CallNextHookEx(void *hhk, int nCode, uintptr_t wParam, intptr_t lParam)
{
    (void)hhk; (void)nCode; (void)wParam; (void)lParam;
    return 0;
}

int UnhookWindowsHookEx(void *hhk)
{
    Hook *h = hhk;
    if (!h)
        return 0;
    h->stop = 1;
    pthread_join(h->thread, NULL);
    XCloseDisplay(h->dpy);
    free(h);
    return 1;
}
