using System;
using System.Threading;
using _BRIVODOR.Controller;
using _BRIVODOR.View;
using _BRIVODOR.View.Screens;
using Xunit;

namespace BRIVODOR.Tests
{
    public class ShutdownTests
    {
        [Fact]
        public void ShutDownStopsTheSaveThreadAndLeavesOnlyBackgroundThreads()
        {
            App.OpenPeriod(DateTime.Today, DateTime.Today);
            UserProcessor up = Program.up;
            SaveScreen notice = null;
            try
            {
                // On a thread of its own: Application.Exit ends the message loops of the thread
                // that calls it, and the tests that follow need the test thread's.
                Thread shutdown = new Thread(() => App.Call(Program.startupscreen, "ButtonShutdown_Click", null, EventArgs.Empty));
                shutdown.Start();
                Assert.True(shutdown.Join(5000));
                Assert.True(up.savethread.Join(5000));
                Assert.True(App.StaticField<Thread>(typeof(SaveScreen), "SaveScreenThread").IsBackground);
                Assert.False(Program.startupscreen.Visible);
                for (int i = 0; i < 100 && (notice == null || !notice.IsHandleCreated); i++)
                {
                    Thread.Sleep(50);
                    notice = App.StaticField<SaveScreen>(typeof(SaveScreen), "savescreen");
                }
            }
            finally
            {
                Program.up = new UserProcessor();
                if (notice != null && notice.IsHandleCreated) notice.Invoke((Action)notice.Close);
                App.Pump();
            }
        }
    }
}
