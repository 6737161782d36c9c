/*
 * A small web browser window. The address typed in the combo box is opened when the button is
 * clicked or Enter is released, and it is then added to the combo's list if it is not already
 * there. Browser progress drives the bottom progress bar, which hides itself once a page reports
 * Complete. New windows are kept out: NewWindow is cancelled, BeforeNewWindow reloads the
 * requested address in this same control, and after each document loads every link with target
 * _blank is rewritten to _self. The browser handlers are attached in Form1_Load, so none of them
 * run before the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Cache;

namespace CsBrower
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The BeforeNewWindow handler below casts this control's event arguments to
        /// WebBrowserExtendedNavigatingEventArgs to read Url and set Cancel.
        /// </summary>
        private ExWebBrowser webBrowser1; 
        private IContainer components = null;
        private ProgressBar processBar;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox comboBox1;
        private Button btsearch;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Builds a grid of two columns (one stretching, one fixed at 83 px) and three rows. The
        /// first row is 28 px and holds the address box and button, the middle row stretches and
        /// holds the browser across both columns, and the last row is 20 px for the progress bar.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.webBrowser1 = new CsBrower.ExWebBrowser();
            this.processBar = new System.Windows.Forms.ProgressBar();
            this.btsearch = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 83F));
            this.tableLayoutPanel1.Controls.Add(this.comboBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.webBrowser1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.processBar, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btsearch, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(338, 208);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // comboBox1
            // 
            this.comboBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(3, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(249, 20);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBox1_KeyUp);
            // 
            // webBrowser1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.webBrowser1, 2);
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(3, 31);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(332, 154);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Url = new System.Uri("", System.UriKind.Relative);
            // 
            // processBar
            // 
            this.processBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.processBar.ForeColor = System.Drawing.SystemColors.Desktop;
            this.processBar.Location = new System.Drawing.Point(3, 191);
            this.processBar.Name = "processBar";
            this.processBar.Size = new System.Drawing.Size(249, 14);
            this.processBar.TabIndex = 2;
            // 
            // btsearch
            // 
            this.btsearch.Location = new System.Drawing.Point(258, 3);
            this.btsearch.Name = "btsearch";
            this.btsearch.Size = new System.Drawing.Size(77, 20);
            this.btsearch.TabIndex = 3;
            this.btsearch.Text = "浏览";
            this.btsearch.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btsearch.UseVisualStyleBackColor = true;
            this.btsearch.Click += new System.EventHandler(this.btsearch_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 208);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "csttplayer浏览器";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public Form1()
        {
            InitializeComponent();

        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // These browser handlers are attached here rather than in InitializeComponent, so they
            // exist only from Load onward.
            webBrowser1.ProgressChanged += new WebBrowserProgressChangedEventHandler(webBrowser1_ProgressChanged);
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            webBrowser1.NewWindow += new CancelEventHandler(webBrowser1_NewWindow);
            webBrowser1.BeforeNewWindow += new EventHandler(webBrowser1_BeforeNewWindow);
        }
        #region HTM解析部分
        /// <summary>
        /// Every report makes the bar visible again. The bar is reset and hidden only by a report
        /// that carries no progress while the browser is already Complete.
        /// </summary>
        private void webBrowser1_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            Application.DoEvents();
            processBar.Visible = true;
            if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
            {
                // The progress reported is the total so far, clamped at Maximum. Example: Maximum
                // 100 with progress 30 then 60 gives Value 30, then 60.
                processBar.Maximum = Convert.ToInt32(e.MaximumProgress);
                processBar.Value = Math.Min(processBar.Maximum, Convert.ToInt32(e.CurrentProgress));
            }
            else
            {
                // A zero or negative report that arrives while the page is still loading leaves
                // the bar untouched.
                if (webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                {

                    processBar.Value = 0;
                    processBar.Visible = false;

                }
            }
        }

        /// <summary>
        /// //强制将target="_blank"替换为target="_self"
        /// </summary>
        private void webBrowser1_BeforeNewWindow(object sender, EventArgs e)
        {
            
                WebBrowserExtendedNavigatingEventArgs ex = e as WebBrowserExtendedNavigatingEventArgs;

                //如果url不等于空的窗体，则重新打开页面
                if (ex.Url.ToLower() != "about:blank")
                    webBrowser1.Navigate(ex.Url);

                // Cancel is set in every case, so an about:blank request is simply dropped and any
                // other address replaces the current page.
                ex.Cancel = true;


        }

        /// <summary>
        /// //强制将target="_blank"替换为target="_self"
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
          
            //强制将target="_blank"替换为target="_self"
            if (webBrowser1.ReadyState > WebBrowserReadyState.Interactive)
            {
                // The enclosing check passes only for Complete, the one ReadyState above
                // Interactive. ToLower lets "_BLANK" or "_Blank" match as well.
                foreach (HtmlElement ele in webBrowser1.Document.Links)
                {
                    string target = ele.GetAttribute("target");
                    if (target != null && target.ToLower() == "_blank")
                        ele.SetAttribute("target", "_self");

                }

            }
           
        }
        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
        }

        private void webBrowser1_NewWindow(object sender, CancelEventArgs e)
        {
            // Every NewWindow request is refused outright.
            e.Cancel = true;
        }

        private void BrowserNewWindow(string url, int flag, string target, ref object data, string header, ref bool processed)
        {
            // Marks the request as handled and opens the address in place, passing on its post
            // data and headers.
            processed = true;
            webBrowser1.Navigate(url, null, (byte[])data, header);
        }
	    #endregion

        private void btsearch_Click(object sender, EventArgs e)
        {
            Navigator();
        }

        /// <summary>
        /// This is the single path for both the button and the Enter key. Empty text does nothing,
        /// and any other text is navigated to exactly as typed before it is recorded.
        /// </summary>
        private void Navigator()
        {
            string url = comboBox1.Text;
            if (!string.IsNullOrEmpty(url))
            {
                webBrowser1.Navigate(url);
                Fillurl(url);
            }

        }

        private void comboBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Navigator();

            }
        }

        /// <summary>
        /// Matching uses exact, case-sensitive Equals, so "A.com" and "a.com" are stored as two
        /// entries. The list is never trimmed.
        /// </summary>
        private void Fillurl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                bool isExist = false;
                foreach (object item in comboBox1.Items)
                {
                    if (item.ToString().Equals(url))
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    comboBox1.Items.Add(url);
                }
            }

        }
    }
}
