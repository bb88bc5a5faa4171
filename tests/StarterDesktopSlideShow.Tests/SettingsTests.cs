/*
 * Checks the settings store that both forms use, and the two-way mapping between layout indexes
 * and the Windows TileWallpaper and WallpaperStyle values.
 */
using System;
using StarterDesktopSlideShow;
using Xunit;

namespace StarterDesktopSlideShow.Tests
{
    //the settings store and the image layouts that both forms rest on
    public class SettingsTests : Host
    {
        [Fact]
        public void SettingsWorkBeforeTheKeyExistsAndDeleteRestoresTheDefault()
        {
            Assert.Equal("d", cfg.GetSettings("x", "d"));
            Assert.Empty(cfg.GetAllValues());
            // Deleting a key that was never set must not throw.
            cfg.DeleteSettings("x");
            cfg.SetSettings("x", "1");
            cfg.SetSettings("y", "2");
            Assert.Equal("1", cfg.GetSettings("x", "d"));
            string[] aValues = cfg.GetAllValues();
            // GetAllValues has no fixed order, so the values are sorted before comparing.
            Array.Sort(aValues);
            Assert.Equal(new string[] { "1", "2" }, aValues);
            cfg.DeleteSettings("x");
            Assert.Equal("d", cfg.GetSettings("x", "d"));
        }

        [Fact]
        public void LayoutsMapToTheWindowsValuesAndBack()
        {
            // Each row is the tile/style pair for one index, e.g. index 1 gives tile 1 style 0,
            // index 3 gives 0 and 6. Each pair must also map back to its index.
            string[,] aExpected = { { "0", "0" }, { "1", "0" }, { "0", "2" }, { "0", "6" }, { "0", "10" } };
            for (int i = 0; i < 5; i++)
            {
                string TileWallpaper, WallpaperStyle;
                Wallpaper.GetImageLayoutParams(i, out TileWallpaper, out WallpaperStyle);
                Assert.Equal(aExpected[i, 0] + "/" + aExpected[i, 1], TileWallpaper + "/" + WallpaperStyle);
                Assert.Equal(i, Wallpaper.GetcmbImageLayoutIndex(TileWallpaper, WallpaperStyle));
            }
        }
    }
}
