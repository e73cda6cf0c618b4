/*
 * Tests for the eAudio plug-in, run against a recorder window titled like the audio program's, so
 * every message the plug-in posts can be counted. Each test builds a new plug-in after the
 * constructor has wiped the registry. The test then checks one of the following: registry
 * defaults, the registration and polling traffic, the toolbar description, the page and widget
 * lifecycle, or the close request sent when the bar closes.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Alririo.Empowering;
using Alririo.Empowering.Framework.Interface;
using Microsoft.Win32;
using Xunit;

namespace eAudio.Tests
{
    public class PluginTests
    {
        private const int WM_EA_COMMUNICATE = 6161;
        private const int WIDGET_HANDLE = (int)ExtraFuncID.WIDGET_HANDLE;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no product key and
        /// no per-user values. Tests run one at a time because they share the registry and the
        /// recorder's window title.
        /// </summary>
        public PluginTests()
        {
            Desktop.ClearRegistry();
        }

        [Fact]
        public void LoadWritesOnlyMissingDefaultsAndRegistersTheWidget()
        {
            // Only WidgetX is seeded. This shows that loading keeps a value already present and
            // fills in only the missing ones.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(eAudioPlugin.eAudioSUBKEY))
                key.SetValue("WidgetX", 5);
            // The recorder exists before the plug-in is built, so the constructor's registration
            // has a window to reach.
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                IPlugin plugin = new eAudioPlugin();
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(eAudioPlugin.eAudioSUBKEY))
                {
                    Assert.Equal("Enable", key.GetValue("WidgetState"));
                    Assert.Equal(5, key.GetValue("WidgetX"));
                    Assert.Equal(150, key.GetValue("WidgetY"));
                }
                // The registration carries the widget's own window handle as lParam.
                Assert.True(recorder.WaitFor(WM_EA_COMMUNICATE, WIDGET_HANDLE, (int)plugin.Widget.Handle));
            }
        }

        [Fact]
        public void PollingRegistersAndSendsTheLanguageUntilSixTicksFindTheWindow()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                IPlugin plugin = new eAudioPlugin();
                int handle = (int)plugin.Widget.Handle;
                // One registration from the constructor, then one for each of the six ticks.
                Assert.True(Desktop.Pump(() => recorder.Count(WM_EA_COMMUNICATE, WIDGET_HANDLE, handle) == 7, 10000));
                // Each tick also posts the UI culture's LCID under the MainShowSettingPanel
                // selector.
                Assert.True(recorder.Count(WM_EA_COMMUNICATE, (int)ExtraFuncID.MainShowSettingPanel, CultureInfo.CurrentUICulture.LCID) >= 6);
                // Nothing is awaited here: the loop just runs for 1.5 s so that any further ticks
                // would show up in the count below.
                Desktop.Pump(() => false, 1500);
                Assert.Equal(7, recorder.Count(WM_EA_COMMUNICATE, WIDGET_HANDLE, handle));
            }
        }

        [Fact]
        public void DescribesItselfToTheToolbar()
        {
            IPlugin plugin = new eAudioPlugin();
            // Version holds a single string: the name and the version joined by a comma.
            Assert.Equal(new[] { "Alririo eAudio Management,2.5.4303" }, plugin.Version.Cast<string>());
            Assert.Equal(3500, plugin.ID);
            Assert.Equal(new[] { AppFeature.Function, AppFeature.Widget }, plugin.AppFeatures.ToArray());
            Assert.Empty(plugin.AppFuncBtns);
        }

        [Fact]
        public void ToolbarImagesComeFromTheResourcesAndTheCursorFallsBackToTheHand()
        {
            IPlugin plugin = new eAudioPlugin();
            Assert.Equal(new Size(48, 48), plugin.AppIcon.Size);
            Assert.Single(plugin.AppHoverImage);
            Assert.NotNull(plugin.AppHoverTextImage);
            Assert.NotNull(plugin.AppFormImage);
            Assert.NotNull(plugin.AppFormTextImage);
            // The drag cursor must be the very Cursors.Hand instance, not just an equal one.
            Assert.Same(Cursors.Hand, plugin.AppDNDCursor);
        }

        [Fact]
        public void PageBringsTheAudioWindowToTheFrontOnlyWhileTheProductKeyExists()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                // Neither the registered path nor the fixed folder holds the audio program.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(eAudioPlugin.eAudioSUBKEY))
                    key.SetValue("InstallPath", "/nonexistent");
                IPlugin plugin = new eAudioPlugin();

                Assert.Null(plugin.AppPage);
                // Even with a null page, reading AppPage while the product key exists posts
                // MainToFront with lParam 0.
                Assert.True(recorder.WaitFor(WM_EA_COMMUNICATE, (int)ExtraFuncID.MainToFront, 0));

                Desktop.ClearRegistry();
                Assert.Null(plugin.AppPage);
                Desktop.Pump(() => false, 500);
                // After the key is deleted, a second read posts nothing more, so the count stays
                // at one.
                Assert.Equal(1, recorder.Count(WM_EA_COMMUNICATE, (int)ExtraFuncID.MainToFront, 0));
            }
        }

        [Fact]
        public void WidgetShowsHidesAndIsRebuiltAndRegisteredWhenClosed()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                IPlugin plugin = new eAudioPlugin();
                Form first = plugin.Widget;
                plugin.ShowWidget();
                Assert.True(first.Visible);
                plugin.HideWidget();
                Assert.False(first.Visible);

                // CloseWidget disposes the current form, and the next Widget read returns a new
                // one registered under its new handle.
                plugin.CloseWidget();
                Form second = plugin.Widget;
                Assert.True(first.IsDisposed);
                Assert.False(second.IsDisposed);
                Assert.True(recorder.WaitFor(WM_EA_COMMUNICATE, WIDGET_HANDLE, (int)second.Handle));
                plugin.ShowWidget();
                Assert.True(second.Visible);

                // A widget disposed without closing is rebuilt by Widget, and that one closes alike.
                second.Dispose();
                Form third = plugin.Widget;
                System.Exception error = null;
                // This catches exceptions that reach Application.ThreadException during the two
                // closes below; the assert after them requires that none arrived.
                ThreadExceptionEventHandler onError = delegate(object sender, ThreadExceptionEventArgs e) { error = e.Exception; };
                Application.ThreadException += onError;
                third.Close();
                // A widget made without a plug-in closes too, with no plug-in to tell.
                Form alone = new eAudioUI.eAudioWidget();
                alone.Show();
                alone.Close();
                Application.ThreadException -= onError;
                Assert.Null(error);
                Assert.True(third.IsDisposed);
                Assert.True(alone.IsDisposed);
                // Once the third widget has closed, Widget again returns a live form.
                Assert.False(plugin.Widget.IsDisposed);
            }
        }

        [Fact]
        public void CloseButtonClosesTheWidgetAndThePluginRebuildsIt()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                IPlugin plugin = new eAudioPlugin();
                Form first = plugin.Widget;
                plugin.ShowWidget();
                // The click arrives as real mouse messages, so the close goes through the widget's
                // own close button.
                Desktop.Click(first, "buttonClose");
                Assert.True(first.IsDisposed);
                // plugin.Widget is read once, when the arguments are built, so this waits for the
                // rebuilt widget's handle.
                Assert.True(recorder.WaitFor(WM_EA_COMMUNICATE, WIDGET_HANDLE, (int)plugin.Widget.Handle));
            }
        }

        [Fact]
        public void BarCloseAsksTheAudioWindowToClose()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                IPlugin plugin = new eAudioPlugin();
                // A null sender is accepted; a WM_CLOSE with both parameters 0 must reach the
                // audio program's window.
                plugin.BarCloseHandler(null, System.EventArgs.Empty);
                Assert.True(recorder.WaitFor(WIN32.WM_CLOSE, 0, 0));
            }
        }
    }
}
