namespace AccessTemplateMigrator
{
    partial class AccessTemplateForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccessTemplateForm));
            this.TemplateTreeView = new System.Windows.Forms.TreeView();
            this.ProgressPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.LoadTemplateButton = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ContentGroupBox = new System.Windows.Forms.GroupBox();
            this.BrowseSolButton = new System.Windows.Forms.Button();
            this.FileTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LoadTemplateLabel = new System.Windows.Forms.Label();
            this.MigrateImageButton = new System.Windows.Forms.PictureBox();
            this.MigrateLabel = new System.Windows.Forms.Label();
            this.TemplateReferenceLabel = new System.Windows.Forms.Label();
            this.DownloaImageButton = new System.Windows.Forms.PictureBox();
            this.SolutionBox = new System.Windows.Forms.GroupBox();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.UpdateReferenceLabel = new System.Windows.Forms.Label();
            this.UpdateImageButton = new System.Windows.Forms.PictureBox();
            this.BrowseXmlButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.TemplateXmlTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadTemplateButton)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.ContentGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MigrateImageButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DownloaImageButton)).BeginInit();
            this.SolutionBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateImageButton)).BeginInit();
            this.SuspendLayout();
            // 
            // TemplateTreeView
            // 
            this.TemplateTreeView.CheckBoxes = true;
            this.TemplateTreeView.Enabled = false;
            this.TemplateTreeView.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplateTreeView.Location = new System.Drawing.Point(9, 19);
            this.TemplateTreeView.Margin = new System.Windows.Forms.Padding(8);
            this.TemplateTreeView.Name = "TemplateTreeView";
            this.TemplateTreeView.Size = new System.Drawing.Size(757, 262);
            this.TemplateTreeView.TabIndex = 0;
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProgressPanel.Controls.Add(this.pictureBox1);
            this.ProgressPanel.Controls.Add(this.ProgressLabel);
            this.ProgressPanel.Location = new System.Drawing.Point(206, 104);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(344, 80);
            this.ProgressPanel.TabIndex = 1;
            this.ProgressPanel.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(13, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(60, 33);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(0, 15);
            this.ProgressLabel.TabIndex = 0;
            // 
            // LoadTemplateButton
            // 
            this.LoadTemplateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LoadTemplateButton.Enabled = false;
            this.LoadTemplateButton.Image = ((System.Drawing.Image)(resources.GetObject("LoadTemplateButton.Image")));
            this.LoadTemplateButton.Location = new System.Drawing.Point(563, 64);
            this.LoadTemplateButton.Name = "LoadTemplateButton";
            this.LoadTemplateButton.Size = new System.Drawing.Size(29, 22);
            this.LoadTemplateButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LoadTemplateButton.TabIndex = 2;
            this.LoadTemplateButton.TabStop = false;
            this.LoadTemplateButton.Tag = "Load Templates.";
            this.LoadTemplateButton.Click += new System.EventHandler(this.LoadTemplateButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(13, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(332, 48);
            this.panel1.TabIndex = 3;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(13, 9);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Tag = "Load Templates.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(56, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(253, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Access Team Template Migrator";
            // 
            // ContentGroupBox
            // 
            this.ContentGroupBox.Controls.Add(this.ProgressPanel);
            this.ContentGroupBox.Controls.Add(this.TemplateTreeView);
            this.ContentGroupBox.Enabled = false;
            this.ContentGroupBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ContentGroupBox.Location = new System.Drawing.Point(13, 88);
            this.ContentGroupBox.Name = "ContentGroupBox";
            this.ContentGroupBox.Size = new System.Drawing.Size(775, 292);
            this.ContentGroupBox.TabIndex = 4;
            this.ContentGroupBox.TabStop = false;
            this.ContentGroupBox.Text = "Select Templates to Migrate";
            // 
            // BrowseSolButton
            // 
            this.BrowseSolButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BrowseSolButton.Location = new System.Drawing.Point(538, 64);
            this.BrowseSolButton.Name = "BrowseSolButton";
            this.BrowseSolButton.Size = new System.Drawing.Size(95, 23);
            this.BrowseSolButton.TabIndex = 4;
            this.BrowseSolButton.Text = "Browse";
            this.BrowseSolButton.UseVisualStyleBackColor = true;
            this.BrowseSolButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // FileTextBox
            // 
            this.FileTextBox.Enabled = false;
            this.FileTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FileTextBox.Location = new System.Drawing.Point(144, 64);
            this.FileTextBox.Name = "FileTextBox";
            this.FileTextBox.Size = new System.Drawing.Size(383, 23);
            this.FileTextBox.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Select solution";
            // 
            // LoadTemplateLabel
            // 
            this.LoadTemplateLabel.AutoSize = true;
            this.LoadTemplateLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LoadTemplateLabel.Enabled = false;
            this.LoadTemplateLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LoadTemplateLabel.Location = new System.Drawing.Point(589, 69);
            this.LoadTemplateLabel.Name = "LoadTemplateLabel";
            this.LoadTemplateLabel.Size = new System.Drawing.Size(91, 15);
            this.LoadTemplateLabel.TabIndex = 5;
            this.LoadTemplateLabel.Text = "Load Templates";
            this.LoadTemplateLabel.Click += new System.EventHandler(this.LoadTemplateButton_Click);
            // 
            // MigrateImageButton
            // 
            this.MigrateImageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MigrateImageButton.Enabled = false;
            this.MigrateImageButton.Image = ((System.Drawing.Image)(resources.GetObject("MigrateImageButton.Image")));
            this.MigrateImageButton.Location = new System.Drawing.Point(707, 64);
            this.MigrateImageButton.Name = "MigrateImageButton";
            this.MigrateImageButton.Size = new System.Drawing.Size(27, 24);
            this.MigrateImageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.MigrateImageButton.TabIndex = 6;
            this.MigrateImageButton.TabStop = false;
            this.MigrateImageButton.Tag = "Load Templates.";
            this.MigrateImageButton.Click += new System.EventHandler(this.MigrateButton_Click);
            // 
            // MigrateLabel
            // 
            this.MigrateLabel.AutoSize = true;
            this.MigrateLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.MigrateLabel.Enabled = false;
            this.MigrateLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MigrateLabel.Location = new System.Drawing.Point(735, 69);
            this.MigrateLabel.Name = "MigrateLabel";
            this.MigrateLabel.Size = new System.Drawing.Size(48, 15);
            this.MigrateLabel.TabIndex = 7;
            this.MigrateLabel.Text = "Migrate";
            this.MigrateLabel.Click += new System.EventHandler(this.MigrateButton_Click);
            // 
            // TemplateReferenceLabel
            // 
            this.TemplateReferenceLabel.AutoSize = true;
            this.TemplateReferenceLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TemplateReferenceLabel.Enabled = false;
            this.TemplateReferenceLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplateReferenceLabel.Location = new System.Drawing.Point(399, 69);
            this.TemplateReferenceLabel.Name = "TemplateReferenceLabel";
            this.TemplateReferenceLabel.Size = new System.Drawing.Size(138, 15);
            this.TemplateReferenceLabel.TabIndex = 9;
            this.TemplateReferenceLabel.Text = "Download Template Xml";
            this.TemplateReferenceLabel.Click += new System.EventHandler(this.DownloadXml_Click);
            // 
            // DownloaImageButton
            // 
            this.DownloaImageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DownloaImageButton.Enabled = false;
            this.DownloaImageButton.Image = ((System.Drawing.Image)(resources.GetObject("DownloaImageButton.Image")));
            this.DownloaImageButton.Location = new System.Drawing.Point(373, 64);
            this.DownloaImageButton.Name = "DownloaImageButton";
            this.DownloaImageButton.Size = new System.Drawing.Size(29, 22);
            this.DownloaImageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.DownloaImageButton.TabIndex = 8;
            this.DownloaImageButton.TabStop = false;
            this.DownloaImageButton.Tag = "Load Templates.";
            this.DownloaImageButton.Click += new System.EventHandler(this.DownloadXml_Click);
            // 
            // SolutionBox
            // 
            this.SolutionBox.Controls.Add(this.MessageLabel);
            this.SolutionBox.Controls.Add(this.UpdateReferenceLabel);
            this.SolutionBox.Controls.Add(this.UpdateImageButton);
            this.SolutionBox.Controls.Add(this.BrowseXmlButton);
            this.SolutionBox.Controls.Add(this.label3);
            this.SolutionBox.Controls.Add(this.TemplateXmlTextBox);
            this.SolutionBox.Controls.Add(this.BrowseSolButton);
            this.SolutionBox.Controls.Add(this.label2);
            this.SolutionBox.Controls.Add(this.FileTextBox);
            this.SolutionBox.Enabled = false;
            this.SolutionBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SolutionBox.Location = new System.Drawing.Point(13, 394);
            this.SolutionBox.Name = "SolutionBox";
            this.SolutionBox.Size = new System.Drawing.Size(774, 153);
            this.SolutionBox.TabIndex = 5;
            this.SolutionBox.TabStop = false;
            this.SolutionBox.Text = "Update Template Reference in solution";
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MessageLabel.ForeColor = System.Drawing.Color.Red;
            this.MessageLabel.Location = new System.Drawing.Point(13, 129);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(0, 15);
            this.MessageLabel.TabIndex = 12;
            this.MessageLabel.Visible = false;
            // 
            // UpdateReferenceLabel
            // 
            this.UpdateReferenceLabel.AutoSize = true;
            this.UpdateReferenceLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.UpdateReferenceLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UpdateReferenceLabel.Location = new System.Drawing.Point(599, 17);
            this.UpdateReferenceLabel.Name = "UpdateReferenceLabel";
            this.UpdateReferenceLabel.Size = new System.Drawing.Size(153, 15);
            this.UpdateReferenceLabel.TabIndex = 11;
            this.UpdateReferenceLabel.Text = "Update Template Reference";
            this.UpdateReferenceLabel.Click += new System.EventHandler(this.UpdateSolutionReference_Click);
            // 
            // UpdateImageButton
            // 
            this.UpdateImageButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.UpdateImageButton.Image = ((System.Drawing.Image)(resources.GetObject("UpdateImageButton.Image")));
            this.UpdateImageButton.Location = new System.Drawing.Point(573, 12);
            this.UpdateImageButton.Name = "UpdateImageButton";
            this.UpdateImageButton.Size = new System.Drawing.Size(29, 22);
            this.UpdateImageButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.UpdateImageButton.TabIndex = 10;
            this.UpdateImageButton.TabStop = false;
            this.UpdateImageButton.Tag = "Load Templates.";
            this.UpdateImageButton.Click += new System.EventHandler(this.UpdateSolutionReference_Click);
            // 
            // BrowseXmlButton
            // 
            this.BrowseXmlButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BrowseXmlButton.Location = new System.Drawing.Point(538, 91);
            this.BrowseXmlButton.Name = "BrowseXmlButton";
            this.BrowseXmlButton.Size = new System.Drawing.Size(95, 23);
            this.BrowseXmlButton.TabIndex = 7;
            this.BrowseXmlButton.Text = "Browse";
            this.BrowseXmlButton.UseVisualStyleBackColor = true;
            this.BrowseXmlButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(10, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = "Select Template Xml";
            // 
            // TemplateXmlTextBox
            // 
            this.TemplateXmlTextBox.Enabled = false;
            this.TemplateXmlTextBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TemplateXmlTextBox.Location = new System.Drawing.Point(144, 91);
            this.TemplateXmlTextBox.Name = "TemplateXmlTextBox";
            this.TemplateXmlTextBox.Size = new System.Drawing.Size(383, 23);
            this.TemplateXmlTextBox.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 8F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(462, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(323, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Donate to paypal: donations@mail.example if this tool helps!";
            // 
            // AccessTemplateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(799, 611);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.SolutionBox);
            this.Controls.Add(this.TemplateReferenceLabel);
            this.Controls.Add(this.DownloaImageButton);
            this.Controls.Add(this.MigrateLabel);
            this.Controls.Add(this.MigrateImageButton);
            this.Controls.Add(this.LoadTemplateLabel);
            this.Controls.Add(this.ContentGroupBox);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.LoadTemplateButton);
            this.MaximizeBox = false;
            this.Name = "AccessTemplateForm";
            this.Text = "Access Team Template Migrator";
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoadTemplateButton)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ContentGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MigrateImageButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DownloaImageButton)).EndInit();
            this.SolutionBox.ResumeLayout(false);
            this.SolutionBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateImageButton)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TreeView TemplateTreeView;
        private System.Windows.Forms.Panel ProgressPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label ProgressLabel;
        private System.Windows.Forms.PictureBox LoadTemplateButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox ContentGroupBox;
        private System.Windows.Forms.Label LoadTemplateLabel;
        private System.Windows.Forms.PictureBox MigrateImageButton;
        private System.Windows.Forms.Label MigrateLabel;
        private System.Windows.Forms.Button BrowseSolButton;
        private System.Windows.Forms.TextBox FileTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label TemplateReferenceLabel;
        private System.Windows.Forms.PictureBox DownloaImageButton;
        private System.Windows.Forms.GroupBox SolutionBox;
        private System.Windows.Forms.Button BrowseXmlButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TemplateXmlTextBox;
        private System.Windows.Forms.Label UpdateReferenceLabel;
        private System.Windows.Forms.PictureBox UpdateImageButton;
        private System.Windows.Forms.Label MessageLabel;
        private System.Windows.Forms.Label label4;
    }
}
