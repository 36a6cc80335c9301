/*
 * Builds the codec options dialog and wires each control's event to handlers in the other part of
 * the class. It contains the codec list with its options button, a container choice group that
 * starts disabled, a thread spinner limited to 1–8 that starts at 8, and a Close button.
 */
namespace Gecko
{
    partial class FormCodec
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The tooltip is the only control created with this container, so disposing the
            // container releases it.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCodec));
            this._groupBoxCodec = new System.Windows.Forms.GroupBox();
            this.m_CodecsList = new System.Windows.Forms.ListBox();
            this.btnOptions = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnDone = new System.Windows.Forms.Button();
            this.comboContainer = new System.Windows.Forms.ComboBox();
            this.nudMJPGThreads = new System.Windows.Forms.NumericUpDown();
            this.gbContainer = new System.Windows.Forms.GroupBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this._groupBoxCodec.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMJPGThreads)).BeginInit();
            this.gbContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxCodec
            // 
            this._groupBoxCodec.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._groupBoxCodec.Controls.Add(this.m_CodecsList);
            this._groupBoxCodec.Controls.Add(this.btnOptions);
            this._groupBoxCodec.Location = new System.Drawing.Point(12, 12);
            this._groupBoxCodec.Name = "_groupBoxCodec";
            this._groupBoxCodec.Size = new System.Drawing.Size(260, 389);
            this._groupBoxCodec.TabIndex = 12;
            this._groupBoxCodec.TabStop = false;
            this._groupBoxCodec.Text = "Registered Direct Show Codec List";
            // 
            // m_CodecsList
            // 
            this.m_CodecsList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.m_CodecsList.FormattingEnabled = true;
            this.helpProvider1.SetHelpKeyword(this.m_CodecsList, "18");
            this.helpProvider1.SetHelpNavigator(this.m_CodecsList, System.Windows.Forms.HelpNavigator.TopicId);
            this.m_CodecsList.Location = new System.Drawing.Point(6, 23);
            this.m_CodecsList.Name = "m_CodecsList";
            this.helpProvider1.SetShowHelp(this.m_CodecsList, true);
            this.m_CodecsList.Size = new System.Drawing.Size(248, 329);
            this.m_CodecsList.TabIndex = 0;
            this.toolTip1.SetToolTip(this.m_CodecsList, "This is a complete list of all codecs installed on the PC");
            this.m_CodecsList.SelectedIndexChanged += new System.EventHandler(this.m_CodecsList_SelectedIndexChanged);
            // 
            // btnOptions
            // 
            this.btnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpProvider1.SetHelpKeyword(this.btnOptions, "18");
            this.helpProvider1.SetHelpNavigator(this.btnOptions, System.Windows.Forms.HelpNavigator.TopicId);
            this.btnOptions.Location = new System.Drawing.Point(5, 360);
            this.btnOptions.Name = "btnOptions";
            this.helpProvider1.SetShowHelp(this.btnOptions, true);
            this.btnOptions.Size = new System.Drawing.Size(249, 23);
            this.btnOptions.TabIndex = 1;
            this.btnOptions.Text = "DirectShow Codec Options";
            this.toolTip1.SetToolTip(this.btnOptions, "Change selected codec options");
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDone.Location = new System.Drawing.Point(12, 503);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(260, 30);
            this.btnDone.TabIndex = 2;
            this.btnDone.Text = "Close";
            this.toolTip1.SetToolTip(this.btnDone, "Change selected codec options");
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // comboContainer
            // 
            this.comboContainer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboContainer.FormattingEnabled = true;
            this.comboContainer.Items.AddRange(new object[] {
            "(*.avi) Microsoft AVI",
            "(*.mpg) MPG2 File"});
            this.comboContainer.Location = new System.Drawing.Point(6, 17);
            this.comboContainer.Name = "comboContainer";
            this.comboContainer.Size = new System.Drawing.Size(248, 21);
            this.comboContainer.TabIndex = 3;
            this.toolTip1.SetToolTip(this.comboContainer, "Select the video container to encapsulate the video");
            this.comboContainer.SelectedIndexChanged += new System.EventHandler(this.comboContainer_SelectedIndexChanged);
            // 
            // nudMJPGThreads
            // 
            this.helpProvider1.SetHelpKeyword(this.nudMJPGThreads, "11");
            this.helpProvider1.SetHelpNavigator(this.nudMJPGThreads, System.Windows.Forms.HelpNavigator.TopicId);
            this.nudMJPGThreads.Location = new System.Drawing.Point(157, 467);
            this.nudMJPGThreads.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudMJPGThreads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMJPGThreads.Name = "nudMJPGThreads";
            this.helpProvider1.SetShowHelp(this.nudMJPGThreads, true);
            this.nudMJPGThreads.Size = new System.Drawing.Size(45, 20);
            this.nudMJPGThreads.TabIndex = 49;
            this.toolTip1.SetToolTip(this.nudMJPGThreads, "The MJPG format is multi-threaded, with the number of threads specified here");
            this.nudMJPGThreads.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudMJPGThreads.ValueChanged += new System.EventHandler(this.nudMJPGThreads_ValueChanged);
            // 
            // gbContainer
            // 
            this.gbContainer.Controls.Add(this.comboContainer);
            this.gbContainer.Enabled = false;
            this.gbContainer.Location = new System.Drawing.Point(12, 407);
            this.gbContainer.Name = "gbContainer";
            this.gbContainer.Size = new System.Drawing.Size(260, 47);
            this.gbContainer.TabIndex = 16;
            this.gbContainer.TabStop = false;
            this.gbContainer.Text = "DirectShow Container";
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "Gecko.chm";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(204, 469);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(62, 18);
            this.label16.TabIndex = 51;
            this.label16.Text = "threads";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(15, 469);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(136, 18);
            this.label17.TabIndex = 50;
            this.label17.Text = "Gecko MJPG  format uses";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // FormCodec
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 545);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.nudMJPGThreads);
            this.Controls.Add(this.gbContainer);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this._groupBoxCodec);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCodec";
            this.helpProvider1.SetShowHelp(this, true);
            this.Text = "Codec options";
            this.Load += new System.EventHandler(this.FormCodec_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCodec_FormClosing);
            this._groupBoxCodec.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMJPGThreads)).EndInit();
            this.gbContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
