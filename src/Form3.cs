/*
 * Shows an image in the picture box P and changes it from the keyboard: it resizes the box,
 * changes the window's transparency, opacity and border, and exports the image. Because KeyPreview
 * is on, every key press reaches Form3_KeyDown, which tests each key combination in turn. Scaling
 * goes to _scaleToImage, which works from the size of the image field mi, or to _stepZoom, which
 * works from the box's current size. Both then rewrite the title through _updateTitle. The key,
 * factor, label and format arrays pair up by index, so they must keep the same length and order,
 * and mi must be set before any zoom key is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace CEImage
{
    /// <summary>
    /// Shows a picture and lets it be zoomed, made transparent and saved by keyboard.
    /// </summary>
    public class Form3 : Form
    {
        #region fixed key tables

        /// <summary>
        /// Index i links the key to EnlargeFactors[i] and EnlargeLabels[i], so Ctrl+D1 gives 1.2
        /// and Ctrl+OemPipe gives 4.0.
        /// </summary>
        private static readonly Keys[] EnlargeKeys =
        {
            Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5,
            Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.D0,
            Keys.OemMinus, Keys.Oemplus, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.OemPipe
        };

        private static readonly double[] EnlargeFactors =
        {
            1.2, 1.4, 1.6, 1.8, 2.0,
            2.2, 2.4, 2.6, 2.8, 3.0,
            3.2, 3.4, 3.6, 3.8, 4.0
        };

        private static readonly string[] EnlargeLabels =
        {
            "1.2", "1.4", "1.6", "1.8", "2.0",
            "2.2", "2.4", "2.6", "2.8", "3.0",
            "3.2", "3.4", "3.6", "3.8", "4.0"
        };

        /// <summary>
        /// Alt+D1 through Alt+D9 map by index to 10% through 90% of the image size.
        /// </summary>
        private static readonly Keys[] ShrinkKeys =
        {
            Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5,
            Keys.D6, Keys.D7, Keys.D8, Keys.D9
        };

        private static readonly double[] ShrinkFactors =
        {
            0.1, 0.2, 0.3, 0.4, 0.5,
            0.6, 0.7, 0.8, 0.9
        };

        private static readonly string[] ShrinkLabels =
        {
            "10%", "20%", "30%", "40%", "50%",
            "60%", "70%", "80%", "90%"
        };

        /// <summary>
        /// F1 to F9 set the opacity from 0.1 to 0.9 by index.
        /// </summary>
        private static readonly Keys[] OpacityKeys =
        {
            Keys.F1, Keys.F2, Keys.F3, Keys.F4, Keys.F5,
            Keys.F6, Keys.F7, Keys.F8, Keys.F9
        };

        private static readonly double[] OpacityValues =
        {
            0.1, 0.2, 0.3, 0.4, 0.5,
            0.6, 0.7, 0.8, 0.9
        };

        /// <summary>
        /// Pairs up with SaveFormats by index, so each save writes eight files.
        /// </summary>
        private static readonly string[] SaveExtensions =
        {
            ".png", ".jpg", ".exif", ".tif", ".bmp", ".emf", ".ico", ".gif"
        };

        private static readonly ImageFormat[] SaveFormats =
        {
            ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Exif, ImageFormat.Tiff,
            ImageFormat.Bmp, ImageFormat.Emf, ImageFormat.Icon, ImageFormat.Gif
        };

        #endregion fixed key tables

        #region fields

        /// <summary>
        /// The size of the source image is the base for every scale; only the save path checks it
        /// for null.
        /// </summary>
        internal Image mi;
        /// <summary>
        /// Lives only during a Ctrl+S save and is disposed there.
        /// </summary>
        private Bitmap _scaledBitmap;
        private Graphics _scaledGraphics;
        private IContainer components;
        internal PictureBox P;

        private string _separator = "    ";
        private string _savedMessage = "Saved.";
        /// <summary>
        /// Ends in a backslash so that a base name and extension can be appended directly.
        /// </summary>
        private string _saveFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CE Image\\";
        /// <summary>
        /// Ratio of box width to image width, set only by step zooms.
        /// </summary>
        private double _scale = 1d;

        #endregion fields

        public Form3()
        {
            InitializeComponent();
        }

        private void Form3_Load(object sender, EventArgs e)
        {
            this.Text = P.Width.ToString(CultureInfo.InvariantCulture) + _separator + P.Height.ToString(CultureInfo.InvariantCulture);
        }

        private void Form3_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+` returns the box to the image's own pixel size, and the title shows no scale.
            if (e.Control && e.KeyCode == Keys.Oemtilde)
            {
                P.Width = mi.Width;
                P.Height = mi.Height;
                _updateTitle(null);
            }

            // These checks are separate ifs rather than else-ifs, but a key can match at most one
            // table entry.
            if (e.Control)
            {
                for (int i = 0; i < EnlargeKeys.Length; i++)
                    if (e.KeyCode == EnlargeKeys[i])
                        _scaleToImage(EnlargeFactors[i], EnlargeLabels[i]);
            }

            // The same digit with Alt shrinks, and with Ctrl enlarges.
            if (e.Alt)
            {
                for (int i = 0; i < ShrinkKeys.Length; i++)
                    if (e.KeyCode == ShrinkKeys[i])
                        _scaleToImage(ShrinkFactors[i], ShrinkLabels[i]);
            }

            // The limit is checked before the step, so the last step can go past it: a width at
            // 3.9x the image becomes 4.056x.
            if (e.Control && e.KeyCode == Keys.PageUp && P.Width < mi.Width * 4d)
                _stepZoom(1.04);

            // Shrinking continues while both sides are at least 10% of the image size.
            if (e.Control && e.KeyCode == Keys.PageDown && P.Width >= mi.Width * 0.1 && P.Height >= mi.Height * 0.1)
                _stepZoom(0.998);

            // Alt steps are coarser than Ctrl steps. With 0.998 the int truncation dominates at
            // small sizes: a width of 100 gives 99.8, which becomes 99.
            if (e.Alt && e.KeyCode == Keys.PageUp && P.Width < mi.Width * 4d)
                _stepZoom(1.06);

            if (e.Alt && e.KeyCode == Keys.PageDown && P.Width >= mi.Width * 0.1 && P.Height >= mi.Height * 0.1)
                _stepZoom(0.99);

            // The window moves 30 pixels down when the border is removed and back up when it
            // returns.
            if (e.Control && e.KeyCode == Keys.T)
            {
                if (FormBorderStyle != FormBorderStyle.None)
                {
                    FormBorderStyle = FormBorderStyle.None;
                    this.Location = new Point(this.Location.X, this.Location.Y + 30);
                }
                else
                {
                    FormBorderStyle = FormBorderStyle.FixedSingle;
                    this.Location = new Point(this.Location.X, this.Location.Y - 30);
                }
            }

            if (e.KeyCode == Keys.Home)
            {
                // The pink key matches the form's BackColor, so the uncovered background becomes
                // see-through; the next Home switches the key to black.
                if (TransparencyKey != Color.FromArgb(255, 192, 255))
                    TransparencyKey = Color.FromArgb(255, 192, 255);
                else
                    TransparencyKey = Color.Black;
            }

            if (e.KeyCode == Keys.End)
                Opacity = 1d;

            // No modifier is checked, so a function key with Ctrl or Alt also sets the opacity.
            for (int i = 0; i < OpacityKeys.Length; i++)
                if (e.KeyCode == OpacityKeys[i])
                    Opacity = OpacityValues[i];

            if (e.Control && e.KeyCode == Keys.S && mi != null)
            {
                if (!Directory.Exists(_saveFolder))
                    Directory.CreateDirectory(_saveFolder);

                _saveInAllFormats(P.Image, "CO");

                // The copy is stretched to exactly the box's width and height, so it differs from
                // the on-screen zoomed view when their aspect ratios differ.
                _scaledBitmap = new Bitmap(P.Width, P.Height);
                _scaledGraphics = Graphics.FromImage(_scaledBitmap);
                _scaledGraphics.DrawImage(P.Image, 0, 0, _scaledBitmap.Width, _scaledBitmap.Height);
                _scaledGraphics.Dispose();

                _saveInAllFormats(_scaledBitmap, "CZ");
                _scaledBitmap.Dispose();

                // Shown until the next resize rewrites the title.
                this.Text = _savedMessage;
            }

            if (e.Control && e.KeyCode == Keys.M)
                WindowState = FormWindowState.Minimized;
        }

        #region private methods

        /// <summary>
        /// Sizes the picture box to the image size times the factor.
        /// </summary>
        private void _scaleToImage(double factor, string label)
        {
            // The cast truncates: an image of 1000×750 with factor 1.2 gives 1200×900.
            P.Width = (int)(mi.Width * factor);
            P.Height = (int)(mi.Height * factor);
            _updateTitle(label);
        }

        /// <summary>
        /// Sizes the picture box relative to its current size and shows the resulting scale.
        /// </summary>
        private void _stepZoom(double factor)
        {
            // Each step works on the current size, so repeated presses compound. The title shows
            // only the width ratio.
            P.Width = (int)(P.Width * factor);
            P.Height = (int)(P.Height * factor);
            _scale = (double)P.Width / mi.Width;
            _updateTitle(_scale.ToString(CultureInfo.InvariantCulture));
        }

        private void _updateTitle(string scaleText)
        {
            // Width and height are joined by _separator; the scale text is added only when it is
            // given.
            string title = P.Width.ToString(CultureInfo.InvariantCulture) + _separator + P.Height.ToString(CultureInfo.InvariantCulture);
            if (scaleText != null)
                title = title + _separator + scaleText;
            this.Text = title;
        }

        private void _saveInAllFormats(Image image, string baseName)
        {
            for (int i = 0; i < SaveExtensions.Length; i++)
                image.Save(_saveFolder + baseName + SaveExtensions[i], SaveFormats[i]);
        }

        #endregion private methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview routes key presses to the form before P gets them. The pink BackColor matches
        /// the first transparency key.
        /// </summary>
        private void InitializeComponent()
        {
            this.P = new PictureBox();
            ((ISupportInitialize)this.P).BeginInit();
            this.SuspendLayout();
            //
            // P
            //
            this.P.BackgroundImageLayout = ImageLayout.None;
            this.P.Location = new Point(0, 0);
            this.P.Margin = new Padding(0);
            this.P.Name = "P";
            this.P.Size = new Size(1016, 706);
            this.P.SizeMode = PictureBoxSizeMode.Zoom;
            this.P.TabIndex = 1;
            this.P.TabStop = false;
            //
            // Form3
            //
            this.AutoScaleDimensions = new SizeF(8F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoValidate = AutoValidate.Disable;
            this.BackColor = Color.FromArgb(255, 192, 255);
            this.BackgroundImageLayout = ImageLayout.None;
            this.CausesValidation = false;
            this.ClientSize = new Size(1016, 706);
            this.Controls.Add(this.P);
            this.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimumSize = new Size(1022, 736);
            this.Name = "Form3";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(this.Form3_Load);
            this.KeyDown += new KeyEventHandler(this.Form3_KeyDown);
            ((ISupportInitialize)this.P).EndInit();
            this.ResumeLayout(false);
        }
    }
}
