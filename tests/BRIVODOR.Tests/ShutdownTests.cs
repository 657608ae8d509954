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
        public void ShutDownStopsTheSaveThreadAndEndsTheNoticeThread()
        {
            App.OpenPeriod(DateTime.Today, DateTime.Today);
            UserProcessor up = Program.up;
            try
            {
                // On a thread of its own: Application.Exit ends the message loops of the thread
                // that calls it, and the tests that follow need the test thread's.
                Thread shutdown = new Thread(() => App.Call(Program.startupscreen, "ButtonShutdown_Click", null, EventArgs.Empty));
                shutdown.Start();
                Assert.True(shutdown.Join(5000));
                Assert.True(up.savethread.Join(5000));
                Assert.False(Program.startupscreen.Visible);
                // As Program.Main does once its message loop has ended: the notice is closed and
                // its thread has ended before the process exits.
                Thread notice = App.StaticField<Thread>(typeof(SaveScreen), "SaveScreenThread");
                Assert.True(System.Threading.Tasks.Task.Run(() => SaveScreen.CloseSaveScreen()).Wait(10000));
                Assert.False(notice.IsAlive);
            }
            finally
            {
                Program.up = new UserProcessor();
                App.Pump();
            }
        }
    }
}
