/* A stand-in for Windows' user32.dll, holding GetAsyncKeyState only: the add-in asks it whether Esc is held.
   The key's state is read from the X server. The build makes it libuser32.so, where Mono finds "user32.dll". */
#include <X11/Xlib.h>
#include <X11/keysym.h>

short GetAsyncKeyState(int vKey)
{
    static Display *display;
    char keys[32];
    KeyCode code;

    /* 0x1B is VK_ESCAPE, the only key that the add-in asks for */
    if (vKey != 0x1B || (!display && !(display = XOpenDisplay(NULL))))
    {
        return 0;
    }
    XQueryKeymap(display, keys);
    code = XKeysymToKeycode(display, XK_Escape);
    return (keys[code / 8] >> (code % 8)) & 1 ? (short)0x8000 : 0;
}
