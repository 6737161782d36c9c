/*
 * A skinned, resizable tool window that holds a single LrcWindow lyric control, which the main
 * window reaches through GetLrcWindow. Closing the window only hides it and stops the lyric
 * drawing, so the same form can be shown again. Resizing keeps the control a fixed 10 pixels
 * narrower than the form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using CsTTPlayer.control;
using CsTTPlayer.lrc;
using CsTTPlayer.Properties;



namespace CsTTPlayer
{
    public class LrcFrm : UcBasicFrm
    {
        private LrcWindow lrcWindow;

        private System.ComponentModel.IContainer components = null;

        public LrcFrm()
        {
            InitializeComponent();
            SkinName = "Lyric";
            Text = "  歌词秀";

            RegisterDrag(this);
            this.EnableResize = true;

        }

        public LrcWindow GetLrcWindow
        {
            get { return lrcWindow; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (lrcWindow != null)
            {
                // Keeps the control 10 pixels narrower than the form; a 300-wide form gives a
                // 290-wide control.
                lrcWindow.Width = this.Width - 10;
                Invalidate();
            }
        }


        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled so the form object survives, because MainFrm reuses lrcFrm
            // and only creates a new one when it is null.
            e.Cancel = true;
            this.Visible = false;

            // The stop flag is set before the thread is aborted.
            lrcWindow.StopShowLrc = true;
            if (lrcWindow.GetThread != null)
            {
                lrcWindow.GetThread.Abort();
                
            }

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
            this.components = new System.ComponentModel.Container();
            lrcWindow = new CsTTPlayer.lrc.LrcWindow();
            this.SuspendLayout();
            // 
            // lrcWindow
            // 
            this.lrcWindow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(227)))), ((int)(((byte)(248)))));
            this.lrcWindow.CurTime = null;
            this.lrcWindow.EndTime = null;
            this.lrcWindow.Location = new System.Drawing.Point(2, 18);
            this.lrcWindow.LrcFile = null;
            this.lrcWindow.Name = "lrcWindow";
            this.lrcWindow.Size = new System.Drawing.Size(296, 368);
            this.lrcWindow.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 395);
            this.Controls.Add(this.lrcWindow);
            this.Name = "LrcFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LrcFrm";
            this.ResumeLayout(false);

        }
    }
}
