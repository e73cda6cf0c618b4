// Stand-in for the audio program eAudio.exe (it drives the sound device; it can't be had here).
// Its window, "eAudio Window", prints each 6160 and 6161 message it receives, keeps the widget
// handle, comes to the front on MainToFront and closes on WM_CLOSE. Its buttons are the audio
// program's own choices: each reports the new scenario or preset to the kept widget handle.
using System;
using System.Drawing;
using System.Windows.Forms;
using Alririo.Empowering;

namespace eAudio
{
    public class AudioWindow : Form
    {
        private const int WM_EA_MODE_CHANGE = 6160;
        private const int WM_EA_COMMUNICATE = 6161;
        private const int ID_UPDATE_AUDIO_MODE = 41020;
        private const int ID_UPDATE_EQ = 41021;
        private int widgetHandle;

        public AudioWindow()
        {
            Text = "eAudio Window";
            ClientSize = new Size(330, 75);
            AddChoice("Movie", ID_UPDATE_AUDIO_MODE, 1, 0);
            AddChoice("Music", ID_UPDATE_AUDIO_MODE, 2, 1);
            AddChoice("Game", ID_UPDATE_AUDIO_MODE, 3, 2);
            AddChoice("IM", ID_UPDATE_AUDIO_MODE, 5, 3);
            AddChoice("Default", ID_UPDATE_EQ, 0, 4);
            AddChoice("Rock", ID_UPDATE_EQ, 4, 5);
            AddChoice("Pop", ID_UPDATE_EQ, 1, 6);
            AddChoice("Classic", ID_UPDATE_EQ, 12, 7);
        }

        private void AddChoice(string strText, int nID, int nValue, int nIndex)
        {
            Button button = new Button();
            button.Text = strText;
            button.Bounds = new Rectangle(10 + (nIndex % 4) * 80, 10 + (nIndex / 4) * 30, 70, 25);
            button.Click += delegate { WIN32.PostMessage(widgetHandle, WM_EA_COMMUNICATE, nID, nValue); };
            Controls.Add(button);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg != WM_EA_MODE_CHANGE && m.Msg != WM_EA_COMMUNICATE)
            {
                base.WndProc(ref m);
                return;
            }
            Console.WriteLine("eAudio Window: message {0}, wParam {1}, lParam {2}", m.Msg, (int)m.WParam, (int)m.LParam);
            if (m.Msg == WM_EA_COMMUNICATE && (int)m.WParam == (int)ExtraFuncID.WIDGET_HANDLE)
                widgetHandle = (int)m.LParam;
            if (m.Msg == WM_EA_COMMUNICATE && (int)m.WParam == (int)ExtraFuncID.MainToFront)
            {
                WindowState = FormWindowState.Normal;
                Activate();
            }
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new AudioWindow());
        }
    }
}
