// Stand-in for the toolbar framework's Win32 helpers (the vendor's library can't be had here).
using System.Runtime.InteropServices;

namespace Alririo.Empowering
{
    public static class WIN32
    {
        public const int WM_CLOSE = 16;

        [DllImport("user32.dll")]
        public static extern int FindWindow(string strClass, string strName);

        [DllImport("user32.dll")]
        public static extern int PostMessage(int hWnd, int message, int wParam, int lParam);
    }

    /// <summary>
    /// wParam selectors of the 6161 message that the audio program reads.
    /// </summary>
    public enum ExtraFuncID
    {
        WIDGET_HANDLE = 41010,
        WIDGET_SIZE_X,
        WIDGET_SIZE_Y,
        MainToFront = 41030,
        MainShowSettingPanel,
    }
}
