/*
 * Creates, or with /F replaces, a scheduled task named cName that runs the quoted cPath through
 * schtasks.exe with a one-time 00:00 trigger, waiting until schtasks exits; lHighest adds the
 * highest run level.
 */
using System.Diagnostics;

namespace StarterDesktopSlideShow
{
    //on-demand scheduled task, started at logon by "schtasks.exe /RUN /TN name"
    public class ElevatedTask
    {
        public void CreateTask(string cPath, string cName, bool lHighest)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "schtasks.exe";
            info.Arguments = "/Create /F /TN \"" + cName + "\" /TR \"\\\"" + cPath + "\\\"\" /SC ONCE /ST 00:00" + (lHighest ? " /RL HIGHEST" : "");
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            Process.Start(info).WaitForExit();
        }
    }
}
