/*
 * Shows two combo-style image buttons, one for the audio mode (movie, music, game, IM) and one for
 * the music sub-mode, and keeps them in step with a separate main window found by its title.
 * Clicks on the list options go through SetAudioMode or SetMusicMode. These store the new mode,
 * redraw the old and new option buttons and the combo face, call m_notify with the label text and
 * post WM_EA_MODE_CHANGE to that window. Updates from the other side arrive as WM_EA_COMMUNICATE
 * in WndProc and take the same path with posting turned off. Every button face is a bitmap
 * composed at run time by CombineImages or GetExpressBg, and the face a button gets depends on
 * m_eAudioMode and m_eMusicMode when it is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alririo.Empowering.Windows.Forms;

namespace eAudioUI
{
	public class eAudioWidget : BaseWidget
	{
		#region Enum type
		/// <summary>
		/// Each value is its matching MESSAGE id minus 40000: MODE_MOVIE 1 pairs with 40001,
		/// MODE_MUSIC 2 with 40002, MODE_GAME 3 with 40003 and MODE_IM 5 with ID_MODE_IM_VOIP
		/// 40005. WndProc casts an incoming lParam straight to this enum, so the sender has to use
		/// these numbers.
		/// </summary>
		enum AudioMode
		{
            MODE_MOVIE = 1,
            MODE_MUSIC,
            MODE_GAME,
            MODE_IM = 5,
        }
		
		/// <summary>
		/// These numbers do not follow the MESSAGE ids. An incoming ID_UPDATE_EQ lParam is cast
		/// straight to this enum, so the sender must use 0, 1, 4 or 12. Outgoing posts from
		/// SetMusicMode use the 40021 to 40025 ids instead.
		/// </summary>
		enum MusicMode
		{
            MODE_ROCK = 4,
            MODE_POP = 1,
            MODE_CLASSIC = 12,
            MODE_DEFAULT = 0
        }

        /// <summary>
        /// The 400xx ids go out as the lParam of WM_EA_MODE_CHANGE. Of the 410xx group, WndProc
        /// acts only on ID_UPDATE_AUDIO_MODE (41020) and ID_UPDATE_EQ (41021), read from the wParam
        /// of WM_EA_COMMUNICATE.
        /// </summary>
        public enum MESSAGE
        {
            ID_MODE_MOVIE = 40001,
            /// <summary>
            /// Unnumbered members count up from the one before, so ID_MODE_MUSIC is 40002 and
            /// ID_MODE_GAME is 40003.
            /// </summary>
            ID_MODE_MUSIC,
            ID_MODE_GAME,
            ID_MODE_IM_VOIP = 40005,
            ID_MODE_MUSIC_ROCK = 40021,
            /// <summary>
            /// Counting on from 40021 gives POP 40022, CLASSIC 40023, JAZZ 40024 and DEFAULT 40025.
            /// </summary>
            ID_MODE_MUSIC_POP,
            ID_MODE_MUSIC_CLASSIC,
            ID_MODE_MUSIC_JAZZ,
            ID_MODE_MUSIC_DEFAULT,

            //communication with main eAudio
            ID_QUERY_AUDIO_MODE = 41000,
            /// <summary>
            /// Counting on gives ID_QUERY_EQ 41001, ID_UPDATE_EQ 41021 and ID_NOTIFY_LANGUAGE
            /// 41031.
            /// </summary>
            ID_QUERY_EQ,
            ID_REGISTER_HWND = 41010,
            ID_UPDATE_AUDIO_MODE = 41020,
            ID_UPDATE_EQ,
            ID_NOTIFY_SHOW_WINDOW = 41030,
            ID_NOTIFY_LANGUAGE,
        }
		#endregion

		#region Window Message Constants
		/// <summary>
		/// These are the standard Win32 numbers for WM_CLOSE (0x0010) and WM_USER (0x0400).
		/// </summary>
		public const int WM_CLOSE = 16;
		public const int WM_USER = 1024;
		/// <summary>
		/// These are the private message numbers used with the main window: mode changes go out as
		/// WM_EA_MODE_CHANGE and updates come in as WM_EA_COMMUNICATE.
		/// </summary>
		public const int WM_EA_MODE_CHANGE = 6160;
		public const int WM_EA_COMMUNICATE = 6161;
		#endregion

		#region Widget Control Members
		/// <summary>
		/// The face of each combo button shows the current audio mode or music sub-mode, and
		/// clicking it toggles the matching option list.
		/// </summary>
		private ImageButton imgBtn_Mode;
		private ImageButton imgBtn_Type;
		
		/// <summary>
		/// The audio-mode options are visible only while bModeClick is true. The option matching
		/// m_eAudioMode carries the dot and the highlighted face.
		/// </summary>
		private ImageButton imgBtn_Movie;
		private ImageButton imgBtn_Music;
		private ImageButton imgBtn_Game;
		private ImageButton imgBtn_IM;
		
		/// <summary>
		/// The music sub-mode options are visible only while bTypeClick is true. The option
		/// matching m_eMusicMode carries the dot and the highlighted face.
		/// </summary>
		private ImageButton imgBtn_Music_Default;
		private ImageButton imgBtn_Music_Rock;
		private ImageButton imgBtn_Music_Pop;
		private ImageButton imgBtn_Music_Classic;
		/// <summary>
		/// These are the backdrops behind the two option lists, built by GetExpressBg. They are
		/// disabled so they raise no click events.
		/// </summary>
		private PictureBox  pb_PopupMode;
		private PictureBox  pb_PopupType;
		#endregion

		#region State Members
		/// <summary>
		/// True while the audio-mode list is open. ShowModePanel and ShowTypePanel keep at most one
		/// of these flags true, because opening one list closes the other.
		/// </summary>
		private bool bModeClick;
		private bool bTypeClick;
		/// <summary>
		/// These hold the current selections. The Setup*Image methods read them to decide which
		/// option gets the dot, so they must already hold the new value when a face is rebuilt.
		/// </summary>
		private AudioMode m_eAudioMode;
		private MusicMode m_eMusicMode;
		/// <summary>
		/// Only the constructor that takes a plugin sets this. The WM_CLOSE handler calls into it
		/// when it is set.
		/// </summary>
		private eAudio.eAudioPlugin m_Plugin;
		private System.ComponentModel.IContainer components;
		#endregion
		
		#region WIN32 API Function Declare
		/// <summary>
		/// PostMessage queues the message for the target window and returns without waiting for it
		/// to be handled.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int PostMessage( int hWnd,
                                              int message,
                                              int wParam,
                                              int lParam);

		/// <summary>
		/// With a null class name, FindWindow matches a top-level window by its title alone and
		/// returns 0 when none is found. The callers check for 0 before posting.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int FindWindow( string strClass,
                                             string strName );
		#endregion
		
		#region Constructor
        public eAudioWidget() : base()
        {
            // Set before InitializeComponent because the faces it builds depend on these fields.
            // With MODE_MOVIE, the Movie option starts with the dot and the type combo starts
            // disabled.
            m_eAudioMode = AudioMode.MODE_MOVIE;
            m_eMusicMode = MusicMode.MODE_DEFAULT;

            InitializeComponent();
            // buttonClose is inherited. It is moved to (299, 36) once the child controls exist.
            buttonClose.Location = new Point(299,36);
            base.OnPaint();
		}
		
		public eAudioWidget(eAudio.eAudioPlugin plugin) : base()
        {
            m_eAudioMode = AudioMode.MODE_MOVIE;
            m_eMusicMode = MusicMode.MODE_DEFAULT;
            // Stored before the controls are built; this is the only difference from the
            // parameterless constructor.
            m_Plugin = plugin;

            InitializeComponent();
            buttonClose.Location = new Point(299, 36);

            base.OnPaint();
		}

		#endregion
		
		#region Event Handler
		protected override void CreateBG()
		{
			// The background bitmap is rebuilt before the base class paints.
			PrepareBG();
            base.OnPaint();
		}
		
		/// <summary>
		/// Replaces m_mapBG with a newly drawn bitmap. The widget background is drawn 28 px down,
		/// leaving the top strip for the icon at x = 11. Multi.ScenarioMode is written at (97, 36),
		/// the same x as the two combos below it.
		/// </summary>
		protected void PrepareBG()
		{	
			// The previous bitmap is disposed before it is replaced, so repeated calls do not keep
			// old images alive.
			if( m_mapBG != null ){
				m_mapBG.Dispose();
				m_mapBG = null;
			}
			
			// With BoundsSpecified.Size only the 330x217 size is applied and the 720, 150 position
			// arguments are ignored. The bitmap below takes its size from the resulting Size.
			base.SetBounds(720,150,330,217, BoundsSpecified.Size);
			// A new 32bpp ARGB bitmap starts fully transparent, so anything the images and text do
			// not cover stays see-through.
			m_mapBG = new Bitmap(Size.Width, Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);				
			if( m_mapBG == null ){
				return;
			}
			
			Graphics gpMain = Graphics.FromImage(m_mapBG);					
			if( gpMain == null ){
				return;
			}
			
            //write background image
            gpMain.DrawImage(Properties.eAudioCommon.WidgetBg, new Rectangle(0, 28,Properties.eAudioCommon.WidgetBg.Width,Properties.eAudioCommon.WidgetBg.Height));
            gpMain.DrawImage(Properties.eAudioCommon.Widget_icon, new Rectangle(11, 0,Properties.eAudioCommon.Widget_icon.Width,Properties.eAudioCommon.Widget_icon.Height));

			//write text
			string strPlatformCaption = Multi.ScenarioMode;

			Font			fontText = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
			SolidBrush		brushText = new SolidBrush(Color.White);
			float			iPosX = 97, iPosY = 36;
			StringFormat    strformatAlign = new StringFormat();
			// NoWrap keeps a long caption on one line rather than wrapping it down into the mode
			// combo at y = 55.
			strformatAlign.FormatFlags = StringFormatFlags.NoWrap;
			gpMain.DrawString(strPlatformCaption, fontText, brushText, iPosX, iPosY, strformatAlign);

            // Only the drawing objects are released here. m_mapBG is kept until the next PrepareBG
            // call disposes it.
            strformatAlign.Dispose();
            brushText.Dispose();
            fontText.Dispose();
            gpMain.Dispose();


            base.OnPaint();
		}

		/// <summary>
		/// WM_EA_COMMUNICATE is consumed here and never reaches the base handler. Both update
		/// branches call the setters with posting off, so a change that came from the main window
		/// is not posted back to it. Every other message, including WM_CLOSE, goes to base.WndProc.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if( m.Msg == WM_EA_COMMUNICATE)
			{
				if( (int)m.WParam == (int)MESSAGE.ID_UPDATE_AUDIO_MODE )
				{
					// lParam is cast without a range check. A value outside AudioMode, such as 4,
					// is still stored, matches no case in SetAudioMode, and leaves the mode combo
					// with empty text and the type combo disabled.
					SetAudioMode( (AudioMode)((int)m.LParam), false);
				}
				if( (int)m.WParam == (int)MESSAGE.ID_UPDATE_EQ )
				{
					// An EQ update is applied only in music mode, the only mode in which the type
					// combo is enabled. In any other mode it is dropped.
					if( m_eAudioMode == AudioMode.MODE_MUSIC )
						SetMusicMode( (MusicMode)((int)m.LParam), false);
				}
			}
            else if( m.Msg == WM_CLOSE)
            {
                // The base class handles the close first, and then the plugin, if any, is told to
                // reset its widget.
                base.WndProc(ref m);            
                if( m_Plugin != null )
                    m_Plugin.ResetWidget();
            }	
            else
                base.WndProc(ref m);
        }
		
		/// <summary>
		/// Toggles the audio-mode list based on whether it is open now.
		/// </summary>
		private void imgBtn_Mode_Click(object sender, System.EventArgs e)
		{
			if( !bModeClick ){
				ShowModePanel(true);
			}else{
				ShowModePanel(false);
			}
		}
		
		/// <summary>
		/// Opens or closes the audio-mode list. When opening, it shows the backdrop first and
		/// closes the music list if that is open. The call into ShowTypePanel passes false, so it
		/// never opens this list again and the mutual calls stop after one step.
		/// </summary>
		private void ShowModePanel(bool bShow)
        {			
			if( bShow ){
				pb_PopupMode.Visible = true;
				if( bTypeClick ){
					ShowTypePanel(false);
				}
			}

			imgBtn_Movie.Visible = bShow;
			imgBtn_Music.Visible = bShow;
			imgBtn_Game.Visible = bShow;
			imgBtn_IM.Visible = bShow;

			if( !bShow ){
                pb_PopupMode.Visible = false;
			}
			
			// The type combo at y = 81 lies under this list's backdrop (y = 82 to 151). So it
			// stays disabled while the list is open, and once the list closes it is enabled only
			// in music mode.
			imgBtn_Type.Enabled = (!bShow && (m_eAudioMode == AudioMode.MODE_MUSIC));

			bModeClick = bShow;
		}
		
		/// <summary>
		/// Each option applies its mode with posting on and then closes the list. Closing comes
		/// after SetAudioMode so that ShowModePanel reads the new mode when it re-enables the type
		/// combo.
		/// </summary>
		private void imgBtn_Movie_Click(object sender, System.EventArgs e)
		{
			SetAudioMode(AudioMode.MODE_MOVIE, true);
			ShowModePanel(false);			
		}

		private void imgBtn_Music_Click(object sender, System.EventArgs e)
		{
			SetAudioMode(AudioMode.MODE_MUSIC, true);
			ShowModePanel(false);
		}

		private void imgBtn_Game_Click(object sender, System.EventArgs e)
		{
			SetAudioMode(AudioMode.MODE_GAME, true);
			ShowModePanel(false);
		}

		private void imgBtn_IM_Click(object sender, System.EventArgs e)
		{
            SetAudioMode(AudioMode.MODE_IM, true);
			ShowModePanel(false);
		}
		
		/// <summary>
		/// Mirrors ShowModePanel for the music list. It leaves the mode combo's Enabled state alone
		/// because that combo (y = 55 to 79) lies above this backdrop, which starts at y = 107.
		/// </summary>
		private void ShowTypePanel(bool bShow)
		{			
			if( bShow ){
				pb_PopupType.Visible = true;
				if( bModeClick ){
					ShowModePanel(false);
				}
			}
			
			imgBtn_Music_Default.Visible = bShow;
			imgBtn_Music_Rock.Visible = bShow;
			imgBtn_Music_Pop.Visible = bShow;
			imgBtn_Music_Classic.Visible = bShow;

			if( !bShow ){
                pb_PopupType.Visible = false;
			}
			
			bTypeClick = bShow;
		}

		/// <summary>
		/// Toggles the music list based on whether it is open now.
		/// </summary>
		private void imgBtn_Type_Click(object sender, System.EventArgs e)
		{
			if( !bTypeClick ){
				ShowTypePanel(true);
			}else{
				ShowTypePanel(false);
			}
		}


		/// <summary>
		/// Each music option stores its sub-mode with posting on and then closes the list.
		/// </summary>
		private void imgBtn_Music_Default_Click(object sender, System.EventArgs e)
		{
			SetMusicMode(MusicMode.MODE_DEFAULT, true);
			ShowTypePanel(false);
		}
		
		private void imgBtn_Music_Rock_Click(object sender, System.EventArgs e)
		{
			SetMusicMode(MusicMode.MODE_ROCK, true);
			ShowTypePanel(false);
		}

		private void imgBtn_Music_Pop_Click(object sender, System.EventArgs e)
		{
			SetMusicMode(MusicMode.MODE_POP, true);
			ShowTypePanel(false);
		}

		private void imgBtn_Music_Classic_Click(object sender, System.EventArgs e)
		{
			SetMusicMode(MusicMode.MODE_CLASSIC, true);
			ShowTypePanel(false);
		}
		#endregion
		
		#region Private Function
        /// <summary>
        /// m_notify receives the display text of every mode change. SetAudioMode and SetMusicMode
        /// invoke it directly, so it must be assigned before the first click or incoming update.
        /// </summary>
        public delegate void NotifyTooltip(string strMessage); 
        public NotifyTooltip m_notify;

		/// <summary>
		/// Example: switching from movie to game disables the type combo, and redraws Movie as a
		/// plain option because the field already says game. It then notifies Multi.Game, gives
		/// Game the dot, and, if the main window is found and posting is on, posts
		/// WM_EA_MODE_CHANGE with wParam 1 and lParam 40003. Finally it rebuilds the combo face
		/// with the Game label.
		/// </summary>
		private void SetAudioMode( AudioMode eMode, bool bPostMessage)
		{
			// Uses the same rule as ShowModePanel: the type combo is enabled only in music mode.
			imgBtn_Type.Enabled = (eMode == AudioMode.MODE_MUSIC);
			
			// The field is updated before the previous option is redrawn, so that redraw sees it
			// as no longer current and drops its dot and highlight. The second switch then redraws
			// the new option with them.
			AudioMode ePreviousMode = m_eAudioMode;
			m_eAudioMode = eMode;
			switch( ePreviousMode ){
                case AudioMode.MODE_MOVIE:
                    SetupExpressMovieImage();
                    break;
                case AudioMode.MODE_MUSIC:
                    SetupExpressMusicImage();
                    break;
                case AudioMode.MODE_GAME:
                    SetupExpressGameImage();
                    break;
                case AudioMode.MODE_IM:
                    SetupExpressIMImage();
                    break;
			}
			
			// The window is looked up on every call, so a main window that starts later is still
			// found. A result of 0 skips posting but still updates the widget.
			int hwnd = FindWindow( null , "eAudio Window" );
			switch( eMode )
			{
                case AudioMode.MODE_MOVIE:
                    m_notify(Multi.Movie);
                    SetupExpressMovieImage();
                    // wParam 1 marks an audio-mode change, while SetMusicMode posts with 0. lParam
                    // is the MESSAGE id of the mode.
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 1, (int)MESSAGE.ID_MODE_MOVIE );    
			        break;
                case AudioMode.MODE_MUSIC:
                    // In music mode the notification includes the stored sub-mode, for example
                    // Multi.Music + '/' + Multi.Pop for MODE_POP.
                    switch (m_eMusicMode) {
                        case MusicMode.MODE_DEFAULT:
                            m_notify(Multi.Music + '/' + Multi.Default);
                            break;
                        case MusicMode.MODE_ROCK:
                            m_notify(Multi.Music + '/' + Multi.Rock);
                            break;
                        case MusicMode.MODE_POP:
                            m_notify(Multi.Music + '/' + Multi.Pop);
                            break;
                        case MusicMode.MODE_CLASSIC:
                            m_notify(Multi.Music + '/' + Multi.Classic);
                            break;
                    }
                    SetupExpressMusicImage();
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 1, (int)MESSAGE.ID_MODE_MUSIC );       
			        break;
                case AudioMode.MODE_GAME:
                    m_notify(Multi.Game);
                    SetupExpressGameImage();
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 1, (int)MESSAGE.ID_MODE_GAME );   
			        break;
                case AudioMode.MODE_IM:
                    m_notify(Multi.IM);
                    SetupExpressIMImage();
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 1, (int)MESSAGE.ID_MODE_IM_VOIP );   
			        break;
            }
			// Rebuilds the mode combo faces so they show the new mode's label.
			SetupModeComboImage();
		}
		
		/// <summary>
		/// Follows the same steps as SetAudioMode for the sub-mode: store it, redraw the old option
		/// and then the new one, notify, post, and rebuild the type combo face. The post uses
		/// wParam 0 and the sub-mode's own id, for example 40021 for rock. It does not change
		/// imgBtn_Type.Enabled or check the audio mode.
		/// </summary>
		private void SetMusicMode( MusicMode eMode, bool bPostMessage)
		{
			MusicMode ePreviousMode = m_eMusicMode;
			m_eMusicMode = eMode;
			switch( ePreviousMode )
			{
                case MusicMode.MODE_DEFAULT:
                    SetupExpressDefaultImage();
                    break;
                case MusicMode.MODE_ROCK:
                    SetupExpressRockImage();
                    break;
                case MusicMode.MODE_POP:
                    SetupExpressPopImage();
                    break;
                case MusicMode.MODE_CLASSIC:
                    SetupExpressClassicImage();
                    break;
			}
			
			int hwnd = FindWindow( null , "eAudio Window" );
			// A value outside the listed ones, such as 2, is stored but matches no case here. No
			// option gets the dot, nothing is notified or posted, and the type combo text becomes
			// empty.
			switch( eMode )
			{
                case MusicMode.MODE_DEFAULT:
                    SetupExpressDefaultImage();
                    m_notify(Multi.Music + '/' + Multi.Default);
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 0, (int)MESSAGE.ID_MODE_MUSIC_DEFAULT );   
			        break;
                case MusicMode.MODE_ROCK:
                    SetupExpressRockImage();
                    m_notify(Multi.Music + '/' + Multi.Rock);
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 0, (int)MESSAGE.ID_MODE_MUSIC_ROCK );   
			        break;
                case MusicMode.MODE_POP:
                    SetupExpressPopImage();
                    m_notify(Multi.Music + '/' + Multi.Pop);
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 0, (int)MESSAGE.ID_MODE_MUSIC_POP );   
			        break;
                case MusicMode.MODE_CLASSIC:
                    SetupExpressClassicImage();
                    m_notify(Multi.Music + '/' + Multi.Classic);
                    if( hwnd != 0 && bPostMessage == true )
                        PostMessage( hwnd, WM_EA_MODE_CHANGE, 0, (int)MESSAGE.ID_MODE_MUSIC_CLASSIC );
			        break;
            }
			SetupTypeComboImage();
		}
		#endregion
		
		#region Clean Up Functions
		/// <summary>
		/// components is disposed only on an explicit Dispose (disposing true). base.Dispose runs
		/// in both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Widget Interface Functions
		/// <summary>
		/// Builds and places every child control. It must run after the mode fields are set,
		/// because each Setup call picks faces from them. The options sit 22 px apart inside their
		/// backdrops: mode options at y = 83, 105, 127 and 149 over a backdrop from 82 to 151, and
		/// music options at y = 108, 130, 152 and 174 over 107 to 198. Options and backdrops start
		/// hidden, so only the two combos show at first.
		/// </summary>
		private void InitializeComponent()
		{	
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(496, 117);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "eAudioWidget";
			this.Text = "eAudioWidget";
			this.ResumeLayout(false);

			imgBtn_Mode = new ImageButton();
			imgBtn_Type = new ImageButton();
			
			imgBtn_Movie = new ImageButton();
			imgBtn_Music = new ImageButton();
			imgBtn_Game = new ImageButton();
			imgBtn_IM = new ImageButton();
			
			imgBtn_Music_Default = new ImageButton();
			imgBtn_Music_Rock = new ImageButton();
			imgBtn_Music_Pop = new ImageButton();
			imgBtn_Music_Classic = new ImageButton();
			pb_PopupMode = new PictureBox();
			pb_PopupType = new PictureBox();
			
			imgBtn_Mode.BackColor = Color.Transparent;
			imgBtn_Mode.Location = new Point(97, 55);
			imgBtn_Mode.Name = "imgBtn_Mode";
			imgBtn_Mode.Size = new System.Drawing.Size(172, 24);
			imgBtn_Mode.Strechable = false;
			imgBtn_Mode.TabIndex = 0;
			imgBtn_Mode.Text = "imageButton1";
			imgBtn_Mode.Click += new System.EventHandler(this.imgBtn_Mode_Click);
			SetupModeComboImage();
			
			imgBtn_Type.BackColor = Color.Transparent;
			imgBtn_Type.Location = new Point(97, 81);
			imgBtn_Type.Name = "imgBtn_Type";
			imgBtn_Type.Size = new System.Drawing.Size(172, 24);
			imgBtn_Type.Strechable = false;
			imgBtn_Type.TabIndex = 0;
			imgBtn_Type.Text = "imageButton2";
			imgBtn_Type.Click += new System.EventHandler(this.imgBtn_Type_Click);
			imgBtn_Type.Enabled = (m_eAudioMode == AudioMode.MODE_MUSIC);
			SetupTypeComboImage();
			
			pb_PopupMode.Image = GetExpressBg( new Size(176, 69) );
			pb_PopupMode.Location = new Point(97, 82);
			pb_PopupMode.ClientSize = new Size(176, 69);
			pb_PopupMode.Visible = false;
			pb_PopupMode.Enabled = false;
			
			pb_PopupType.Image = GetExpressBg( new Size(176, 91) );
			pb_PopupType.Location = new Point(97, 107);
			pb_PopupType.ClientSize = new Size(176, 91);
			pb_PopupType.Visible = false;
			pb_PopupType.Enabled = false;
			
			imgBtn_Movie.BackColor = Color.Transparent;
			imgBtn_Movie.Location = new Point(99, 83);
			imgBtn_Movie.Name = "imgBtn_Movie";
			imgBtn_Movie.Size = new System.Drawing.Size(172, 20);
			imgBtn_Movie.Strechable = false;
			imgBtn_Movie.TabIndex = 0;
			imgBtn_Movie.Text = "imageButton3";
			imgBtn_Movie.Click += new System.EventHandler(this.imgBtn_Movie_Click);
			imgBtn_Movie.Visible = false;
			SetupExpressMovieImage();
			
			imgBtn_Music.BackColor = Color.Transparent;
			imgBtn_Music.Location = new Point(99, 105);
			imgBtn_Music.Name = "imgBtn_Music";
			imgBtn_Music.Size = new System.Drawing.Size(172, 20);
			imgBtn_Music.Strechable = false;
			imgBtn_Music.TabIndex = 0;
			imgBtn_Music.Text = "imageButton4";
			imgBtn_Music.Click += new System.EventHandler(this.imgBtn_Music_Click);
			imgBtn_Music.Visible = false;
			SetupExpressMusicImage();
			
			imgBtn_Game.BackColor = Color.Transparent;
			imgBtn_Game.Location = new Point(99, 127);
			imgBtn_Game.Name = "imgBtn_Game";
			imgBtn_Game.Size = new System.Drawing.Size(172, 20);
			imgBtn_Game.Strechable = false;
			imgBtn_Game.TabIndex = 0;
			imgBtn_Game.Text = "imageButton5";
			imgBtn_Game.Click += new System.EventHandler(this.imgBtn_Game_Click);
			imgBtn_Game.Visible = false;
			SetupExpressGameImage();
			
			imgBtn_IM.BackColor = Color.Transparent;
			imgBtn_IM.Location = new Point(99, 149);
			imgBtn_IM.Name = "imgBtn_IM";
			imgBtn_IM.Size = new System.Drawing.Size(172, 20);
			imgBtn_IM.Strechable = false;
			imgBtn_IM.TabIndex = 0;
			imgBtn_IM.Text = "imageButton6";
			imgBtn_IM.Click += new System.EventHandler(this.imgBtn_IM_Click);
			imgBtn_IM.Visible = false;
            SetupExpressIMImage();
			
			imgBtn_Music_Default.BackColor = Color.Transparent;
			imgBtn_Music_Default.Location = new Point(99, 108);
			imgBtn_Music_Default.Name = "imgBtn_Music_Default";
			imgBtn_Music_Default.Size = new System.Drawing.Size(172, 20);
			imgBtn_Music_Default.Strechable = false;
			imgBtn_Music_Default.TabIndex = 0;
			imgBtn_Music_Default.Text = "imageButton9";
			imgBtn_Music_Default.Click += new System.EventHandler(this.imgBtn_Music_Default_Click);
			imgBtn_Music_Default.Visible = false;        
			SetupExpressDefaultImage();
								
			imgBtn_Music_Rock.BackColor = Color.Transparent;
			imgBtn_Music_Rock.Location = new Point(99, 130);
			imgBtn_Music_Rock.Name = "imgBtn_Music_Rock";
			imgBtn_Music_Rock.Size = new System.Drawing.Size(172, 20);
			imgBtn_Music_Rock.Strechable = false;
			imgBtn_Music_Rock.TabIndex = 0;
			imgBtn_Music_Rock.Text = "imageButton7";
			imgBtn_Music_Rock.Click += new System.EventHandler(this.imgBtn_Music_Rock_Click);
			imgBtn_Music_Rock.Visible = false;        
			SetupExpressRockImage();
			
			imgBtn_Music_Pop.BackColor = Color.Transparent;
			imgBtn_Music_Pop.Location = new Point(99, 152);
			imgBtn_Music_Pop.Name = "imgBtn_Music_Pop";
			imgBtn_Music_Pop.Size = new System.Drawing.Size(172, 20);
			imgBtn_Music_Pop.Strechable = false;
			imgBtn_Music_Pop.TabIndex = 0;
			imgBtn_Music_Pop.Text = "imageButton8";
			imgBtn_Music_Pop.Click += new System.EventHandler(this.imgBtn_Music_Pop_Click);
			imgBtn_Music_Pop.Visible = false;        
			SetupExpressPopImage();
						
			imgBtn_Music_Classic.BackColor = Color.Transparent;
			imgBtn_Music_Classic.Location = new Point(99, 174);
			imgBtn_Music_Classic.Name = "imgBtn_Music_Classic";
			imgBtn_Music_Classic.Size = new System.Drawing.Size(172, 20);
			imgBtn_Music_Classic.Strechable = false;
			imgBtn_Music_Classic.TabIndex = 0;
			imgBtn_Music_Classic.Text = "imageButton9";
			imgBtn_Music_Classic.Click += new System.EventHandler(this.imgBtn_Music_Classic_Click);
			imgBtn_Music_Classic.Visible = false;        
            SetupExpressClassicImage();

			this.Controls.Add(imgBtn_Mode);
			this.Controls.Add(imgBtn_Type);
			this.Controls.Add(pb_PopupMode);
			this.Controls.Add(imgBtn_Movie);
			this.Controls.Add(imgBtn_Music);
			this.Controls.Add(imgBtn_Game);
			this.Controls.Add(imgBtn_IM);
			this.Controls.Add(pb_PopupType);
			this.Controls.Add(imgBtn_Music_Default);
			this.Controls.Add(imgBtn_Music_Rock);
			this.Controls.Add(imgBtn_Music_Pop);
			this.Controls.Add(imgBtn_Music_Classic);
		}
		
		/// <summary>
		/// Builds all four state faces of the mode combo from the ComBox skin pieces, with the
		/// arrow at (155, 10) and the current mode's label at (23, 3). A mode outside the four
		/// cases leaves the label empty.
		/// </summary>
		private void SetupModeComboImage()
		{
			string strCombox = "";
			switch(m_eAudioMode)
			{
                case AudioMode.MODE_MOVIE:
                    strCombox = Multi.Movie;
                    break;
                case AudioMode.MODE_MUSIC:
                    strCombox = Multi.Music;
                    break;
                case AudioMode.MODE_GAME:
                    strCombox = Multi.Game;
                    break;
                case AudioMode.MODE_IM:
                    strCombox = Multi.IM;
                    break;
				default:
					break;
			}
			imgBtn_Mode.DisabledImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_D, Properties.eAudioCommon.ComBoxM_D, Properties.eAudioCommon.ComBoxR_D, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
			imgBtn_Mode.HoveredImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_H, Properties.eAudioCommon.ComBoxM_H, Properties.eAudioCommon.ComBoxR_H, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
			imgBtn_Mode.NormalImage		= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_N, Properties.eAudioCommon.ComBoxM_N, Properties.eAudioCommon.ComBoxR_N, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
			imgBtn_Mode.PressedImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_P, Properties.eAudioCommon.ComBoxM_P, Properties.eAudioCommon.ComBoxR_P, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
		}

		/// <summary>
		/// Works like SetupModeComboImage for the type combo, except the disabled face gets no
		/// arrow and no text. Outside music mode the combo therefore shows an empty box rather than
		/// a sub-mode.
		/// </summary>
		private void SetupTypeComboImage()
		{
			string strCombox = "";
			switch(m_eMusicMode)
			{
                case MusicMode.MODE_ROCK:
                    strCombox = Multi.Rock;
                    break;
                case MusicMode.MODE_POP:
                    strCombox = Multi.Pop;
                    break;
                case MusicMode.MODE_CLASSIC:
                    strCombox = Multi.Classic;
                    break;
                case MusicMode.MODE_DEFAULT:
                    strCombox = Multi.Default;
                    break;
                default:
					break;
			}
			imgBtn_Type.DisabledImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_D, Properties.eAudioCommon.ComBoxM_D, Properties.eAudioCommon.ComBoxR_D, null, new Point(155,10),
				                                        "", new Point(23,3));
			imgBtn_Type.HoveredImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_H, Properties.eAudioCommon.ComBoxM_H, Properties.eAudioCommon.ComBoxR_H, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
			imgBtn_Type.NormalImage		= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_N, Properties.eAudioCommon.ComBoxM_N, Properties.eAudioCommon.ComBoxR_N, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
			imgBtn_Type.PressedImage	= CombineImages(new Size(172, 24), 
				                                        Properties.eAudioCommon.ComBoxL_P, Properties.eAudioCommon.ComBoxM_P, Properties.eAudioCommon.ComBoxR_P, Properties.eAudioCommon.Combox_arrow, new Point(155,10),
				                                        strCombox, new Point(23,3));
		}
		
		/// <summary>
		/// When Movie is not the current mode, the normal face is only its text on a transparent
		/// background, because CombineImages skips the skin when a piece is null, and no state
		/// shows the dot. When Movie is current, the normal and pressed faces use the
		/// DropMenuCurrent skin and all three states carry menu_dot at (7, 5). The hovered face
		/// always uses the DropMenuFocus skin.
		/// </summary>
		private void SetupExpressMovieImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
			if( m_eAudioMode != AudioMode.MODE_MOVIE ){
                bmpExpressSelect = null;
				imgBtn_Movie.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Movie, new Point(20,1));
			}else{
                imgBtn_Movie.NormalImage   = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Movie, new Point(20,1));
			}
			
			imgBtn_Movie.HoveredImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Movie, new Point(20,1));
			imgBtn_Movie.PressedImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Movie, new Point(20,1));
		}
		
		/// <summary>
		/// Follows the same pattern as SetupExpressMovieImage for the Music option, keyed on
		/// MODE_MUSIC.
		/// </summary>
		private void SetupExpressMusicImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
			if( m_eAudioMode != AudioMode.MODE_MUSIC ){
                bmpExpressSelect = null;
				imgBtn_Music.NormalImage  = CombineImages(new Size(168,24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Music, new Point(20,1));
			}else{
                imgBtn_Music.NormalImage  = CombineImages(new Size(168,24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Music, new Point(20,1));
			}
			
			imgBtn_Music.HoveredImage = CombineImages(new Size(168,24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Music, new Point(20,1));
			imgBtn_Music.PressedImage = CombineImages(new Size(168,24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Music, new Point(20,1));
		}

		/// <summary>
		/// Follows the same pattern for the Game option, keyed on MODE_GAME.
		/// </summary>
		private void SetupExpressGameImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
			if( m_eAudioMode != AudioMode.MODE_GAME ){
                bmpExpressSelect = null;
				imgBtn_Game.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Game, new Point(20,1));
			}else{
                imgBtn_Game.NormalImage   = CombineImages(new Size(168,24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Game, new Point(20,1));
			}
			
			imgBtn_Game.HoveredImage  = CombineImages(new Size(168,24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Game, new Point(20,1));
			imgBtn_Game.PressedImage  = CombineImages(new Size(168,24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Game, new Point(20,1));
		}
		
		/// <summary>
		/// Follows the same pattern for the IM option, keyed on MODE_IM.
		/// </summary>
		private void SetupExpressIMImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
			if( m_eAudioMode != AudioMode.MODE_IM ){
                bmpExpressSelect = null;
				imgBtn_IM.NormalImage     = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.IM, new Point(20,1));
			}else{
                imgBtn_IM.NormalImage     = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.IM, new Point(20,1));
			}
			
			imgBtn_IM.HoveredImage    = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.IM, new Point(20,1));
			imgBtn_IM.PressedImage    = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.IM, new Point(20,1));
		}
	
		/// <summary>
		/// Follows the same pattern for the music list, keyed on m_eMusicMode. SetMusicMode calls
		/// the old sub-mode's method to clear it and then the new one's to mark it.
		/// </summary>
		private void SetupExpressDefaultImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
            if( m_eMusicMode != MusicMode.MODE_DEFAULT ){
                bmpExpressSelect = null;
                imgBtn_Music_Default.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Default, new Point(20,1));
			}else{
                imgBtn_Music_Default.NormalImage   = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Default, new Point(20,1));
			}
			
            imgBtn_Music_Default.HoveredImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Default, new Point(20,1));
            imgBtn_Music_Default.PressedImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Default, new Point(20,1));
		}
		
		/// <summary>
		/// Follows the same pattern for the Rock option, keyed on MODE_ROCK.
		/// </summary>
		private void SetupExpressRockImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
            if( m_eMusicMode != MusicMode.MODE_ROCK ){
                bmpExpressSelect = null;
                imgBtn_Music_Rock.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Rock, new Point(20,1));
			}else{
                imgBtn_Music_Rock.NormalImage   = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Rock, new Point(20,1));
			}
			
            imgBtn_Music_Rock.HoveredImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Rock, new Point(20,1));
            imgBtn_Music_Rock.PressedImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Rock, new Point(20,1));
		}
		
		/// <summary>
		/// Follows the same pattern for the Pop option, keyed on MODE_POP.
		/// </summary>
		private void SetupExpressPopImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
            if( m_eMusicMode != MusicMode.MODE_POP ){
                bmpExpressSelect = null;
                imgBtn_Music_Pop.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Pop, new Point(20,1));
			}else{
                imgBtn_Music_Pop.NormalImage   = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Pop, new Point(20,1));
			}
			
            imgBtn_Music_Pop.HoveredImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Pop, new Point(20,1));
            imgBtn_Music_Pop.PressedImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Pop, new Point(20,1));
		}

		/// <summary>
		/// Follows the same pattern for the Classic option, keyed on MODE_CLASSIC.
		/// </summary>
		private void SetupExpressClassicImage()
		{
            Bitmap bmpExpressSelect = Properties.eAudioCommon.menu_dot;
            if( m_eMusicMode != MusicMode.MODE_CLASSIC ){
                bmpExpressSelect = null;
                imgBtn_Music_Classic.NormalImage   = CombineImages(new Size(168, 24), 
					null, null, null, bmpExpressSelect, new Point(7,5),
					Multi.Classic, new Point(20,1));
			}else{
                imgBtn_Music_Classic.NormalImage   = CombineImages(new Size(168, 24), 
					Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
					Multi.Classic, new Point(20,1));
			}
			
            imgBtn_Music_Classic.HoveredImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuFocus_L, Properties.eAudioCommon.DropMenuFocus_M, Properties.eAudioCommon.DropMenuFocus_R, bmpExpressSelect, new Point(7,5),
				Multi.Classic, new Point(20,1));
            imgBtn_Music_Classic.PressedImage  = CombineImages(new Size(168, 24), 
				Properties.eAudioCommon.DropMenuCurrent_L, Properties.eAudioCommon.DropMenuCurrent_M, Properties.eAudioCommon.DropMenuCurrent_R, bmpExpressSelect, new Point(7,5),
				Multi.Classic, new Point(20,1));
		}

		/// <summary>
		/// Composes one face of sizeBtn on a transparent ARGB bitmap. The skin is drawn only when
		/// all three pieces are given, then the arrow at its natural size if present. Last comes
		/// strText in bold white Arial 10 at pointText without wrapping, drawn even when it is
		/// empty.
		/// </summary>
		private Bitmap CombineImages(Size sizeBtn, 
			Bitmap bmpLeft, Bitmap bmpCenter, Bitmap bmpRight, 
			Bitmap bmpArrow, Point pointArrow,
			string strText, Point pointText)
		{
			// Create ImageButton Image		
			Bitmap bmpCombine = new Bitmap(sizeBtn.Width, sizeBtn.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			if( bmpCombine == null ){
				return bmpLeft;
			}
			
			Graphics gpCombine = Graphics.FromImage(bmpCombine);					
			if( gpCombine == null ){
				return bmpLeft;
			}
			
			//write background image
			if( (bmpLeft != null) && (bmpCenter != null) && (bmpRight != null) )
			{
				gpCombine.DrawImage(bmpLeft, new Rectangle(0, 0,bmpLeft.Width,bmpLeft.Height));		
				// iCenterWidth is the width not yet covered to the right of the left cap. Each
				// pass places a piece at x = sizeBtn.Width - iCenterWidth and shrinks the width by
				// the middle piece's width, stopping once the rest fits under the right cap. For
				// example, with a 172 px face, 6 px caps and a 10 px middle, pieces go at x = 6,
				// 16, up to 156, and the cap at 166. The middle piece must be wider than 0 px for
				// the loop to end.
				int iCenterWidth = sizeBtn.Width - bmpLeft.Width;
				while( (iCenterWidth - bmpRight.Width) > 0 ){
					gpCombine.DrawImage(bmpRight, new Rectangle(sizeBtn.Width-iCenterWidth, 0,bmpCenter.Width,bmpCenter.Height));
					iCenterWidth -= bmpCenter.Width;
				}
				
				// The right cap is pinned to the right edge, so it covers any overhang of the last
				// middle piece.
				gpCombine.DrawImage(bmpRight, new Rectangle(sizeBtn.Width-bmpRight.Width, 0,bmpRight.Width,bmpRight.Height));
			}
			if( bmpArrow != null )
			{
				gpCombine.DrawImage(bmpArrow, new Rectangle(pointArrow.X, pointArrow.Y,bmpArrow.Width,bmpArrow.Height));
			}
			
			//write text
			Font			fontText = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
			SolidBrush		brushText = new SolidBrush(Color.White);
			StringFormat    strformatAlign = new StringFormat();
			strformatAlign.FormatFlags = StringFormatFlags.NoWrap;

			gpCombine.DrawString(strText, fontText, brushText, pointText.X, pointText.Y, strformatAlign);

			// The drawing objects are released. The returned bitmap belongs to the button it is
			// assigned to.
			strformatAlign.Dispose();
			brushText.Dispose();
			fontText.Dispose();
			gpCombine.Dispose();

			return bmpCombine;
		}
		
		/// <summary>
		/// Builds a list backdrop of the given size (176x69 or 176x91) from the nine DropMenuBg
		/// pieces. It draws a top row, middle rows repeated down the height and a bottom row. Each
		/// row is laid out left to right like the skin in CombineImages, with the last piece pinned
		/// to the right edge.
		/// </summary>
		private Bitmap GetExpressBg(Size sizeExpressBg)
		{
			Bitmap bmpMenuBg1 = Properties.eAudioCommon.DropMenuBg_1;
			Bitmap bmpMenuBg2 = Properties.eAudioCommon.DropMenuBg_2;
			Bitmap bmpMenuBg3 = Properties.eAudioCommon.DropMenuBg_3;
			Bitmap bmpMenuBg4 = Properties.eAudioCommon.DropMenuBg_4;
			Bitmap bmpMenuBg5 = Properties.eAudioCommon.DropMenuBg_5;
			Bitmap bmpMenuBg6 = Properties.eAudioCommon.DropMenuBg_6;
			Bitmap bmpMenuBg7 = Properties.eAudioCommon.DropMenuBg_7;
			Bitmap bmpMenuBg8 = Properties.eAudioCommon.DropMenuBg_8;
			Bitmap bmpMenuBg9 = Properties.eAudioCommon.DropMenuBg_9;
			
			Bitmap bmpMenu = new Bitmap(sizeExpressBg.Width, sizeExpressBg.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			if( bmpMenu == null ){
				return bmpMenuBg1;
			}
			
			Graphics gpMenu = Graphics.FromImage(bmpMenu);					
			if( gpMenu == null ){
				return bmpMenuBg1;
			}
			
			gpMenu.DrawImage(bmpMenuBg1, new Rectangle(0, 0,bmpMenuBg1.Width,bmpMenuBg1.Height));
			
			// The top row is stepped across the same way as in CombineImages, starting after the
			// left corner piece.
			int iCenterWidth = sizeExpressBg.Width - bmpMenuBg1.Width;
			while( (iCenterWidth - bmpMenuBg3.Width) > 0 )
			{
				gpMenu.DrawImage(bmpMenuBg3, new Rectangle(sizeExpressBg.Width-iCenterWidth, 0,bmpMenuBg2.Width,bmpMenuBg2.Height));
				iCenterWidth -= bmpMenuBg2.Width;
			}
			gpMenu.DrawImage(bmpMenuBg3, new Rectangle(sizeExpressBg.Width-bmpMenuBg3.Width, 0,bmpMenuBg3.Width,bmpMenuBg3.Height));
			
			// iFuncHeight is the height from the current row's top down to the bottom edge. Middle
			// rows of the _4 height are stacked from just below the top row while more than the
			// bottom piece's height remains.
			int iFuncHeight = sizeExpressBg.Height - bmpMenuBg1.Height;
			while( (iFuncHeight - bmpMenuBg7.Height) > 0 )
			{
				int iMenuBg4Height = bmpMenuBg4.Height;
				// The last middle row is shortened so it ends where the bottom row begins. For
				// example, if 12 px remain and the bottom piece is 8 px tall, the row is drawn 4
				// px tall, starting 12 px above the bottom edge.
				if( (iFuncHeight - (2*bmpMenuBg7.Height)) < 0 ){
					iMenuBg4Height = iFuncHeight - bmpMenuBg7.Height;
				}
				gpMenu.DrawImage(bmpMenuBg4, new Rectangle(0, sizeExpressBg.Height-iFuncHeight,bmpMenuBg4.Width,iMenuBg4Height));
				// iCenterWidth is reset for each middle row so every row is stepped across the
				// full width.
				iCenterWidth = sizeExpressBg.Width - bmpMenuBg4.Width;
				while( (iCenterWidth - bmpMenuBg6.Width) > 0 )
				{
					gpMenu.DrawImage(bmpMenuBg6, new Rectangle(sizeExpressBg.Width-iCenterWidth, sizeExpressBg.Height-iFuncHeight,bmpMenuBg5.Width,iMenuBg4Height));
					iCenterWidth -= bmpMenuBg5.Width;
				}
				gpMenu.DrawImage(bmpMenuBg6, new Rectangle(sizeExpressBg.Width-bmpMenuBg6.Width, sizeExpressBg.Height-iFuncHeight,bmpMenuBg6.Width,iMenuBg4Height));
				iFuncHeight -= bmpMenuBg4.Height;        	
			}
			
			// The bottom row is anchored to the bottom edge regardless of where the middle rows
			// stopped.
			gpMenu.DrawImage(bmpMenuBg7, new Rectangle(0, sizeExpressBg.Height-bmpMenuBg7.Height,bmpMenuBg7.Width,bmpMenuBg7.Height));
			iCenterWidth = sizeExpressBg.Width - bmpMenuBg7.Width;
			while( (iCenterWidth - bmpMenuBg9.Width) > 0 )
			{
				gpMenu.DrawImage(bmpMenuBg9, new Rectangle(sizeExpressBg.Width-iCenterWidth, sizeExpressBg.Height-bmpMenuBg9.Height,bmpMenuBg8.Width,bmpMenuBg8.Height));
				iCenterWidth -= bmpMenuBg8.Width;
			}
			gpMenu.DrawImage(bmpMenuBg9, new Rectangle(sizeExpressBg.Width-bmpMenuBg9.Width, sizeExpressBg.Height-bmpMenuBg9.Height,bmpMenuBg9.Width,bmpMenuBg9.Height));
			// The finished bitmap is returned to the caller, which assigns it as a backdrop image.
			gpMenu.Dispose();
			
			return bmpMenu;
		}
		#endregion
	}
}
