namespace CsTTPlayer.songSearch
{
    partial class LrcSearchFrm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LrcSearchFrm));
            this.btSearch = new System.Windows.Forms.Button();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lbAuthor = new System.Windows.Forms.Label();
            this.txtSongName = new System.Windows.Forms.TextBox();
            this.lbSongName = new System.Windows.Forms.Label();
            this.songListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label3 = new System.Windows.Forms.Label();
            this.texSaveFile = new System.Windows.Forms.TextBox();
            this.chkJoin = new System.Windows.Forms.CheckBox();
            this.btDownLoad = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.lbInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btSearch
            // 
            this.btSearch.Location = new System.Drawing.Point(383, 22);
            this.btSearch.Name = "btSearch";
            this.btSearch.Size = new System.Drawing.Size(75, 23);
            this.btSearch.TabIndex = 0;
            this.btSearch.Text = "搜\u3000索";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new System.Drawing.Point(47, 24);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(122, 21);
            this.txtAuthor.TabIndex = 1;
            // 
            // lbAuthor
            // 
            this.lbAuthor.AutoSize = true;
            this.lbAuthor.Location = new System.Drawing.Point(12, 29);
            this.lbAuthor.Name = "lbAuthor";
            this.lbAuthor.Size = new System.Drawing.Size(29, 12);
            this.lbAuthor.TabIndex = 2;
            this.lbAuthor.Text = "歌手";
            // 
            // txtSongName
            // 
            this.txtSongName.Location = new System.Drawing.Point(228, 24);
            this.txtSongName.Name = "txtSongName";
            this.txtSongName.Size = new System.Drawing.Size(130, 21);
            this.txtSongName.TabIndex = 4;
            this.txtSongName.Text = "爱琴海";
            // 
            // lbSongName
            // 
            this.lbSongName.AutoSize = true;
            this.lbSongName.Location = new System.Drawing.Point(189, 29);
            this.lbSongName.Name = "lbSongName";
            this.lbSongName.Size = new System.Drawing.Size(29, 12);
            this.lbSongName.TabIndex = 3;
            this.lbSongName.Text = "歌名";
            // 
            // songListView
            // 
            this.songListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.songListView.FullRowSelect = true;
            this.songListView.GridLines = true;
            this.songListView.Location = new System.Drawing.Point(14, 77);
            this.songListView.MultiSelect = false;
            this.songListView.Name = "songListView";
            this.songListView.ShowItemToolTips = true;
            this.songListView.Size = new System.Drawing.Size(437, 97);
            this.songListView.TabIndex = 5;
            this.songListView.UseCompatibleStateImageBehavior = false;
            this.songListView.View = System.Windows.Forms.View.Details;
            this.songListView.Click += new System.EventHandler(this.songListView_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "歌手";
            this.columnHeader1.Width = 167;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "歌名";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 246;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 190);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "保存为";
            // 
            // texSaveFile
            // 
            this.texSaveFile.Location = new System.Drawing.Point(59, 186);
            this.texSaveFile.Name = "texSaveFile";
            this.texSaveFile.Size = new System.Drawing.Size(392, 21);
            this.texSaveFile.TabIndex = 7;
            // 
            // chkJoin
            // 
            this.chkJoin.AutoSize = true;
            this.chkJoin.Checked = true;
            this.chkJoin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkJoin.Location = new System.Drawing.Point(14, 217);
            this.chkJoin.Name = "chkJoin";
            this.chkJoin.Size = new System.Drawing.Size(132, 16);
            this.chkJoin.TabIndex = 8;
            this.chkJoin.Text = "\u3000下载后与歌词关联";
            this.chkJoin.UseVisualStyleBackColor = true;
            this.chkJoin.CheckedChanged += new System.EventHandler(this.chkJoin_CheckedChanged);
            // 
            // btDownLoad
            // 
            this.btDownLoad.Location = new System.Drawing.Point(256, 213);
            this.btDownLoad.Name = "btDownLoad";
            this.btDownLoad.Size = new System.Drawing.Size(75, 23);
            this.btDownLoad.TabIndex = 9;
            this.btDownLoad.Text = "下 载";
            this.btDownLoad.UseVisualStyleBackColor = true;
            this.btDownLoad.Click += new System.EventHandler(this.btDownLoad_Click);
            // 
            // btClose
            // 
            this.btClose.Location = new System.Drawing.Point(353, 213);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 10;
            this.btClose.Text = "关 闭";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // lbInfo
            // 
            this.lbInfo.AutoSize = true;
            this.lbInfo.Location = new System.Drawing.Point(20, 57);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(125, 12);
            this.lbInfo.TabIndex = 11;
            this.lbInfo.Text = "请选择你要下载的歌词";
            // 
            // WindowLrc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(463, 245);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btDownLoad);
            this.Controls.Add(this.chkJoin);
            this.Controls.Add(this.texSaveFile);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.songListView);
            this.Controls.Add(this.txtSongName);
            this.Controls.Add(this.lbSongName);
            this.Controls.Add(this.lbAuthor);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.btSearch);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WindowLrc";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "歌曲查找";
            this.Load += new System.EventHandler(this.WindowLrc_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btSearch;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lbAuthor;
        private System.Windows.Forms.TextBox txtSongName;
        private System.Windows.Forms.Label lbSongName;
        private System.Windows.Forms.ListView songListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox texSaveFile;
        private System.Windows.Forms.CheckBox chkJoin;
        private System.Windows.Forms.Button btDownLoad;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Label lbInfo;
    }
}
