/*
 * Drives the eAudio widget through its named child controls with real posted clicks, and checks
 * what reaches the recorder window, the plug-in's Tooltip and OnUpdateApp. The widget's face is
 * checked by rendering it to a bitmap. The test also covers following mode and preset reports from
 * the audio program without posting anything back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Alririo.Empowering;
using Alririo.Empowering.Framework.Interface;
using Xunit;

namespace eAudio.Tests
{
    public class WidgetTests
    {
        private const int WM_EA_MODE_CHANGE = 6160;
        private const int WM_EA_COMMUNICATE = 6161;
        private const int ID_UPDATE_AUDIO_MODE = 41020;
        private const int ID_UPDATE_EQ = 41021;

        private readonly IPlugin plugin;
        private readonly Form widget;

        /// <summary>
        /// Each test gets a fresh registry and a new plug-in whose widget is already shown; the
        /// widget field holds that shown instance.
        /// </summary>
        public WidgetTests()
        {
            Desktop.ClearRegistry();
            plugin = new eAudioPlugin();
            plugin.ShowWidget();
            widget = plugin.Widget;
        }

        /// <summary>
        /// This looks only at the widget's direct children; a name that is not found throws instead
        /// of returning false.
        /// </summary>
        private bool Visible(string name)
        {
            return widget.Controls[name].Visible;
        }

        [Fact]
        public void FaceIsBuiltAt330By217()
        {
            Assert.Equal(new Size(330, 217), widget.Size);
            Bitmap face = new Bitmap(330, 217);
            // DrawToBitmap renders the background together with the child controls, so the pixel
            // checks below see the whole composed face.
            widget.DrawToBitmap(face, new Rectangle(0, 0, 330, 217));
            Assert.Equal(Color.FromArgb(0x2b, 0x3a, 0x4a), face.GetPixel(50, 200));
            Assert.Equal(Color.FromArgb(0x3c, 0x7d, 0xbf), face.GetPixel(20, 10));
            bool caption = false;
            // The caption counts as drawn if any pixel on row 44 between x 97 and 199 has a red
            // component above 200.
            for (int x = 97; x < 200; x++)
                caption |= face.GetPixel(x, 44).R > 200;
            Assert.True(caption, "no caption");
            Assert.True(Visible("imgBtn_Mode") && Visible("imgBtn_Type"));
        }

        [Fact]
        public void ChoosingAScenarioPostsItAndTellsTheTooltip()
        {
            List<UpdateEventArgs> updates = new List<UpdateEventArgs>();
            // Every OnUpdateApp argument is kept, so the first event's ID and parts can be
            // checked.
            plugin.OnUpdateApp += delegate(object sender, UpdateEventArgs e) { updates.Add(e); };
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                Desktop.Click(widget, "imgBtn_Mode");
                Assert.True(Visible("imgBtn_Movie") && Visible("imgBtn_IM"));
                // Picking a scenario closes the panel, which hides the Music button itself.
                Desktop.Click(widget, "imgBtn_Music");
                Assert.False(Visible("imgBtn_Music"));
                // A scenario arrives as message 6160 with wParam 1; a preset uses wParam 0, as in
                // the next test.
                Assert.True(recorder.WaitFor(WM_EA_MODE_CHANGE, 1, 40002));
                Assert.Equal("Music/Default", plugin.Tooltip);
                Assert.Equal(3500, updates[0].ID);
                Assert.Equal(new[] { Component.AppTooltip }, updates[0].UpdateObjects.ToArray());
                // The preset button is enabled only in Music; the loop below shows it disabled for
                // the other scenarios.
                Assert.True(widget.Controls["imgBtn_Type"].Enabled);

                // Opening the mode panel closes the preset panel.
                Desktop.Click(widget, "imgBtn_Type");
                Desktop.Click(widget, "imgBtn_Mode");
                Assert.False(Visible("imgBtn_Music_Default"));

                foreach (KeyValuePair<string, int> choice in new Dictionary<string, int> { { "imgBtn_Movie", 40001 }, { "imgBtn_Game", 40003 }, { "imgBtn_IM", 40005 } })
                {
                    // Picking a scenario closes the panel, so it is reopened before each click.
                    if (!Visible(choice.Key))
                        Desktop.Click(widget, "imgBtn_Mode");
                    Desktop.Click(widget, choice.Key);
                    Assert.True(recorder.WaitFor(WM_EA_MODE_CHANGE, 1, choice.Value));
                    Assert.False(widget.Controls["imgBtn_Type"].Enabled);
                }
                // Outside Music the tooltip shows only the scenario, with no preset part.
                Assert.Equal("IM", plugin.Tooltip);
            }
        }

        [Fact]
        public void ChoosingAPresetInMusicPostsIt()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                Desktop.Click(widget, "imgBtn_Mode");
                Desktop.Click(widget, "imgBtn_Music");
                Desktop.Click(widget, "imgBtn_Type");
                Assert.True(Visible("imgBtn_Music_Rock"));
                Desktop.Click(widget, "imgBtn_Music_Rock");
                Assert.False(Visible("imgBtn_Music_Rock"));
                Assert.True(recorder.WaitFor(WM_EA_MODE_CHANGE, 0, 40021));
                Assert.Equal("Music/Rock", plugin.Tooltip);
            }
        }

        [Fact]
        public void FollowsTheAudioProgramWithoutPostingBack()
        {
            using (AudioWindowRecorder recorder = new AudioWindowRecorder())
            {
                int handle = (int)widget.Handle;
                // Value 3 is the one AudioWindow reports for Game, so the tooltip must follow it.
                WIN32.PostMessage(handle, WM_EA_COMMUNICATE, ID_UPDATE_AUDIO_MODE, 3);
                Assert.True(Desktop.Pump(() => plugin.Tooltip == "Game"));
                Assert.False(widget.Controls["imgBtn_Type"].Enabled);

                // A preset reported outside Music is dropped; in Music it is applied.
                WIN32.PostMessage(handle, WM_EA_COMMUNICATE, ID_UPDATE_EQ, 4);
                WIN32.PostMessage(handle, WM_EA_COMMUNICATE, ID_UPDATE_AUDIO_MODE, 2);
                // Posted messages are handled in order, so once the tooltip leaves Game, both
                // queued messages have been processed.
                Assert.True(Desktop.Pump(() => plugin.Tooltip != "Game"));
                Assert.Equal("Music/Default", plugin.Tooltip);
                WIN32.PostMessage(handle, WM_EA_COMMUNICATE, ID_UPDATE_EQ, 4);
                Assert.True(Desktop.Pump(() => plugin.Tooltip == "Music/Rock"));

                // The extra 300 ms gives any echo time to arrive. Following the program's reports
                // must never post a 6160 back to it.
                Desktop.Pump(() => false, 300);
                Assert.DoesNotContain(recorder.Messages, m => m[0] == WM_EA_MODE_CHANGE);
            }
        }
    }
}
