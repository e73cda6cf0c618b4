// Stand-in for the toolbar framework's plug-in interface (the vendor's library can't be had here).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Alririo.Empowering.Windows.Forms;

namespace Alririo.Empowering.Framework.Interface
{
    /// <summary>
    /// What the toolbar host reads from and calls on a plug-in.
    /// </summary>
    public interface IPlugin
    {
        AppFeatureCollection AppFeatures { get; }
        string AppName { get; }
        StringCollection Version { get; }
        string Tooltip { get; }
        int ID { get; }
        Image AppIcon { get; }
        AlphaImageList AppHoverImage { get; }
        int AppHoverImageInterval { get; }
        Image AppHoverTextImage { get; }
        Image AppFormImage { get; }
        Image AppFormTextImage { get; }
        Cursor AppDNDCursor { get; }
        Form Widget { get; }
        UserControl AppPage { get; }
        ArrayList AppFuncBtns { get; }
        bool Ready { get; }
        void ShowWidget();
        void CloseWidget();
        void HideWidget();
        void ShowPage();
        void HidePage();
        void ClosePage();
        void LaunchHelp();
        void BarCloseHandler(object sender, EventArgs args);
        event IPluginDelegates.UpdateHandler OnUpdateApp;
    }

    public static class IPluginDelegates
    {
        public delegate void UpdateHandler(object sender, UpdateEventArgs e);
    }

    /// <summary>
    /// Tells the host which parts of the plug-in with this ID it must read again.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        public int ID { get; set; }
        public Collection<Component> UpdateObjects { get; set; }
    }

    public enum Component
    {
        AppState,
        AppTooltip,
    }

    public enum AppFeature
    {
        Function,
        Widget,
    }

    public class AppFeatureCollection : Collection<AppFeature>
    {
    }
}
