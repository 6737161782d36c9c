/*
 * Provides the borderless, skinned base window. Setting SkinName reads that section of
 * skin/skin.xml, sets the back colour and adds one control per child element. The slider,
 * spectrum, time and title controls are kept in protected fields, and every other element becomes
 * a UcButton. The window is dragged by the controls passed to RegisterDrag: a mouse-down records
 * the start point, location and size, later moves measure from them, and bound windows are
 * repositioned on each drag move. Resizing works through the form's own mouse events and blocks
 * dragging until the button is released.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CsTTPlayer.common;

namespace CsTTPlayer.control
{
    /// <summary>
    /// How a bound window follows its owner: against its right edge at the same top, or at the
    /// same location.
    /// </summary>
    public enum BindTypes
    {
        Right,
        Following
    }

    /// <summary>
    /// Borderless window whose background and controls come from a section of skin/skin.xml in
    /// the program folder. It can be dragged by any registered control, carries bound windows
    /// along, and with EnableResize resizes from its bottom-right corner.
    /// </summary>
    public class UcBasicFrm : Form
    {
        /// <summary>
        /// Side in pixels of the bottom-right square that starts a resize; in a 400×300 window it
        /// covers X from 390 and Y from 290.
        /// </summary>
        private const int GripSize = 10;   //右下角拖动区域

        private string skinName;
        private bool enableResize;
        private bool resizing;
        /// <summary>
        /// Screen mouse point, window location and window size at the last left-button press;
        /// dragging and resizing both measure from these.
        /// </summary>
        private Point dragStart, dragLocation;
        private Size dragSize;
        /// <summary>
        /// Windows carried along on a drag, each held once, with how each follows.
        /// </summary>
        private Dictionary<Form, BindTypes> sonFrames = new Dictionary<Form, BindTypes>();

        /// <summary>
        /// 皮肤控件，没有时为null
        /// </summary>
        protected UcSliderBar songSlider, volSlider;
        /// <summary>
        /// These three, like the sliders, are set only when the skin section has an element of the
        /// same name.
        /// </summary>
        protected UcSpectrum ucSpectrum;
        protected UcTime ucTime;
        protected UcTitle ucTitle;

        public UcBasicFrm()
        {
            // Without a border there is no title bar, so moving the window depends on
            // RegisterDrag.
            this.FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>
        /// The skin section; setting the same name again does nothing.
        /// </summary>
        public string SkinName
        {
            get { return skinName; }
            set
            {
                // Skips the reload, which would add a second set of skin controls.
                if (value == skinName)
                    return;
                skinName = value;
                LoadSkin();
            }
        }

        public bool EnableResize
        {
            get { return enableResize; }
            set { enableResize = value; }
        }

        private void LoadSkin()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Application.StartupPath + "/skin/skin.xml");
            // The section is the root's child element whose name equals skinName.
            XmlElement section = (XmlElement)doc.DocumentElement.SelectSingleNode(skinName);
            this.BackColor = Utils.ToRGB(section.GetAttribute("backColor"));

            // Layout is suspended while the controls are added, so it runs once at ResumeLayout.
            SuspendLayout();
            foreach (XmlElement item in section.SelectNodes("*"))
            {
                Control ctrl = CreateSkinControl(item);
                // bounds holds "x,y,width,height"; for example, "10,20,80,24" places a control at
                // (10,20) sized 80×24.
                string[] bounds = item.GetAttribute("bounds").Split(',');
                ctrl.Bounds = new Rectangle(int.Parse(bounds[0]), int.Parse(bounds[1]), int.Parse(bounds[2]), int.Parse(bounds[3]));
                // Only the exact value "false" hides a control; a missing attribute leaves it
                // visible.
                ctrl.Visible = item.GetAttribute("visible") != "false";
                Controls.Add(ctrl);
            }
            ResumeLayout();
        }

        private Control CreateSkinControl(XmlElement item)
        {
            // Five element names create the player controls and fill the matching field; any other
            // name falls through to a button.
            switch (item.Name)
            {
                case "songSlider":
                    return songSlider = new UcSliderBar();
                case "volSlider":
                    return volSlider = new UcSliderBar();
                case "ucSpectrum":
                    ucSpectrum = new UcSpectrum();
                    ucSpectrum.BackImage = new Bitmap(SkinFile(item, "backImage"));
                    return ucSpectrum;
                case "ucTime":
                    return ucTime = new UcTime();
                case "ucTitle":
                    return ucTitle = new UcTitle();
            }

            UcButton button = new UcButton();
            // The event code is what Utils.GetButtonByActionType compares with an event type.
            button.EventCode = int.Parse(item.GetAttribute("eventCode"));
            button.Text = item.GetAttribute("text");
            button.NormalIco = SkinFile(item, "normalIco");
            button.OverIco = SkinFile(item, "overIco");
            button.DownIco = SkinFile(item, "downIco");
            button.NormalX = button.X = SkinNumber(item, "normalX");
            button.NormalY = button.Y = SkinNumber(item, "normalY");
            button.OverX = SkinNumber(item, "overX");
            button.OverY = SkinNumber(item, "overY");
            button.DownX = SkinNumber(item, "downX");
            button.DownY = SkinNumber(item, "downY");
            return button;
        }

        private static string SkinFile(XmlElement item, string name)
        {
            // The attribute is joined to the program folder with forward slashes; for example,
            // "img/a.png" under C:\App gives "C:/App/img/a.png".
            return Application.StartupPath.Replace("\\", "/") + "/" + item.GetAttribute(name);
        }

        private static int SkinNumber(XmlElement item, string name)
        {
            string value = item.GetAttribute(name);
            // A missing or empty attribute reads as 0, so int.Parse is never given an empty
            // string.
            return value.Length == 0 ? 0 : int.Parse(value);
        }

        /// <summary>
        /// Dragging ctrl with the left button moves this window.
        /// </summary>
        public void RegisterDrag(Control ctrl)
        {
            // Both handlers check for the left button, so other buttons neither start nor continue
            // a drag.
            ctrl.MouseDown += new MouseEventHandler(Drag_MouseDown);
            ctrl.MouseMove += new MouseEventHandler(Drag_MouseMove);
        }

        private void Drag_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // Control.MousePosition is in screen coordinates, so the offset stays correct while
            // the window moves under the cursor.
            dragStart = Control.MousePosition;
            dragLocation = this.Location;
            dragSize = this.Size;
        }

        private void Drag_MouseMove(object sender, MouseEventArgs e)
        {
            // During a resize the form's own mouse-move sets the size, so dragging is skipped.
            if (e.Button != MouseButtons.Left || resizing)
                return;
            // The new location is the saved location plus the mouse's travel: saved (100,100),
            // press at (150,120) and mouse now at (170,130) give (120,110).
            this.Location = new Point(dragLocation.X + Control.MousePosition.X - dragStart.X,
                dragLocation.Y + Control.MousePosition.Y - dragStart.Y);
            foreach (KeyValuePair<Form, BindTypes> son in sonFrames)
            {
                // Right puts the bound window's left edge at this window's right edge at the same
                // top; Following gives it this window's location.
                if (son.Value == BindTypes.Right)
                    son.Key.Location = new Point(this.Right, this.Top);
                else
                    son.Key.Location = this.Location;
            }
        }

        /// <summary>
        /// A bound window moves with this one when it is dragged; binding it again replaces its
        /// binding.
        /// </summary>
        public void BindSonFrame(Form son, BindTypes type)
        {
            // The indexer adds or overwrites, so a form is never listed twice.
            sonFrames[son] = type;
        }

        private bool InGrip(Point p)
        {
            return p.X >= Width - GripSize && p.Y >= Height - GripSize;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A resize starts only when resizing is enabled and the press lands in the grip.
            resizing = enableResize && InGrip(e.Location);
            // Recording the press also stores dragSize, the base the resize grows from.
            Drag_MouseDown(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The resize cursor shows over the grip and for the whole resize, even after the mouse
            // leaves the grip.
            if (enableResize)
                this.Cursor = resizing || InGrip(e.Location) ? Cursors.SizeNWSE : Cursors.Default;
            if (resizing && e.Button == MouseButtons.Left)
            {
                // The size changes by the mouse's travel since the press: 400×300 dragged 30 right
                // and 10 up becomes 430×290.
                this.Size = new Size(dragSize.Width + Control.MousePosition.X - dragStart.X,
                    dragSize.Height + Control.MousePosition.Y - dragStart.Y);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button ends a resize; a drag needs no flag because it only follows a
            // held left button.
            resizing = false;
            base.OnMouseUp(e);
        }
    }
}
