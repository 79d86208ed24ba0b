// Stand-in for the Ozeki camera SDK: the connector that carries frames from one handler to another.
using System;
using System.Windows.Media.Imaging;

namespace Ozeki.Media.MediaHandlers
{
    /// <summary>
    /// Anything that sends or takes frames: a camera, the motion detector or the viewer's provider.
    /// </summary>
    public class VideoHandler
    {
        internal event Action<BitmapSource> FrameSent;

        protected void Send(BitmapSource frame)
        {
            if (this.FrameSent != null)
                this.FrameSent(frame);
        }

        internal virtual void Receive(BitmapSource frame)
        {
        }
    }

    public class MediaConnector
    {
        /// <summary>
        /// Every frame that source sends reaches target until the two are disconnected.
        /// </summary>
        public void Connect(VideoHandler source, VideoHandler target)
        {
            source.FrameSent += target.Receive;
        }

        public void Disconnect(VideoHandler source, VideoHandler target)
        {
            source.FrameSent -= target.Receive;
        }
    }
}
