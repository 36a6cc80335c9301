namespace Gecko.CameraSetupCustomControls
{
    partial class ColourConversion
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

        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBayer = new System.Windows.Forms.ComboBox();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBayer);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 50);
            this.groupBox2.TabIndex = 64;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Color conversion";
            // 
            // comboBayer
            // 
            this.comboBayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBayer.FormattingEnabled = true;
            this.comboBayer.Items.AddRange(new object[] {
            "No colour conversion",
            "Bayer RG",
            "Bayer GR",
            "Bayer BG",
            "Bayer GB"});
            this.comboBayer.Location = new System.Drawing.Point(9, 19);
            this.comboBayer.Name = "comboBayer";
            this.comboBayer.Size = new System.Drawing.Size(179, 21);
            this.comboBayer.TabIndex = 62;
            this.comboBayer.SelectedIndexChanged += new System.EventHandler(this.comboBayer_SelectedIndexChanged);
            // 
            // ColourConversion
            // 
            this.Controls.Add(this.groupBox2);
            this.Name = "ColourConversion";
            this.Size = new System.Drawing.Size(200, 50);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.ComboBox comboBayer;
    }
}
