/*
 * An animated, random "spectrum" display. A timer created in OnLoad starts stopped; StartShowChart
 * and StopShowChart run and pause it. Each tick fills rndBar with random heights and invalidates
 * the control, and OnPaint draws them either as barNum bars or as a one-pixel-per-column line in
 * random colours. Clicking switches between the two modes, and the next tick produces an array of
 * the matching length. Nothing is drawn until the first tick, and the background is painted only
 * when BackImage is set.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using CsTTPlayer.common;

namespace CsTTPlayer.control
{
    public class UcSpectrum : UserControl
    {
        /// <summary>
        /// The fixed number of bars in bar mode. The client width is divided evenly among them.
        /// </summary>
        private int barNum =24;
        private Timer t1;
        private int [] rndBar;
        private ChartTypes chartType = ChartTypes.barType;
        private Bitmap backImage;  //背景图片
        
        public enum ChartTypes
        {
            barType = 1,

            lineType = 2
        }

        public ChartTypes ChartType
        {
            get { return chartType; }
            set { chartType = value; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Name = "UcSongTrc";

            this.Size = new System.Drawing.Size(101, 22);

            this.ResumeLayout(false);

        }

        /// <summary>
        /// 设置音效图片背景
        /// </summary>
        public Bitmap BackImage
        {
            get { return backImage; }
            set 
            { 
                backImage = value;

            }
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            if (rndBar != null)
            {
                // This is integer division. A 101 px wide control gives w = 4, so the 24 bars
                // cover 96 px and leave 5 px blank at the right.
                int w = this.ClientSize.Width / barNum; //宽度
                int h = this.ClientSize.Height;
                switch (chartType)
                {

                    case ChartTypes.barType:
                        //方条类型
                        for (int i = 0; i < rndBar.Length; i++)
                        {
                            int x = w * i;
                            // Values count up from the bottom edge. With h = 22, a value of 10
                            // gives y = 12.
                            int y = h - rndBar[i];
                            // Each bar is drawn in layers: a 2 px cap just above the top, a white
                            // body down to the bottom, a 2 px gradient strip over the top of the
                            // body, and a 1 px dividing line at the bar's left edge.
                            g.FillRectangle(new SolidBrush(Utils.ToRGB("#3F9FBF")), x + 1, y - 2, w - 2, 2);
                            g.FillRectangle(Brushes.White, x + 1, y, w - 2, h);
                            // The gradient spans the whole client rectangle, so each bar's strip
                            // colour depends on its x position rather than on the bar itself.
                            LinearGradientBrush rect = new LinearGradientBrush(this.ClientRectangle, Utils.ToRGB("#D8EB26"), Utils.ToRGB("#FF9A32"), LinearGradientMode.Horizontal);
                            g.FillRectangle(rect, x + 1, y, w - 2, 2);
                            g.FillRectangle(new SolidBrush(Utils.ToRGB("#5197EF")), x, y, 1, h);
                        }
                        break;
                    case ChartTypes.lineType:
                        // One value per pixel column, joined to the next one, so the loop stops one
                        // short of the end because the next value is read as y2.
                        for (int i = 0; i < rndBar.Length - 1; i++)
                        {
                            // In line mode values are used as distances from the top, shifted down
                            // by 5, unlike the bar mode which measures from the bottom.
                            int x = i;
                            int y1 = rndBar[i];
                            int y2 = rndBar[i + 1];
                            g.DrawLine(new Pen(Color.FromArgb(Utils.GenRandom(0,255),Utils.GenRandom(0,255),Utils.GenRandom(0,255))), x, y1 + 5, x + 1, y2+5);
                        }

                        break;
                }

            }
           
        }
        /// <summary>
        /// The timer is created with a 100 ms interval but left stopped. Animation only runs after
        /// StartShowChart.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (t1 == null)
            {
                t1 = new Timer();
            }
            t1.Enabled = true;
            t1.Interval = 100;
            t1.Tick += new EventHandler(t1_Tick);
            t1.Stop();
        }

        /// <summary>
        /// The array length follows the current mode: barNum values for bars, Width−1 values for
        /// the line.
        /// </summary>
        private void t1_Tick(object sender, EventArgs e)
        {
            switch (chartType)
            {
                case ChartTypes.barType:
                    rndBar = GenRandom(barNum);           //指示生成对象个数
                    break;
                case ChartTypes.lineType:
                    rndBar = GenRandom(this.Width - 1);
                    break;
            }
            
            
            // Repaints with the new values; the control never redraws the old array again once a
            // tick has replaced it.
            this.Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (backImage!=null)
            {
                //此处可以获取界面画布外边矩形区域，可以通过drawRectangle来进行绘图加工背景
               e.Graphics.DrawImage(backImage, 0, 0, this.Width, this.Height);
            }

        }

        /// <summary>
        /// Draws four bytes from the cryptographic generator and reads them as an Int32, which can
        /// be any value including a negative one.
        /// </summary>
        private int GetRandomSeed()
        {
            //生成随机种子
            byte[] bytes = new byte[4];
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
                            //y轴坐标
        private int[] GenRandom(int _barNum)
        {
            // Next(0, max) excludes max, so a client height of 22 gives heights from 0 to 15.
            int max = this.ClientSize.Height - 6;      //得到y轴上的坐标的最大值
            
            int[] x = new int[_barNum];
            for (int i = 0; i < x.Length; i++)
            {
                // Each element gets its own Random seeded from GetRandomSeed, so the values do not
                // depend on the clock.
                Random random=new Random(GetRandomSeed());
                x[i] = random.Next(0, max);    //产生x范围中的随机数
            }
            return x;
        }


        /// <summary>
        /// Only the mode flips here. Until the next tick, the array built for the old mode is
        /// painted in the new one.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            switch (chartType)
            {
                case ChartTypes.barType:
                    chartType = ChartTypes.lineType;
                    break;
                case ChartTypes.lineType:
                    chartType = ChartTypes.barType;
                    break;
            }
            base.OnClick(e);
        }

                    
        /// <summary>
        /// 启动音乐条动画
        /// </summary>
        public void StartShowChart()
        {
            // Before OnLoad has created the timer, this call does nothing.
            if(t1!=null)
                t1.Start();
        }

        /// <summary>
        /// 停止音乐条动画
        /// </summary>
        public void StopShowChart()
        {
            if(t1!=null)
                t1.Stop();
        }

    }
}
