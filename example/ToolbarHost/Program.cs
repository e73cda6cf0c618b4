// Stand-in for the vendor's toolbar host (it can't be had here). It does the installer's and the
// host's part for the eAudio plug-in and no more: a bar with the plug-in's button, and its widget.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alririo.Empowering.Framework.Interface;
using Microsoft.Win32;

namespace ToolbarHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The installer's part: the plug-in starts the audio program from InstallPath.
            RegistryKey machineKey = Registry.LocalMachine.CreateSubKey(eAudio.eAudioPlugin.eAudioSUBKEY);
            machineKey.SetValue("InstallPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eAudio"));
            machineKey.Close();

            IPlugin plugin = new eAudio.eAudioPlugin();
            Console.WriteLine("Plug-in: {0}, {1}, ID {2}", plugin.AppName, plugin.Version[0], plugin.ID);

            Form bar = new Form();
            bar.Text = "Toolbar";
            bar.ClientSize = new Size(64, 64);
            Button button = new Button();
            button.Bounds = new Rectangle(4, 4, 56, 56);
            button.Image = plugin.AppIcon;
            button.Cursor = plugin.AppDNDCursor;
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(button, plugin.Tooltip);
            button.Click += delegate { UserControl page = plugin.AppPage; };
            bar.Controls.Add(button);

            plugin.OnUpdateApp += delegate(object sender, UpdateEventArgs e)
            {
                if (e.UpdateObjects.Contains(Component.AppTooltip))
                {
                    toolTip.SetToolTip(button, plugin.Tooltip);
                    Console.WriteLine("Tooltip: {0}", plugin.Tooltip);
                }
            };

            // The plug-in writes these per-user values for the host to read.
            RegistryKey userKey = Registry.CurrentUser.OpenSubKey(eAudio.eAudioPlugin.eAudioSUBKEY);
            if ("Enable".Equals(userKey.GetValue("WidgetState")))
            {
                plugin.Widget.Location = new Point((int)userKey.GetValue("WidgetX"), (int)userKey.GetValue("WidgetY"));
                plugin.ShowWidget();
            }
            userKey.Close();

            bar.FormClosed += delegate
            {
                plugin.CloseWidget();
                plugin.BarCloseHandler(bar, EventArgs.Empty);
            };
            Application.Run(bar);
        }
    }
}
