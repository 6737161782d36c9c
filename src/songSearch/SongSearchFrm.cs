/*
 * A small wait dialog shown during a search. It first displays a tip line and a shortened path
 * through ShowSearchWaitInfo, then swaps the path label for a progress bar on the first
 * ReportProgress call. Cancel sets StopSearch on the UcPlayList assigned to FatherCtrl and closes
 * the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CsTTPlayer.control;

namespace CsTTPlayer.songSearch
{
    public class SongSearchFrm : UcBasicFrm
    {
        private Label lbTipInfo;
        private Label lbInfo;
        private Button btCancel;
        private ProgressBar progressBar1;

        private IContainer components = null;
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
            this.lbTipInfo = new System.Windows.Forms.Label();
            this.lbInfo = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lbTipInfo
            // 
            this.lbTipInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(227)))), ((int)(((byte)(248)))));
            this.lbTipInfo.Location = new System.Drawing.Point(40, 22);
            this.lbTipInfo.Name = "lbTipInfo";
            this.lbTipInfo.Size = new System.Drawing.Size(239, 16);
            this.lbTipInfo.TabIndex = 0;
            this.lbTipInfo.Text = "正在查找....";
            // 
            // lbInfo
            // 
            this.lbInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(227)))), ((int)(((byte)(248)))));
            this.lbInfo.Location = new System.Drawing.Point(12, 43);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(271, 29);
            this.lbInfo.TabIndex = 1;
            this.lbInfo.Text = ".........";
            // 
            // btCancel
            // 
            this.btCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btCancel.Location = new System.Drawing.Point(105, 78);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "取消";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(227)))), ((int)(((byte)(248)))));
            this.progressBar1.Location = new System.Drawing.Point(46, 46);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(213, 23);
            this.progressBar1.TabIndex = 5;
            this.progressBar1.Visible = false;
            // 
            // SongSearchFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 119);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.lbTipInfo);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Name = "SongSearchFrm";
            this.ShowInTaskbar = false;
            this.Text = "SongSearchFrm";
            this.ResumeLayout(false);

        }
        public SongSearchFrm()
        {
            InitializeComponent();
            // Manual start position means the caller sets where the dialog appears.
            StartPosition = FormStartPosition.Manual;
            this.Text = "";
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // If no FatherCtrl is set, Cancel only closes the dialog.
            if (fatherCtrl != null)
                fatherCtrl.StopSearch = true;
            this.Close();
        }


        private  CsTTPlayer.lrc.UcPlayList fatherCtrl;

        public CsTTPlayer.lrc.UcPlayList FatherCtrl
        {
            get { return fatherCtrl; }
            set { fatherCtrl = value; }
        }
        public void ShowSearchWaitInfo(string info)
        {
            // Text over 40 characters keeps what comes before the first colon, then "...\", then
            // the last 30 characters. A 50-character "C:\..." becomes "C" + "...\" + 30
            // characters, 35 in all; with no colon, the prefix is empty.
            if (info.Length > 40)
            {
                int i = info.IndexOf(":");
                if (i < 0) i = 0;
                int all = info.Length;

                info = info.Substring(0, i) + "...\\" + info.Substring(all - 30);
            }
            lbInfo.Text = info;
        }

        /// <summary>
        /// 进度条
        /// </summary>
        public void ReportProgress(int cur, int total)
        {
            // Only the first call sets Maximum from total; later totals are ignored. A cur value
            // outside 0..Maximum makes ProgressBar throw.
            if (!progressBar1.Visible)
            {
                lbInfo.Visible = false;
                progressBar1.Minimum = 0;
                progressBar1.Maximum = total;
                progressBar1.Visible = true;
            }
            progressBar1.Value = cur;
        }

        /// <summary>
        /// 显示提示语
        /// </summary>
        /// <param name="info"></param>
        public void UpdateTipInfo(string info)
        {
            lbTipInfo.Text = info;
        }


        /// <summary>
        /// 让标签文宇能逼真透明
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // SkinName is assigned on every background paint.
            this.SkinName = "SongSearch";
           
        }
    }
}
