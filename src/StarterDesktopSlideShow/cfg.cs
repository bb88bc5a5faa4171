/*
 * Keeps every setting as a string value under HKCU plus cRegistryPath, opening and closing the key
 * on each call. cRegistryPath is a public static field that DummyForm.ChangeWallpaper and the
 * tests repoint, so each call uses whatever it holds at that moment.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace StarterDesktopSlideShow
{
    //settings store: string values under HKCU\cRegistryPath
    public static class cfg
    {
        public static string cRegistryPath = "Software\\" + Application.ProductName;

        public static string GetSettings(string cName, string cDefault)
        {
            RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey(cRegistryPath);
            // With no key yet, every name yields its default.
            if (objRegistryKey == null) return cDefault;
            // Non-string values come back through ToString.
            string s = objRegistryKey.GetValue(cName, cDefault).ToString();
            objRegistryKey.Close();
            return s;
        }

        public static void SetSettings(string cName, string cValue)
        {
            // CreateSubKey makes the key on the first write.
            RegistryKey objRegistryKey = Registry.CurrentUser.CreateSubKey(cRegistryPath);
            objRegistryKey.SetValue(cName, cValue);
            objRegistryKey.Close();
        }

        public static void DeleteSettings(string cName)
        {
            RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey(cRegistryPath, true);
            if (objRegistryKey == null) return;
            // false makes a missing value no error.
            objRegistryKey.DeleteValue(cName, false);
            objRegistryKey.Close();
        }

        //values of all names under the key
        public static string[] GetAllValues()
        {
            RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey(cRegistryPath);
            // A missing key gives an empty array; value names are dropped and the order is the
            // registry's.
            if (objRegistryKey == null) return new string[0];
            string[] aNames = objRegistryKey.GetValueNames();
            string[] aValues = new string[aNames.Length];
            for (int i = 0; i < aNames.Length; i++)
            {
                aValues[i] = objRegistryKey.GetValue(aNames[i], "").ToString();
            }
            objRegistryKey.Close();
            return aValues;
        }
    }
}
