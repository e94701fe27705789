/*
 * The tests drive Form1, Form2 and Form3 directly, sending keys and double-clicks to their
 * protected handlers by reflection and then checking titles, sizes, locations, border, opacity,
 * transparency and saved files. Each test opens solid SeaGreen PNGs written to the temp folder,
 * and a timer answers the modal Open dialog that Ctrl+O or a double-click raises. Dispose closes
 * every open form and deletes those pictures. Parallel test runs are turned off for the assembly,
 * so tests that share Application.OpenForms and the save folder run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CEImage.Tests
{
    /// <summary>
    /// Drives the real forms as the program joins them: Form1 opens its image through its own dialog,
    /// Alt+O makes the Form2 frame and Ctrl+W or Alt+W the Form3 window, and keys go to OnKeyDown.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a fresh Form1 and an
        /// empty file list.
        /// </summary>
        private readonly Form1 f1 = new Form1();
        /// <summary>
        /// Temp pictures made by Picture, deleted in Dispose.
        /// </summary>
        private readonly List<string> files = new List<string>();

        public void Dispose()
        {
            // The open forms are copied to a list first, so disposing them does not change the
            // collection being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
            // Form1 is disposed directly because it enters OpenForms only once its handle exists.
            f1.Dispose();
            foreach (string file in files)
                File.Delete(file);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // GetMethod finds the protected virtual on Control, and Invoke dispatches to the
            // form's override, so the form's own handler runs with no real window message.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static void Press(Form form, Keys keys)
        {
            // A combined value such as Keys.Control | Keys.D5 gives Control set and KeyCode D5.
            Raise(form, "OnKeyDown", new KeyEventArgs(keys));
        }

        private static T Find<T>() where T : Form
        {
            // LastOrDefault takes the most recently opened form of the type, such as the new Form3
            // after a second Alt+W, and gives null when none is open.
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Recurses depth first, yielding each child and then its descendants, so controls
            // nested inside the dialog's containers are found too.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private string Picture(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap b = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(Color.SeaGreen);
                b.Save(path, ImageFormat.Png);
            }
            files.Add(path);
            return path;
        }

        /// <summary>
        /// Answers the "Open" dialog that the action brings up: types the path into its file name box and
        /// clicks Open, or clicks Cancel when path is null.
        /// </summary>
        private static void Answer(string path, Action action)
        {
            // This is a Windows Forms timer on the UI thread, and it must be started before the
            // action. The modal dialog's message loop keeps firing Tick every 100 ms until the
            // dialog is found.
            using (Timer t = new Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "Open");
                    if (d == null)
                        return;
                    // Stopping first keeps later ticks from acting on the dialog again.
                    t.Stop();
                    if (path != null)
                        All(d).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    // Ampersands are dropped because button text may carry a mnemonic marker, as
                    // in "&Open".
                    All(d).OfType<Button>().First(x => x.Text.Replace("&", "") == (path != null ? "Open" : "Cancel")).PerformClick();
                };
                t.Start();
                action();
            }
        }

        private string Open(int width, int height)
        {
            string path = Picture(width, height);
            Answer(path, () => Press(f1, Keys.Control | Keys.O));
            return path;
        }

        private static string Inv(double d)
        {
            return d.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the save paths as the forms do, with the extensions of every format, and deletes what an
        /// earlier run left there.
        /// </summary>
        private static string[] Fresh(params string[] names)
        {
            // The forms save into a "CE Image" folder under the user's Personal folder.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CE Image\\";
            // Each name yields eight paths in this order, so Fresh("O", "Z") puts Z.png at index
            // 8.
            string[] paths = names.SelectMany(n => new[] { ".png", ".jpg", ".exif", ".tif", ".bmp", ".emf", ".ico", ".gif" }.Select(x => folder + n + x)).ToArray();
            foreach (string path in paths)
                File.Delete(path);
            return paths;
        }

        [Fact]
        public void OpenDialogShowsTheImageAtItsOwnSize()
        {
            string path = Open(300, 200);
            // The title holds width, height and path, separated by four spaces.
            Assert.Equal("300    200    " + path, f1.Text);
            Assert.Equal(new Size(300, 200), f1.P.Size);

            string other = Picture(120, 80);
            // Double-clicking the picture box also opens the dialog and replaces the image.
            Answer(other, () => Raise(f1.P, "OnDoubleClick", EventArgs.Empty));
            Assert.Equal("120    80    " + other, f1.Text);
        }

        [Fact]
        public void CancelInTheOpenDialogLeavesTheWindowAsItWas()
        {
            Answer(null, () => Raise(f1, "OnDoubleClick", EventArgs.Empty));
            Assert.Null(f1.P.Image);
            Assert.Equal("", f1.Text);
        }

        [Fact]
        public void PresetKeysSizeThePictureFromTheImage()
        {
            Open(300, 200);
            Press(f1, Keys.Control | Keys.D5);
            // Ctrl+5 doubles 300x200 to 600x400. Ctrl+\ (OemPipe) quadruples it, Alt+5 halves it
            // and shows a percent, and Ctrl+` restores the image size and drops the factor.
            Assert.Equal("600    400    2.0", f1.Text);
            Press(f1, Keys.Control | Keys.OemPipe);
            Assert.Equal("1200    800    4.0", f1.Text);
            Press(f1, Keys.Alt | Keys.D5);
            Assert.Equal("150    100    50%", f1.Text);
            Press(f1, Keys.Control | Keys.Oemtilde);
            Assert.Equal("300    200", f1.Text);
            Assert.Equal(new Size(300, 200), f1.P.Size);
        }

        [Fact]
        public void StepZoomGrowsAndShrinksTheShownPicture()
        {
            Open(300, 200);
            Press(f1, Keys.Control | Keys.PageUp);
            // Ctrl+PageUp gives 300*1.04 = 312 and 200*1.04 = 208.
            Assert.Equal("312    208    1.04", f1.Text);
            Press(f1, Keys.Alt | Keys.PageUp);
            Assert.Equal("330    220    1.1", f1.Text);
            Press(f1, Keys.Alt | Keys.PageDown);
            // From here the factor in the title is the shown width over the image width, for
            // example 326/300.
            Assert.Equal("326    217    " + Inv(326d / 300d), f1.Text);
            Press(f1, Keys.Control | Keys.PageDown);
            Assert.Equal("325    216    " + Inv(325d / 300d), f1.Text);
        }

        [Fact]
        public void StepZoomStopsAtFourTimesAndAtTenPercent()
        {
            Open(300, 200);
            Press(f1, Keys.Control | Keys.OemPipe);
            Press(f1, Keys.Control | Keys.PageUp);
            Press(f1, Keys.Alt | Keys.PageUp);
            // At four times, the two further zoom-in keys leave 1200x800.
            Assert.Equal("1200    800    4.0", f1.Text);
            // Alt+1 sets 10%, or 30x20, and the two shrink steps end at 29x19.
            Press(f1, Keys.Alt | Keys.D1);
            Press(f1, Keys.Alt | Keys.PageDown);
            Press(f1, Keys.Alt | Keys.PageDown);
            Assert.Equal("29    19    " + Inv(29d / 300d), f1.Text);
        }

        [Fact]
        public void SaveWritesTheImageAndTheShownPictureInEveryFormat()
        {
            Open(30, 20);
            // The save runs with the picture at twice its size.
            Press(f1, Keys.Control | Keys.D5);
            string[] saved = Fresh("O", "Z");
            Press(f1, Keys.Control | Keys.S);
            Assert.Equal("Saved.", f1.Text);
            Assert.All(saved, path => Assert.True(File.Exists(path), path));
            // Z.png is the shown picture, 60x40, and (30, 20) is its middle pixel.
            using (Bitmap z = new Bitmap(saved[8]))
            {
                Assert.Equal(new Size(60, 40), z.Size);
                Assert.Equal(Color.SeaGreen.ToArgb(), z.GetPixel(30, 20).ToArgb());
            }
        }

        [Fact]
        public void WithNoImageZoomSaveAndFrameDoNothing()
        {
            foreach (Keys key in new[] { Keys.Control | Keys.Oemtilde, Keys.Control | Keys.D5, Keys.Alt | Keys.D5, Keys.Control | Keys.PageUp, Keys.Alt | Keys.PageDown })
                Press(f1, key);
            Press(f1, Keys.Control | Keys.S);
            Press(f1, Keys.Alt | Keys.O);
            Assert.Equal("", f1.Text);
            // Alt+O with no image opens no frame.
            Assert.Null(Find<Form2>());
        }

        [Fact]
        public void WindowLookKeys()
        {
            Point start = f1.Location;
            // Ctrl+T drops the border and moves the window down 30 px. A second press restores
            // FixedSingle and the start location.
            Press(f1, Keys.Control | Keys.T);
            Assert.Equal(FormBorderStyle.None, f1.FormBorderStyle);
            Assert.Equal(start.Y + 30, f1.Location.Y);
            Press(f1, Keys.Control | Keys.T);
            Assert.Equal(FormBorderStyle.FixedSingle, f1.FormBorderStyle);
            Assert.Equal(start, f1.Location);

            // Home switches TransparencyKey to (192, 192, 255), and a second press brings back
            // Black.
            Press(f1, Keys.Home);
            Assert.Equal(Color.FromArgb(192, 192, 255), f1.TransparencyKey);
            // With no image and the background see-through, the border stays on.
            Press(f1, Keys.Control | Keys.T);
            Assert.Equal(FormBorderStyle.FixedSingle, f1.FormBorderStyle);
            Press(f1, Keys.Home);
            Assert.Equal(Color.Black, f1.TransparencyKey);

            // F3 sets opacity to 0.3, checked to two decimals. End brings back full opacity, and
            // Ctrl+M minimizes.
            Press(f1, Keys.F3);
            Assert.Equal(0.3, f1.Opacity, 2);
            Press(f1, Keys.End);
            Assert.Equal(1d, f1.Opacity);
            Press(f1, Keys.Control | Keys.M);
            Assert.Equal(FormWindowState.Minimized, f1.WindowState);
        }

        [Fact]
        public void FrameKeysMoveAndSizeTheFrame()
        {
            Open(300, 200);
            Press(f1, Keys.Alt | Keys.O);
            Form2 f2 = Find<Form2>();
            // The title reads width, height, x, y. Ctrl+Right and Ctrl+Up then move the frame 4
            // px, from (200, 140) to (204, 136).
            Assert.Equal("240  120  200  140", f2.Text);
            Press(f2, Keys.Control | Keys.Right);
            Press(f2, Keys.Control | Keys.Up);
            Assert.Equal(new Point(204, 136), f2.Location);
            // Ctrl+1 sizes the frame to 280x140.
            Press(f2, Keys.Control | Keys.D1);
            Assert.Equal("280  140  204  136", f2.Text);
            // Alt+Left takes 4 px off the width and Alt+Down adds 4 px to the height, giving
            // 276x144.
            Press(f2, Keys.Alt | Keys.Left);
            Press(f2, Keys.Alt | Keys.Down);
            Assert.Equal("276  144  204  136", f2.Text);
            Press(f2, Keys.Control | Keys.OemPipe);
            Assert.Equal(new Size(847, 450), f2.Size);
            // Alt+` sets 840x420 and moves the frame to the screen origin.
            Press(f2, Keys.Alt | Keys.Oemtilde);
            Assert.Equal("840  420  0  0", f2.Text);
            Assert.Equal(Point.Empty, f2.Location);
        }

        [Fact]
        public void CropCutsThePartUnderTheFrame()
        {
            Open(300, 200);
            Press(f1, Keys.Control | Keys.D5);
            Press(f1, Keys.Alt | Keys.O);
            Form2 f2 = Find<Form2>();
            Press(f2, Keys.Control | Keys.Oemtilde);
            // With the picture at twice its size, the 240x120 frame covers 120x60 image pixels.
            // Form1 minimizes after the crop.
            Press(f1, Keys.Control | Keys.W);
            Form3 f3 = Find<Form3>();
            Assert.Equal("120    60", f3.Text);
            Assert.Equal(FormWindowState.Minimized, f1.WindowState);

            f1.WindowState = f2.WindowState = FormWindowState.Normal;
            // Alt+W opens a new Form3 at the frame's full 240x120 size.
            Press(f1, Keys.Alt | Keys.W);
            Form3 shown = Find<Form3>();
            Assert.NotSame(f3, shown);
            Assert.Equal("240    120", shown.Text);
            Assert.Equal(Color.SeaGreen.ToArgb(), ((Bitmap)shown.P.Image).GetPixel(0, 0).ToArgb());

            // Away from the screen origin the viewer still cuts what lies under the frame.
            f1.Location = new Point(300, 200);
            using (Graphics g = Graphics.FromImage(f1.P.Image))
                g.FillRectangle(Brushes.Red, 100, 50, 200, 150);
            // Shifts the frame by the gap between its client origin on screen and Form1's client
            // point (210, 110), so the frame sits over the red area.
            f2.Location += (Size)(f1.PointToScreen(new Point(210, 110)) - (Size)f2.PointToScreen(Point.Empty));
            Press(f1, Keys.Alt | Keys.W);
            Assert.NotSame(shown, Find<Form3>());
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Find<Form3>().P.Image).GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void CropCutsNothingWithoutAFrameOrBelowFullSize()
        {
            Open(1000, 800);
            // With no frame yet, Ctrl+W makes nothing. After that, Alt+9 sets 90%, below full
            // size, so the second Ctrl+W makes nothing either.
            Press(f1, Keys.Control | Keys.W);
            Press(f1, Keys.Alt | Keys.O);
            Press(Find<Form2>(), Keys.Control | Keys.Oemtilde);
            Press(f1, Keys.Alt | Keys.D9);
            Press(f1, Keys.Control | Keys.W);
            Assert.Null(Find<Form3>());
            Press(f1, Keys.Alt | Keys.W);
            Assert.Equal("240    120", Find<Form3>().Text);
        }

        [Fact]
        public void CroppedWindowZoomsSavesAndSetsItsLook()
        {
            Open(600, 400);
            Press(f1, Keys.Alt | Keys.O);
            Press(Find<Form2>(), Keys.Control | Keys.Oemtilde);
            Press(f1, Keys.Alt | Keys.W);
            Form3 f3 = Find<Form3>();
            Assert.Equal("240    120", f3.Text);
            Press(f3, Keys.Control | Keys.D1);
            // 240*1.2 = 288 and 120*1.2 = 144. Alt+1 then gives 10%, or 24x12.
            Assert.Equal("288    144    1.2", f3.Text);
            Press(f3, Keys.Alt | Keys.D1);
            Assert.Equal("24    12    10%", f3.Text);
            Press(f3, Keys.Control | Keys.Oemtilde);
            // After Ctrl+` restores 240x120, one Alt+PageUp gives 254x127.
            Press(f3, Keys.Alt | Keys.PageUp);
            Assert.Equal("254    127    " + Inv(254d / 240d), f3.Text);

            // The cropped window saves under the names CO and CZ.
            string[] saved = Fresh("CO", "CZ");
            Press(f3, Keys.Control | Keys.S);
            Assert.Equal("Saved.", f3.Text);
            Assert.All(saved, path => Assert.True(File.Exists(path), path));

            Press(f3, Keys.Home);
            // Form3's Home key uses (255, 192, 255), unlike Form1's.
            Assert.Equal(Color.FromArgb(255, 192, 255), f3.TransparencyKey);
            Press(f3, Keys.Control | Keys.T);
            Assert.Equal(FormBorderStyle.None, f3.FormBorderStyle);
            Press(f3, Keys.F9);
            Assert.Equal(0.9, f3.Opacity, 2);
        }
    }
}
