namespace WebCamActiveX
{
    public partial class FormUpFile : System.Windows.Forms.Form
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.tvFiles = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAddDir = new System.Windows.Forms.Button();
            this.btnUpFiles = new System.Windows.Forms.Button();
            this.btnClearFiles = new System.Windows.Forms.Button();
            this.btnAddFiles = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsPBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tslblProgress = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvFiles
            // 
            this.tvFiles.CheckBoxes = true;
            this.tvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFiles.Location = new System.Drawing.Point(0, 0);
            this.tvFiles.Name = "tvFiles";
            this.tvFiles.Size = new System.Drawing.Size(958, 237);
            this.tvFiles.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAddDir);
            this.panel1.Controls.Add(this.btnUpFiles);
            this.panel1.Controls.Add(this.btnClearFiles);
            this.panel1.Controls.Add(this.btnAddFiles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 237);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(958, 56);
            this.panel1.TabIndex = 6;
            // 
            // btnAddDir
            // 
            this.btnAddDir.Location = new System.Drawing.Point(135, 17);
            this.btnAddDir.Name = "btnAddDir";
            this.btnAddDir.Size = new System.Drawing.Size(96, 23);
            this.btnAddDir.TabIndex = 3;
            this.btnAddDir.Text = "添加目录...";
            this.btnAddDir.UseVisualStyleBackColor = true;
            this.btnAddDir.Click += new System.EventHandler(this.btnAddDir_Click);
            // 
            // btnUpFiles
            // 
            this.btnUpFiles.Location = new System.Drawing.Point(423, 17);
            this.btnUpFiles.Name = "btnUpFiles";
            this.btnUpFiles.Size = new System.Drawing.Size(75, 23);
            this.btnUpFiles.TabIndex = 2;
            this.btnUpFiles.Text = "上传";
            this.btnUpFiles.UseVisualStyleBackColor = true;
            this.btnUpFiles.Click += new System.EventHandler(this.btnUpFiles_Click);
            // 
            // btnClearFiles
            // 
            this.btnClearFiles.Location = new System.Drawing.Point(281, 17);
            this.btnClearFiles.Name = "btnClearFiles";
            this.btnClearFiles.Size = new System.Drawing.Size(103, 23);
            this.btnClearFiles.TabIndex = 1;
            this.btnClearFiles.Text = "清除勾选";
            this.btnClearFiles.UseVisualStyleBackColor = true;
            this.btnClearFiles.Click += new System.EventHandler(this.btnClearFiles_Click);
            // 
            // btnAddFiles
            // 
            this.btnAddFiles.Location = new System.Drawing.Point(23, 17);
            this.btnAddFiles.Name = "btnAddFiles";
            this.btnAddFiles.Size = new System.Drawing.Size(96, 23);
            this.btnAddFiles.TabIndex = 0;
            this.btnAddFiles.Text = "添加文件...";
            this.btnAddFiles.UseVisualStyleBackColor = true;
            this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPBar,
            this.tslblProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 293);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(958, 22);
            this.statusStrip1.TabIndex = 9;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsPBar
            // 
            this.tsPBar.Name = "tsPBar";
            this.tsPBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tslblProgress
            // 
            this.tslblProgress.Name = "tslblProgress";
            this.tslblProgress.Size = new System.Drawing.Size(41, 17);
            this.tslblProgress.Text = "上传...";
            // 
            // FormUpFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(958, 315);
            this.Controls.Add(this.tvFiles);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FormUpFile";
            this.Text = "上传v5.0-示例软件开发有限公司";
            this.Load += new System.EventHandler(this.FormUpFile_Load);
            this.panel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView tvFiles;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnUpFiles;
        private System.Windows.Forms.Button btnClearFiles;
        private System.Windows.Forms.Button btnAddFiles;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar tsPBar;
        private System.Windows.Forms.ToolStripStatusLabel tslblProgress;
        private System.Windows.Forms.Button btnAddDir;
    }
}
