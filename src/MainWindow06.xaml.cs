/*
 * Runs a full-screen video player that loops a house video and switches to paid videos when a USB
 * camera sees motion, while keeping its own window in front. Window_Loaded copies the source
 * videos into working files via loadvideos, sizes the window, starts two timers and, when
 * MotionDetection is on, builds the camera chain of webcam, MotionDetector and
 * BitmapSourceProvider shown in a VideoViewerWPF. media01 plays the house loop and steps
 * moviecounter through eight groups in media01_MediaEnded. A motion event raises the btnPaidAd
 * click, which hides media01 and plays the next paid file on media02 until media02_MediaEnded
 * shows media01 again. PlayingPaid and PaidPlayed are shared by these handlers so a paid video is
 * not restarted while it plays, and each paid start is counted by TrackPlay and listed in
 * lsbStats.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Ozeki.Media.IPCamera;
using Ozeki.Media.MediaHandlers;
using Ozeki.Media.MediaHandlers.Video;
using Ozeki.Media.Video.Controls;

namespace WpfSingagePlayer06
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region two movies on repeat
        /// <summary>
        /// Gates camera setup, camera teardown, the slider defaults and the sensitivity slider
        /// handlers. No shown code assigns it, so it stays true.
        /// </summary>
        public bool MotionDetection = true;
        public string computername = "";
        public string computerDescription = "";
        public string version = "";
        /// <summary>
        /// Replaced by a new timer in Window_Loaded; this first instance is never started.
        /// </summary>
        private DispatcherTimer dispatcherTimer_Kill = new DispatcherTimer();
        /// <summary>
        /// Also replaced in Window_Loaded, and started again by media01_MediaEnded each time the
        /// group count returns to 0.
        /// </summary>
        private DispatcherTimer dispatcherTimer_Show_Identity = new DispatcherTimer();
        /// <summary>
        /// Slot (0 to 3) of the next paid video for btnPaidAd_Click; it reaches 4 after slot 3 and
        /// is set back to 0 on the next call.
        /// </summary>
        int currentPaidVideo = 0;
        /// <summary>
        /// Set to moviecounter when a paid video starts on media02.
        /// </summary>
        int currentLocalVideo = 0;
        System.Uri CurrentPaidVideoURI;
        System.Uri CurrentLocalVideoURI;
        /// <summary>
        /// True while media02 plays a paid video; btnPaidAd_Click returns at once while it is set,
        /// and both MediaEnded handlers clear it.
        /// </summary>
        bool PlayingPaid = false;
        /// <summary>
        /// Set and cleared together with PlayingPaid; btnPaidAd_Click starts a paid video only
        /// while it is false.
        /// </summary>
        bool PaidPlayed = false;
        bool PaidDup = true;
        public string ad01 = "Videos/LongVersionJune2015.wmv";
        /// <summary>
        /// ad0 to ad3 count starts of paid slots 0 to 3 through TrackPlay and are listed as Ad-1 to
        /// Ad-4.
        /// </summary>
        int ad0 = 0;
        int ad1 = 0;
        int ad2 = 0;
        int ad3 = 0;
        #endregion

        /// <summary>
        /// Group number of the house loop, 0 to 7, advanced each time media01 ends.
        /// </summary>
        int moviecounter = 0;

        /// <summary>
        /// Primary screen size from SystemParameters, in device-independent units, used to size the
        /// window and both players.
        /// </summary>
        public double oriscreenwidth;
        public double oriscreenheight;
        public double screenwidth;
        public double screenheight;

        /// <summary>
        /// Camera chain objects created by Ozeki_Loaded. ConnectUSBCamera, CleanUpUSBCamera and
        /// StopMotionDetection use them directly, so they need Ozeki_Loaded to have run first.
        /// </summary>
        private VideoViewerWPF _videoViewerWpf;
        private BitmapSourceProvider _provider;
        private IIPCamera _ipCamera;
        private WebCamera _webCamera;
        private MediaConnector _connector;
        private MotionDetector _detector;

        public MainWindow()
        {
            InitializeComponent();
        }
        private void media01_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Moves the house loop to the next of eight groups each time media01 finishes. The count
        /// wraps from 8 to 0; groups 2 and 7 play PaidMedia01.wmv and PaidMedia02.wmv inside
        /// media01, and the other groups replay the house file. For example, at count 7 the
        /// increment gives 8, which wraps to 0, so the identity timer restarts and the house file
        /// plays. Videos played here do not go through TrackPlay, so the ad counters leave them
        /// out.
        /// </summary>
        private void media01_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Clearing both flags here means the next motion event can start a paid video on
            // media02.
            PlayingPaid = false;
            PaidPlayed = false;

            moviecounter = moviecounter + 1;

            media01.Stop();
            // Keeps moviecounter in the range 0 to 7.
            if (moviecounter >= 8)
            {
                moviecounter = 0;
            }

            if (moviecounter == 0)
            {
                // Restarts the 8-second identity timer, so dispatcherTimer_Show_Identity_Tick
                // hides the box again about 8 seconds after group 0 begins.
                dispatcherTimer_Show_Identity.Start();
                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
                // PlayingPaid was set false at the top of this handler, so the box is made visible
                // here.
                if (!this.PlayingPaid)
                    txtComputerName.Visibility = Visibility.Visible;
            }
            else if (moviecounter == 1)
            {
                // Groups 1 to 7 each show or hide the group label through showmedialevel before
                // their video starts.
                this.showmedialevel();

                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 2)
            {
                this.showmedialevel();
                // Group 2 plays the first paid working file in media01, which is the same file as
                // paid slot 0 on media02.
                media01.Source = new Uri("PaidMedia01.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 3)
            {
                this.showmedialevel();
                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 4)
            {
                this.showmedialevel();
                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 5)
            {
                this.showmedialevel();
                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 6)
            {
                this.showmedialevel();
                media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
            }
            else if (moviecounter == 7)
            {
                this.showmedialevel();
                // Group 7 is the last group; when this video ends, the count wraps to 0.
                media01.Source = new Uri("PaidMedia02.wmv", UriKind.Relative); 
                media01.Play();
            }
        }

        /// <summary>
        /// With the option off the box is only hidden, so it keeps the identity line for group 0.
        /// PadLeft gives a three-digit group, for example 3 becomes "003".
        /// </summary>
        public void showmedialevel()
        {
            // IsChecked is a nullable bool, so comparing it with true treats an undetermined state
            // the same as off.
            if (this.btnRadioShowMovieLevel.IsChecked == true)
            {
                this.txtComputerName.Visibility = Visibility.Visible;
                // For example, group 5 shows ".. Movie group: 005)  ".
                this.txtComputerName.Text = ".. Movie group: " + moviecounter.ToString().PadLeft(3, '0') + ")  ";
            }
            else
            {
                this.txtComputerName.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// A failed house video sets the group back to 0 and plays the house video again, so the
        /// cycle counts from the start again.
        /// </summary>
        private void media01_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            moviecounter = 0;
            media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative); media01.Play();
        }
        /// <summary>
        /// Passes the event to media01_MediaFailed, so both failure handlers reset the cycle in the
        /// same way.
        /// </summary>
        private void media01_MediaFailed_1(object sender, ExceptionRoutedEventArgs e)
        {
            media01_MediaFailed(sender, e);
        }


        /// <summary>
        /// Startup order matters: the single-instance check runs first, then loadvideos writes the
        /// working files that media01 opens at the end, then layout, timers, slider defaults and
        /// the camera chain are set up. A missing source video throws out of loadvideos, and
        /// nothing here catches it.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // The list of processes with this name includes the current one, so a length of 2
            // means another copy is already running and this window closes without loading
            // anything.
            var currentProcessName = Process.GetCurrentProcess().ProcessName;
            var processesByName = Process.GetProcessesByName(currentProcessName);

            if (processesByName.Length > 1)
            {
                this.Close();
                return;
            }

            loadvideos();


            computername = System.Environment.MachineName;

            // A low opacity keeps the identity line faint over the video.
            txtComputerName.Opacity = 0.2;
            // moviecounter is still 0 here, so the line ends in "000)".
            txtComputerName.Text = ".. Cyvito: " + this.computername + "  " + moviecounter.ToString().PadLeft(3, '0') + ")  ";

            oriscreenwidth = SystemParameters.PrimaryScreenWidth;
            oriscreenheight = SystemParameters.PrimaryScreenHeight;

            this.Height = this.oriscreenheight;
            this.Width = this.oriscreenwidth;

            this.media01.Height = this.oriscreenheight;
            this.media01.Width = this.oriscreenwidth;

            this.media02.Height = this.oriscreenheight;
            this.media02.Width = this.oriscreenwidth;

            // The timers are built again here so each Tick handler is attached to the instance
            // that is actually started; this one fires every 30 seconds.
            dispatcherTimer_Kill = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer_Kill.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer_Kill.Interval = new TimeSpan(0, 0, 0, 30);
            dispatcherTimer_Kill.Start();

            // Fires every 8 seconds until its handler stops it once no paid video is playing.
            dispatcherTimer_Show_Identity = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer_Show_Identity.Tick += new EventHandler(dispatcherTimer_Show_Identity_Tick);
            dispatcherTimer_Show_Identity.Interval = new TimeSpan(0, 0, 0, 8);
            dispatcherTimer_Show_Identity.Start();

            // GuiThread queues the action with BeginInvoke, so it runs after this handler returns.
            // By then Ozeki_Loaded has created _detector, which the slider ValueChanged handlers
            // write to.
            GuiThread(() =>
            {
                opacity_slider.Value = 0;
                if (MotionDetection)
                {
                    PixelAmountSensitivy.Value = 50;
                    PixelIntensitySenstivy.Value = 50;
                }
            });

            // ..Check for cameras
            if (MotionDetection)
            {
                // Ozeki_Loaded must come first because ConnectUSBCamera connects the _connector,
                // _detector and _provider it creates.
                Ozeki_Loaded();
                ConnectUSBCamera();
            }

            // The house loop plays muted; media02 is also set to volume 0 in btnPaidAd_Click.
            media01.Source = new Uri("TempPlayingMedia1.wmv", UriKind.Relative);
            media01.Volume = 0;
            media01.Play();
        }
        /// <summary>
        /// Stops and releases the camera chain when the window unloads, then closes both players.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // ..Check for cameras
            if (MotionDetection)
            {
                StopMotionDetection();
                CleanUpUSBCamera();
            }
            media01.Close();
            media02.Close();
        }
        /// <summary>
        /// Every 30 seconds, ends every local process named iexplore, chrome, SignagePlayer or
        /// WatchdogDesktop. Then it brings this window back to the front and maximizes it. Any
        /// exception for one process, for example when it has already exited or access is refused,
        /// is ignored so the loop goes on to the rest.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // "." stands for the local machine.
            foreach (Process process in Process.GetProcesses("."))
            {
                try
                {
                    if (process.ProcessName == "iexplore")
                    {
                        if (process != null)
                        {
                            process.Kill();
                        }
                    }
                    if (process.ProcessName == "chrome")
                    {
                        if (process != null)
                        {
                            process.Kill();
                        }
                    }
                    if (process.ProcessName == "SignagePlayer")
                    {
                        if (process != null)
                        {
                            process.Kill();
                        }
                    }
                    if (process.ProcessName == "WatchdogDesktop")
                    {
                        if (process != null)
                        {
                            process.Kill();
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            // Runs after the loop on every tick, so the window is pulled back in front even when
            // nothing was ended.
            this.mainWindow.Activate();
            this.WindowState = System.Windows.WindowState.Maximized;

        }

        /// <summary>
        /// Hides the identity box and stops the timer only when no paid video is playing. While
        /// PlayingPaid is true, the timer keeps firing every 8 seconds and tries again.
        /// </summary>
        private void dispatcherTimer_Show_Identity_Tick(object sender, EventArgs e)
        {
            if (PlayingPaid == false)
            {
                this.txtComputerName.Visibility = Visibility.Hidden;
                dispatcherTimer_Show_Identity.Stop();
            }


        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Reached by a button click or by detector_MotionDetection raising the click. The identity
        /// box and the slider are hidden and media02 is muted on every call, even one that then
        /// returns early. Paid slots rotate as 0 to PaidMedia01, 1 to PaidMedia02, 2 to PaidMedia03
        /// and 3 to PaidMedia01 again. For example, the fourth start plays slot 3 and leaves
        /// currentPaidVideo at 4; the next call sets it back to 0 and plays PaidMedia01.
        /// </summary>
        private void btnPaidAd_Click(object sender, RoutedEventArgs e)
        {
            txtComputerName.Visibility = Visibility.Hidden;

            GuiThread(() =>
            {
                opacity_slider.Value = 0;
                opacity_slider.Opacity = 0;
            });

            media02.Volume = 0;

            // Further motion events during a paid video end here, so the video is not restarted.
            if (PlayingPaid == true)
            {
                return;
            }

            if (currentPaidVideo > 3)
            {
                currentPaidVideo = 0;
            }

            if (PaidPlayed == false)
            {
                currentLocalVideo = moviecounter;

                // media01 is only hidden, not paused, so the house loop keeps running behind
                // media02.
                media01.Visibility = Visibility.Hidden;
                media02.Visibility = Visibility.Visible;


                if (currentPaidVideo == 0)
                {
                    media02.Source = new Uri("PaidMedia01.wmv", UriKind.Relative);
                    CurrentPaidVideoURI = media01.Source;
                    media02.Play();

                    PaidPlayed = true;
                    PlayingPaid = true;
                    currentPaidVideo = currentPaidVideo + 1;
                    // Each branch counts its slot, and TrackPlay refreshes the stats list.
                    TrackPlay(0);
                }
                else if (currentPaidVideo == 1)
                {
                    media02.Source = new Uri("PaidMedia02.wmv", UriKind.Relative);

                    CurrentPaidVideoURI = media01.Source;
                    media02.Play();
                    PaidPlayed = true;
                    PlayingPaid = true;
                    currentPaidVideo = currentPaidVideo + 1;
                    TrackPlay(1);
                }
                else if (currentPaidVideo == 2)
                {
                    media02.Source = new Uri("PaidMedia03.wmv", UriKind.Relative);
                    CurrentPaidVideoURI = media01.Source;
                    media02.Play();
                    PaidPlayed = true;
                    PlayingPaid = true;
                    currentPaidVideo = currentPaidVideo + 1;
                    TrackPlay(2);
                }
                else if (currentPaidVideo == 3)
                {
                    media02.Source = new Uri("PaidMedia01.wmv", UriKind.Relative);
                    CurrentPaidVideoURI = media01.Source;
                    media02.Play();
                    PaidPlayed = true;
                    PlayingPaid = true;
                    currentPaidVideo = currentPaidVideo + 1;
                    TrackPlay(3);
                }
                else
                {
                    currentPaidVideo = 0;
                }
            }
        }

        /// <summary>
        /// Builds the version text and the description text for this machine. The version comes
        /// from the network deployment API; when the application is not network-deployed,
        /// InvalidDeploymentException is caught and the version text holds the exception text.
        /// </summary>
        public void RetrieveComputerProps()
        {
            version = null;
            try {
                version = "   Version: (" + System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString() + ")";
            }
            catch (System.Deployment.Application.InvalidDeploymentException ex)
            {
                version = " ( No version )" + ex.ToString();
            }
            string key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\lanmanserver\parameters";
            // Reads the server comment value from the registry; when the value is missing, null is
            // returned and becomes an empty string on the next line.
            var val = (string)Microsoft.Win32.Registry.GetValue(key, "srvcomment", null);
            string description = (val ?? "").Trim();

            IPAddress[] ipAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            // Appends each IPv4 address as "   IP: <address>" and trims the result. With no
            // comment and one IPv4 address, the text becomes "IP: <address>".
            foreach (var address in ipAddresses)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    Console.WriteLine("IP address : " + address);
                    description += "   IP: " + address;
                    description = description.Trim();
                }
            }

            // Without a comment or an IPv4 address, computerDescription is empty; otherwise it is
            // wrapped as "  Description: (...)   ".
            if (description.Length == 0)
            {
                computerDescription = "";
            }
            else
            {
                this.computerDescription = "  Description: (" + description + ")   ";
            }
        }

        /// <summary>
        /// Adds one to the counter of paid slot 0 to 3; any other value changes no counter. In
        /// every case it raises the btnStats click so lsbStats shows the new totals at once.
        /// </summary>
        private void TrackPlay(int Played)
        {
            if (Played == 0)
            {
                ad0 = ad0 + 1;


            }
            if (Played == 1)
            {
                ad1 = ad1 + 1;
            }
            if (Played == 2)
            {
                ad2 = ad2 + 1;
            }
            if (Played == 3)
            {
                ad3 = ad3 + 1;
            }
            this.btnStats.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Rebuilds the list from the four counters, numbered from 1, so slot 0 appears as "Ad-1".
        /// </summary>
        private void btnStats_Click(object sender, RoutedEventArgs e)
        {
            lsbStats.Items.Clear();
            lsbStats.Items.Add("Ad-1 " + ad0.ToString());
            lsbStats.Items.Add("Ad-2 " + ad1.ToString());
            lsbStats.Items.Add("Ad-3 " + ad2.ToString());
            lsbStats.Items.Add("Ad-4 " + ad3.ToString());
        }

        private void btnStats_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void btnClose_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Connects the default webcam to the detector and the detector to the provider that feeds
        /// the viewer. With no camera, it returns before the viewer and detection start, so no
        /// motion events arrive and paid videos start only from the button.
        /// </summary>
        private void ConnectUSBCamera()
        {
            _webCamera = WebCamera.GetDefaultDevice();
            if (_webCamera == null)
                return;

            _connector.Connect(_webCamera, _detector);
            _connector.Connect(_detector, _provider);

            _webCamera.Start();
            _videoViewerWpf.Start();
            this.StartMotionDetection();
        }
        private void DisconnectUSBCamera_Click(object sender, RoutedEventArgs e)
        {
            CleanUpUSBCamera();
        }
        /// <summary>
        /// The viewer is stopped even when no camera was found. The camera and pipeline are
        /// released only if one was connected, and the camera is then forgotten, so a second
        /// clean-up releases nothing again.
        /// </summary>
        private void CleanUpUSBCamera()
        {
            _videoViewerWpf.Stop();

            if (_webCamera == null)
                return;

            _webCamera.Stop();
            _webCamera.Dispose();

            _connector.Disconnect(_webCamera, _detector);
            _connector.Disconnect(_detector, _provider);

            _detector.Stop();
            _webCamera = null;
        }
        /// <summary>
        /// Adds a stretched viewer with a black background to CameraBox and binds it to _provider,
        /// so _provider must already exist, as Ozeki_Loaded ensures.
        /// </summary>
        void SetVideoViewer()
        {
            _videoViewerWpf = new VideoViewerWPF()
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Background = Brushes.Black
            };

            CameraBox.Children.Add(_videoViewerWpf);
            _videoViewerWpf.SetImageProvider(_provider);
        }

        /// <summary>
        /// Queues the action on the window's dispatcher without waiting. This moves detector
        /// callbacks onto the UI thread and defers work until the current handler has finished.
        /// </summary>
        private void GuiThread(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        
        /// <summary>
        /// Sets red highlighting, subscribes to motion events and starts the detector. The amount
        /// slider takes the detector's current intensity value; when this changes the slider,
        /// PixelAmountSensitivy_ValueChanged writes that number into the detector's
        /// PixelAmountSensitivy. Intensity is then set to 17. At startup, the action queued in
        /// Window_Loaded runs later and sets the intensity slider to 50; if that changes the
        /// slider, its handler replaces 17 with 50.
        /// </summary>
        private void StartMotionDetection()
        {
            _detector.HighlightMotion = HighlightMotion.Highlight;
            _detector.MotionColor = MotionColor.Red;
            _detector.MotionDetection += detector_MotionDetection;

            PixelAmountSensitivy.Value = _detector.PixelIntensitySensitivy;

            _detector.Start();

            _detector.PixelIntensitySensitivy = 17;
        }
        /// <summary>
        /// Unsubscribes before disposing, so the disposed detector cannot call back into this
        /// window.
        /// </summary>
        private void StopMotionDetection()
        {
            _detector.Stop();
            _detector.MotionDetection -= detector_MotionDetection;
            _detector.Dispose();
        }
        /// <summary>
        /// Each detection that reports motion sets the label and raises the btnPaidAd click through
        /// GuiThread, on the window's dispatcher. btnPaidAd_Click ignores detections that arrive
        /// while a paid video plays.
        /// </summary>
        private void detector_MotionDetection(object sender, MotionDetectionEvent e)
        {
            GuiThread(() =>
            {
                if (e.Detection)
                {
                    MotionEventLabel.Content = "Motion Detected";
                    btnPaidAd.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));

                }
                else
                {
                    MotionEventLabel.Content = "Motion Stopped";
                }
            });
        }

        /// <summary>
        /// Creates the connector, the provider and the detector, then the viewer, which needs the
        /// provider.
        /// </summary>
        private void Ozeki_Loaded()
        {
            _connector = new MediaConnector();
            _provider = new BitmapSourceProvider();
            _detector = new MotionDetector();
            SetVideoViewer();


        }
        /// <summary>
        /// Refreshes both labels, truncating the values to int for display, and passes the amount
        /// to the detector as a double.
        /// </summary>
        private void PixelAmountSensitivy_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MotionDetection)
            {
                lblPixelAmountSensitivy.Content = (int)PixelAmountSensitivy.Value;
                lblPixelIntensitySenstivy.Content = (int)PixelIntensitySenstivy.Value;

                _detector.PixelAmountSensitivy = PixelAmountSensitivy.Value;
            }
        }
        /// <summary>
        /// Passes the intensity to the detector truncated to int, for example 42.7 becomes 42.
        /// </summary>
        private void PixelIntensitySenstivy_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MotionDetection)
            {
                lblPixelIntensitySenstivy.Content = (int)PixelIntensitySenstivy.Value;
                _detector.PixelIntensitySensitivy = (int)PixelIntensitySenstivy.Value;
            }
        }

        /// <summary>
        /// Reads the screen size again and fits media01 to the window's Height and Width; media02
        /// keeps the size set in Window_Loaded.
        /// </summary>
        private void mainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            oriscreenwidth = SystemParameters.PrimaryScreenWidth;
            oriscreenheight = SystemParameters.PrimaryScreenHeight;


            this.media01.Height = mainWindow.Height;
            this.media01.Width = mainWindow.Width;
        }
        /// <summary>
        /// Sixteen sets of buffer, file stream, length and memory stream, one set per copy made by
        /// loadvideos and loadvideosFromDisk.
        /// </summary>
        public byte[] data1;
        public byte[] data2;
        public byte[] data3;
        public byte[] data4;
        public byte[] data5;
        public byte[] data6;
        public byte[] data7;
        public byte[] data8;
        public byte[] data9;
        public byte[] data10;
        public byte[] data11;
        public byte[] data12;
        public byte[] data13;
        public byte[] data14;
        public byte[] data15;
        public byte[] data16;

        public FileStream fs1;
        public FileStream fs2;
        public FileStream fs3;
        public FileStream fs4;
        public FileStream fs5;
        public FileStream fs6;
        public FileStream fs7;
        public FileStream fs8;
        public FileStream fs9;
        public FileStream fs10;
        public FileStream fs11;
        public FileStream fs12;
        public FileStream fs13;
        public FileStream fs14;
        public FileStream fs15;
        public FileStream fs16;

        public long length1;
        public long length2;
        public long length3;
        public long length4;
        public long length5;
        public long length6;
        public long length7;
        public long length8;
        public long length9;
        public long length10;
        public long length11;
        public long length12;
        public long length13;
        public long length14;
        public long length15;
        public long length16;

        public MemoryStream stream1;
        public MemoryStream stream2;
        public MemoryStream stream3;
        public MemoryStream stream4;
        public MemoryStream stream5;
        public MemoryStream stream6;
        public MemoryStream stream7;
        public MemoryStream stream8;
        public MemoryStream stream9;
        public MemoryStream stream10;
        public MemoryStream stream11;
        public MemoryStream stream12;
        public MemoryStream stream13;
        public MemoryStream stream14;
        public MemoryStream stream15;
        public MemoryStream stream16;

        /// <summary>
        /// Mirrors the toggle state set in btnRadioShowMovieLevel_MouseDown; showmedialevel reads
        /// IsChecked instead.
        /// </summary>
        public bool displayMovieLevel;

        /// <summary>
        /// Copies each source video under Videos, relative to the current directory, into a working
        /// file there that the players open. FileMode.Create replaces any older copy, and the bytes
        /// are copied unchanged, so a .wmv name does not change the format of an .mp4 or .m4v
        /// source. Copies 4 through 16 all read the same source and all write PaidMedia03.wmv, so
        /// that file ends up holding the bytes written by copy 16. A missing source makes
        /// File.ReadAllBytes throw.
        /// </summary>
        public void loadvideos()
        {
            //1
            data1 = File.ReadAllBytes(@"Videos/CyvitoNovember2015.wmv");
            
            stream1 = new MemoryStream(data1);
            length1 = stream1.Length;
            stream1.Read(data1, 0, (int)length1);

            // Closing the stream releases the file before media01 or media02 opens it.
            fs1 = new FileStream("TempPlayingMedia1.wmv", FileMode.Create);
            fs1.Write(data1, 0, (int)length1);
            fs1.Flush();
            fs1.Close();
            //2
            data2 = File.ReadAllBytes(@"Videos/Paid/AllstateMayhem.mp4");
            stream2 = new MemoryStream(data2);
            length2 = stream2.Length;
            stream2.Read(data2, 0, (int)length2);

            fs2 = new FileStream("PaidMedia01.wmv", FileMode.Create);
            fs2.Write(data2, 0, (int)length2);
            fs2.Flush();
            fs2.Close();
            //3
            data3 = File.ReadAllBytes(@"Videos/Paid/ToyotaPrius.mp4");
            stream3 = new MemoryStream(data3);
            length3 = stream3.Length;
            stream3.Read(data3, 0, (int)length3);

            fs3 = new FileStream("PaidMedia02.wmv", FileMode.Create);
            fs3.Write(data3, 0, (int)length3);
            fs3.Flush();
            fs3.Close();
            //4
            data4 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream4 = new MemoryStream(data4);
            length4 = stream4.Length;
            stream4.Read(data4, 0, (int)length4);

            fs4 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs4.Write(data4, 0, (int)length4);
            fs4.Flush();
            fs4.Close();
            //5
            data5 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream5 = new MemoryStream(data5);
            length5 = stream5.Length;
            stream5.Read(data5, 0, (int)length5);

            fs5 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs5.Write(data4, 0, (int)length4);
            fs5.Flush();
            fs5.Close();
            //6
            data6 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream6 = new MemoryStream(data6);
            length6 = stream6.Length;
            stream6.Read(data6, 0, (int)length6);

            fs6 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs6.Write(data6, 0, (int)length6);
            fs6.Flush();
            fs6.Close();
            //7
            data7 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream7 = new MemoryStream(data7);
            length7 = stream7.Length;
            stream7.Read(data7, 0, (int)length7);

            fs7 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs7.Write(data7, 0, (int)length7);
            fs7.Flush();
            fs7.Close();
            //8
            data8 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream8 = new MemoryStream(data8);
            length8 = stream8.Length;
            stream8.Read(data8, 0, (int)length8);

            fs8 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs8.Write(data8, 0, (int)length8);
            fs8.Flush();
            fs8.Close();
            //9
            data9 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream9 = new MemoryStream(data9);
            length9 = stream9.Length;
            stream9.Read(data9, 0, (int)length9);

            fs9 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs9.Write(data9, 0, (int)length9);
            fs9.Flush();
            fs9.Close();
            //10
            data10 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream10 = new MemoryStream(data10);
            length10 = stream10.Length;
            stream10.Read(data10, 0, (int)length10);

            fs10 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs10.Write(data10, 0, (int)length10);
            fs10.Flush();
            fs10.Close();
            //11
            data11 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream11 = new MemoryStream(data11);
            length11 = stream11.Length;
            stream11.Read(data11, 0, (int)length11);

            fs11 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs11.Write(data11, 0, (int)length11);
            fs11.Flush();
            fs11.Close();
            //12
            data12 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream12 = new MemoryStream(data12);
            length12 = stream12.Length;
            stream12.Read(data12, 0, (int)length12);

            fs12 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs12.Write(data12, 0, (int)length12);
            fs12.Flush();
            fs12.Close();
            //13
            data13 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream13 = new MemoryStream(data13);
            length13 = stream13.Length;
            stream13.Read(data13, 0, (int)length13);

            fs13 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs13.Write(data13, 0, (int)length13);
            fs13.Flush();
            fs13.Close();
            //14
            data14 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream14 = new MemoryStream(data14);
            length14 = stream14.Length;
            stream14.Read(data14, 0, (int)length14);

            fs14 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs14.Write(data14, 0, (int)length14);
            fs14.Flush();
            fs14.Close();
            //15
            data15 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream15 = new MemoryStream(data15);
            length15 = stream15.Length;
            stream15.Read(data15, 0, (int)length15);

            fs15 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs15.Write(data15, 0, (int)length15);
            fs15.Flush();
            fs15.Close();
            //16
            data16 = File.ReadAllBytes(@"Videos/Paid/CyvitoCombo04.m4v");
            stream16 = new MemoryStream(data11);
            length16 = stream16.Length;
            stream16.Read(data16, 0, (int)length16);

            fs16 = new FileStream("PaidMedia03.wmv", FileMode.Create);
            fs16.Write(data11, 0, (int)length11);
            fs16.Flush();
            fs16.Close();
        }
        /// <summary>
        /// Does the same copying from C:\Videos, but writes TempPlayingMedia1.wmv through
        /// TempPlayingMedia16.wmv. Of these, the playback handlers open only TempPlayingMedia1.wmv.
        /// Windows accepts the mix of backslash and slash in these paths.
        /// </summary>
        public void loadvideosFromDisk()
        {
            //1
            data1 = File.ReadAllBytes(@"C:\Videos/CyvitoNovember2015.wmv");

            stream1 = new MemoryStream(data1);
            length1 = stream1.Length;
            stream1.Read(data1, 0, (int)length1);

            fs1 = new FileStream("TempPlayingMedia1.wmv", FileMode.Create);
            fs1.Write(data1, 0, (int)length1);
            fs1.Flush();
            fs1.Close();
            //2
            data2 = File.ReadAllBytes(@"C:\Videos/Paid/AllstateMayhem.mp4");
            stream2 = new MemoryStream(data2);
            length2 = stream2.Length;
            stream2.Read(data2, 0, (int)length2);

            fs2 = new FileStream("TempPlayingMedia2.wmv", FileMode.Create);
            fs2.Write(data2, 0, (int)length2);
            fs2.Flush();
            fs2.Close();
            //3
            data3 = File.ReadAllBytes(@"C:\Videos/Paid/ToyotaPrius.mp4");
            stream3 = new MemoryStream(data3);
            length3 = stream3.Length;
            stream3.Read(data3, 0, (int)length3);

            fs3 = new FileStream("TempPlayingMedia3.wmv", FileMode.Create);
            fs3.Write(data3, 0, (int)length3);
            fs3.Flush();
            fs3.Close();
            //4
            data4 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream4 = new MemoryStream(data4);
            length4 = stream4.Length;
            stream4.Read(data4, 0, (int)length4);

            fs4 = new FileStream("TempPlayingMedia4.wmv", FileMode.Create);
            fs4.Write(data4, 0, (int)length4);
            fs4.Flush();
            fs4.Close();
            //5
            data5 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream5 = new MemoryStream(data5);
            length5 = stream5.Length;
            stream5.Read(data5, 0, (int)length5);

            fs5 = new FileStream("TempPlayingMedia5.wmv", FileMode.Create);
            fs5.Write(data4, 0, (int)length4);
            fs5.Flush();
            fs5.Close();
            //6
            data6 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream6 = new MemoryStream(data6);
            length6 = stream6.Length;
            stream6.Read(data6, 0, (int)length6);

            fs6 = new FileStream("TempPlayingMedia6.wmv", FileMode.Create);
            fs6.Write(data6, 0, (int)length6);
            fs6.Flush();
            fs6.Close();
            //7
            data7 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream7 = new MemoryStream(data7);
            length7 = stream7.Length;
            stream7.Read(data7, 0, (int)length7);

            fs7 = new FileStream("TempPlayingMedia7.wmv", FileMode.Create);
            fs7.Write(data7, 0, (int)length7);
            fs7.Flush();
            fs7.Close();
            //8
            data8 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream8 = new MemoryStream(data8);
            length8 = stream8.Length;
            stream8.Read(data8, 0, (int)length8);

            fs8 = new FileStream("TempPlayingMedia8.wmv", FileMode.Create);
            fs8.Write(data8, 0, (int)length8);
            fs8.Flush();
            fs8.Close();
            //9
            data9 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream9 = new MemoryStream(data9);
            length9 = stream9.Length;
            stream9.Read(data9, 0, (int)length9);

            fs9 = new FileStream("TempPlayingMedia9.wmv", FileMode.Create);
            fs9.Write(data9, 0, (int)length9);
            fs9.Flush();
            fs9.Close();
            //10
            data10 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream10 = new MemoryStream(data10);
            length10 = stream10.Length;
            stream10.Read(data10, 0, (int)length10);

            fs10 = new FileStream("TempPlayingMedia10.wmv", FileMode.Create);
            fs10.Write(data10, 0, (int)length10);
            fs10.Flush();
            fs10.Close();
            //11
            data11 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream11 = new MemoryStream(data11);
            length11 = stream11.Length;
            stream11.Read(data11, 0, (int)length11);

            fs11 = new FileStream("TempPlayingMedia11.wmv", FileMode.Create);
            fs11.Write(data11, 0, (int)length11);
            fs11.Flush();
            fs11.Close();
            //12
            data12 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream12 = new MemoryStream(data12);
            length12 = stream12.Length;
            stream12.Read(data12, 0, (int)length12);

            fs12 = new FileStream("TempPlayingMedia12.wmv", FileMode.Create);
            fs12.Write(data12, 0, (int)length12);
            fs12.Flush();
            fs12.Close();
            //13
            data13 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream13 = new MemoryStream(data13);
            length13 = stream13.Length;
            stream13.Read(data13, 0, (int)length13);

            fs13 = new FileStream("TempPlayingMedia13.wmv", FileMode.Create);
            fs13.Write(data13, 0, (int)length13);
            fs13.Flush();
            fs13.Close();
            //14
            data14 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream14 = new MemoryStream(data14);
            length14 = stream14.Length;
            stream14.Read(data14, 0, (int)length14);

            fs14 = new FileStream("TempPlayingMedia14.wmv", FileMode.Create);
            fs14.Write(data14, 0, (int)length14);
            fs14.Flush();
            fs14.Close();
            //15
            data15 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream15 = new MemoryStream(data15);
            length15 = stream15.Length;
            stream15.Read(data15, 0, (int)length15);

            fs15 = new FileStream("TempPlayingMedia15.wmv", FileMode.Create);
            fs15.Write(data15, 0, (int)length15);
            fs15.Flush();
            fs15.Close();
            //16
            data16 = File.ReadAllBytes(@"C:\Videos/Paid/CyvitoCombo04.m4v");
            stream16 = new MemoryStream(data11);
            length16 = stream16.Length;
            stream16.Read(data16, 0, (int)length16);

            fs16 = new FileStream("TempPlayingMedia16.wmv", FileMode.Create);
            fs16.Write(data11, 0, (int)length11);
            fs16.Flush();
            fs16.Close();
        }

        private void media02_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Clears both paid flags so the next motion event can start another paid video, releases
        /// the paid file and shows the house loop, which kept playing behind media02.
        /// </summary>
        private void media02_MediaEnded(object sender, RoutedEventArgs e)
        {
            PaidPlayed = false;
            PlayingPaid = false;
            media02.Close();
            media01.Visibility = Visibility.Visible;
            media02.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Treats a failed paid video as a finished one, so the flags are cleared and media01 is
        /// shown again.
        /// </summary>
        private void media02_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            media02_MediaEnded(sender, e);
        }

        /// <summary>
        /// Shows the slider while the pointer is over it and resets its value to 0; the matching
        /// leave handler hides it again.
        /// </summary>
        private void opacity_slider_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            GuiThread(() =>
            {
                opacity_slider.Value = 0;
                opacity_slider.Opacity = 1;
            });
        }

        private void opacity_slider_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            GuiThread(() =>
            {
                opacity_slider.Opacity = 0;

            });
        }

        private void btnRestartProgram_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Starts the executable by relative name from the current directory, then closes this
        /// window.
        /// </summary>
        private void btnRestartProgram_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Process.Start(@"WpfSingagePlayer06.exe");
            this.Close();
        }
        private void btnCameraInitialize_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// CleanUpUSBCamera forgets the camera, so ConnectUSBCamera looks up the default device
        /// again and rebuilds the chain.
        /// </summary>
        private void btnCameraInitialize_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CleanUpUSBCamera();
            ConnectUSBCamera();
        }
        /// <summary>
        /// Copies the primary screen into a 32-bit ARGB bitmap and converts it into a WPF bitmap
        /// through an HBITMAP; the resulting brush stays local to this method.
        /// </summary>
        private void CaptureScreen()
        {
            System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            System.Drawing.Bitmap screenshot = new System.Drawing.Bitmap(bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(screenshot))
            {
                gfx.CopyFromScreen(System.Windows.Forms.Screen.PrimaryScreen.Bounds.X, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y, 0, 0, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size, System.Drawing.CopyPixelOperation.SourceCopy);
            }

            var source= Imaging.CreateBitmapSourceFromHBitmap(screenshot.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(screenshot.Width, screenshot.Height));
            var sample = new System.Windows.Media.ImageBrush(source);
        }

        /// <summary>
        /// Flips IsChecked and the button text by hand on each mouse press. showmedialevel reads
        /// IsChecked only when media01 next ends, so the change appears with the next group.
        /// </summary>
        private void btnRadioShowMovieLevel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.btnRadioShowMovieLevel.IsChecked == true)
            {
                this.btnRadioShowMovieLevel.Content = "No display of movie levels";
                this.btnRadioShowMovieLevel.IsChecked = false;
                this.displayMovieLevel = false;

            }
            else
            {
                this.btnRadioShowMovieLevel.IsChecked = true;
                this.displayMovieLevel = true;
                this.btnRadioShowMovieLevel.Content = "Do display movie levels";

            }
        }
    }
    
}
