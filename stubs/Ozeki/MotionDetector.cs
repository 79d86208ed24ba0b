// Stand-in for the Ozeki camera SDK: a motion detector that compares each frame with the one before.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ozeki.Media.MediaHandlers.Video
{
    public enum HighlightMotion
    {
        None,
        Highlight
    }

    public enum MotionColor
    {
        Red
    }

    public class MotionDetectionEvent : EventArgs
    {
        internal MotionDetectionEvent(bool detection)
        {
            this.Detection = detection;
        }

        public bool Detection { get; private set; }
    }

    public class MotionDetector : VideoHandler
    {
        private bool started = false;
        private bool motion = false;
        private int[] previousBrightness;

        /// <summary>
        /// Raised with Detection true when motion starts and false when it stops.
        /// </summary>
        public event EventHandler<MotionDetectionEvent> MotionDetection;

        // A pixel has moved when its brightness (0 to 255) changes by more than this.
        public int PixelIntensitySensitivy { get; set; } = 20;

        // A frame shows motion when more than this percent of its pixels have moved.
        public double PixelAmountSensitivy { get; set; } = 5;

        public HighlightMotion HighlightMotion { get; set; }

        public MotionColor MotionColor { get; set; }

        public void Start()
        {
            this.started = true;
        }

        /// <summary>
        /// Forgets the last frame and the motion state, so the next Start begins afresh.
        /// </summary>
        public void Stop()
        {
            this.started = false;
            this.motion = false;
            this.previousBrightness = null;
        }

        public void Dispose()
        {
            this.Stop();
        }

        /// <summary>
        /// Every frame is passed on; while started, the moved pixels are painted in MotionColor
        /// when HighlightMotion is Highlight.
        /// </summary>
        internal override void Receive(BitmapSource frame)
        {
            if (this.started)
            {
                frame = this.DetectMotion(frame);
            }
            this.Send(frame);
        }

        private BitmapSource DetectMotion(BitmapSource frame)
        {
            var bgra = new FormatConvertedBitmap(frame, PixelFormats.Bgra32, null, 0);
            int stride = bgra.PixelWidth * 4;
            var pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);

            var brightness = new int[bgra.PixelWidth * bgra.PixelHeight];
            // A picture of another size has no pixels to compare with.
            bool compare = this.previousBrightness != null && this.previousBrightness.Length == brightness.Length;
            bool highlight = this.HighlightMotion == HighlightMotion.Highlight;
            var color = (Color)ColorConverter.ConvertFromString(this.MotionColor.ToString());
            int moved = 0;
            for (int i = 0; i < brightness.Length; i++)
            {
                int p = i * 4;
                brightness[i] = (pixels[p + 2] * 299 + pixels[p + 1] * 587 + pixels[p] * 114) / 1000;
                if (compare && Math.Abs(brightness[i] - this.previousBrightness[i]) > this.PixelIntensitySensitivy)
                {
                    moved++;
                    if (highlight)
                    {
                        pixels[p] = color.B;
                        pixels[p + 1] = color.G;
                        pixels[p + 2] = color.R;
                        pixels[p + 3] = color.A;
                    }
                }
            }
            this.previousBrightness = brightness;

            bool motion = moved * 100.0 > this.PixelAmountSensitivy * brightness.Length;
            if (motion != this.motion)
            {
                this.motion = motion;
                if (this.MotionDetection != null)
                    this.MotionDetection(this, new MotionDetectionEvent(motion));
            }

            if (moved == 0 || !highlight)
                return frame;
            return BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, frame.DpiX, frame.DpiY, PixelFormats.Bgra32, null, pixels, stride);
        }
    }
}
