/* Stands in for Windows' user32.dll on this machine (built into libuser32.so by winhost):
   only the calls StarterDesktopSlideShow makes. The desktop wallpaper is printed, not set. */
#include <stdio.h>

#define SPI_SETDESKWALLPAPER 20

int SystemParametersInfo(int uAction, int uParam, const char *lpvParam, int fuWinIni)
{
    if (uAction == SPI_SETDESKWALLPAPER)
    {
        printf("wallpaper: %s\n", lpvParam);
        fflush(stdout);
    }
    return 1;
}

int RegisterHotKey(void *hWnd, int id, int fsModifiers, int vk)
{
    return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
    return 1;
}
