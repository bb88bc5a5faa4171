using System.Windows.Forms;

namespace StarterDesktopSlideShow
{
    //double-buffered list view, no flicker while thumbnails load
    public class ListViewFix : ListView
    {
        public ListViewFix()
        {
            // DoubleBuffered is protected, so it can only be set from a subclass.
            DoubleBuffered = true;
        }
    }
}
