using System;
using System.Windows.Forms;

namespace WebCamActiveX
{
    /// <summary>
    /// 选择上传文件或目录:OK为文件,Yes为目录,其它为取消
    /// </summary>
    public partial class FormUpFileSelect : Form
    {
        public FormUpFileSelect(bool _bEnableSelDir)
        {
            InitializeComponent();
            // When hidden, the Yes (directory) result cannot be picked.
            btnAddDir.Visible = _bEnableSelDir;
        }
    }
}
