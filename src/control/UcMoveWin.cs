/*
 * A borderless form at half opacity, with no icon, control box or taskbar entry. When ShowBorder
 * is true it outlines itself with a one-pixel red rectangle on each paint.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CsTTPlayer.common;

namespace CsTTPlayer.control
{
    public class UcMoveWin : UcBasicFrm
    
    {
        private bool showBorder = true;
        public bool ShowBorder
        {
            get { return showBorder; }
            set 
            {
                // Setting the value does not invalidate the form, so the change only shows at the
                // next repaint.
                showBorder = value;             
            }
        }
      
        public UcMoveWin()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private IContainer components = null;
        #region 组建设计器产生的代码
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UcMoveWin
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UcMoveWin";
            this.Opacity = 0.5;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

		#endregion


        protected override void OnPaint(PaintEventArgs e)
        {
            
            base.OnPaint(e);
            if (showBorder)
            {
                //画外边框
                Graphics g = e.Graphics;
                // The rectangle is Width−1 by Height−1 because DrawRectangle covers one pixel past
                // its size. A 292×266 form is therefore outlined from 0,0 to 291,265.
                g.DrawRectangle(Pens.Red, 0, 0, this.Width - 1, this.Height - 1);

            }

        }
    }
}
