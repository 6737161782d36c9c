/*
 * A topmost desktop-lyrics window whose background colour is made transparent, so only the drawn
 * text shows. LoadLrc parses a lyric file into list through Lrc, and StartShowLrc starts one
 * background thread running OnDraw. That thread loops until curTime reaches endTime: each pass
 * takes the line for curTime, renders it to off-screen bitmaps, reveals a coloured copy over it in
 * 12 px steps timed to the line's length, and draws the result onto the label. The caller must
 * keep writing CurTime, which is the only thing that moves the thread forward. Meanwhile timer1
 * shows lrcMoveWin over the form whenever the mouse is inside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using CsTTPlayer.common;
using CsTTPlayer.control;
using AxWMPLib;
using CsTTPlayer.lrc;

namespace CsTTPlayer.lrcScreen
{
    public class LrcScreenFrm : UcBasicFrm
    {
        private IContainer components = null;
        /// <summary>
        /// This companion window is created with the form. It is given a back-reference in the
        /// constructor, placed manually, bound to follow this form on Load, and closed in
        /// OnClosing.
        /// </summary>
        private LrcScreenToolWindow lrcMoveWin = new LrcScreenToolWindow();
        private Color lrcColor = Color.Red;

        public LrcScreenFrm()
        {
            InitializeComponent();
            lrcMoveWin.ScreenWindow = this;
            lrcMoveWin.StartPosition = FormStartPosition.Manual;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                // Any exception thrown while disposing is swallowed.
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbLrc = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbLrc
            // 
            this.lbLrc.Location = new System.Drawing.Point(12, 9);
            this.lbLrc.Name = "lbLrc";
            this.lbLrc.Size = new System.Drawing.Size(581, 92);
            this.lbLrc.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LrcScreenFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 114);
            this.Controls.Add(this.lbLrc);
            this.Name = "LrcScreenFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LrcScreenFrm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LrcScreenFrm_Load);
            this.ResumeLayout(false);
        }

        Label lbLrc;
        System.Windows.Forms.Timer timer1;
        /// <summary>
        /// While this is non-null the drawing thread is considered running. StopShowScreenLrc,
        /// OnClosing and the end of OnDraw clear it.
        /// </summary>
        Thread t;
        private Lrc lrc;
        List<LineInfo> list;
        int x;
        /// <summary>
        /// Set by the drawing thread and read by timer1_Tick on the UI thread.
        /// </summary>
        Font font;
        private string lrcFile;    ///歌词路径
        /// <summary>
        /// Times are kept as strings and converted with Utils.ToDateTimeLong whenever they are
        /// compared.
        /// </summary>
        private string curTime;    ///当前播放时间
        private string endTime;    ///播放结束时间
        AxWindowsMediaPlayer player;

        #region 属性
        public string LrcFile
        {
            get { return lrcFile; }
            set { lrcFile = value; }
        }
        public string CurTime
        {
            get { return curTime; }
            set { curTime = value; }
        }
        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public AxWindowsMediaPlayer Player
        {
            get { return player; }
            set { player = value; }
        }

        /// <summary>
        /// Returns the current drawing thread, or null when none is running.
        /// </summary>
        public Thread GetThread
        {
            get { return t; }
        }

        /// <summary>
        /// 载入歌词
        /// </summary>
        /// <param name="lrcFile"></param>
        public void LoadLrc(string lrcFile)
        {
            // Lrc is built from the argument and the current endTime, and CurTime must already be
            // set. Replacing list takes effect on the drawing thread's next pass.
            this.lrc=new Lrc(lrcFile,endTime);
            this.lrc.CurTime = curTime;
            LrcInfo lrcInfo = this.lrc.GetLrcInformation;
            list = lrcInfo.LineInfo;
        }

        public Color LrcColor
        {
            get { return lrcColor; }
            set
            {
                lrcColor = value;
                this.Invalidate();
            }
        }
        #endregion
        
        /// <summary>
        /// 开始播放歌词
        /// </summary>
        public void StartShowLrc()
        {
            // A call made while t is set does nothing, so at most one thread is started through
            // this method.
            if (t == null)   
            {
                lock (this)
                {
                    t = new Thread(new ThreadStart(OnDraw));//做为线程的主方法
                    t.Start();
                }
            }
            
        }
        /// <summary>
        /// 线程的方法
        /// </summary>
        private void OnDraw()
        {
            
            // The outer loop ends once curTime reaches endTime. StopShowScreenLrc and OnClosing
            // force that condition by copying endTime into curTime.
            double totalSeconds = Utils.ToDateTimeLong(curTime);
            double total = Utils.ToDateTimeLong(endTime);
            int idx = 0;  //指示歌词索引

            while (totalSeconds < total)  //当前时间小于结束时间
            {
                try
                {
                    Graphics g = lbLrc.CreateGraphics();

                
                    idx = lrc.GetLrcIndex(curTime);     //获得当前时间对应的歌词
                    // An index of −1 (no match) shows the first line, and an index past the end
                    // shows the last.
                    if (idx == -1) idx = 0;
                    if (idx >= list.Count)
                    {
                        idx = list.Count - 1;
                    }
                    // The font size is a third of the label height, so the 92 px label gives 30.
                    font = new Font("华文楷体", lbLrc.Height / 3, FontStyle.Regular);
                    string text = list[idx].Text;

                    SizeF sf = g.MeasureString(text, font);
                    // Centres the line in the label. Text wider than the label gives a negative x.
                    x = (lbLrc.Width - (int)sf.Width) / 2;
                    string et = endTime;
                    string bg = list[idx].CurTime;
                    // A line lasts until the next line's timestamp; the last line lasts until
                    // endTime.
                    if (idx + 1 <= list.Count - 1)
                    {
                        et = list[idx + 1].CurTime;
                    }
                    double begin = Utils.ToDateTimeLong(bg);
                    double end = Utils.ToDateTimeLong(et);
                    // A text width of 240 with a gap of 4000 between begin and end gives speed ≈
                    // 0.06, time = 200 and num = 20. The line is then revealed in 20 steps of 12
                    // px, sleeping 200 ms between steps.
                    float speed = Convert.ToSingle((sf.Width + 0.01) / (end - begin));//计算速度
                    float span = 12f;//每个字符的距离
                    int time = Convert.ToInt32(span / speed);//在每个距离内线程睡眠的时间
                    int num = Convert.ToInt32(sf.Width / span);
                    int renderLen = 0;            //应该呈现的字符串长度


                    #region 起用新的线程处理

                    Bitmap image = new Bitmap(this.Width, this.Height);
                    Graphics maxg = Graphics.FromImage(image);
                    Bitmap b_text = new Bitmap((int)sf.Width, (int)sf.Height);
                    Graphics temp = Graphics.FromImage(b_text);
                    temp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    temp.SmoothingMode = SmoothingMode.AntiAlias;
                    // Needs font/font.gif under the startup folder. If it is missing, FromFile
                    // throws, the catch below drops this pass, and the outer loop tries again
                    // after a pause.
                    TextureBrush texture = new TextureBrush(Image.FromFile(Application.StartupPath + "/font/font.gif"));//加载皮肤
                    // Drawn twice, the second copy shifted by one pixel up and left, which
                    // thickens the textured glyphs.
                    temp.DrawString(text, font, texture, new RectangleF(0, 0, sf.Width, sf.Height));
                    temp.DrawString(text, font, texture, new RectangleF(-1, -1, sf.Width, sf.Height));
                    temp.Dispose();
                    Bitmap render = new Bitmap((int)sf.Width, (int)sf.Height);
                    Graphics rG = Graphics.FromImage(render);
                    #endregion

                    // A line stops when curTime passes its end or after num + 1 steps, since
                    // renderLen runs from 0 up to num inclusive.
                    while (Utils.ToDateTimeLong(curTime) <= end && renderLen <= num)  //规定时间内循环
                    {
                        #region 新线程处理
                        // Clearing to TransparencyKey makes every untouched pixel see-through.
                        maxg.Clear(this.TransparencyKey);//将画布上的图片清空

                        //载入原文-每次加载时间延长两行的文字
                        using (SolidBrush brush = new SolidBrush(this.lrcColor))
                        {
                            // The coloured copy is redrawn with lrcColor on every step, so a
                            // LrcColor change shows partway through a line.
                            rG.DrawString(text, font, brush, new RectangleF(0, 0, sf.Width, sf.Height));
                            rG.DrawString(text, font, brush, new RectangleF(-1, -1, sf.Width, sf.Height));
                        }
                        // The full textured line is laid down first; the next DrawImage then
                        // covers its first span × renderLen pixels with the coloured copy, giving
                        // the karaoke fill.
                        maxg.DrawImage(b_text, x, font.Height / 2, sf.Width, sf.Height);//将原文件放到画板上面
                        renderLen++;//应该渲染的字符串增加

                        //从加载文字的原文上切割应该渲染的文字
                        maxg.DrawImage(render, new Rectangle(x - 2, (int)(sf.Height / 2) - 2, (int)(span * renderLen) + 1, (int)sf.Height + 1), 0, 0, span * renderLen, sf.Height, GraphicsUnit.Pixel);

                        int move_X = 0;             //切割的长度
                        int move_Y = 0;


                        // The revealed width is the fraction of steps done times the text width.
                        // With Width 605 the shift applies from 575 on: a shift of 590 gives
                        // move_X = 15, and 700 gives −95.
                        double shift = renderLen / (num + 0.1) * sf.Width; //移动的长度
                        if (shift >= (this.Width - 30))
                        {
                            move_X = (int)(this.Width - shift);
                            g.Clear(this.TransparencyKey);//将画布上的图片清空
                     
                        }
                        g.DrawImage(image, move_X, move_Y, this.Width, this.Height);
                        #endregion
                        Thread.Sleep(time);
                        Application.DoEvents();
                    }
                    rG.Dispose();
                    maxg.Dispose();
                    render.Dispose();
                    image.Dispose();
                    b_text.Dispose();
                    g.Dispose();
                }
                catch (Exception)
                {
                    // A pass that fails (no lines, a blank line, no skin) waits before the next.
                    Thread.Sleep(100);
                }
                // Re-reads the time the caller has written, for the outer loop's check.
                totalSeconds = Utils.ToDateTimeLong(curTime);
            }
            if (t != null)
            {
                // Reaching the end of the song aborts the current thread through t.
                t.Abort();
                t = null;
            }
        }

        /// <summary>
        /// 窗体加载时触发
        /// </summary>
        private void LrcScreenFrm_Load(object sender, EventArgs e)
        {
            // The form's own back colour becomes the transparency key, and the label takes the
            // same colour, so both backgrounds vanish.
            TransparencyKey = this.BackColor;
            lbLrc.BackColor = TransparencyKey;

            RegisterDrag(this);
            RegisterDrag(lbLrc);
            // Starts the mouse-hover check that shows or hides lrcMoveWin.
            timer1.Start();
            lrcMoveWin.RegisterDrag(lrcMoveWin);
            lrcMoveWin.BindSonFrame(this, BindTypes.Following);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The timer is stopped before lrcMoveWin is closed, and curTime is set to endTime
            // before the abort so the drawing loop's own condition also ends.
            timer1.Stop();
            timer1.Dispose();
            lrcMoveWin.Close();
            if (t != null)
            {
                curTime = endTime;
                t.Abort();
                t = null;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// 停止显示桌面歌词
        /// </summary>
        public void StopShowScreenLrc()
        {
            // t is cleared here, so the next StartShowLrc call starts a new thread.
            curTime = endTime;
            // Does nothing to the thread if none is running; curTime is still moved to endTime.
            if (t != null)
            {
                t.Abort();
                t = null;
            }
            
        }


        /// <summary>
        /// 当桌面歌词时，当移动鼠标到桌面时出现可移动窗体
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            //鼠标当前屏幕的坐标
            int X = Control.MousePosition.X;
            int Y = Control.MousePosition.Y;

            // The form's client origin is converted to screen coordinates; the rectangle then uses
            // the form's outer Width and Height from that point.
            Point loc0 = new Point(0, 0);  //将控件的左上角坐标转换为屏幕客户端的坐标
            Point loc = new Point(X, Y);
            loc0=this.PointToScreen(loc0);
            Rectangle rect = new Rectangle(loc0.X, loc0.Y, this.Width, this.Height);
            // The IsDisposed check keeps a tick from touching the companion window after it has
            // been closed.
            if (lrcMoveWin != null && !lrcMoveWin.IsDisposed)
            {
                // font is set by the drawing thread's first pass, which may come after a tick.
                if (rect.Contains(loc) && font != null)      //如果鼠标移到桌面歌词区域
                {
                    lrcMoveWin.ShowBorder = false;
                    lrcMoveWin.Left = this.Left;
                    lrcMoveWin.Top = this.Top;
                    lrcMoveWin.Width = this.Width;

                    // With Height 140 and font.Height 40, the hover window is 130 tall.
                    lrcMoveWin.Height = this.Height - font.Height + 30;
                    lrcMoveWin.TopMost = true;
                    lrcMoveWin.Visible = true;
                    lrcMoveWin.Cursor = Cursors.Hand;

                }
                else
                {
                    // Moving the mouse off the lyric area, or having no font yet, hides the hover
                    // window.
                    lrcMoveWin.Visible = false;
                }
            }
        }
    }
}
