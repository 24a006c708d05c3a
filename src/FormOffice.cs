/*
 * Downloads a server document into a uniquely named temp file, showing progress, then opens it in
 * Word through late-bound COM and applies the chosen open mode. A worker thread then polls the
 * temp file once a second, uploads the whole file to the server handler each time its last write
 * time changes, and ends when the file is no longer locked, closing the form. Each upload is a
 * start, content and end exchange, all prefixed by one fresh GUID. On closing, the Standard
 * toolbar is reset and Word is told to quit if it still holds the file. wordType, oWord and
 * dtTempFile are shared across these steps.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Net;
using System.IO;
using System.Threading;
using System.Xml;

namespace WebCamActiveX
{
    public partial class FormOffice : System.Windows.Forms.Form
    {
        /// <summary>
        /// Office打开临时文件(不带目录)
        /// </summary>
        private string sTempFileName;
        /// <summary>
        /// Last write time of the temp file that is treated as already on the server; WatchOffice
        /// uploads whenever the file's current time differs from it.
        /// </summary>
        private DateTime dtTempFile;
        private string sTempFileTitle;
        /// <summary>
        /// Full address of the upload handler built by the constructor; every upload message is
        /// posted here.
        /// </summary>
        private string sPostUrl;
        private string sSvrFileName;
        private string sDownFileName;
        private string sUserName;

        /// <summary>
        /// Open mode taken from the numeric mode string; it selects protection or revision tracking
        /// in OpenOffice.
        /// </summary>
        private Tools.WordOpenMode wom;
        /// <summary>
        /// Reset to false after the download starts; c_DownloadFileCompleted opens Word only while
        /// it is false.
        /// </summary>
        private bool bOfficeDownOver = false;

        /// <summary>
        /// Both URLs hang off the same base, e.g. base "x/app" gives upload "x/app/sxtsz/bsuf.aspx"
        /// and download "x/app/doc/" plus the file name. The last-character checks throw on an
        /// empty base, and a non-numeric mode makes Convert.ToInt32 throw.
        /// </summary>
        public FormOffice(string _sPostUrl,string _OfficeFileName,string _sMode,string _sUserName)
        {
            sPostUrl = _sPostUrl;
            if (sPostUrl[sPostUrl.Length - 1] != '/') sPostUrl += "/";
            sPostUrl+= "sxtsz/bsuf.aspx";

            sSvrFileName = _OfficeFileName;
            sDownFileName = _sPostUrl;
            if (sDownFileName[sDownFileName.Length - 1] != '/') sDownFileName += "/";
            sDownFileName += "doc/" + sSvrFileName;

            string sGuid = System.Guid.NewGuid().ToString("N");
            // The temp file is named by a 32-hex-digit GUID with no extension, so each form gets
            // its own file in the TEMP directory.
            sTempFileName = System.IO.Path.Combine(Environment.GetEnvironmentVariable("TEMP"), sGuid);
            sTempFileTitle = sGuid + " - Microsoft Word";

            sUserName = _sUserName;
            wom = (Tools.WordOpenMode)Convert.ToInt32(_sMode);

            InitializeComponent();
        }

        /// <summary>
        /// WebClient raises its async events through the UI thread's synchronization context, so
        /// both handlers can touch controls directly.
        /// </summary>
        private void FormOffice_Load(object sender, System.EventArgs e)
        {
            WebClient c = new WebClient();
            //当文件下载的收到数据时发生，并引发异步下载事件。
            c.DownloadProgressChanged +=
            new System.Net.DownloadProgressChangedEventHandler(c_DownloadProgress);
            //异步文件下载完成时发生，并引发异步下载事件。
            c.DownloadFileCompleted +=
            new System.ComponentModel.AsyncCompletedEventHandler(c_DownloadFileCompleted);

            c.Proxy = WebRequest.DefaultWebProxy;
            //创建异步下载
            pBar.Value = 0;
            pBar.Maximum = 100;
            lblProgress.Text = "";
            //进行文件实际下载
            c.DownloadFileAsync(new System.Uri(sDownFileName),
            sTempFileName);
            bOfficeDownOver = false;
        }


        /// <summary>
        /// 打开Office工具
        /// </summary>
        /// <param name="fileName"></param>
        private void OpenOffice(object fileName)
        {
            // GetTypeFromProgID returns null when Word is not registered; Activator.CreateInstance
            // then throws, and the outer catch reports it and closes the form.
            wordType = System.Type.GetTypeFromProgID("Word.Application");
            object objDocuments, objDocument, objActiveDocument;
            try
            {
                oWord = Activator.CreateInstance(wordType);
                try
                {
                    if (oWord == null)
                    {
                        MessageBox.Show("未安装Office,文档不能打开");
                        return;
                    }
                    wordType.InvokeMember("Visible", System.Reflection.BindingFlags.SetProperty, null, oWord, new object[] { true });
                    // Word attributes edits and tracked revisions to this user name.
                    wordType.InvokeMember("UserName", System.Reflection.BindingFlags.SetProperty, null, oWord, new object[] { sUserName });
                    
                    objDocuments = wordType.InvokeMember("Documents", System.Reflection.BindingFlags.GetProperty, null, oWord, null);
                    object oFalse = false;
                    object OpenReadOnly = false;
                    // Positional Documents.Open arguments are FileName, ConfirmConversions and
                    // ReadOnly, so the file opens writable without a conversion prompt.
                    objDocument = objDocuments.GetType().InvokeMember("Open", System.Reflection.BindingFlags.InvokeMethod, null, objDocuments, new object[] { fileName, oFalse, OpenReadOnly });
                    objDocument.GetType().InvokeMember("Activate", System.Reflection.BindingFlags.InvokeMethod, null, objDocument, new object[] { });
                    // Read from the Application object, not from Documents; after Activate it is
                    // the document just opened.
                    objActiveDocument = objDocuments.GetType().InvokeMember("ActiveDocument", System.Reflection.BindingFlags.GetProperty, null, oWord, null);

                    switch (wom)
                    {
                        case Tools.WordOpenMode.ReadOnly:
                            // Protect arguments are Type, NoReset, Password, UseIRM and
                            // EnforceStyleLock. The save writes the protection into the temp file;
                            // dtTempFile is recorded only after OpenOffice returns, so this save
                            // does not itself trigger an upload.
                            objActiveDocument.GetType().InvokeMember("Protect", System.Reflection.BindingFlags.InvokeMethod, null, objActiveDocument, new object[] { 3, false, "DOC-PROTECT-PASSWORD-PLACEHOLDER", false, false });
                            objDocument.GetType().InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, objDocument, null);
                            break;
                        case Tools.WordOpenMode.EditMark://编辑并保留标记
                            objActiveDocument.GetType().InvokeMember("TrackRevisions", System.Reflection.BindingFlags.SetProperty, null, objActiveDocument, new object[] { true });
                            break;
                    }
                    // Any mode not listed opens the document editable without tracking; the
                    // toolbar is restricted in every mode.
                    HiddenMenuBar();
                }
                catch (Exception exp)
                {
                    // Failures after Word starts are only shown; the form stays open and the
                    // watcher is still started.
                    MessageBox.Show(exp.Message);
                }
                finally
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.Close();
            }
        }

        /// <summary>
        /// Controls are indexed from 1, so the first two controls of the Standard toolbar are
        /// disabled on the running instance.
        /// </summary>
        private void HiddenMenuBar()
        {
            //获取菜单对象对Standard的引用 
            object commandBars = wordType.InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, oWord, new object[] { "Standard" });
            int[] barIndex = new int[] { 1, 2 };
            foreach (int i in barIndex)
            {
                object controls = commandBars.GetType().InvokeMember("Controls", System.Reflection.BindingFlags.GetProperty, null, commandBars, new object[] { i });
                controls.GetType().InvokeMember("Enabled", System.Reflection.BindingFlags.SetProperty, null, controls, new object[] { false });
            }
        }

        /// <summary>
        /// Works on a separate Word.Application created here rather than on oWord: it resets the
        /// Standard toolbar to its defaults and quits that instance.
        /// </summary>
        private void ResetMenuBar()
        {
            wordType = System.Type.GetTypeFromProgID("Word.Application");
            object oWordReset = Activator.CreateInstance(wordType);
            object commandBars = wordType.InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, oWordReset, new object[] { "Standard" });
            commandBars.GetType().InvokeMember("Reset", System.Reflection.BindingFlags.InvokeMethod, null, commandBars, null);
            wordType.InvokeMember("Quit", System.Reflection.BindingFlags.InvokeMethod, null, oWordReset, new object[] { });
        }

        /// <summary>
        /// 监视Office是否关闭
        /// </summary>
        private void WatchOffice()
        {
            // Runs on a worker thread, so all UI updates go through the Tools helpers. FileInfo
            // caches its times at first read, so dtTempFile gets the time seen before the upload;
            // a save made during the upload shows as a new change next pass.
            while (true)
            {
                FileInfo fi = new FileInfo(sTempFileName);
                if (dtTempFile != fi.LastWriteTime)
                {
                    // dtTempFile advances only after a successful upload, so a failed upload is
                    // retried on the next pass.
                    if (UploadFileToServer(sTempFileName)) dtTempFile = fi.LastWriteTime;
                }
                // The loop ends once the file can be opened for writing, meaning Word has released
                // it.
                if (!FindOffice())
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            Tools.trdCloseForm(this);
        }

        /// <summary>
        /// Returns true only if the server answers "1" (decoded as GB2312) to every message; any
        /// other reply becomes the exception text. Messages are: GUID + Start + RSA-encrypted GUID,
        /// then GUID + Content + chunk for each chunk, then GUID + End + encrypted XML summary.
        /// </summary>
        private bool UploadFileToServer(string _FileName)
        {
            Tools.trdLabel(lblProgress, "开始上传文件",this);
            WebClient c = new WebClient();
            try
            {
                // FileShare.ReadWrite lets the file be read while Word still has it open.
                FileStream fs = File.Open(_FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] filebuf = new byte[fs.Length];
                fs.Read(filebuf, 0, filebuf.Length);
                fs.Close();

                string sGuid = System.Guid.NewGuid().ToString("N");
                byte[] guidBuf = System.Text.Encoding.UTF8.GetBytes(sGuid);
                byte[] guidBufRSA = BestRSA.NewRSAEncrypt(guidBuf);
                // The 32 ASCII GUID bytes, one command byte, then the encrypted GUID.
                byte[] b = new byte[guidBuf.Length + 1 + guidBufRSA.Length];
                Array.Copy(guidBuf, 0, b, 0, guidBuf.Length);
                b[guidBuf.Length] = (byte)Tools.CommandCollection.Start;
                Array.Copy(guidBufRSA, 0, b, guidBuf.Length + 1, guidBufRSA.Length);

                byte[] r = c.UploadData(sPostUrl,b);
                string msg = System.Text.Encoding.GetEncoding("gb2312").GetString(r);
                if (msg != "1") throw new Exception(msg);

                MemoryStream ms = new MemoryStream(filebuf);
                long filesize = ms.Length;
                // Chunk size comes from SysSet.iUpByteCount; every Content message carries at most
                // this many data bytes.
                int bufsize = SysSet.iUpByteCount;
                byte[] sendbuf = new byte[bufsize];
                int got = ms.Read(sendbuf, 0, sendbuf.Length);

                double sec = 0;
                long bytes = 0;
                while (got > 0)
                {
                    DateTime dt1 = DateTime.Now;
                    // Sized to got, so the final short chunk is sent without padding.
                    byte[] post = new byte[got + guidBuf.Length + 1];
                    Array.Copy(guidBuf, 0, post, 0, guidBuf.Length);
                    post[guidBuf.Length] = (byte)Tools.CommandCollection.Content;
                    Array.Copy(sendbuf, 0, post, guidBuf.Length+1, got);
                    r = c.UploadData(sPostUrl, post);
                    msg = System.Text.Encoding.GetEncoding("gb2312").GetString(r);
                    if (msg != "1") throw new Exception(msg);

                    DateTime dt2 = DateTime.Now;
                    TimeSpan ts1 = dt2.Subtract(dt1);
                    sec += ts1.TotalSeconds;
                    bytes += got;

                    decimal speed = 0;
                    // Speed of this chunk alone in KB/s, e.g. 8192 bytes in 0.5 s gives 8192 /
                    // 1024 / 0.5 = 16.
                    if (ts1.TotalSeconds > 0) speed = Convert.ToDecimal(got / 1024.0 / ts1.TotalSeconds);

                    // Cumulative percentage, e.g. 4096 of 16384 bytes sent gives 25.
                    decimal progress = ((decimal)bytes) * 100 / (decimal)filesize;
                    string s = "00:00:00";
                    if (speed == 0) s = "--:--:--";
                    else
                    {
                        decimal utime = Convert.ToDecimal(((filesize - bytes) / bufsize) / speed);
                        TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(utime));
                        s = string.Format("{0}:{1:0.00}:{2:00}", ts.TotalHours, ts.Minutes, ts.Seconds);
                    }

                    // Shows the chunk size in parentheses, then percent, bytes sent of total, and
                    // speed.
                    Tools.trdLabel(lblProgress, string.Format("({4}),进度{0:0.00}%,{1}/{2},速度:{3:#.##0}KB/s", progress, bytes, filesize, speed, got), this);
                    Tools.trdBar(pBar, Convert.ToInt32(progress), 100,this);
                    sendbuf = new byte[bufsize];
                    got = ms.Read(sendbuf, 0, sendbuf.Length);
                }

                ms.Close();

                // Server-side relative name such as doc\name on Windows, carried in the End
                // message.
                string sName = System.IO.Path.Combine("doc", sSvrFileName);


                byte[] b2 = GetOverByte(sName, filesize);
                byte[] b3 = new byte[guidBuf.Length + 1 + b2.Length];
                Array.Copy(guidBuf, 0, b3, 0, guidBuf.Length);
                b3[guidBuf.Length] = (byte)Tools.CommandCollection.End;
                Array.Copy(b2, 0, b3, guidBuf.Length + 1, b2.Length);

                r = c.UploadData(sPostUrl, b3);
                msg = System.Text.Encoding.GetEncoding("gb2312").GetString(r);
                if (msg != "1") throw new Exception(msg);

                Tools.trdLabel(lblProgress, "上传完毕",this);
                return true;
            }
            catch (Exception ex)
            {
                // Reports the error on the UI thread and returns false so WatchOffice keeps the
                // old time and retries.
                Tools.trdShowMsg(ex.ToString(), this);
                return false;
            }
            finally
            {
                c.Dispose();
            }
        }

        /// <summary>
        /// Builds a BSUF root with one FI element holding FileName and FileSize under a GBK
        /// declaration, then RSA-encrypts the UTF-8 bytes of that XML.
        /// </summary>
        private byte[] GetOverByte(string sFileName, long lFileSize)
        {
            XmlDocument Doc = new XmlDocument();
            XmlNode Node = Doc.CreateNode(XmlNodeType.XmlDeclaration, "xml", "");
            Node.Value = "version=\"1.0\" encoding=\"GBK\"";
            Doc.AppendChild(Node);

            XmlNode root = Doc.CreateNode(XmlNodeType.Element, "BSUF", "");
            XmlNode ChildNode = Doc.CreateNode(XmlNodeType.Element, "FI", "");
            XmlElement el = (XmlElement)ChildNode;
            el.SetAttribute("FileName", sFileName);
            el.SetAttribute("FileSize", lFileSize.ToString());
            root.AppendChild(ChildNode);
            Doc.AppendChild(root);
            return BestRSA.NewRSAEncrypt(System.Text.Encoding.UTF8.GetBytes(Doc.OuterXml));
        }

        /// <summary>
        /// A failed download closes the form. A successful one opens Word, records the file's write
        /// time as the upload baseline, then starts the watcher; the thread is foreground by
        /// default, so it keeps the process alive until Word releases the file.
        /// </summary>
        void c_DownloadFileCompleted(object sender,
        System.ComponentModel.AsyncCompletedEventArgs e)
        {
            /*下载保存完成处理代码,如果打开文件就启动*/
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                this.Close();
                return;
            }
            if (!bOfficeDownOver)
            {
                OpenOffice(sTempFileName);
                FileInfo fi = new FileInfo(sTempFileName);
                dtTempFile = fi.LastWriteTime;
                //启动文件监视线程
                Thread ts = new Thread(new ThreadStart(WatchOffice));
                ts.Start();
            }
            else bOfficeDownOver = true;
        }
        void c_DownloadProgress(object sender,
        System.Net.DownloadProgressChangedEventArgs e)
        {
            lblProgress.Text = string.Format("百分比:{0}%,下载字节数:{1:N0}/{2:N0}", e.ProgressPercentage, e.BytesReceived, e.TotalBytesToReceive);

            // ProgressPercentage stays within 0 to 100, matching the bar's Maximum.
            pBar.Value = e.ProgressPercentage;
            this.Update();

        }


        /// <summary>
        /// Runs only if Word was started; the toolbar is reset first, and Quit is sent only while
        /// the temp file is still locked.
        /// </summary>
        private void FormOffice_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (oWord != null)
            {
                ResetMenuBar();

                if (FindOffice())
                {
                    try
                    {
                        wordType.InvokeMember("Quit", System.Reflection.BindingFlags.InvokeMethod, null, oWord, new object[] { });
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("[Quit]:" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// True means the file is in use: opening it for writing throws an IOException while Word
        /// holds it. A missing file also throws an IOException, so it too reports true.
        /// </summary>
        private bool FindOffice()
        {
            try
            {
                FileStream fs = File.Open(sTempFileName, FileMode.Open, FileAccess.Write, FileShare.Write);
                fs.Close();
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Set in OpenOffice and reused by HiddenMenuBar and FormOffice_FormClosing; ResetMenuBar
        /// reassigns wordType.
        /// </summary>
        System.Type wordType;
        object oWord;
    }
}
