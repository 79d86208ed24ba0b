// Stand-in for the Ozeki camera SDK: hands the frames that it is sent to the viewer that it is set on.
using System.Windows.Media.Imaging;
using Ozeki.Media.Video.Controls;

namespace Ozeki.Media.MediaHandlers.Video
{
    public class BitmapSourceProvider : VideoHandler
    {
        internal VideoViewerWPF Viewer;

        internal override void Receive(BitmapSource frame)
        {
            if (this.Viewer != null)
                this.Viewer.Show(frame);
        }
    }
}
