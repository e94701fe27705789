using System;
using System.Windows.Forms;

namespace CEImage
  {
   partial class Form1
     {
      private System.ComponentModel.IContainer components = null;
      internal System.Windows.Forms.PictureBox P;
      protected override void Dispose(bool disposing)
        {
         if (disposing && (components != null)) {components.Dispose();}
         base.Dispose(disposing);
        }
      private void InitializeComponent()
        {
         this.P = new System.Windows.Forms.PictureBox(); ((System.ComponentModel.ISupportInitialize)(this.P)).BeginInit(); this.SuspendLayout();
         // 
         // P
         // 
         this.P.AccessibleDescription = ""; this.P.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255))))); this.P.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None; this.P.Location = new System.Drawing.Point(0, 0);
         this.P.Margin = new System.Windows.Forms.Padding(0); this.P.Name = "P"; this.P.Size = new System.Drawing.Size(1016, 706); this.P.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom; this.P.TabIndex = 2; this.P.TabStop = false; this.P.DoubleClick += new System.EventHandler(this.P_DoubleClick);
         // 
         // Form1                                                                              
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F); this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; this.AutoScroll = true; this.AutoValidate = System.Windows.Forms.AutoValidate.Disable; this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255))))); this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None; this.CausesValidation = false; this.ClientSize = new System.Drawing.Size(1016, 706);
         this.Controls.Add(this.P);
         this.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0))); this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle; this.KeyPreview = true; this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3); this.MaximizeBox = false; this.MinimumSize = new System.Drawing.Size(1022, 736); this.Name = "Form1"; this.ShowIcon = false; this.ShowInTaskbar = false; this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide; this.StartPosition = System.Windows.Forms.FormStartPosition.Manual; this.DoubleClick += new System.EventHandler(this.Form1_DoubleClick); this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
         ((System.ComponentModel.ISupportInitialize)(this.P)).EndInit(); this.ResumeLayout(false);
        }
     }
  }
