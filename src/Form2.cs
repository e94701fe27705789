/*
 * Shows an always-on-top frame with a see-through client area and drives it entirely from KeyDown.
 * Ctrl+arrows move it 4 pixels, Alt+arrows shrink or grow it 4 pixels, and Ctrl with ` through \
 * snaps it to one of sixteen preset sizes. Alt+` sends it to the screen origin, and Ctrl+M
 * minimizes it. After each move or resize, the handler rebuilds the title as width minus 7, height
 * minus 30, X and Y, joined by the separator in sp. Load only puts up a fixed starting title in
 * that same layout.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Globalization;


namespace CEImage
{
    /// <summary>
    /// Top-level window with no child controls; its only state is its own Size and Location plus
    /// the title strings below, and all behavior lives in the key handler.
    /// </summary>
    public class Form2 : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs with disposing true from Dispose() and false from the finalizer; only in the first
        /// case are managed components released, before the base Form frees the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview lets the form's own KeyDown see keystrokes first, and TopMost keeps the frame
        /// above other windows. TransparencyKey equals SystemColors.Control, the default BackColor,
        /// so the empty client area shows through and only the frame and title bar remain. The
        /// manual start position (200,140) matches the X and Y in startTitle.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(239, 118);
            this.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(200, 140);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.Name = "Form2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.Load += new System.EventHandler(this.Form2_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form2_KeyDown);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Separator placed between each of the four numbers in the title.
        /// </summary>
        private string  sp = ("  ");
      
        /// <summary>
        /// Tail used by Alt+` in place of reading Location, since that branch has just set the
        /// position to (0,0); it already begins with the separator.
        /// </summary>
        private string originTail = ("  0  0");
        
        /// <summary>
        /// Starting title shown by Load: a fixed string in the width, height, X, Y layout that the
        /// key handler builds.
        /// </summary>
        private string startTitle = ("240  120  200  140");

        public Form2()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// Until the first handled key, the title comes from this fixed string rather than from the
        /// real window size.
        /// </summary>
        private void Form2_Load(object sender, EventArgs e)
        {
            this.Text = startTitle;
        }
        
        /// <summary>
        /// Holds the most recently built title; every branch rebuilds it from scratch and reads it
        /// straight back into Text.
        /// </summary>
        StringBuilder h;
        
     
    
        /// <summary>
        /// Every shortcut is tested with a separate if rather than else-if, so a chord matching two
        /// tests runs both; for example, Ctrl+Alt+Up moves the window up 4 pixels and then shortens
        /// it by 4. Each branch changes the window first and then reads Size and Location back, so
        /// the title shows the values the window actually took.
        /// </summary>
        private void Form2_KeyDown(object sender, KeyEventArgs e)
        {
          
           

            // Ctrl+Up moves the window 4 pixels up; setting Top alone leaves X unchanged.
            if (e.Control && e.KeyCode == Keys.Up)
            {
                Point c = this.Location;
                this.Top = c.Y - 4;
                // Title is outer width minus 7 and outer height minus 30, then screen X and Y; for
                // example, Size 247x150 at (200,136) gives "240  120  200  136". InvariantCulture
                // keeps the digits and minus sign the same on every locale, which matters once X
                // or Y goes negative.
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+Down moves the window 4 pixels down.
            if (e.Control && e.KeyCode == Keys.Down)
            {
                Point c = this.Location;
                this.Top = c.Y + 4;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp +  Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+Left and Ctrl+Right change only Left, by 4 pixels each way.
            if (e.Control && e.KeyCode == Keys.Left)
            {
                Point c = this.Location;
                this.Left = c.X - 4;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.Right)
            {
                Point c = this.Location;
                this.Left = c.X + 4;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Alt+Up shrinks the height by 4; for example, 150 becomes 146 and the title height
            // goes from 120 to 116.
            if (e.Alt && e.KeyCode == Keys.Up)
            {
                // Size is a struct, so the copy is changed and assigned back; assigning to
                // this.Size.Height directly would not compile.
                var size = this.Size;
                size.Height = size.Height - 4;
                this.Size = size;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Alt+Down grows the height by 4 with the same copy-and-assign step.
            if (e.Alt && e.KeyCode == Keys.Down)
            {
                var size = this.Size;
                size.Height = size.Height + 4;
                this.Size = size;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Alt+Left and Alt+Right narrow or widen the window by 4, so the title width moves by
            // 4 too.
            if (e.Alt && e.KeyCode == Keys.Left)
            {
                Size s = this.Size;
                s.Width = s.Width - 4;
                this.Size = s;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Alt && e.KeyCode == Keys.Right)
            {
                Size s = this.Size;
                s.Width = s.Width + 4;
                this.Size = s;
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Alt+` moves the top-left corner to screen (0,0) and keeps the current size.
            if (e.Alt && e.KeyCode == Keys.Oemtilde)
            {
                this.Top = 0;
                this.Left = 0;
                // Uses originTail, not Location, because the position was just set to (0,0), giving
                // for example "240  120  0  0".
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + originTail );
                this.Text = h.ToString();
            }
            // Ctrl+` is the smallest preset, 247x150, shown as 240 by 120; each following key up
            // to Ctrl+\ adds 40 to the width and 20 to the height.
            if(e.Control && e.KeyCode == Keys.Oemtilde)
            {
                Size = new Size(247,150);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+1 sets 287x170, shown as 280 by 140.
            if (e.Control && e.KeyCode == Keys.D1)
            {
                Size = new Size(287,170);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D2)
            {
                Size = new Size(327,190);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D3)
            {
                Size = new Size(367,210);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D4)
            {
                Size = new Size(407,230);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D5)
            {
                Size = new Size(447,250);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D6)
            {
                Size = new Size(487,270);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D7)
            {
                Size = new Size(527,290);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D8)
            {
                Size = new Size(567,310);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.D9)
            {
                Size = new Size(607,330);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+0 sets 647x350, shown as 640 by 320.
            if (e.Control && e.KeyCode == Keys.D0)
            {
                Size = new Size(647,350);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
             // The presets continue past 0 onto the -, =, [, ] and \ keys, keeping the 40-by-20
             // step.
             if (e.Control && e.KeyCode == Keys.OemMinus)
            {
                Size = new Size(687,370);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.Oemplus)
            {
                Size = new Size(727,390);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.OemOpenBrackets)
            {
                Size = new Size(767,410);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            if (e.Control && e.KeyCode == Keys.OemCloseBrackets)
            {
                Size = new Size(807,430);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+\ is the largest preset, 847x450, shown as 840 by 420.
            if (e.Control && e.KeyCode == Keys.OemPipe)
            {
                Size = new Size(847,450);
                h = new StringBuilder((Size.Width - 7).ToString(CultureInfo.InvariantCulture) + sp + (Height - 30).ToString(CultureInfo.InvariantCulture) + sp + Location.X.ToString(CultureInfo.InvariantCulture) + sp + Location.Y.ToString(CultureInfo.InvariantCulture));
                this.Text = h.ToString();
            }
            // Ctrl+M minimizes without rebuilding the title, so the title keeps the last shown
            // values.
            if (e.Control && e.KeyCode == Keys.M)
            {
                WindowState = FormWindowState.Minimized;
            }

        }
    }
}
