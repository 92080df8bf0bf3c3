/* Stand-in for Windows' user32.dll system-menu calls, which do not exist under Mono on Linux.
   Mapped by the <dllmap> in src/App.config. There is no system menu under X11: its commands
   reach MainForm as WM_SYSCOMMAND messages. */
#include <stdint.h>

void *GetSystemMenu(void *hWnd, int bRevert) { return (void *)(intptr_t)1; }
int InsertMenu(void *hMenu, int pos, int flags, int id, const void *text) { return 1; }
int ModifyMenu(void *hMenu, int pos, int flags, int id, const void *text) { return 1; }
