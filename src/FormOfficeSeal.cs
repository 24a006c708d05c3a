/*
 * Lets the user pick one seal image from a list of files downloaded from a server, and copies the
 * chosen file to a given path. On load, each name in a '|'-separated list is downloaded into its
 * own temp file and shown as a list view item. Each item's Tag holds the path of its temp file.
 * Confirming copies that temp file to the target path and ends the dialog with OK. Closing the
 * form by any route deletes all the temp files.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WebCamActiveX
{
	/// <summary>
	/// FormOfficeSeal 的摘要说明。
	/// </summary>
	public class FormOfficeSeal : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvSeal;
		private System.Windows.Forms.ImageList imgListSeal;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button button2;
		/// <summary>
		/// Path the chosen image is copied to, overwriting any file there.
		/// </summary>
		string sTmpFile="";
		/// <summary>
		/// Image file names separated by '|'; empty entries are dropped.
		/// </summary>
		string sSealFiles="";
		/// <summary>
		/// Base URL; "Seal/" plus each file name is appended to it for downloading.
		/// </summary>
		string sUploadUrl="";

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormOfficeSeal(string _tmpFile, string _SealFiles, string _UploadUrl)
		{
			sTmpFile = _tmpFile;
			sSealFiles = _SealFiles;
			sUploadUrl = _UploadUrl;
			InitializeComponent();
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormOfficeSeal ) );
            this.lvSeal = new System.Windows.Forms.ListView();
            this.imgListSeal = new System.Windows.Forms.ImageList( this.components );
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvSeal
            // 
            this.lvSeal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSeal.LargeImageList = this.imgListSeal;
            this.lvSeal.Location = new System.Drawing.Point( 0, 0 );
            this.lvSeal.Name = "lvSeal";
            this.lvSeal.Size = new System.Drawing.Size( 519, 264 );
            this.lvSeal.TabIndex = 0;
            this.lvSeal.UseCompatibleStateImageBehavior = false;
            // 
            // imgListSeal
            // 
            this.imgListSeal.ImageStream = ( ( System.Windows.Forms.ImageListStreamer )( resources.GetObject( "imgListSeal.ImageStream" ) ) );
            this.imgListSeal.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListSeal.Images.SetKeyName( 0, "renvolor.gif" );
            this.imgListSeal.Images.SetKeyName( 1, "mellarex.gif" );
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.button2 );
            this.panel1.Controls.Add( this.btnOK );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point( 0, 264 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 519, 56 );
            this.panel1.TabIndex = 1;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point( 421, 17 );
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size( 75, 23 );
            this.button2.TabIndex = 1;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point( 291, 18 );
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size( 75, 23 );
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确认";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
            // 
            // FormOfficeSeal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 519, 320 );
            this.Controls.Add( this.lvSeal );
            this.Controls.Add( this.panel1 );
            this.Name = "FormOfficeSeal";
            this.Text = "印章选择";
            this.Load += new System.EventHandler( this.FormOfficeSeal_Load );
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.FormOfficeSeal_FormClosed );
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
        }
		#endregion

		

		private void FormOfficeSeal_Load(object sender, System.EventArgs e)
		{
			// Needs a non-empty URL; an empty string makes this index throw.
			if (sUploadUrl[sUploadUrl.Length-1] != '/')
				sUploadUrl += "/";
			string[] arrSeal = sSealFiles.Split(new string[] {"|"}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string sItem in arrSeal)
			{
				// Each image gets its own temp file, which lives until the form closes.
				string sTF = System.IO.Path.GetTempFileName();
                using (System.Net.WebClient myWebClient = new System.Net.WebClient())
                    myWebClient.DownloadFile(sUploadUrl + "Seal/" + sItem, sTF);
                
				// The Image is disposed right after it is added, which releases the lock on the
				// temp file so it can be copied and deleted later.
				using (Image img = Image.FromFile(sTF))
					imgListSeal.Images.Add(img);
				ListViewItem item = new ListViewItem();
				item.Tag = sTF;
				// Points at the image just added; this index comes after any images the designer
				// already loaded from resources.
				item.ImageIndex = imgListSeal.Images.Count-1;
				lvSeal.Items.Add(item);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (lvSeal.Items.Count == 0) return;
			// With nothing selected, the first image is used as the default.
			if (lvSeal.SelectedItems.Count == 0)
				System.IO.File.Copy(lvSeal.Items[0].Tag.ToString(), sTmpFile, true);
			else
				System.IO.File.Copy(lvSeal.SelectedItems[0].Tag.ToString(), sTmpFile, true);
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Runs on OK and on Cancel alike, so every downloaded temp file is removed once the dialog
		/// closes.
		/// </summary>
		private void FormOfficeSeal_FormClosed(object sender, FormClosedEventArgs e)
		{
			foreach (ListViewItem item in lvSeal.Items)
				System.IO.File.Delete(item.Tag.ToString());
		}
	}
}
