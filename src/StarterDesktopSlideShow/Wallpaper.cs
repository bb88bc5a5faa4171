/*
 * Sets the desktop wallpaper by first writing the tile and style strings under HKCU Control
 * Panel\Desktop and then calling SystemParametersInfo, which applies the stored layout and
 * broadcasts the change. aLayouts pairs those two strings with the settings window's layout list
 * indices, and the two Get methods convert one way and the other.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace StarterDesktopSlideShow
{
    public static class Wallpaper
    {
        const int SPI_SETDESKWALLPAPER = 20;
        const int SPIF_UPDATEINIFILE = 0x01;
        const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        //TileWallpaper, WallpaperStyle in the order of cmbImageLayout: Center, Tile, Stretch, Fit, Fill
        static readonly string[,] aLayouts = { { "0", "0" }, { "1", "0" }, { "0", "2" }, { "0", "6" }, { "0", "10" } };

        /// <summary>
        /// An index outside 0 to 4 throws IndexOutOfRangeException.
        /// </summary>
        public static void GetImageLayoutParams(int iIndex, out string TileWallpaper, out string WallpaperStyle)
        {
            TileWallpaper = aLayouts[iIndex, 0];
            WallpaperStyle = aLayouts[iIndex, 1];
        }

        /// <summary>
        /// Returns -1 for a pair not in the table, e.g. tile "1" with style "2".
        /// </summary>
        public static int GetcmbImageLayoutIndex(string TileWallpaper, string WallpaperStyle)
        {
            for (int i = 0; i < aLayouts.GetLength(0); i++)
            {
                if (aLayouts[i, 0] == TileWallpaper && aLayouts[i, 1] == WallpaperStyle) return i;
            }
            return -1;
        }

        public static void SetWallpaper(string cPath, string TileWallpaper, string WallpaperStyle)
        {
            RegistryKey objRegistryKey = Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
            objRegistryKey.SetValue("TileWallpaper", TileWallpaper);
            objRegistryKey.SetValue("WallpaperStyle", WallpaperStyle);
            objRegistryKey.Close();
            // SPIF_UPDATEINIFILE keeps the choice across sessions and SPIF_SENDWININICHANGE
            // notifies open windows; the return value is not read.
            SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, cPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }
    }
}
