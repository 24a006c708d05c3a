using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WebCamActiveX
{
    /// <summary>
    /// 网页中的ActiveX控件:页面调用它的方法,每个方法以模式窗口打开一个对话框
    /// </summary>
    [Guid("4A1BE6E6-26E1-4F53-A0F2-F511E1508C31")]
    [ComVisible(true)]
    public class WebCam : UserControl, IObjectSafety
    {
        //可安全地被不受信任的调用者和数据使用
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 1;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 2;

        /// <summary>
        /// riid is not looked at: both flags are reported as supported and enabled for every
        /// interface.
        /// </summary>
        public void GetInterfaceSafetyOptions(int riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
            pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
        }

        /// <summary>
        /// Requested changes are ignored, and the Get method keeps reporting both flags.
        /// </summary>
        public void SetInterfaceSafetyOptions(int riid, int dwOptionsSetMask, int dwEnabledOptions)
        {
        }

        /// <summary>
        /// 拍摄仪
        /// </summary>
        public void ShowCam(string sPostUrl, string sSvrFileName, string sFilePath)
        {
            // ShowDialog blocks the page's call until the dialog closes.
            FormCam frm = new FormCam(sPostUrl, sSvrFileName, sFilePath);
            frm.ShowDialog();
        }

        /// <summary>
        /// 用Word编辑服务器上的文档
        /// </summary>
        public void OpenOffice(string sPostUrl, string sOfficeFileName, string sMode, string sUserName)
        {
            FormOffice frm = new FormOffice(sPostUrl, sOfficeFileName, sMode, sUserName);
            frm.ShowDialog();
        }

        /// <summary>
        /// 印章:先验证身份,再选择印章并存到sTmpFile
        /// </summary>
        public bool SelectSeal(string sUserName, string sUrl, string sTmpFile, string sSealFiles)
        {
            FormOfficeSealLogin frmLogin = new FormOfficeSealLogin(sUserName, sUrl);
            // If the login is not confirmed with OK, the seal dialog is never shown and false is
            // returned.
            if (frmLogin.ShowDialog() != DialogResult.OK) return false;
            // sUrl is both the login address and the base the seals are downloaded from.
            FormOfficeSeal frm = new FormOfficeSeal(sTmpFile, sSealFiles, sUrl);
            // True only when OK copied a seal to sTmpFile.
            return frm.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// 保存文档到服务器
        /// </summary>
        public void SaveDoc(string sUploadUrl, string sID, string sKeyMac, string sRevCount, string sSaveTmpFile, string sSignedData, string sSKI, string sUserName)
        {
            FormSaveDocDialog frm = new FormSaveDocDialog(sUploadUrl, sID, sKeyMac, sRevCount, sSaveTmpFile, sSignedData, sSKI, sUserName);
            frm.ShowDialog();
        }

        /// <summary>
        /// 上传文件或目录
        /// </summary>
        public void UpFile(string sBaseUrl, string sSvrFileName, string sFilePath, bool bEnableSelDir, string sFileExt, string sCertName, string sCA)
        {
            FormUpFile frm = new FormUpFile(sBaseUrl, sSvrFileName, sFilePath, bEnableSelDir, sFileExt, sCertName, sCA);
            frm.ShowDialog();
        }
    }
}
