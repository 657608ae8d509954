// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer): there is no
// media player here, so the control shows the name of the file it was given and whether it plays.
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Label, ISupportInitialize
    {
        private string url = "";

        public AxWindowsMediaPlayer()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            Ctlcontrols = new Controls(this);
            settings = new Settings();
        }

        public string uiMode { get; set; }
        public Settings settings { get; private set; }
        public Controls Ctlcontrols { get; private set; }
        public string playState { get; private set; } = "stopped";

        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                // Setting URL only changes the shown text and state; the real player loads the
                // media and, with autoStart, plays it.
                SetState(settings.autoStart ? "playing" : "ready");
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private void SetState(string state)
        {
            playState = state;
            string text = Path.GetFileName(url) + "\n" + state;
            if (InvokeRequired) BeginInvoke((MethodInvoker)delegate { Text = text; });
            else Text = text;
        }

        public class Settings
        {
            public bool autoStart { get; set; } = true;
        }

        public class Controls
        {
            private readonly AxWindowsMediaPlayer player;

            public Controls(AxWindowsMediaPlayer player) { this.player = player; }

            public void stop() { player.SetState("stopped"); }
        }
    }
}
