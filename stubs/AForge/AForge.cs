// Stand-in for AForge.Video and AForge.Video.DirectShow: there is no camera here, so the one video
// input device draws its own frames (a moving bar and the time) on a capture thread at the desired
// rate and size, until it is told to stop. Only the members the diary calls are here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }

        public Bitmap Frame { get; private set; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public enum FilterCategory { VideoInputDevice }

    public class FilterInfo
    {
        public FilterInfo(string monikerString) { MonikerString = monikerString; }

        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection : List<FilterInfo>
    {
        /// <summary>
        /// The category is ignored and the list always holds one device with a fixed moniker,
        /// unlike AForge, which lists the system's DirectShow devices of that category.
        /// </summary>
        public FilterInfoCollection(FilterCategory category)
        {
            Add(new FilterInfo("stand-in:camera0"));
        }
    }

    public class VideoCaptureDevice
    {
        private readonly string moniker;
        private Thread thread;
        private volatile bool stop;

        public VideoCaptureDevice(string monikerString) { moniker = monikerString; }

        public event NewFrameEventHandler NewFrame;
        public int DesiredFrameRate { get; set; } = 30;
        public Size DesiredFrameSize { get; set; } = new Size(640, 480);
        public bool IsRunning { get { return thread != null && thread.IsAlive; } }

        public void Start()
        {
            if (IsRunning) return;
            stop = false;
            thread = new Thread(Capture) { IsBackground = true };
            thread.Start();
        }

        public void SignalToStop()
        {
            stop = true;
        }

        /// <summary>
        /// Frames are drawn here, where the AForge device takes them from the camera.
        /// </summary>
        private void Capture()
        {
            int frame = 0;
            while (!stop)
            {
                Size size = DesiredFrameSize;
                Bitmap bitmap = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.FromArgb(40, 60, 90));
                    int x = (frame * 8) % Math.Max(1, size.Width);
                    g.FillRectangle(Brushes.Orange, x, 0, size.Width / 8, size.Height);
                    using (Font font = new Font(FontFamily.GenericSansSerif, 20))
                        g.DrawString(moniker + " " + DateTime.Now.ToString("HH:mm:ss.f"), font, Brushes.White, 10, 10);
                }
                NewFrame?.Invoke(this, new NewFrameEventArgs(bitmap));
                frame++;
                Thread.Sleep(1000 / Math.Max(1, DesiredFrameRate));
            }
        }
    }
}
