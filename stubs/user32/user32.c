/* Stand-in for the one Windows user32.dll entry point that the layout view (013_Template ucViewerLayout) calls:
 * LockWindowUpdate, which only pauses the redrawing of a window while the layout cells are created. Built with gcc
 * as libuser32.so beside Template.dll (Template.csproj); on this machine windows are drawn by Mono's WinForms, so
 * there is nothing to pause and the call reports success. */
int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}
