/*
 * Shows a small borderless, always-on-top "Please wait" panel with an animated eight-dot spinner
 * and an optional message. The form is positioned manually: centred over a parent and clamped
 * inside a working area, or centred on a screen when there is no parent. That position is
 * recomputed when the form is first shown. A 90 ms timer advances the spinner frame and repaints
 * the picture box; CloseWaitForm stops the timer and closes with DialogResult.OK, and the timer is
 * disposed when the form closes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    public class WaitForm : Form
    {
        public WaitForm()
            : this(null, null)
        {
        }

        public WaitForm(string message)
            : this(null, message)
        {
        }

        public WaitForm(Form parent)
            : this(parent, null)
        {
        }

        /// <summary>
        /// When parentWorkingArea is given, it replaces the parent's screen working area for
        /// clamping; a null or whitespace message keeps the designer text.
        /// </summary>
        public WaitForm(Form parent, string message, Rectangle? parentWorkingArea = null)
        {
            ownerForm = parent;
            messageText = message;
            this.parentWorkingArea = parentWorkingArea;
            InitializeComponent();
            InitializeAppearance();

            // A manual start position stops WinForms from overriding the Location set below.
            StartPosition = FormStartPosition.Manual;
            if (!string.IsNullOrWhiteSpace(messageText))
            {
                label1.Text = messageText;
            }
            if (parent != null)
            {
                CenterToParent(parent);
            }
            else
            {
                CenterToScreenArea();
            }
        }

        private readonly Form ownerForm;
        private readonly string messageText;
        private readonly Rectangle? parentWorkingArea;
        private readonly Timer spinnerTimer = new Timer();
        private int spinnerFrame;

        private void InitializeAppearance()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            UpdateStyles();

            pictureBox1.Paint += PictureBox1_Paint;
            pictureBox1.Resize += SpinnerHost_Resize;

            spinnerTimer.Interval = 90;
            spinnerTimer.Tick += SpinnerTimer_Tick;
            spinnerTimer.Start();
        }

        /// <summary>
        /// Positioning runs again here against the owner's current bounds, falling back to screen
        /// centring if the owner has been disposed.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (ownerForm != null && !ownerForm.IsDisposed)
            {
                CenterToParent(ownerForm);
            }
            else
            {
                CenterToScreenArea();
            }
        }

        private void CenterToParent(Form parent)
        {
            Rectangle workingArea = parentWorkingArea ?? Screen.FromControl(parent).WorkingArea;
            // Example: a parent at left 100 with width 800 and this form 296 wide gives left = 100
            // + 252 = 352.
            int left = parent.Left + ((parent.Width - this.Width) / 2);
            int top = parent.Top + ((parent.Height - this.Height) / 2);
            Location = ClampToWorkingArea(new Point(left, top), workingArea);
        }

        private void CenterToScreenArea()
        {
            // Without a live owner, the screen under the mouse cursor is used.
            Screen targetScreen = (ownerForm != null && !ownerForm.IsDisposed)
                ? Screen.FromControl(ownerForm)
                : Screen.FromPoint(Cursor.Position);

            Rectangle workingArea = targetScreen.WorkingArea;
            int left = workingArea.Left + ((workingArea.Width - this.Width) / 2);
            int top = workingArea.Top + ((workingArea.Height - this.Height) / 2);
            Location = new Point(left, top);
        }

        /// <summary>
        /// Min keeps the right and bottom edges inside the area, then Max keeps the left and top
        /// edges inside, so a form larger than the area ends up at its left/top edge. For example,
        /// x = 1800 in an area 0..1920 with width 296 becomes 1624.
        /// </summary>
        private Point ClampToWorkingArea(Point location, Rectangle workingArea)
        {
            int x = Math.Max(workingArea.Left, Math.Min(location.X, workingArea.Right - this.Width));
            int y = Math.Max(workingArea.Top, Math.Min(location.Y, workingArea.Bottom - this.Height));
            return new Point(x, y);
        }

        private void SpinnerHost_Resize(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void SpinnerTimer_Tick(object sender, EventArgs e)
        {
            // Eight frames at 90 ms give one full turn about every 720 ms.
            spinnerFrame = (spinnerFrame + 1) % 8;
            pictureBox1.Invalidate();
        }

        private void PictureBox1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.Clear(pictureBox1.BackColor);

            Rectangle hostRect = pictureBox1.ClientRectangle;
            // For the 40x40 picture box this gives a diameter of 34, an orbit radius of 13, a dot
            // size of about 5.67 pixels and a centre at (20, 20).
            int diameter = Math.Min(hostRect.Width, hostRect.Height) - 6;
            float orbitRadius = (diameter / 2f) - 4f;
            float dotSize = Math.Max(4f, diameter / 6f);
            float centerX = hostRect.Left + (hostRect.Width / 2f);
            float centerY = hostRect.Top + (hostRect.Height / 2f);

            for (int index = 0; index < 8; index++)
            {
                // The dot at spinnerFrame gets step 0 and alpha 224; each following dot clockwise
                // loses 22, down to 70 for the dot just before it.
                int alphaStep = (index - spinnerFrame + 8) % 8;
                int alpha = 70 + ((7 - alphaStep) * 22);
                // Index 0 sits at the top (angle -π/2); because screen y points down, rising
                // indices go clockwise.
                double angle = (Math.PI * 2 / 8 * index) - (Math.PI / 2);
                float x = centerX + (float)(Math.Cos(angle) * orbitRadius) - (dotSize / 2f);
                float y = centerY + (float)(Math.Sin(angle) * orbitRadius) - (dotSize / 2f);

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, 43, 108, 176)))
                {
                    e.Graphics.FillEllipse(brush, x, y, dotSize, dotSize);
                }
            }
        }

        public void CloseWaitForm()
        {
            spinnerTimer.Stop();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer is not in components, so it is disposed here rather than in Dispose.
            spinnerTimer.Dispose();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            pictureBox1 = new PictureBox();
            label2 = new Label();
            label1 = new Label();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            panel1.BackColor = Color.White;
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(296, 140);
            panel1.TabIndex = 0;
            pictureBox1.BackColor = Color.White;
            pictureBox1.Location = new Point(118, 22);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(40, 40);
            pictureBox1.TabStop = false;
            pictureBox1.TabIndex = 1;
            label2.Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label2.ForeColor = Color.FromArgb(45, 55, 72);
            label2.Location = new Point(70, 69);
            label2.Name = "label2";
            label2.Size = new Size(136, 24);
            label2.TabIndex = 1;
            label2.Text = "Please wait";
            label2.TextAlign = ContentAlignment.MiddleCenter;
            label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.FromArgb(113, 128, 150);
            label1.Location = new Point(36, 95);
            label1.Name = "label1";
            label1.Size = new Size(205, 18);
            label1.TabIndex = 0;
            label1.Text = "Processing your request";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(250, 250, 250);
            this.ClientSize = new Size(296, 140);
            this.Controls.Add(panel1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "WaitForm";
            this.Padding = new Padding(0);
            this.ShowInTaskbar = false;
            this.Text = "WaitForm";
            this.TopMost = true;
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Label label2;
        private Label label1;
        private PictureBox pictureBox1;
    }
}
