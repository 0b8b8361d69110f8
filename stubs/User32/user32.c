/* Stand-in for user32.dll under Mono: the three entry points the main window calls.
 * SetProcessDPIAware: X11 windows are not scaled by the system, so there is nothing to turn
 * off; it reports success. ReleaseCapture / SendMessage: the header drag hands the mouse to
 * the Win32 window manager (WM_NCLBUTTONDOWN, HT_CAPTION); there is no such loop here, so the
 * capture is reported released and the message is not handled (result 0). */

int SetProcessDPIAware(void)
{
    return 1;
}

int ReleaseCapture(void)
{
    return 1;
}

long SendMessage(void *hWnd, int msg, long wParam, long lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
