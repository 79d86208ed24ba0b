// Stand-in for the Ozeki camera SDK: a WPF element that shows the latest frame of its provider.
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Ozeki.Media.MediaHandlers.Video;

namespace Ozeki.Media.Video.Controls
{
    /// <summary>
    /// Shows in its Image each frame the set provider passes while started; Stop blanks the
    /// picture.
    /// </summary>
    public class VideoViewerWPF : Border
    {
        private readonly Image image = new Image();
        private bool started = false;

        public VideoViewerWPF()
        {
            this.Child = this.image;
        }

        public void SetImageProvider(BitmapSourceProvider provider)
        {
            provider.Viewer = this;
        }

        public void Start()
        {
            this.started = true;
        }

        public void Stop()
        {
            this.started = false;
            this.image.Source = null;
        }

        internal void Show(BitmapSource frame)
        {
            if (this.started)
                this.image.Source = frame;
        }
    }
}
