/*
 * Checks the seal password of a fixed user against the server. The user name and password are
 * hashed with HMAC-MD5 under a key shared with the server, the Base64 of that is hashed again to
 * MD5 hex, and both hash and GB2312-encoded user name go to ShowCzySeal.ashx. A reply of "OK" sets
 * DialogResult to OK, ending the dialog; the cancel button closes it with Cancel.
 */
using System;
using System.Windows.Forms;
using System.Web;

namespace WebCamActiveX
{
    public partial class FormOfficeSealLogin : Form
    {
        private string sUserName;
        private string sBaseUrl;
        public FormOfficeSealLogin(string _UserName,string _sBaseUrl)
        {
            sUserName = _UserName;
            sBaseUrl = _sBaseUrl;
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            System.Security.Cryptography.HMACMD5 hmac = new System.Security.Cryptography.HMACMD5();
            hmac.Key = System.Text.Encoding.UTF8.GetBytes("YOUR-HMAC-KEY-PLACEHOLDER");//密钥,服务端相同
            byte[] ComputedHash = hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(sUserName + txtPwd.Text));

            string s = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Convert.ToBase64String(ComputedHash), "md5");

            string sUrl=sBaseUrl;
            if (sUrl[sUrl.Length - 1] != '/') sUrl += "/";
            sUrl+=string.Format("ShowCzySeal.ashx?s={0}&c={1}", s, HttpUtility.UrlEncode(sUserName, System.Text.Encoding.GetEncoding("gb2312")));

            string msg;
            try
            {
                // Only WebException is caught; the user can retry after the message.
                using (System.Net.WebClient client = new System.Net.WebClient())
                    msg = client.DownloadString(sUrl);
            }
            catch (System.Net.WebException ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // Any reply other than exactly "OK" is shown as a wrong password and keeps the dialog
            // open.
            if (msg == "OK") this.DialogResult = System.Windows.Forms.DialogResult.OK;
            else MessageBox.Show("密码错误");
        }

        private void FormOfficeSealLogin_Load(object sender, EventArgs e)
        {
            lblUserName.Text = sUserName;
        }
    }
}
