/*
 * Hosts a widget form for a separate eAudio.exe process and talks to that process by posting
 * window messages to the window titled "eAudio Window". The constructor seeds per-user registry
 * defaults, starts eAudio.exe, builds the widget and starts a polling timer. Each tick posts the
 * widget handle and the UI culture LCID to the eAudio window until a tick budget runs out. The
 * widget field is shared state: widget_Disposed clears it, and ResetWidget or the Widget getter
 * builds a new one, while host notifications go out through updateHandler, which is subscribed via
 * OnUpdateApp.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Alririo.Empowering;
using Alririo.Empowering.Framework.Interface;
using Alririo.Empowering.Windows.Forms;
using Microsoft.Win32;
using eAudioUI;
using System.Globalization;

namespace eAudio
{
    public class eAudioPlugin : MarshalByRefObject, IPlugin
    {
        /// <summary>
        /// The same subkey path is read under HKLM (InstallPath) and created under HKCU for the
        /// widget defaults.
        /// </summary>
        public const string eAudioSUBKEY = @"SOFTWARE\Alririo\Empowering Technology 2.5\Framework\Plugins\eAudio";
        /// <summary>
        /// Custom message posted to the eAudio window, where wParam is an ExtraFuncID selector and
        /// lParam carries the payload.
        /// </summary>
        private const int WM_EA_COMMUNICATE = 6161;
        private readonly AppFeatureCollection appFeatures;
        private StringCollection versionCollection;
        private eAudioWidget widget;
        private AlphaImageList appHoverImage;
        private IPluginDelegates.UpdateHandler updateHandler;
        private readonly string appName = "Alririo eAudio Management";
        private readonly Version version = typeof(eAudioPlugin).Assembly.GetName().Version;
        private readonly int id = 3500;
        /// <summary>
        /// Starts true, and every assignment in this class also sets true.
        /// </summary>
        private bool ready = true;
        private System.Windows.Forms.Timer timerFind = new System.Windows.Forms.Timer();
        /// <summary>
        /// Timer budget: a tick that finds the window adds nCountFound (100) and a tick that misses
        /// adds 1, and polling stops once the total reaches nTimerMaxCount (600). Six finds stop it
        /// after about 3 s, and with no find it runs 600 ticks, about 300 s.
        /// </summary>
        private readonly int nTimerElapse = 500;
        private readonly int nTimerMaxCount = 600;
        private readonly int nCountFound = 100;
        private int nTimerCurrentCount = 0;
        [DllImport("user32.dll", EntryPoint = "LoadCursorFromFileW", CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadCursorFromFile(String str);
        private Cursor appDNDCursor;
        /// <summary>
        /// Initial tooltip text, replaced through UpdateTooltip when the widget reports new text.
        /// </summary>
        private string m_strTooltip = "Alririo eAudio Management";

        public eAudioPlugin()
        {
            //Create AppFeature
            this.appFeatures = new AppFeatureCollection();
            this.appFeatures.Add(AppFeature.Function);
            this.appFeatures.Add(AppFeature.Widget);

            // Called before eAudio.exe is started, so the per-user defaults are already in place
            // when the process starts.
            WriteHKCUInitialValue();

            //Launch eAudio.exe
            RegistryKey Key = Registry.LocalMachine.OpenSubKey(eAudioSUBKEY, false);
            // When the HKLM key exists, InstallPath is tried first, and a Win32Exception (for
            // example, a file that is not found) falls back to the fixed path. A missing
            // InstallPath value concatenates to just "\eAudio.exe". Exceptions of other types are
            // not caught and leave the constructor.
            if (Key != null)
            {
                try
                {
                    Process process = new Process();
                    process.StartInfo.FileName = Key.GetValue("InstallPath") + @"\eAudio.exe";
                    process.Start();
                    // Disposing the Process component does not end the started process; it only
                    // releases the component.
                    process.Dispose();
                }
                catch (Win32Exception)
                {
                    try
                    {
                        Process process = new Process();
                        process.StartInfo.FileName = @"C:\Alririo\Empowering Technology\eAudio\eAudio.exe";
                        process.Start();
                        process.Dispose();
                    }
                    catch (Win32Exception)
                    {
                    }
                }

                Key.Close();
            }
            else
            {
                try
                {
                    Process process = new Process();
                    process.StartInfo.FileName = @"C:\Alririo\Empowering Technology\eAudio\eAudio.exe";
                    process.Start();
                    process.Dispose();
                }
                catch (Win32Exception)
                {
                }
            }
			  
			  if (this.updateHandler != null) 
			  {
					UpdateEventArgs ean = new UpdateEventArgs();
					ean.ID = this.id;
					ean.UpdateObjects = new System.Collections.ObjectModel.Collection<Alririo.Empowering.Framework.Interface.Component>();
					ean.UpdateObjects.Add(Alririo.Empowering.Framework.Interface.Component.AppState);
					this.updateHandler(this, ean);
					ready = true;
  			  }
			  
            // Subscribing to Disposed lets a closed widget clear the field, so the next
            // ResetWidget or Widget access builds a fresh one. m_notify routes tooltip text from
            // the widget into UpdateTooltip.
            if (this.widget == null)
            {
                this.widget = new eAudioWidget(this);
                this.widget.Disposed += new System.EventHandler(this.widget_Disposed);
                this.widget.m_notify = new eAudioWidget.NotifyTooltip(this.UpdateTooltip);
                RegistWidget();
            }

            // A Windows Forms timer raises Tick on the thread that owns the message loop, so
            // RegistWidget reads widget.Handle on that thread.
            timerFind.Tick += new EventHandler(TimerEventProcessor);
            timerFind.Interval = nTimerElapse;
            timerFind.Start();
        }

        /// <summary>
        /// Runs on the finalizer thread whenever the garbage collector gets to it, so the WM_CLOSE
        /// to eAudio.exe has no fixed timing.
        /// </summary>
        ~eAudioPlugin()
        {
            int tmpHwnd = WIN32.FindWindow(null, "eAudio Window");
            if (tmpHwnd != 0)
            {
                WIN32.PostMessage(tmpHwnd, WIN32.WM_CLOSE, 0, 0);
            }
        }

        public void ResetWidget()
        {
            if (this.widget == null)
            {
                this.widget = new eAudioWidget(this);
                this.widget.Disposed += new System.EventHandler(this.widget_Disposed);
                this.widget.m_notify = new eAudioWidget.NotifyTooltip(this.UpdateTooltip);
                RegistWidget();
            }
        }

        /// <summary>
        /// Returns false when the eAudio window is not found and true once the three messages are
        /// posted. All three carry the widget handle as lParam, and only the ExtraFuncID selector
        /// differs. Requires a non-null widget, because Handle is read.
        /// </summary>
        private bool RegistWidget()
        {
            int tmpHwnd = WIN32.FindWindow(null, "eAudio Window");
            if (tmpHwnd != 0)
            {
                WIN32.PostMessage(tmpHwnd, WM_EA_COMMUNICATE, (int)ExtraFuncID.WIDGET_HANDLE, (int)this.widget.Handle);
                WIN32.PostMessage(tmpHwnd, WM_EA_COMMUNICATE, (int)ExtraFuncID.WIDGET_SIZE_X, (int)this.widget.Handle);
                WIN32.PostMessage(tmpHwnd, WM_EA_COMMUNICATE, (int)ExtraFuncID.WIDGET_SIZE_Y, (int)this.widget.Handle);
                return true;
            }
            return false;
        }
		

        /// <summary>
        /// True only for the nine LCIDs listed: 1049 gives true, while 1033 gives false.
        /// </summary>
        private bool OtherThanBaseElevenLang(int LocaleLCID)
        {
            if (1029 == LocaleLCID) { return true; } // CS-CZ
            if (1030 == LocaleLCID) { return true; } // DA-DK
            if (1032 == LocaleLCID) { return true; } // EL-GR
            if (1035 == LocaleLCID) { return true; } // FI-FI
            if (1038 == LocaleLCID) { return true; } // HU-HU
            if (1044 == LocaleLCID) { return true; } // NB-NO
            if (1045 == LocaleLCID) { return true; } // PL-PL
            if (1049 == LocaleLCID) { return true; } // RU-RU
            if (1055 == LocaleLCID) { return true; } // TR-TR
            return false;
        }

        #region IPlugin Members

        public AppFeatureCollection AppFeatures
        {
            get { return this.appFeatures; }
        }

        public string AppName
        {
            get { return this.appName; }
        }

        /// <summary>
        /// Built once and cached. Example: "Alririo eAudio Management,2.5.4303" for assembly
        /// version 2.5.4303.
        /// </summary>
        public StringCollection Version
        {
            get 
            {
                if (this.versionCollection == null)
                {
                    this.versionCollection = new StringCollection();

                    try
                    {
                        // Only Major, Minor and Build go into the string, so the Revision part is
                        // dropped.
                        this.versionCollection.Add(String.Format("{0},{1}.{2}.{3}", this.AppName, this.version.Major, this.version.Minor, this.version.Build));
                    }
                    catch (Win32Exception)
                    {
                        this.versionCollection.Add(String.Format("{0},{1}.{2}.{3}", this.AppName, "2", "5", "4303"));
                        return this.versionCollection;
                    }
                }

                return this.versionCollection;
            }
        }

        public string Tooltip
        {
            get
            {
                return m_strTooltip;
            }
        }

        /// <summary>
        /// The text is stored before the host is told, so a handler that reads Tooltip in response
        /// to AppTooltip gets the new value.
        /// </summary>
        public void UpdateTooltip(string strMessage)
        {
            m_strTooltip = strMessage;
            if (this.updateHandler != null)
            {
                UpdateEventArgs ean = new UpdateEventArgs();
                ean.ID = this.id;
                ean.UpdateObjects = new System.Collections.ObjectModel.Collection<Alririo.Empowering.Framework.Interface.Component>();
                ean.UpdateObjects.Add(Alririo.Empowering.Framework.Interface.Component.AppTooltip);
                this.updateHandler(this, ean);
            }
        }

        public int ID
        {
            get { return this.id; }
        }

        public Image AppIcon
        {
            get { return eAudioUI.Properties.eAudioCommon.eAudioFormIcon; }
        }

        public AlphaImageList AppHoverImage
        {
            get
            {
                // Built on first access and reused afterwards, and it holds a single frame.
                if (this.appHoverImage == null)
                {
                    this.appHoverImage = new AlphaImageList();
                    this.appHoverImage.Add(eAudioUI.Properties.eAudioCommon.eAudioHover);
                }
                return this.appHoverImage;
            }
        }

        public int AppHoverImageInterval
        {
            // Returns -1 for the hover image interval.
            get { return -1; }
        }

        public Image AppHoverTextImage
        {
            get { return eAudioUI.Properties.eAudioCommon.Hint; }
        }


        public Image AppFormImage
        {
            get { return eAudioUI.Properties.eAudioCommon.eAudioToolBar; }
        }

        public Image AppFormTextImage
        {
            get { return eAudioUI.Properties.eAudioCommon.eAudioTitle; }
        }

        public Cursor AppDNDCursor
        {
            get 
            {
                // The cursor is loaded on first access and cached. createCursor falls back to
                // Cursors.Hand, so the value returned is never null.
                if (this.appDNDCursor == null)
                {
                    this.createCursor();
                }
                return this.appDNDCursor;
            }
        }

        public Form Widget
        {
            get
            {
                // Rebuilds the widget if it was disposed, so the host always gets a live form.
                if (this.widget == null)
                {
                    this.widget = new eAudioWidget(this);
                    this.widget.Disposed += new System.EventHandler(this.widget_Disposed);
                    this.widget.m_notify = new eAudioWidget.NotifyTooltip(this.UpdateTooltip);
                    RegistWidget();
                }
                return this.widget;
            }
        }

        private void widget_Disposed(object sender, System.EventArgs e)
        {
            this.widget = null;
        }

        public UserControl AppPage
        {
            get
            {
                // Only posts MainToFront to the eAudio window, and only when the HKLM key exists,
                // and it always returns null as the page.
                RegistryKey Key = Registry.LocalMachine.OpenSubKey(eAudioSUBKEY, false);
                if (Key != null)
                {
                    try
                    {
                        int hWnd = WIN32.FindWindow(null, "eAudio Window");
                        WIN32.PostMessage(hWnd, WM_EA_COMMUNICATE, (int)ExtraFuncID.MainToFront, 0);                        
                    }
                    catch (Win32Exception)
                    {
                    }
                    Key.Close();
                }

                return null;
            }
        }

        public ArrayList AppFuncBtns
        {
            // A new empty list on each call, so there are no function buttons.
            get { return new ArrayList(); }
        }

        public void ShowWidget()
        {
            // Show is followed by RegistWidget so the eAudio window gets the handle of the shown
            // form, and widget must be non-null here.
            this.widget.Show();
            RegistWidget();
        }

        public void CloseWidget()
        {
            this.widget.Close();
        }

        public void HideWidget()
        {
            this.widget.Hide();
        }

        /// <summary>
        /// ShowPage, HidePage, ClosePage and LaunchHelp do nothing, which fits AppPage returning no
        /// control.
        /// </summary>
        public void ShowPage()
        {
        }

        public void HidePage()
        {
        }

        public void ClosePage()
        {
        }

        public void LaunchHelp()
        {
        }

        /// <summary>
        /// Closing the bar posts WM_CLOSE to the eAudio window, the same request the finalizer
        /// sends.
        /// </summary>
        public void BarCloseHandler(object sender, EventArgs args)
        {
            int tmpHwnd = WIN32.FindWindow(null, "eAudio Window");
            if (tmpHwnd != 0)
            {
                WIN32.PostMessage(tmpHwnd, WIN32.WM_CLOSE, 0, 0);
            }
        }

        public event IPluginDelegates.UpdateHandler OnUpdateApp
        {
            // lock(this) serializes subscribe and unsubscribe on updateHandler, but the places
            // that invoke it read the field without the lock.
            add { lock (this) { this.updateHandler += value; } }
            remove { lock (this) { this.updateHandler -= value; } }
        }

        public bool Ready
        {
            get { return this.ready; }
        }
        #endregion

        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // The timer is stopped for the duration of the tick and re-enabled only while the
            // budget remains. From a count of 10 misses, a find adds 100 to reach 110, which is
            // below 600, so polling continues.
            timerFind.Stop();
            if (RegistWidget())
            {
                nTimerCurrentCount += nCountFound;
            }
            else
            {
                ++nTimerCurrentCount;
            }

            // Once the count reaches 600 the timer stays stopped, and nothing in this class starts
            // it again.
            if (nTimerCurrentCount < nTimerMaxCount)
            {
                timerFind.Enabled = true;
            }

            int tmpHwnd = WIN32.FindWindow(null, "eAudio Window");
            // The LCID of the current UI culture is sent as lParam with MainShowSettingPanel on
            // every tick.
            int LanID = CultureInfo.CurrentUICulture.LCID;	// US=1033 , TW=1028
            WIN32.PostMessage(tmpHwnd, WM_EA_COMMUNICATE, (int)ExtraFuncID.MainShowSettingPanel, LanID);
			
        }

        public void WriteHKCUInitialValue ()
		{
            // CreateSubKey opens the key or creates it under HKCU. Each value is written only when
            // it is absent, so values the user has already changed are kept.
            RegistryKey currentUser   = Registry.CurrentUser.CreateSubKey(eAudioSUBKEY);
			
			if(currentUser != null)
			{
 				if(currentUser.GetValue("WidgetState") == null)
	                currentUser.SetValue("WidgetState", "Enable");

                if(currentUser.GetValue("WidgetX") == null)
	                currentUser.SetValue("WidgetX", 720);
      
                if(currentUser.GetValue("WidgetY") == null)
	                currentUser.SetValue("WidgetY", 150);

                currentUser.Close();
			}
		}

        public void createCursor()
        {
            // The relative path is resolved against the process's current directory. A zero handle
            // from LoadCursorFromFile selects the stock Hand cursor instead.
            IntPtr cur_ptr = LoadCursorFromFile(@"eAudio\eAudio.cur");
            if (cur_ptr == IntPtr.Zero)
            {
                this.appDNDCursor = Cursors.Hand;
            }
            else
            {
                this.appDNDCursor = new Cursor(cur_ptr);
            }
        }
    }
}
