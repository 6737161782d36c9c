/*
 * Draws a button from image files, one per state, each cropped at a per-state offset. The mouse
 * handlers set the mouseNormal, mouseover and mouseDown flags, copy that state's offset pair into
 * x and y, then invalidate. OnPaint reads the flags and asks GetImage for the matching file, which
 * crops a region the size of the button at (x, y). The button's text is then painted over the
 * image, centred. The offsets and image paths must be set before a paint for any image to appear.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;


namespace CsTTPlayer.control
{
    /// <summary>
    /// 自定义按钮
    /// </summary>
    public class UcButton : Button
    {
        /// <summary>
        /// These flags are independent, so more than one can be true at once; OnPaint draws every
        /// set one in the order normal, down, over, so a later image covers an earlier one.
        /// </summary>
        bool mouseover = false, mouseNormal = true;
        protected bool mouseDown = false;
        /// <summary>
        /// x and y are the crop origin GetImage reads on each paint. The handlers overwrite them
        /// from the normal, over or down pairs, and the X and Y setters change them directly until
        /// the next mouse event. eventCode is only stored and returned here.
        /// </summary>
        private int eventCode, x, y, normalX, normalY, overX, overY, downX, downY;
        private string normalIco, overIco, downIco;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UcButton()
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        public int EventCode
        {
            get
            {
                return eventCode;
            }
            set
            {
                eventCode = value;
            }
        }

        /// <summary>
        /// 获取或设置x轴坐标
        /// </summary>
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        /// <summary>
        /// 获取或设置y轴坐标
        /// </summary>
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        /// <summary>
        /// 初始状态x轴坐标
        /// </summary>
        public int NormalX
        {
            get
            {
                return normalX;
            }
            set
            {
                normalX = value;
            }
        }


        /// <summary>
        /// 初始状态y轴坐标
        /// </summary>
        public int NormalY
        {
            get
            {
                return normalY;
            }
            set
            {
                normalY = value;
            }
        }

        /// <summary>
        /// 获取或设置鼠标经过x轴坐标
        /// </summary>
        public int OverX
        {
            get
            {
                return overX;
            }
            set
            {
                overX = value;
            }
        }

        /// <summary>
        /// 获取或设置鼠标经过y轴坐标
        /// </summary>
        public int OverY
        {
            get
            {
                return overY;
            }
            set
            {
                overY = value;
            }
        }

        /// <summary>
        /// 鼠标点击x轴坐标
        /// </summary>
        public int DownX
        {
            get
            {
                return downX;
            }
            set
            {
                downX = value;
            }
        }

        /// <summary>
        /// 鼠标点击y轴坐标
        /// </summary>
        public int DownY
        {
            get
            {
                return downY;
            }
            set
            {
                downY = value;
            }
        }

        /// <summary>
        /// 获取自定义按钮默认状态时的图像
        /// </summary>
        public string NormalIco
        {
            get
            {
                return normalIco;
            }
            set
            {
                normalIco = value;
            }
        }

        /// <summary>
        /// 获取当鼠标放到自定义按钮上显示的图像
        /// </summary>
        public string OverIco
        {
            get
            {
                return overIco;
            }
            set
            {
                overIco = value;
            }
        }

        /// <summary>
        /// 获取当鼠标点击自定义按钮时显示的图像
        /// </summary>
        public string DownIco
        {
            get
            {
                return downIco;
            }
            set
            {
                downIco = value;
            }
        }

        /// <summary>
        /// 获取自定义按钮种图像
        /// </summary>
        /// <returns></returns>
        private Bitmap GetImage(string ico)
        {
            // A missing image gives null before anything is allocated.
            if (!File.Exists(ico)) return null;
            // The result is always the button's size: the Width by Height region of the file
            // starting at (x, y) is copied to (0, 0). For an 80 by 24 button with x = 0 and y =
            // 24, rows 24 to 47 of the file are used.
            Bitmap orgBitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(orgBitmap);
            // The file is opened and decoded again on every paint. Only the cropped copy is
            // returned, and the caller disposes it.
            using (Bitmap image = new Bitmap(ico))
                g.DrawImage(image, new Rectangle(0, 0, this.Width, this.Height),
                    x, y, this.Width, this.Height, GraphicsUnit.Pixel);
            g.Dispose();
            return orgBitmap;

        }

        /// <summary>
        /// 重绘自定义按钮
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A missing image makes GetImage return null; that state is not drawn, the text still is.
            try
            {
                Graphics g = e.Graphics;
                if (mouseNormal)
                {
                    using (Bitmap image = GetImage(normalIco))
                        if (image != null) g.DrawImage(image, 0, 0);
                }
                if (mouseDown)
                {
                    using (Bitmap image = GetImage(downIco))
                        if (image != null) g.DrawImage(image, 0, 0);
                }
                // Hover stays set while the button is pressed, and then the over image, drawn
                // last, covers the down image; all three are cropped at the same x and y.
                if (mouseover)
                {
                    using (Bitmap image = GetImage(overIco))
                        if (image != null) g.DrawImage(image, 0, 0);
                }

                //绘制文字信息
                if (!String.IsNullOrEmpty(this.Text))
                {
                    // Centres the text: on a button 80 wide, text measuring 30 gives wi = 15, so
                    // the text starts at x = 25. The vertical position uses half the font height
                    // the same way.
                    int wi = (int)g.MeasureString(this.Text, this.Font).Width / 2;
                    g.DrawString(this.Text, this.Font, Brushes.Black, new PointF(this.Width / 2 - wi, this.Height / 2 - this.Font.Height / 2));
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 当鼠标移动到自定义按钮上时重绘按钮
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseHover(EventArgs e)
        {
            // OnMouseHover is raised only after the pointer rests on the control, so the over
            // image appears after that pause, not on entry.
            mouseover = true;
            mouseNormal = false;
            x = overX;
            y = overY;
            this.Invalidate(false);
            base.OnMouseHover(e);
        }

        /// <summary>
        /// 当鼠标移动离开自定义按钮上时重绘按钮
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving clears the hover and down flags, so only the normal image is drawn.
            x = normalX;
            y = normalY;
            mouseNormal = true;
            mouseover = false;
            mouseDown = false;
            this.Invalidate(false);
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 当鼠标点击按钮时重绘按钮
        /// </summary>
        /// <param name="mevent"></param>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // The down image is read from its own offsets; releasing the button clears mouseDown.
            x = downX;
            y = downY;
            mouseDown = true;
            mouseNormal = false;
            this.Invalidate(false);
            base.OnMouseDown(mevent);
        }

        /// <summary>
        /// 当鼠标松开按钮时重绘按钮
        /// </summary>
        /// <param name="mevent"></param>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Back to the hover image while the pointer is still over the button, else to normal.
            x = mouseover ? overX : normalX;
            y = mouseover ? overY : normalY;
            mouseDown = false;
            // Exactly one of the normal and over flags is left set, matching the offsets chosen
            // above.
            mouseNormal = !mouseover;
            this.Invalidate(false);
            base.OnMouseUp(mevent);
        }
    }
}
