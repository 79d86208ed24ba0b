// Stand-in for the Ozeki camera SDK: a webcam over the pictures in the folder Camera of the working
// folder, sent as frames one after the other and over again.
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Ozeki.Media.MediaHandlers
{
    public class WebCamera : VideoHandler
    {
        private static readonly string[] pictureExtensions = { ".png", ".jpg", ".jpeg", ".bmp" };
        private readonly BitmapSource[] pictures;
        private readonly DispatcherTimer dispatcherTimer_Frame = new DispatcherTimer();
        private int nextPicture = 0;

        private WebCamera(BitmapSource[] pictures)
        {
            this.pictures = pictures;
            // Four frames a second, sent on the UI thread.
            this.dispatcherTimer_Frame.Interval = TimeSpan.FromMilliseconds(250);
            this.dispatcherTimer_Frame.Tick += dispatcherTimer_Frame_Tick;
        }

        /// <summary>
        /// Returns null, as for no webcam attached, when the folder Camera is missing or holds no
        /// picture. The pictures are read in name order.
        /// </summary>
        public static WebCamera GetDefaultDevice()
        {
            if (!Directory.Exists("Camera"))
                return null;

            var pictures = Directory.GetFiles("Camera")
                .Where(file => pictureExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                .OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => (BitmapSource)BitmapFrame.Create(new Uri(Path.GetFullPath(file)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad))
                .ToArray();
            if (pictures.Length == 0)
                return null;

            return new WebCamera(pictures);
        }

        public void Start()
        {
            this.dispatcherTimer_Frame.Start();
        }

        public void Stop()
        {
            this.dispatcherTimer_Frame.Stop();
        }

        public void Dispose()
        {
            this.Stop();
        }

        private void dispatcherTimer_Frame_Tick(object sender, EventArgs e)
        {
            this.Send(this.pictures[this.nextPicture]);
            this.nextPicture = (this.nextPicture + 1) % this.pictures.Length;
        }
    }
}
