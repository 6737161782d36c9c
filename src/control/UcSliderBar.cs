/*
 * Draws a horizontal track with a round tick and turns mouse input into a value from 0 to 100.
 * barValue holds the tick's left edge in pixels. TrackValue scales it to and from a percentage
 * over the usable width Width - tickHeight - 2, and SetTipInfo reads it back through that getter
 * for the tooltip and the ValueChange argument. Mouse down starts a drag, each move while dragging
 * moves the tick and raises ValueChange, mouse up ends the drag, and a click jumps the tick to the
 * pointer. All drawing happens in OnPaintBackground.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CsTTPlayer.control
{
    /// <summary>
    /// 自绘进度条
    /// </summary>
    public partial class UcSliderBar : UserControl
    {

        /// <summary>
        /// Raised from OnMouseClick and, while dragging, from each OnMouseMove. The EventArgs
        /// passed is a ValueChangeArgs, which subscribers cast to read NewValue.
        /// </summary>
        public event EventHandler ValueChange;
        /// <summary>
        /// 窗口尺寸变化时执行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // barValue is not rescaled here, so the tick keeps its pixel position on the new
            // width.
            this.Invalidate();
            base.OnSizeChanged(e);
        }

        //声明全局变量
        bool tracing = false;       //是否在改变滚动条
        /// <summary>
        /// barHeight is the track thickness and tickHeight the tick's diameter; tickHeight also
        /// sets the right limit of barValue, Width - tickHeight - 2.
        /// </summary>
        int barHeight = 4;//进度条高度
        int tickHeight = 10;//进度条标尺高度
        int barValue;//进度条值
        Color borderColor;//外边框
        Color innerColor;//进度条颜色
        Color skippedColor;//已进度条值颜色
        bool showHoverTick = false;//指针是否在标尺上
        ToolTip toolTip1;
        /// <summary>
        /// Where the tick was last drawn. DrawTracker updates it so OnMouseMove can hit-test the
        /// pointer against it.
        /// </summary>
        Rectangle tickPointRectangle = new Rectangle(0, 0, 5, 5);

        /// <summary>
        /// 构造函数
        /// </summary>
        public UcSliderBar()
        {
            InitializeComponent();
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public UcSliderBar(int w, int h)
        {
            InitializeComponent();
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Width = w;
            this.Height = h;
        }

        /// <summary>
        /// 获取值，设置值
        /// </summary>
        public int TrackValue
        {
            set
            {
                if (value >= 0 & value <= 100)
                {
                    // With the designer width 155 the span is 155 - 10 - 2 + 0.1 = 143.1, so 50
                    // gives 50 * 143.1 / 100 = 71.55, rounded to barValue 72.
                    barValue = Convert.ToInt32(value * (this.Width - tickHeight - 2 + 0.1) / 100);
                    this.Invalidate();
                }
                else
                {
                    // A value outside 0 to 100 sets barValue to 0.
                    barValue = 0;
                }
            }
            // With barValue 72 and width 155, 7200 / 143.1 = 50.3, which rounds to 50, so a set
            // value reads back as itself.
            get
            {
                // barValue holds the tick's pixels; the value is read back as a percentage.
                return Convert.ToInt32(barValue * 100 / (this.Width - tickHeight - 2 + 0.1));
            }
        }

        /// <summary>
        /// 设置边框颜色
        /// </summary>
        public Color BorderColor
        {
            set
            {
                borderColor = value;
            }
            get
            {
                return borderColor;
            }
        }

        /// <summary>
        /// 设置内框颜色
        /// </summary>
        public Color InnerColor
        {
            set
            {
                innerColor = value;
            }
            get
            {
                return innerColor;
            }
        }

        /// <summary>
        /// Fills the tick while the pointer is over it. OnMouseMove overwrites this with a fixed
        /// colour on each hover, so a value set here lasts only until the first hover.
        /// </summary>
        public Color SkippedColor
        {
            set
            {
                skippedColor = value;
            }
            get
            {
                return skippedColor;
            }
        }

        #region 自定义绘制
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// 绘制滚动条--工具栏
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Graphics g = e.Graphics;
            int w = this.Width;
            int h = this.Height;
            // Everything is drawn into myBitmap first and then copied in a single DrawImage, so
            // the track, shading and tick appear together.
            Bitmap myBitmap = new Bitmap(w, h);
            Graphics bitmapGraphics = Graphics.FromImage(myBitmap);
            Color mc = Color.FromArgb(0x8f, 0xc3, 0xe6);
            // barY centres the track vertically: a height of 21 and barHeight 4 give 10 - 2 = 8.
            int barY = h / 2 - barHeight / 2;
            //左边，画圆,高度减1，解决有时，出锯齿
            bitmapGraphics.FillPie(
                new SolidBrush(mc),
                0, barY - 0.68f, barHeight - 0.2f, barHeight - 0.2f,
                90, 180);

            //中间
            bitmapGraphics.FillRectangle(
                new SolidBrush(mc),
                new Rectangle(barHeight / 2, barY, w - barHeight, barHeight));

            //右边，画圆
            bitmapGraphics.FillPie(
                new SolidBrush(mc),
                w - barHeight, barY - 0.68f,
                barHeight - 0.2f, barHeight - 0.2f,
                270, 180);

            //太外面的阴影
            mc = Color.FromArgb(0x6e, 0xa5, 0xcf);
            bitmapGraphics.DrawLine(new Pen(mc, 0.5f), barHeight / 2, barY, w - barHeight, barY);
            bitmapGraphics.DrawLine(new Pen(mc, 1f), barHeight / 2, barY + 2, w - barHeight, barY + 2);

            //已进度条颜色
            bitmapGraphics.FillRectangle(new SolidBrush(Color.WhiteSmoke),
                new RectangleF(barHeight / 2, barY + 0.95f, barValue - barHeight, barHeight - 2.5f));
            //画滚轴
            DrawTracker(bitmapGraphics, barValue);
            bitmapGraphics.Dispose();
            // Copy the off-screen bitmap onto the screen.
            g.DrawImage(myBitmap, 0, 0, w, h);
            myBitmap.Dispose();
        }

        /// <summary>
        /// 绘制滚动条之指针
        /// </summary>
        /// <param name="g">画布</param>
        /// <param name="nValue">滚动条调的值</param>
        void DrawTracker(Graphics g, int nValue)
        {
            int sw = this.Width;
            int sh = this.Height;

            Color mc = Color.FromArgb(0xd9, 0xf2, 0xfe);
            // barY centres the tick: a height of 21 and tickHeight 10 give 10 - 5 = 5. nValue is
            // the circle's left edge, so the circle spans nValue to nValue + 10.
            int barY = sh / 2 - tickHeight / 2;

            if (showHoverTick)
            {
                g.FillPie(new SolidBrush(skippedColor),
                         new Rectangle(nValue, barY, tickHeight, tickHeight), 0, 360);
            }
            else
            {
                g.FillPie(new SolidBrush(mc),
                          new Rectangle(nValue, barY, tickHeight, tickHeight), 0, 360);
            }

            mc = Color.FromArgb(0x46, 0xc5, 0x12);
            g.DrawEllipse(new Pen(mc), new Rectangle(nValue, barY, tickHeight, tickHeight));
            // Saved after drawing, so hit tests in OnMouseMove use the position from the last
            // paint.
            tickPointRectangle = new Rectangle(nValue, barY, tickHeight, tickHeight);
        }
        #endregion
        #region 鼠标事件
        /// <summary>
        /// 当鼠标按下时执行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                tracing = true;
                // Capturing the mouse keeps OnMouseMove firing while the pointer is dragged
                // outside the control, and the clamps there pin the tick at either end.
                this.Capture = true;
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Carries the new value as the percentage from TrackValue; its constructor is internal, so
        /// it can only be built inside this assembly.
        /// </summary>
        public class ValueChangeArgs : EventArgs
        {
            int newValue;

            public int NewValue
            {
                get { return newValue; }
                set { newValue = value; }
            }
            internal ValueChangeArgs(int _value)
            {
                newValue = _value;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            tracing = false;
            // barValue holds pixels; the ValueChange argument is the percentage from SetTipInfo.
            barValue = e.X;
            // Only the right end is clamped here: at width 155, a click at x = 150 puts the tick
            // at 143.
            if (e.X >= this.Width - tickHeight - 2) barValue = this.Width - tickHeight - 2;
            int value = SetTipInfo();

            if (ValueChange != null)
            {
                UcSliderBar.ValueChangeArgs args = new ValueChangeArgs(value);
                ValueChange(this, args);
            }
            this.Invalidate();
            base.OnMouseClick(e);
        }
        /// <summary>
        /// 当鼠标移动时执行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);

            // While dragging, each move recomputes barValue from the pointer, clamps it from 0 to
            // the right limit, repaints and raises ValueChange, so one drag raises many events.
            if (tracing)
            {
                showHoverTick = false;
                barValue = e.X;
                if (barValue < 0) barValue = 0;
                // Keeps the tick inside the control; the right limit matches the width used in
                // TrackValue.
                if (barValue >= this.Width - tickHeight - 2) barValue = this.Width - tickHeight - 2;
                this.Invalidate();
                if (toolTip1 == null)
                    toolTip1 = new ToolTip();

                int value = SetTipInfo();

                if (ValueChange != null)
                {
                    UcSliderBar.ValueChangeArgs args = new UcSliderBar.ValueChangeArgs(value);
                    ValueChange(this, args);
                }
            }

            // Hovering over the tick switches it to the highlight colour; moving off it or a drag
            // switches it back.
            if (tickPointRectangle.Contains(p))
            {
                skippedColor = Color.FromArgb(0xc1, 0xe0, 0xea);
                showHoverTick = true;
                this.Invalidate(tickPointRectangle);
            }
            else if (showHoverTick)
            {
                showHoverTick = false;
                this.Invalidate(tickPointRectangle);
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// 当鼠标松开时执行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends the drag begun in OnMouseDown; later moves no longer change the value.
            tracing = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// 设置提示信息
        /// </summary>
        /// <returns></returns>
        private int SetTipInfo()
        {
            // The pixel position back as 0 to 100, as TrackValue reads it.
            int value = TrackValue;
            if (toolTip1 == null)
                toolTip1 = new ToolTip();

            // The tooltip shows the percentage, for example 50, not the pixel position.
            toolTip1.SetToolTip(this, value.ToString());

            return value;
        }
        #endregion
    }
}
