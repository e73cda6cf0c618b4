// Stand-in for the toolbar framework's controls (the vendor's library can't be had here).
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alririo.Empowering.Windows.Forms
{
    /// <summary>
    /// The images the toolbar shows in turn while the mouse is over a plug-in's button.
    /// </summary>
    public class AlphaImageList : Collection<Image>
    {
    }

    /// <summary>
    /// A button drawn from images: NormalImage, HoveredImage while the mouse is over it,
    /// PressedImage while it is pressed and DisabledImage while it is not Enabled. The image is
    /// drawn at its own size unless Strechable.
    /// </summary>
    public class ImageButton : Control
    {
        private Image normalImage;
        private Image hoveredImage;
        private Image pressedImage;
        private Image disabledImage;
        private bool bHovered;
        private bool bPressed;

        public ImageButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; Invalidate(); }
        }

        public Image HoveredImage
        {
            get { return hoveredImage; }
            set { hoveredImage = value; Invalidate(); }
        }

        public Image PressedImage
        {
            get { return pressedImage; }
            set { pressedImage = value; Invalidate(); }
        }

        public Image DisabledImage
        {
            get { return disabledImage; }
            set { disabledImage = value; Invalidate(); }
        }

        public bool Strechable { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            bHovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            bHovered = false;
            bPressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            bPressed = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bPressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = !Enabled ? disabledImage : bPressed ? pressedImage : bHovered ? hoveredImage : normalImage;
            if (image != null)
            {
                if (Strechable)
                    e.Graphics.DrawImage(image, ClientRectangle);
                else
                    e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            base.OnPaint(e);
        }
    }

    /// <summary>
    /// A borderless desktop widget that shows its background bitmap m_mapBG and has a close
    /// button. CreateBG is called before the widget is first shown.
    /// </summary>
    public class BaseWidget : Form
    {
        protected Bitmap m_mapBG;
        protected Label buttonClose;

        public BaseWidget()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;

            buttonClose = new Label();
            buttonClose.Name = "buttonClose";
            buttonClose.BackColor = Color.Transparent;
            buttonClose.TextAlign = ContentAlignment.MiddleCenter;
            buttonClose.ForeColor = Color.White;
            buttonClose.Size = new Size(20, 20);
            buttonClose.Text = "x";
            buttonClose.Click += new EventHandler(buttonClose_Click);
            Controls.Add(buttonClose);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A control added later is drawn over the ones added before it.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.BringToFront();
        }

        protected virtual void CreateBG()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            CreateBG();
            base.OnLoad(e);
        }

        /// <summary>
        /// Puts the current m_mapBG on screen, under the child controls.
        /// </summary>
        protected void OnPaint()
        {
            Invalidate(true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (m_mapBG != null)
                e.Graphics.DrawImage(m_mapBG, 0, 0, m_mapBG.Width, m_mapBG.Height);
        }
    }
}
