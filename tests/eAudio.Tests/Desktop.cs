using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Alririo.Empowering;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eAudio.Tests
{
    /// <summary>
    /// A window titled like the audio program's that records what is posted to it.
    /// </summary>
    public class AudioWindowRecorder : Form
    {
        public readonly List<int[]> Messages = new List<int[]>();

        public AudioWindowRecorder()
        {
            Text = "eAudio Window";
            Show();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 6160 || m.Msg == 6161 || m.Msg == WIN32.WM_CLOSE)
                Messages.Add(new[] { m.Msg, (int)m.WParam, (int)m.LParam });
            else
                base.WndProc(ref m);
        }

        public int Count(int message, int wParam, int lParam)
        {
            return Messages.Count(x => x[0] == message && x[1] == wParam && x[2] == lParam);
        }

        public bool WaitFor(int message, int wParam, int lParam)
        {
            return Desktop.Pump(() => Count(message, wParam, lParam) > 0);
        }
    }

    public static class Desktop
    {
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONUP = 0x202;

        /// <summary>
        /// Runs the message loop until done is true or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Clicks the named control of the form as the mouse does, through the message loop.
        /// </summary>
        public static void Click(Form form, string name)
        {
            Control control = form.Controls[name];
            bool released = false;
            MouseEventHandler onUp = delegate { released = true; };
            control.MouseUp += onUp;
            WIN32.PostMessage((int)control.Handle, WM_LBUTTONDOWN, 1, 5 << 16 | 5);
            WIN32.PostMessage((int)control.Handle, WM_LBUTTONUP, 0, 5 << 16 | 5);
            Assert.True(Pump(() => released), name + " got no click");
            control.MouseUp -= onUp;
        }

        /// <summary>
        /// No audio program is installed, so none is started, and no per-user values are set.
        /// </summary>
        public static void ClearRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(eAudioPlugin.eAudioSUBKEY, false);
            Registry.CurrentUser.DeleteSubKeyTree(eAudioPlugin.eAudioSUBKEY, false);
        }
    }
}
