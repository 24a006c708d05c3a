using System;
using System.Runtime.InteropServices;

namespace WebCamActiveX
{
    /// <summary>
    /// 拍摄仪采集窗口(Video for Windows, avicap32.dll)
    /// GrabImage把当前帧复制到剪贴板
    /// </summary>
    public class Pick
    {
        private const int WM_USER = 0x400;
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;
        private const int WM_CAP_DRIVER_CONNECT = WM_USER + 10;
        private const int WM_CAP_DRIVER_DISCONNECT = WM_USER + 11;
        private const int WM_CAP_EDIT_COPY = WM_USER + 30;
        private const int WM_CAP_SET_PREVIEW = WM_USER + 50;
        private const int WM_CAP_GRAB_FRAME = WM_USER + 60;

        [DllImport("avicap32.dll", EntryPoint = "capCreateCaptureWindowA")]
        private static extern IntPtr capCreateCaptureWindowA(string lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, int nID);
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
        [DllImport("User32.dll", EntryPoint = "DestroyWindow")]
        private static extern bool DestroyWindow(IntPtr hWnd);

        private IntPtr hParent;
        /// <summary>
        /// Stays IntPtr.Zero until Start creates the capture window.
        /// </summary>
        private IntPtr hCapture = IntPtr.Zero;
        private int iIndex;
        private int iLeft;
        private int iWidth;
        private int iHeight;

        /// <param name="_hParent">预览窗口的父窗体</param>
        /// <param name="_iIndex">USB设备序号</param>
        /// <param name="_iLeft">左边距</param>
        /// <param name="_iWidth">宽度</param>
        /// <param name="_iHeight">高度</param>
        public Pick(IntPtr _hParent, int _iIndex, int _iLeft, int _iWidth, int _iHeight)
        {
            hParent = _hParent;
            iIndex = _iIndex;
            iLeft = _iLeft;
            iWidth = _iWidth;
            iHeight = _iHeight;
        }

        //打开设备并开始预览
        public void Start()
        {
            // The child window sits at (iLeft, 0) inside hParent, iWidth by iHeight, and shows the
            // preview.
            hCapture = capCreateCaptureWindowA("WebCam", WS_CHILD | WS_VISIBLE, iLeft, 0, iWidth, iHeight, hParent, 0);
            // wParam carries the device index; Stop passes the same index to disconnect.
            SendMessage(hCapture, WM_CAP_DRIVER_CONNECT, iIndex, 0);
            // Preview is switched on only after the driver is connected to the window.
            SendMessage(hCapture, WM_CAP_SET_PREVIEW, 1, 0);
        }

        //采集一帧到剪贴板
        public void GrabImage()
        {
            // Grab comes before copy, so the clipboard gets the frame just grabbed.
            SendMessage(hCapture, WM_CAP_GRAB_FRAME, 0, 0);
            SendMessage(hCapture, WM_CAP_EDIT_COPY, 0, 0);
        }

        //断开设备并关闭窗口
        public void Stop()
        {
            // Disconnect first, while the window that holds the connection still exists.
            SendMessage(hCapture, WM_CAP_DRIVER_DISCONNECT, iIndex, 0);
            DestroyWindow(hCapture);
        }
    }
}
