/*
 * A settings dialog that copies stored application settings into its checkboxes and frame-rate box
 * when it loads, and writes them back only when OK is pressed. Load reads each
 * Properties.Settings.Default value into its control. OK copies the controls back, saves and
 * closes. Cancel just closes, so any edits are dropped. The frame-rate box filters keystrokes, and
 * OK keeps the stored rate whenever the text still fails to parse.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace GeckoPlayer
{
    public class FormSettings : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckBox chkBlockClose;
        private System.Windows.Forms.CheckBox chkMenuVisible;
        private System.Windows.Forms.CheckBox chkQuickPreview;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtBxFrameRate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkMaximise;
        private System.Windows.Forms.CheckBox chkGroupListEn;
        private System.Windows.Forms.CheckBox cbTranscodeConvert;
        public FormSettings()
        {
            InitializeComponent();
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            // Load fires before the form is first shown, so every control shows the stored value
            // rather than its designer default.
            chkBlockClose.Checked = Properties.Settings.Default.BlockFormClosing;
            chkMenuVisible.Checked = Properties.Settings.Default.MenuVisibleOnStartup;
            chkQuickPreview.Checked = Properties.Settings.Default.EnterQuickPreviewOnLoad;
            chkMaximise.Checked = Properties.Settings.Default.StartMaximised;
            chkGroupListEn.Checked = Properties.Settings.Default.GroupListEnabled;
            // InvariantCulture keeps the text to plain digits, which the keystroke filter and the
            // OK handler's parse both accept.
            txtBxFrameRate.Text = Properties.Settings.Default.DefaultFrameRate.ToString(CultureInfo.InvariantCulture);
            cbTranscodeConvert.Checked = Properties.Settings.Default.TranscodeConvert24bpp;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to Settings here, so checkbox or frame-rate edits made before
            // Cancel are discarded.
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The checkbox values are assigned whether or not the frame-rate text below parses.
            Properties.Settings.Default.BlockFormClosing = chkBlockClose.Checked;
            Properties.Settings.Default.MenuVisibleOnStartup = chkMenuVisible.Checked;
            Properties.Settings.Default.EnterQuickPreviewOnLoad = chkQuickPreview.Checked;
            Properties.Settings.Default.StartMaximised = chkMaximise.Checked;
            Properties.Settings.Default.GroupListEnabled = chkGroupListEn.Checked;
            Properties.Settings.Default.TranscodeConvert24bpp = cbTranscodeConvert.Checked;
            
            int frameRate;
            // An empty box, or digits beyond Int32 (for example eleven 9s), makes TryParse fail
            // and leaves DefaultFrameRate at its old value. "0" parses and is accepted.
            if(Int32.TryParse(txtBxFrameRate.Text, out frameRate))
            {
                Properties.Settings.Default.DefaultFrameRate = frameRate;
            }
            // Save persists every value assigned above in one step. Without it, the assignments
            // would last only for this run.
            Properties.Settings.Default.Save();
            Close();
        }

        /// <summary>
        /// This runs once per typed character, before the character enters the box. Typing '2' then
        /// '5' gives "25", while '-' or '.' is dropped, so negative or fractional rates can't be
        /// typed.
        /// </summary>
        private void txtBxFrameRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            int res = 0;
            // Only a keystroke that parses on its own as an integer, i.e. a single digit, or
            // Backspace gets through. Every other character is swallowed.
            e.Handled = e.KeyChar != '\b' && !Int32.TryParse(e.KeyChar.ToString(CultureInfo.InvariantCulture), out res);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkBlockClose = new System.Windows.Forms.CheckBox();
            this.chkMenuVisible = new System.Windows.Forms.CheckBox();
            this.chkQuickPreview = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtBxFrameRate = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkMaximise = new System.Windows.Forms.CheckBox();
            this.chkGroupListEn = new System.Windows.Forms.CheckBox();
            this.cbTranscodeConvert = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkBlockClose
            // 
            this.chkBlockClose.AutoSize = true;
            this.chkBlockClose.Location = new System.Drawing.Point(12, 58);
            this.chkBlockClose.Name = "chkBlockClose";
            this.chkBlockClose.Size = new System.Drawing.Size(116, 17);
            this.chkBlockClose.TabIndex = 0;
            this.chkBlockClose.Text = "Block Form Closing";
            this.chkBlockClose.UseVisualStyleBackColor = true;
            // 
            // chkMenuVisible
            // 
            this.chkMenuVisible.AutoSize = true;
            this.chkMenuVisible.Location = new System.Drawing.Point(12, 35);
            this.chkMenuVisible.Name = "chkMenuVisible";
            this.chkMenuVisible.Size = new System.Drawing.Size(141, 17);
            this.chkMenuVisible.TabIndex = 0;
            this.chkMenuVisible.Text = "Menu Visible on Start-up";
            this.chkMenuVisible.UseVisualStyleBackColor = true;
            // 
            // chkQuickPreview
            // 
            this.chkQuickPreview.AutoSize = true;
            this.chkQuickPreview.Location = new System.Drawing.Point(12, 12);
            this.chkQuickPreview.Name = "chkQuickPreview";
            this.chkQuickPreview.Size = new System.Drawing.Size(95, 17);
            this.chkQuickPreview.TabIndex = 0;
            this.chkQuickPreview.Text = "Quick Preview";
            this.chkQuickPreview.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(12, 185);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(93, 185);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtBxFrameRate
            // 
            this.txtBxFrameRate.Location = new System.Drawing.Point(12, 150);
            this.txtBxFrameRate.Name = "txtBxFrameRate";
            this.txtBxFrameRate.Size = new System.Drawing.Size(50, 20);
            this.txtBxFrameRate.TabIndex = 2;
            this.txtBxFrameRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBxFrameRate_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(68, 153);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Frame Rate";
            // 
            // chkMaximise
            // 
            this.chkMaximise.AutoSize = true;
            this.chkMaximise.Location = new System.Drawing.Point(12, 81);
            this.chkMaximise.Name = "chkMaximise";
            this.chkMaximise.Size = new System.Drawing.Size(100, 17);
            this.chkMaximise.TabIndex = 0;
            this.chkMaximise.Text = "Start Maximised";
            this.chkMaximise.UseVisualStyleBackColor = true;
            // 
            // chkGroupListEn
            // 
            this.chkGroupListEn.AutoSize = true;
            this.chkGroupListEn.Location = new System.Drawing.Point(12, 104);
            this.chkGroupListEn.Name = "chkGroupListEn";
            this.chkGroupListEn.Size = new System.Drawing.Size(116, 17);
            this.chkGroupListEn.TabIndex = 0;
            this.chkGroupListEn.Text = "Group List Enabled";
            this.chkGroupListEn.UseVisualStyleBackColor = true;
            // 
            // cbTranscodeConvert
            // 
            this.cbTranscodeConvert.AutoSize = true;
            this.cbTranscodeConvert.Location = new System.Drawing.Point(12, 127);
            this.cbTranscodeConvert.Name = "cbTranscodeConvert";
            this.cbTranscodeConvert.Size = new System.Drawing.Size(166, 17);
            this.cbTranscodeConvert.TabIndex = 0;
            this.cbTranscodeConvert.Text = "24bpp Transcode Conversion";
            this.cbTranscodeConvert.UseVisualStyleBackColor = true;
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(181, 220);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBxFrameRate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkQuickPreview);
            this.Controls.Add(this.chkMenuVisible);
            this.Controls.Add(this.cbTranscodeConvert);
            this.Controls.Add(this.chkGroupListEn);
            this.Controls.Add(this.chkMaximise);
            this.Controls.Add(this.chkBlockClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
