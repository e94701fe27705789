/*
 * Shows one image and drives loading, zooming, transparency, opacity, saving and cutting out a
 * region from the keyboard. Images come from a file dialog (double click on P or on the form, or
 * Ctrl+O) or from the clipboard. They are kept in mi, which is also what P displays. Zoom keys
 * resize P relative to mi's size, and P's Zoom size mode stretches the picture to fill it. Saving
 * and cropping both redraw P.Image into a new bitmap at P's current size, so they capture the
 * picture at the chosen zoom. Cropping cuts out the area under the window held in f2, so Alt+O
 * must open that window and it must lie over P before Ctrl+W or Alt+W does anything.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace CEImage 
  {
   public partial class Form1:Form
     {
      /// <summary>
      /// Filter string given to every OpenFileDialog in this form; one entry lists all accepted
      /// extensions.
      /// </summary>
      string                 s  = "All images|*.png;*.jpg;*.jpeg;*.exif;*.gif;*.tif;*.tiff;*.bmp;*.wmf;*.emf;*.ico";
      /// <summary>
      /// sp separates the parts of the title bar text; t1 to t15 are the factor labels shown after
      /// the Ctrl zoom keys, from 1.2 to 4.0 in steps of 0.2.
      /// </summary>
      string                sp  = "    ", t1="1.2",t2="1.4",t3="1.6",t4="1.8",t5="2.0",t6="2.2",t7="2.4",t8="2.6",
                             t9  = "2.8",t0="3.0",t11="3.2",t12="3.4",t13="3.6",t14="3.8",t15="4.0";
      /// <summary>
      /// s1 to s9 label the Alt+1 to Alt+9 shrink steps; sa replaces the title after Ctrl+S
      /// finishes.
      /// </summary>
      string                s1  = "10%",s2="20%",s3="30%",s4="40%",s5="50%",s6="60%",s7="70%",s8="80%",s9="90%",sa="Saved.";
      /// <summary>
      /// Output folder under the user's Personal folder; Ctrl+S creates it if it is missing.
      /// </summary>
      string                p0  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\";
      /// <summary>
      /// p1 to p8 receive P.Image at its own pixel size, one file per format; each Ctrl+S
      /// overwrites them.
      /// </summary>
      string                p1  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.png";
      string                p2  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.jpg";
      string                p3  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.exif";
      string                p4  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.tif";
      string                p5  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.bmp";
      string                p6  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.emf";
      string                p7  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.ico";
      string                p8  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\O.gif";
      /// <summary>
      /// c1 to c8 receive the picture redrawn at P's current width and height, in the same eight
      /// formats as p1 to p8.
      /// </summary>
      string                c1  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.png";
      string                c2  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.jpg";
      string                c3  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.exif";
      string                c4  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.tif";
      string                c5  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.bmp";
      string                c6  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.emf";
      string                c7  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.ico";
      string                c8  = Environment.GetFolderPath(Environment.SpecialFolder.Personal)+"\\CE Image\\Z.gif";
      /// <summary>
      /// Ratio of P's width to mi's width. It is set only by the PageUp/PageDown steps and is used
      /// only for the title text.
      /// </summary>
      double                k   = 1;
      /// <summary>
      /// The loaded image. P.Image points to the same object, and it is disposed only when a newer
      /// image replaces it.
      /// </summary>
      Image                 mi;
      /// <summary>
      /// bm is the render used for saving; bmm, bb and bt are the render, the crop and the rescaled
      /// crop used by Ctrl+W and Alt+W.
      /// </summary>
      Bitmap                bm,bmm,bb,bt;
      Graphics              gs,gsm,gt;
      Rectangle             rt;
      /// <summary>
      /// Window whose position and size define the crop rectangle. Alt+O replaces it with a new
      /// instance each time.
      /// </summary>
      Form2                 f2;
      public Form1()
        {
         InitializeComponent(); 
        }
      private void P_DoubleClick(object sender, EventArgs e)
        {
         // The new image is assigned to P before the old one is disposed, so P never holds a
         // disposed image. P is then sized to the image's own pixels, and the title reads width,
         // height and path.
         OpenFileDialog d=new OpenFileDialog();d.Filter=s;
         if(d.ShowDialog()==DialogResult.OK)
           {
            Image o=mi;P.Image=mi=Image.FromFile(d.FileName);if(o!=null) {o.Dispose();}P.Width=mi.Width;P.Height=mi.Height;
            this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+d.FileName;
           }
        }
      private void Form1_DoubleClick(object sender, EventArgs e)
        {
         // Same load as the P double click. This handler catches double clicks on the form area
         // that P does not cover.
         OpenFileDialog d=new OpenFileDialog();d.Filter=s;
         if(d.ShowDialog()==DialogResult.OK)
           {
            Image o=mi;P.Image=mi=Image.FromFile(d.FileName);if(o!=null) {o.Dispose();}P.Width=mi.Width;P.Height=mi.Height;
            this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+d.FileName;
           }
        }
      /// <summary>
      /// The designer turns on KeyPreview, so these keys reach the form whatever control has focus.
      /// Every test is a separate if, not else-if, and each checks its own modifier and key, so one
      /// key press matches at most one branch.
      /// </summary>
      private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
         if(e.Control&&e.KeyCode==Keys.O)
           {
            OpenFileDialog d=new OpenFileDialog();d.Filter=s;
            if(d.ShowDialog()==DialogResult.OK) {Image o=mi;P.Image=mi=Image.FromFile(d.FileName);if(o!=null) {o.Dispose();}P.Width=mi.Width;P.Height=mi.Height;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+d.FileName;}
           }
         // Ctrl+` returns P to the image's native size.
         if(e.Control&&e.KeyCode==Keys.Oemtilde&&mi!=null)
           {
            P.Width=mi.Width;P.Height=mi.Height;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);
           }
         // Ctrl+1 to Ctrl+0, then - = [ ] \, set P to 1.2 to 4.0 times the native size. The cast
         // truncates, so a 333 pixel width at 1.2 gives 399, not 400. For example, an 800x600
         // image with Ctrl+3 becomes 1280x960 and the title reads "1280    960    1.6".
         if(e.Control&&e.KeyCode==Keys.D1&&mi!=null)
           {
            P.Width=(int)(mi.Width*1.2);P.Height=(int)(mi.Height*1.2);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t1;
           }
         if(e.Control&&e.KeyCode==Keys.D2&&mi!=null)
           {
            P.Width=(int)(mi.Width*1.4);P.Height=(int)(mi.Height*1.4);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t2;
           }
         if(e.Control&&e.KeyCode==Keys.D3&&mi!=null)
           {
            P.Width=(int)(mi.Width*1.6);P.Height=(int)(mi.Height*1.6);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t3;
           }
         if(e.Control&&e.KeyCode==Keys.D4&&mi!=null)
           {
            P.Width=(int)(mi.Width*1.8);P.Height=(int)(mi.Height*1.8);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t4;
           }
         if(e.Control&&e.KeyCode==Keys.D5&&mi!=null)
           {
            P.Width=(int)(mi.Width*2.0);P.Height=(int)(mi.Height*2.0);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t5;
           }
         if(e.Control&&e.KeyCode==Keys.D6&&mi!=null)
           {
            P.Width=(int)(mi.Width*2.2);P.Height=(int)(mi.Height*2.2);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t6;
           }
         if(e.Control&&e.KeyCode==Keys.D7&&mi!=null)
           {
            P.Width=(int)(mi.Width*2.4);P.Height=(int)(mi.Height*2.4);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t7;
           }
         if(e.Control&&e.KeyCode==Keys.D8&&mi!=null)
           {
            P.Width=(int)(mi.Width*2.6);P.Height=(int)(mi.Height*2.6);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t8;
           }
         if(e.Control&&e.KeyCode==Keys.D9&&mi!=null)
           {
            P.Width=(int)(mi.Width*2.8);P.Height=(int)(mi.Height*2.8);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t9;
           }
         if(e.Control&&e.KeyCode==Keys.D0&&mi!=null)
           {
            P.Width=(int)(mi.Width*3.0);P.Height=(int)(mi.Height*3.0);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t0;
           }
         if(e.Control&&e.KeyCode==Keys.OemMinus&&mi!=null)
           {
            P.Width=(int)(mi.Width*3.2);P.Height=(int)(mi.Height*3.2);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t11;
           }
         if(e.Control&&e.KeyCode==Keys.Oemplus&&mi!=null)
           {
            P.Width=(int)(mi.Width*3.4);P.Height=(int)(mi.Height*3.4);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t12;
           }
         if(e.Control&&e.KeyCode==Keys.OemOpenBrackets&&mi!=null)
           {
            P.Width=(int)(mi.Width*3.6);P.Height=(int)(mi.Height*3.6);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t13;
           }
         if(e.Control&&e.KeyCode==Keys.OemCloseBrackets&&mi!=null)
           {
            P.Width=(int)(mi.Width*3.8);P.Height=(int)(mi.Height*3.8);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t14;
           }
         if(e.Control&&e.KeyCode==Keys.OemPipe&&mi!=null)
           {
            P.Width=(int)(mi.Width*4.0);P.Height=(int)(mi.Height*4.0);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+t15;
           }
         // Alt+1 to Alt+9 shrink P to 10% to 90% of native size. An 800 pixel width with Alt+3
         // gives 240.
         if(e.Alt&&e.KeyCode==Keys.D1&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.1);P.Height=(int)(mi.Height*0.1);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s1;
           }
         if(e.Alt&&e.KeyCode==Keys.D2&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.2);P.Height=(int)(mi.Height*0.2);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s2;
           }
         if(e.Alt&&e.KeyCode==Keys.D3&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.3);P.Height=(int)(mi.Height*0.3);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s3;
           }
         if(e.Alt&&e.KeyCode==Keys.D4&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.4);P.Height=(int)(mi.Height*0.4);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s4;
           }
         if(e.Alt&&e.KeyCode==Keys.D5&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.5);P.Height=(int)(mi.Height*0.5);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s5;
           }
         if(e.Alt&&e.KeyCode==Keys.D6&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.6);P.Height=(int)(mi.Height*0.6);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s6;
           }
         if(e.Alt&&e.KeyCode==Keys.D7&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.7);P.Height=(int)(mi.Height*0.7);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s7;
           }
         if(e.Alt&&e.KeyCode==Keys.D8&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.8);P.Height=(int)(mi.Height*0.8);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s8;
           }
         if(e.Alt&&e.KeyCode==Keys.D9&&mi!=null)
           {
            P.Width=(int)(mi.Width*0.9);P.Height=(int)(mi.Height*0.9);this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+s9;
           }
         // Ctrl+PageUp grows P by 4% of its current size. The limit is checked before the step, so
         // the last step can pass 4x: a 1000 pixel image at width 3950 goes to 4108 and then
         // stops.
         if(e.Control&&e.KeyCode==Keys.Prior&&mi!=null&&P.Width<mi.Width*4)
           {
            P.Width=(int)(P.Width*1.04);P.Height=(int)(P.Height*1.04);k=(double)P.Width/mi.Width;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+k.ToString(System.Globalization.CultureInfo.InvariantCulture);
           }
         // Ctrl+PageDown shrinks P by 0.2% while both sides are at least a tenth of native size.
         // Truncation makes each step at least one pixel: below a width of 500, w*0.998 truncates
         // to w-1, so 400 becomes 399.
         if(e.Control&&e.KeyCode==Keys.Next&&mi!=null&&P.Width>=mi.Width*0.1&&P.Height>=mi.Height*0.1)
           {
            P.Width=(int)(P.Width*0.998);P.Height=(int)(P.Height*0.998);k=(double)P.Width/mi.Width;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+k.ToString(System.Globalization.CultureInfo.InvariantCulture);
           }
         // Alt+PageUp is the coarse 6% version of Ctrl+PageUp, with the same limit checked before
         // the step.
         if(e.Alt&&e.KeyCode==Keys.Prior&&mi!=null&&P.Width<mi.Width*4)
           {
            P.Width=(int)(P.Width*1.06);P.Height=(int)(P.Height*1.06);k=(double)P.Width/mi.Width;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+k.ToString(System.Globalization.CultureInfo.InvariantCulture);
           }
         // Alt+PageDown shrinks by 1%. Below a width of 100 this truncates to a one pixel step, so
         // 90 becomes 89.
         if(e.Alt&&e.KeyCode==Keys.Next&&mi!=null&&P.Width>=mi.Width*0.1&&P.Height>=mi.Height*0.1)
           {
            P.Width=(int)(P.Width*0.99);P.Height=(int)(P.Height*0.99);k=(double)P.Width/mi.Width;this.Text=P.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+P.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+k.ToString(System.Globalization.CultureInfo.InvariantCulture);
           }
         if(e.Control&&e.KeyCode==Keys.S&&mi!=null)
           {
            // Saving to p1 to p8 uses the image's own resolution, whatever P's current zoom.
            if(!Directory.Exists(p0)) {Directory.CreateDirectory(p0);}
            P.Image.Save(p1, ImageFormat.Png);
            P.Image.Save(p2, ImageFormat.Jpeg);
            P.Image.Save(p3, ImageFormat.Exif);
            P.Image.Save(p4, ImageFormat.Tiff);
            P.Image.Save(p5, ImageFormat.Bmp);
            P.Image.Save(p6, ImageFormat.Emf);
            P.Image.Save(p7, ImageFormat.Icon);
            P.Image.Save(p8, ImageFormat.Gif);
            // Redraws the image scaled to P's current size, so c1 to c8 hold the picture as
            // displayed, for example 1600x1200 for an 800x600 image at 2x.
            bm=new Bitmap(P.Width,P.Height);gs=Graphics.FromImage(bm);gs.DrawImage(P.Image,0,0,bm.Width,bm.Height);gs.Dispose();
            bm.Save(c1, ImageFormat.Png);
            bm.Save(c2, ImageFormat.Jpeg);
            bm.Save(c3, ImageFormat.Exif);
            bm.Save(c4, ImageFormat.Tiff);
            bm.Save(c5, ImageFormat.Bmp);
            bm.Save(c6, ImageFormat.Emf);
            bm.Save(c7, ImageFormat.Icon);
            bm.Save(c8, ImageFormat.Gif);
            bm.Dispose();
            this.Text=sa;           
           }
         // Ctrl+T toggles between no border and a fixed border, moving the window 30 pixels down
         // or up. It is blocked only when no image is loaded and the transparency key equals the
         // form's background colour.
         if(e.Control&&e.KeyCode==Keys.T)
           {
            if(P.Image!=null||this.TransparencyKey!=Color.FromArgb(192,192,255))
              {
               if(this.FormBorderStyle!=FormBorderStyle.None) {this.FormBorderStyle=FormBorderStyle.None;this.Location=new Point(this.Location.X,this.Location.Y+30);}
               else {this.FormBorderStyle=FormBorderStyle.FixedSingle;this.Location=new Point(this.Location.X,this.Location.Y-30);}
              }
           }
         // Home switches the transparency key between the background colour 192,192,255, which the
         // designer gives both the form and P, and black. With black as the key, black pixels of
         // the image become see-through. It is blocked only when no image is loaded and the form
         // has no border.
         if(e.KeyCode==Keys.Home)
           {
            if(P.Image!=null||this.FormBorderStyle!=FormBorderStyle.None)
              {
               if(this.TransparencyKey!=Color.FromArgb(192,192,255)) {this.TransparencyKey=Color.FromArgb(192,192,255);} 
               else {this.TransparencyKey=Color.Black;}
              }
           }
         // End restores full opacity; F1 to F9 set opacity from 10% to 90%.
         if(e.KeyCode==Keys.End) {this.Opacity=1;}
         if(e.KeyCode==Keys.F1) {this.Opacity=0.1;}
         if(e.KeyCode==Keys.F2) {this.Opacity=0.2;}
         if(e.KeyCode==Keys.F3) {this.Opacity=0.3;}
         if(e.KeyCode==Keys.F4) {this.Opacity=0.4;}
         if(e.KeyCode==Keys.F5) {this.Opacity=0.5;}
         if(e.KeyCode==Keys.F6) {this.Opacity=0.6;}
         if(e.KeyCode==Keys.F7) {this.Opacity=0.7;}
         if(e.KeyCode==Keys.F8) {this.Opacity=0.8;}
         if(e.KeyCode==Keys.F9) {this.Opacity=0.9;}
         // Ctrl+V loads a clipboard image the same way as a file, disposing the previous image
         // after the swap. The title shows only the size, because there is no path.
         if(e.Control&&e.KeyCode==Keys.V&&Clipboard.ContainsImage()) {Image o=mi;P.Image=mi=Clipboard.GetImage();if(o!=null) {o.Dispose();}P.Width=mi.Width;P.Height=mi.Height;this.Text=mi.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)+sp+mi.Height.ToString(System.Globalization.CultureInfo.InvariantCulture);}
         // Alt+O opens a new Form2 on each press; f2 keeps only the latest one.
         if(e.Alt&&e.KeyCode==Keys.O&&P.Image!=null) {f2=new Form2();f2.Show();}
         // Ctrl+W runs only when an image is shown, f2 is open, and f2's client origin lies inside
         // P. f2's width less 7 and height less 30 must also fit within P, and the zoom must be at
         // least 1. f2's origin is converted from screen to this form's client coordinates, then
         // P.Location is subtracted, because AutoScroll can move P away from 0,0.
         if(e.Control&&e.KeyCode==Keys.W&&P.Image!=null&&f2!=null&&!f2.IsDisposed&&PointToClient(f2.PointToScreen(Point.Empty)).X>=P.Location.X&&PointToClient(f2.PointToScreen(Point.Empty)).Y>=P.Location.Y&&PointToClient(f2.PointToScreen(Point.Empty)).X+f2.Size.Width-P.Location.X-7<=P.Width&&PointToClient(f2.PointToScreen(Point.Empty)).Y+f2.Size.Height-30-P.Location.Y<=P.Height&&(double)P.Width/mi.Width>=1)
           {
            // Renders the image at P's displayed size and builds the crop rectangle in that
            // render's coordinates, using the same offsets and sizes as the test above.
            bmm=new Bitmap(P.Width,P.Height);gsm=Graphics.FromImage(bmm);gsm.DrawImage(P.Image,0,0,bmm.Width,bmm.Height);gsm.Dispose();rt=new Rectangle(PointToClient(f2.PointToScreen(Point.Empty)).X-P.Location.X,PointToClient(f2.PointToScreen(Point.Empty)).Y-P.Location.Y,f2.Size.Width-7,f2.Size.Height-30);
            // The crop is scaled back to native resolution by mi.Width/P.Width, and that ratio is
            // used for the height too. At 2x zoom on an 800 pixel image (P 1600), a 200x100 crop
            // becomes 100x50.
            bb=bmm.Clone(rt,PixelFormat.Undefined);bt=new Bitmap((int)((double)bb.Width*mi.Width/P.Width),(int)((double)bb.Height*mi.Width/P.Width));gt=Graphics.FromImage(bt);gt.DrawImage(bb,0,0,bt.Width,bt.Height);gt.Dispose();
            // bt is handed to the new Form3 and is not disposed here; the intermediates bmm and bb
            // are. Both windows are then minimized.
            Form3 f3=new Form3(); f3.P.Image=f3.mi=bt; f3.P.Width=bt.Width; f3.P.Height=bt.Height; f3.Show(); bmm.Dispose(); bb.Dispose(); f2.WindowState=this.WindowState=FormWindowState.Minimized;
           }
         // Alt+W cuts the same rectangle as Ctrl+W but has no zoom limit and keeps the crop at
         // displayed resolution.
         if(e.Alt&&e.KeyCode==Keys.W&&P.Image!=null&&f2!=null&&!f2.IsDisposed&&PointToClient(f2.PointToScreen(Point.Empty)).X>=P.Location.X&&PointToClient(f2.PointToScreen(Point.Empty)).Y>=P.Location.Y&&PointToClient(f2.PointToScreen(Point.Empty)).X+f2.Size.Width-P.Location.X-7<=P.Width&&PointToClient(f2.PointToScreen(Point.Empty)).Y+f2.Size.Height-30-P.Location.Y<=P.Height)
           {
            bmm=new Bitmap(P.Width,P.Height);gsm=Graphics.FromImage(bmm);gsm.DrawImage(P.Image,0,0,bmm.Width,bmm.Height);gsm.Dispose();rt=new Rectangle(PointToClient(f2.PointToScreen(Point.Empty)).X-P.Location.X,PointToClient(f2.PointToScreen(Point.Empty)).Y-P.Location.Y,f2.Size.Width-7,f2.Size.Height-30);
            bb=bmm.Clone(rt,PixelFormat.Undefined);
            // bb itself goes to Form3, so only bmm is disposed.
            Form3 f3=new Form3(); f3.P.Image=f3.mi=bb;  f3.P.Width=bb.Width; f3.P.Height=bb.Height; f3.Show(); bmm.Dispose();  f2.WindowState=this.WindowState=FormWindowState.Minimized;
           }
         // Ctrl+M minimizes this window only.
         if(e.Control&&e.KeyCode==Keys.M) {this.WindowState=FormWindowState.Minimized;}
        }
     }
  }
