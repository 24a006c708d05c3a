/*
 * Imports the Win32 window-lookup functions and holds two enums, plus helpers that run a UI action
 * on a form's thread via Invoke. Worker threads use these helpers to show messages, close forms,
 * and update labels and progress bars.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WebCamActiveX
{
    class Tools
    {
        //创建查找窗体
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        //指定
        [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpClassName, string lpWindowName);

        public enum WordOpenMode
        {
            EditMark = 0, Check = 1, Edit = 2, ReadOnly = 3
        }

        /// <summary>
        /// 上传协议的命令字节:握手、数据块、结束
        /// </summary>
        public enum CommandCollection
        {
            Start = 1, Content = 2, End = 9
        }

        /// <summary>
        /// Each helper blocks the calling thread until frm's UI thread has run the action.
        /// </summary>
        public static void trdShowMsg(string sMsg, Form frm)
        {
            frm.Invoke(new MethodInvoker(delegate()
            {
                MessageBox.Show(sMsg);
            }));
        }
        public static void trdCloseForm(Form frm)
        {
            frm.Invoke(new MethodInvoker(delegate()
            {
                frm.Close();
            }));
        }
        public static void trdLabel(System.Windows.Forms.Label lbl, string sValue, System.Windows.Forms.Form frm)
        {
            frm.Invoke(new MethodInvoker(delegate()
            {
                lbl.Text = sValue;
            }));
        }
        /// <summary>
        /// Maximum is set before Value so a value above the old maximum is accepted; iCurr must
        /// stay between 0 and iMax.
        /// </summary>
        public static void trdBar(System.Windows.Forms.ProgressBar pBar, int iCurr, int iMax, System.Windows.Forms.Form frm)
        {
            frm.Invoke(new MethodInvoker(delegate()
            {
                pBar.Maximum = iMax;
                pBar.Value = iCurr;
            }));
        }
    }
}
