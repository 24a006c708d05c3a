namespace WebCamActiveX
{
    public partial class FormUpFileSelect : System.Windows.Forms.Form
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
            this.btnAddFiles = new System.Windows.Forms.Button();
            this.btnAddDir = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnAddFiles
            // 
            this.btnAddFiles.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAddFiles.Location = new System.Drawing.Point(23, 17);
            this.btnAddFiles.Name = "btnAddFiles";
            this.btnAddFiles.Size = new System.Drawing.Size(96, 23);
            this.btnAddFiles.TabIndex = 0;
            this.btnAddFiles.Text = "添加文件...";
            this.btnAddFiles.UseVisualStyleBackColor = true;
            // 
            // btnAddDir
            // 
            this.btnAddDir.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnAddDir.Location = new System.Drawing.Point(135, 17);
            this.btnAddDir.Name = "btnAddDir";
            this.btnAddDir.Size = new System.Drawing.Size(96, 23);
            this.btnAddDir.TabIndex = 1;
            this.btnAddDir.Text = "添加目录...";
            this.btnAddDir.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(247, 17);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormUpFileSelect
            // 
            this.AcceptButton = this.btnAddFiles;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(345, 57);
            this.Controls.Add(this.btnAddFiles);
            this.Controls.Add(this.btnAddDir);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUpFileSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请选择上传文件或目录";
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnAddFiles;
        private System.Windows.Forms.Button btnAddDir;
        private System.Windows.Forms.Button btnCancel;
    }
}
