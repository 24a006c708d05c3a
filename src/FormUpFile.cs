using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Xml.XPath;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace WebCamActiveX
{
    public partial class FormUpFile : Form
    {
        public FormUpFile(string _sBaseUrl, string _sSvrFileName,string _sFilePath, bool _bEnableSelDir, string _sfileext ,string _certName,string _CA)
        {
            sBaseUrl = _sBaseUrl;
            sPostUrl = _sBaseUrl;
            // The base URL must not be empty, because the trailing-slash check reads its last
            // character.
            if (sPostUrl[sPostUrl.Length - 1] != '/') sPostUrl += "/";
            sPostUrl += "sxtsz/bsuf.aspx";
            sSvrFileName = _sSvrFileName;
            sFilePath = _sFilePath;
            bEnableSelDir= _bEnableSelDir;
            sfileext = _sfileext;
            sCertName = _certName;
            sCA = _CA;
            InitializeComponent();
        }

        private void WriteUpLog(string sLogFileName,string sContent)
        {
        }
        /// <summary>
        /// 上传
        /// </summary>
        private void ThreadUp(object oParam)
        {
            string sLogFileName = string.Format(@"c:\{0:yyyyMMddHHmmss}.log", DateTime.Now);
            WriteUpLog(sLogFileName, "线程开始");
            string[] sSourceFiles = (string[])oParam;
           
            //--压缩转移目录
            string sWorkDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sWorkDir);

            string myFileName;//上传文件全路径
            SetLabel(tslblProgress, "开始压缩...");
            // An empty extension always zips the selection, even a single file. With an extension,
            // only HBCA zips; otherwise the first selected file is sent unchanged.
            if (sfileext == "")
            {
                WriteUpLog(sLogFileName, "开始压缩0|" + sSourceFiles.Length.ToString() + "|" + sSourceFiles[0]);
                try
                {
                    // On failure all four buttons are re-enabled so the user can try again.
                    myFileName = this.ZipFilesDir(sSourceFiles);
                }
                catch (Exception e)
                {
                    SetLabel(tslblProgress, "错误:" + e.Message);
                    WriteUpLog(sLogFileName, "开始压缩0错误|" + e.ToString());
                    SetButtonEnable(btnUpFiles, true);
                    SetButtonEnable(btnClearFiles, true);
                    SetButtonEnable(btnAddFiles, true);
                    SetButtonEnable(btnAddDir, true);
                    return;
                }
                WriteUpLog(sLogFileName, "开始压缩0结束|myByte:" + myFileName);
            }
            else
            {
                if (sCA == "HBCA")
                {
                    WriteUpLog(sLogFileName, "开始压缩HBCA");
                    try
                    {
                        myFileName = this.ZipFilesDir(sSourceFiles);
                    }
                    catch (Exception e)
                    {
                        SetLabel(tslblProgress, "错误:" + e.Message);
                        WriteUpLog(sLogFileName, "开始压缩HBCA错误|" + e.ToString());
                        SetButtonEnable(btnUpFiles, true);
                        SetButtonEnable(btnClearFiles, true);
                        SetButtonEnable(btnAddFiles, true);
                        SetButtonEnable(btnAddDir, true);
                        return;
                    }
                    WriteUpLog(sLogFileName, "开始压缩HBCA结束");
                }
                else
                {
                    WriteUpLog(sLogFileName, "开始读取AllBytes");
                    myFileName = sSourceFiles[0];//直接上传一个文件
                    WriteUpLog(sLogFileName, "开始读取AllBytes结束");
                }
            }

            SetLabel(tslblProgress, "开始上传...");
            WriteUpLog(sLogFileName, "开始上传0");
            WebClient myClient = new WebClient();
            FileStream fs = null;
            try
            {
                
                //----重试次数.出现错误可以重试多少次
                int iRetryCount = 5;

                //----------------------------------------------------发送文件名
                string sFileName = Guid.NewGuid().ToString("N");
                byte[] bFileName = Encoding.UTF8.GetBytes(sFileName);
                // The start packet is the file-name bytes, one Start command byte, then the
                // encrypted form of the same bytes. A "N"-format GUID is 32 hex characters, so the
                // plain name is always 32 UTF-8 bytes and the command byte sits at offset 32.
                byte[] bSign = BestRSA.NewRSAEncrypt(bFileName);
                byte[] buff = new byte[bFileName.Length + 1 + bSign.Length];
                Array.Copy(bFileName, 0, buff, 0, bFileName.Length);
                buff[bFileName.Length] = (byte)Tools.CommandCollection.Start;
                Array.Copy(bSign, 0, buff, bFileName.Length + 1, bSign.Length);
                #region 发送文件名
                WriteUpLog(sLogFileName, "开始上传文件头0");
                int iNowCount = 0;
                string sErrMsg = "";
                // A failure is retried only while the attempt count is at most iRetryCount, so
                // there are up to 6 attempts one second apart. After that, every collected message
                // is thrown together.
                while (true)
                {
                    try
                    {
                        iNowCount++;
                        byte[] bTemp = myClient.UploadData(sPostUrl, buff);
                        string sTemp = System.Text.Encoding.GetEncoding("gb2312").GetString(bTemp);
                        // Only the exact reply "1" counts as success. Any other text becomes the
                        // error message and triggers a retry.
                        if (sTemp != "1") throw new Exception(sTemp);
                        break;
                    }
                    catch (Exception e)
                    {
                        sErrMsg += string.Format("{0}{1}\r\n", iNowCount, e.Message);
                        if (iNowCount > iRetryCount) throw new Exception(sErrMsg);
                        SetLabel(tslblProgress, string.Format("B:{0}{1}", iNowCount, e.Message));
                        Thread.Sleep(1000);
                    }
                }

                WriteUpLog(sLogFileName, "开始上传文件头0结束");

                #endregion

                // The file is opened only after the server has accepted the start packet.
                fs = new FileStream(myFileName, FileMode.Open, FileAccess.Read);
                long fsLen = fs.Length;
                WriteUpLog(sLogFileName, "开始上传文件0|" + fsLen.ToString());
                
                

                //设置传送的字节数
                long lWriteCnt = SysSet.iUpByteCount;

                //记录速度的变量
                List<decimal> lstSpeed = new List<decimal>();
                byte[] buffer = new byte[lWriteCnt];
                int i = fs.Read(buffer, 0, buffer.Length);
                double dbTotalSeconds = 0;
                long lSentSize = 0;


                // An empty file skips this loop, so no chunk is sent and the percent division by
                // fsLen never runs. The end packet still reports size 0.
                while (i > 0)
                {
                    DateTime dtNow = DateTime.Now;

                    //加头
                    byte[] bDataAll = new byte[i + bFileName.Length + 1];
                    Array.Copy(bFileName, 0, bDataAll, 0, bFileName.Length);
                    bDataAll[bFileName.Length] = (byte)Tools.CommandCollection.Content;
                    Array.Copy(buffer, 0, bDataAll, bFileName.Length + 1, i);

                    #region 发送
                    iNowCount = 0;
                    sErrMsg = "";
                    while (true)
                    {
                        try
                        {
                            iNowCount++;
                            // pos is the offset of this chunk before it is counted, so a retried
                            // chunk is sent with the same offset.
                            byte[] bTemp = myClient.UploadData(sPostUrl + "?pos=" + lSentSize.ToString(), bDataAll);
                            string sTemp = System.Text.Encoding.GetEncoding("gb2312").GetString(bTemp);
                            if (sTemp != "1") throw new Exception(sTemp);
                            break;
                        }
                        catch (Exception e)
                        {
                            sErrMsg += string.Format("{0}{1}\r\n", iNowCount, e.Message);
                            if (iNowCount > iRetryCount) throw new Exception(sErrMsg);
                            SetLabel(tslblProgress, string.Format("U:{0}{1}", iNowCount, e.Message));
                            Thread.Sleep(1000);
                        }
                    }
                    #endregion
                    TimeSpan ts = DateTime.Now.Subtract(dtNow);
                    dbTotalSeconds += ts.TotalSeconds;

                    // The sent size grows only after the server has accepted the chunk.
                    lSentSize += i;
                    decimal d = 0;
                    // This is the speed of this chunk alone in KB/s. It stays 0 when the clock
                    // shows no elapsed time.
                    if (ts.TotalSeconds > 0) d = Convert.ToDecimal(i / 1024.0 / ts.TotalSeconds);

                    decimal dbPercent = ((decimal)lSentSize * (decimal)100.0 / fsLen);
                    string sRemainingTime = "00:00:00";
                    if (d == 0)
                        sRemainingTime = "--:--:--";
                    else
                    {
                        //剩余字节/当前速度=剩余时间
                        double dbRemainingTime = (fsLen - lSentSize) / (lSentSize / dbTotalSeconds);
                        TimeSpan tsRemainingTime = new TimeSpan(0, 0, Convert.ToInt32(dbRemainingTime));
                        sRemainingTime = string.Format("{0:00}:{1:00}:{2:00}", (int)tsRemainingTime.TotalHours, tsRemainingTime.Minutes, tsRemainingTime.Seconds);
                    }
                    // Only chunks faster than 10 KB/s count toward the average speed.
                    if (d > 10) lstSpeed.Add(d);
                    decimal dbAvgSpeed = 0;
                    if (lstSpeed.Count > 0)
                    {
                        for (int k = 0; k < lstSpeed.Count; k++) dbAvgSpeed += lstSpeed[k];
                        dbAvgSpeed = dbAvgSpeed / lstSpeed.Count;
                    }

                    SetLabel(tslblProgress, string.Format("进度{0:0.00}%,{1:N0}/{2:N0},当前速度:{3:#.##0}KB/s,平均速度:{4:#.##0}KB/s,剩余时间:{5}({6})",
                        dbPercent, lSentSize, fsLen, d, dbTotalSeconds == 0 ? 0 : dbAvgSpeed, sRemainingTime, lWriteCnt));
                    SetPBar(tsPBar, Convert.ToInt32(dbPercent), 100);

                    //防止越界,如果剩余空间不够
                    if (fsLen - lSentSize < lWriteCnt) lWriteCnt = fsLen - lSentSize;

                    //重新申请内存
                    buffer = new byte[lWriteCnt];
                    i = fs.Read(buffer, 0, buffer.Length);
                }
                fs.Close();

                WriteUpLog(sLogFileName, "开始上传文件0结束");

                //辅助文件头
                string sfilefullname = Path.Combine(sFilePath, sSvrFileName);
                // The end packet carries the encrypted target path and the total byte count.
                byte[] overByte = GetOverByte(sfilefullname,fsLen);
                //加头
                byte[] bDataAll_over = new byte[bFileName.Length + 1 + overByte.Length];
                Array.Copy(bFileName, 0, bDataAll_over, 0, bFileName.Length);

                //传递事务属性
                bDataAll_over[bFileName.Length] = (byte)Tools.CommandCollection.End;
                
                Array.Copy(overByte, 0, bDataAll_over, bFileName.Length+1, overByte.Length);
                #region
                iNowCount = 0;
                sErrMsg = "";
                while (true)
                {
                    try
                    {
                        iNowCount++;
                        byte[] bTemp = myClient.UploadData(sPostUrl, bDataAll_over);
                        string sTemp = System.Text.Encoding.GetEncoding("gb2312").GetString(bTemp);
                        if (sTemp != "1") throw new Exception(sTemp);
                        break;
                    }
                    catch (Exception e)
                    {
                        sErrMsg += string.Format("{0}{1}\r\n", iNowCount, e.Message);
                        if (iNowCount > iRetryCount) throw new Exception(sErrMsg);
                        SetLabel(tslblProgress, string.Format("E:{0}{1}", iNowCount, e.Message));
                        Thread.Sleep(1000);
                    }
                }
                #endregion


                string sRootDir = GetSvrRootDir(sBaseUrl);
                string sZipFileName = Path.Combine(sRootDir, sfilefullname);
                string sFileNameNoEx = Path.Combine(Path.GetDirectoryName(sZipFileName), Path.GetFileNameWithoutExtension(sZipFileName));
                SvrUnZip(sZipFileName, sFileNameNoEx, sBaseUrl);
                ShowMsg("上传完毕");
                CloseForm();

            }
            catch (System.Exception e)
            {
                ShowMsg(e.ToString());
                SetButtonEnable(btnUpFiles, true);
                SetButtonEnable(btnClearFiles, true);
                SetButtonEnable(btnAddFiles, true);
                SetButtonEnable(btnAddDir, true);
            }
            finally
            {
                if (fs != null) fs.Close();
                myClient.Dispose();
                // The first source path marks a file that was sent as-is and must not be deleted.
                // Any other name is a temporary zip.
                if (myFileName != sSourceFiles[0])
                {
                    //删除临时的压缩文件
                    WriteUpLog(sLogFileName, "开始删除临时文件|" + myFileName);
                    try
                    {
                        File.Delete(myFileName);
                        WriteUpLog(sLogFileName, "开始删除临时文件|成功");
                    }
                    catch(Exception ex)
                    {
                        WriteUpLog(sLogFileName, "开始删除临时文件|失败" + ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 从本机配置文件中读取每次传送的字节数
        /// </summary>
        /// <returns></returns>
        private long ReadSendLength()
        {
            // A missing file is created with 65535 and that value is returned. Unparsable text
            // keeps 65535 through the swallowed exception.
            long lWriteCnt = 65535;
            string sPath = @"c:\windows\system32\BestUpFileLength.txt";
            if (File.Exists(sPath))
            {
                StreamReader sr = new StreamReader(sPath);
                try
                {
                    try
                    {
                        lWriteCnt = Convert.ToInt32(sr.ReadToEnd());
                    }
                    catch { }
                }
                finally
                {
                    sr.Close();
                }
            }
            else
            {
                //创建默认的配置文件
                StreamWriter sw = new StreamWriter(sPath, false);
                try
                {
                    sw.Write("65535");
                }
                finally
                {
                    sw.Close();
                }
            }

            // Values outside 4096..6553500 fall back to 4096, not to the default. For example,
            // 1000 becomes 4096.
            if (lWriteCnt < 4096 || lWriteCnt > 6553500)
            {
                lWriteCnt = 4096;
            }
            return lWriteCnt;
        }
       
        /// <summary>
        /// 获取服务器根目录
        /// </summary>
        /// <param name="_Url"></param>
        /// <returns></returns>
        public string GetSvrRootDir(string _Url)
        {
            return GetSvrMgrXml(_Url, "CurrDir");
        }
        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="sZipFileName"></param>
        /// <param name="sDir"></param>
        /// <param name="_Url"></param>
        public void SvrUnZip(string sZipFileName, string sDir, string _Url)
        {
            GetSvrMgrXml(_Url, "UnZip", sZipFileName, sDir);
        }
        /// <summary>
        /// The request is
        /// &lt;root&gt;&lt;a&gt;kind&lt;/a&gt;&lt;sp&gt;param&lt;/sp&gt;...&lt;/root&gt;, encrypted
        /// as a whole. The reply is decoded as gb2312 and returned unparsed.
        /// </summary>
        private string GetSvrMgrXml(string _Url, string sKind, params string[] arrParam)
        {
            WebClient myClient = new WebClient();
            string sUrl = _Url + "/sxtsz/fmudmg.ashx";
            XmlDocument oXmlDoc = new XmlDocument();
            XmlNode oXmlNodeHead = oXmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "xml", "");
            oXmlNodeHead.Value = "version=\"1.0\" encoding=\"GBK\"";
            oXmlDoc.AppendChild(oXmlNodeHead);

            XmlNode oXmlNodeRoot = oXmlDoc.CreateNode(XmlNodeType.Element, "root", "");
            List<string[]> lst = new List<string[]>();
            lst.Add(new string[] { "a", sKind });
            foreach (string s in arrParam) lst.Add(new string[] { "sp", s });
            foreach (string[] ss in lst)
            {
                XmlNode oXmlNode = oXmlDoc.CreateNode(XmlNodeType.Element, ss[0], "");
                oXmlNode.InnerText = ss[1];
                oXmlNodeRoot.AppendChild(oXmlNode);
            }
            oXmlDoc.AppendChild(oXmlNodeRoot);
            byte[] bDataAll = BestRSA.NewRSAEncrypt(Encoding.GetEncoding("gb2312").GetBytes(oXmlDoc.OuterXml));
            byte[] bTemp;
            // The client is disposed after this single request.
            using (myClient) bTemp = myClient.UploadData(sUrl, bDataAll);
            return Encoding.GetEncoding("gb2312").GetString(bTemp);
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="sSourceFiles">源文件集合</param>
        /// <returns></returns>
        public string ZipFilesDir(string[] sSourceFiles)
        {
            //压缩程度
            int iLevel = 0;
            //每次读取缓存大小=步长*1024
            int Step = 512;
            int ReadCache = Step * 1024;
            // GetTempFileName already creates an empty file, and FileMode.Create truncates it.
            string sTempFileName = Path.GetTempFileName();
            FileStream ZipFile = new FileStream(sTempFileName, FileMode.Create);
            try
            {
                ZipOutputStream ZipStream = new ZipOutputStream(ZipFile);
                // Level 0 stores entries without compressing them.
                ZipStream.SetLevel(iLevel); //0-9, 9 being the highest compression
                byte[] Buffer = new byte[ReadCache];
                //目录展开为其下所有文件,压缩包内路径从目录的上级算起
                List<string> lstFiles = new List<string>();
                List<string> lstNames = new List<string>();
                foreach (string sSource in sSourceFiles)
                {
                    if (!Directory.Exists(sSource))
                    {
                        lstFiles.Add(sSource);
                        // Plain files keep only their name, so two files with the same name from
                        // different folders give two entries with one name.
                        lstNames.Add(Path.GetFileName(sSource));
                        continue;
                    }
                    // Trimming the trailing separator keeps GetDirectoryName from returning the
                    // folder itself. For "C:\data\photos\", sParent is "C:\data", so
                    // "C:\data\photos\a\b.jpg" becomes entry "photos/a/b.jpg".
                    string sParent = Path.GetDirectoryName(sSource.TrimEnd('\\', '/'));
                    foreach (string sFile in Directory.GetFiles(sSource, "*", SearchOption.AllDirectories))
                    {
                        lstFiles.Add(sFile);
                        lstNames.Add(ZipEntry.CleanName(sFile.Substring(sParent.Length)));
                    }
                }
                for (int i = 0; i < lstFiles.Count; i++)
                {
                    FileInfo Fi = new FileInfo(lstFiles[i]);
                    string sFileName = lstNames[i];
                    ZipEntry Entry = new ZipEntry(sFileName);
                    Entry.DateTime = DateTime.Now;
                    // The declared size must match the bytes written. A file that changes size
                    // while being read fails the zip.
                    Entry.Size = Fi.Length;
                    ZipStream.PutNextEntry(Entry);
                    long Count = 0;
                    using (FileStream Fs = File.OpenRead(lstFiles[i]))
                    {
                        int BytesRead;
                        do
                        {
                            BytesRead = Fs.Read(Buffer, 0, Buffer.Length);
                            // The last pass writes zero bytes, which adds nothing to the entry.
                            ZipStream.Write(Buffer, 0, BytesRead);
                            Count += BytesRead;
                            SetLabel(tslblProgress, string.Format("压缩文件{0}:{1}",
                                Path.GetFileName(Fi.FullName), Fi.Length - Count));
                        }
                        while (BytesRead > 0);
                    }
                }
                ZipStream.Finish();
                ZipStream.Close();
            }
            catch
            {
                // A failed zip closes and deletes its temporary file before rethrowing, so the
                // caller gets no path to clean up.
                ZipFile.Close();
                File.Delete(sTempFileName);
                throw;
            }
            finally
            {
                ZipFile.Close();
            }
            return sTempFileName;
        }

        /// <summary>
        /// 辅助文件头
        /// </summary>
        /// <param name="sFileName">原文件名称</param>
        /// <param name="lFileSize">文件大小</param>
        /// <returns>发送数据的二进制流</returns>
        private byte[] GetOverByte(string sFileName, long lFileSize)
        {
            //------发送包含header的数据
            XmlDocument oXmlDoc = new XmlDocument();
            XmlNode oXmlNodeHead = oXmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "xml", "");
            oXmlNodeHead.Value = "version=\"1.0\" encoding=\"GBK\"";
            oXmlDoc.AppendChild(oXmlNodeHead);
            XmlNode oXmlNodeRoot = oXmlDoc.CreateNode(XmlNodeType.Element, "BSUF", "");
            XmlNode oXmlNodeItem = oXmlDoc.CreateNode(XmlNodeType.Element, "FI", "");
            XmlElement oXmlElement = (XmlElement)oXmlNodeItem;
            oXmlElement.SetAttribute("FileName", sFileName);
            oXmlElement.SetAttribute("FileSize", lFileSize.ToString());
            oXmlNodeRoot.AppendChild(oXmlNodeItem);
            oXmlDoc.AppendChild(oXmlNodeRoot);
            return BestRSA.NewRSAEncrypt(System.Text.Encoding.UTF8.GetBytes(oXmlDoc.OuterXml));
        }
        /// <summary>
        /// 设置标签内容
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="s"></param>
        private void SetLabel(ToolStripLabel lbl, string s)
        {
            // These helpers run on the upload thread. Invoke moves the update onto the UI thread
            // and blocks until it is done.
            this.Invoke((MethodInvoker)delegate { lbl.Text = s; });
        }
        /// <summary>
        /// 按钮是否可用
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="bV"></param>
        private void SetButtonEnable(Button btn, bool bV)
        {
            this.Invoke((MethodInvoker)delegate { btn.Enabled = bV; });
        }
        /// <summary>
        /// 关闭本窗口
        /// </summary>
        private void CloseForm()
        {
            // Setting DialogResult on a modal form closes it.
            this.Invoke((MethodInvoker)delegate { this.DialogResult = DialogResult.OK; });
        }
        /// <summary>
        /// 设置进入条
        /// </summary>
        /// <param name="pBar"></param>
        private void SetPBar(ToolStripProgressBar pBar, int iCurr, int iMax)
        {
            // Maximum is set before Value so the value is always inside the range.
            this.Invoke((MethodInvoker)delegate { pBar.Maximum = iMax; pBar.Value = iCurr; });
        }
        /// <summary>
        /// 消息提示
        /// </summary>
        /// <param name="sMsg">消息内容</param>
        private void ShowMsg(string sMsg)
        {
            this.Invoke((MethodInvoker)delegate { MessageBox.Show(sMsg); });
        }
        /// <summary>
        /// 添加文件事件
        /// </summary>
        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            AddFiles();
        }
        
        /// <summary>
        /// 选择待上传的文件
        /// 预置主路径
        /// </summary>
        private bool AddFiles()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (sfileext == "")
                openFileDialog.Multiselect = true;
            else
            {
                openFileDialog.Multiselect = false;
                // An extension such as ".pdf" gives the filter "*.pdf|*.pdf".
                openFileDialog.Filter = string.Format("*{0}|*{0}",sfileext);
            }
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Nodes are keyed by their path, so a path already in the list is not added twice.
                foreach (string sFileName in openFileDialog.FileNames)
                    if (!tvFiles.Nodes.ContainsKey(sFileName))
                        tvFiles.Nodes.Add(sFileName, sFileName);
                //---如果不能启动选择目录,则直接上传
                if (!this.bEnableSelDir) btnUpFiles_Click(null, null);
                return true;
            }
            else
            {
                // Cancelling the picker closes the whole form.
                Close();
                return false;
            }
        }

        private void btnAddDir_Click(object sender, EventArgs e)
        {
            AddDir();
        }

        private void AddDir()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (!tvFiles.Nodes.ContainsKey(dlg.SelectedPath))
                    tvFiles.Nodes.Add(dlg.SelectedPath, dlg.SelectedPath);
            }
        }

       
        /// <summary>
        /// 清除被勾选的文件
        /// </summary>
        private void btnClearFiles_Click(object sender, EventArgs e)
        {
            int iCnt = 0;
            // Walking backwards keeps RemoveAt from shifting nodes that have not been visited yet.
            for (int i = tvFiles.Nodes.Count - 1; i > -1; i--)
            {
                //被勾选,则删除它
                if (tvFiles.Nodes[i].Checked)
                {
                    iCnt++;
                    tvFiles.Nodes.RemoveAt(i);
                }
            }
            if (iCnt == 0) MessageBox.Show("您没有勾选文件");
        }
        /// <summary>
        /// 开始上传
        /// </summary>
        private void btnUpFiles_Click(object sender, EventArgs e)
        {
            if (tvFiles.Nodes.Count == 0)
                MessageBox.Show("请先添加文件");
            else
            {
                btnAddFiles.Enabled = false;
                btnAddDir.Enabled = false;
                btnClearFiles.Enabled = false;
                btnUpFiles.Enabled = false;
                string[] sSourceFiles = new string[tvFiles.Nodes.Count];
                for (int i = 0; i < tvFiles.Nodes.Count; i++) sSourceFiles[i] = tvFiles.Nodes[i].Text;
                Thread trdUp = new Thread(new ParameterizedThreadStart(ThreadUp));
                // A background thread does not keep the process alive if the form is closed during
                // an upload.
                trdUp.IsBackground = true;
                trdUp.Start(sSourceFiles);
            }
        }
        /// <summary>
        /// 加载文件列表
        /// </summary>
        private void FormUpFile_Load(object sender, EventArgs e)
        {
            btnAddDir.Visible = bEnableSelDir;
            if (!bEnableSelDir)
            {
                AddFiles();
            }
            else
            {
                //----选择添加文件或者目录,如果选择否则关闭
                FormUpFileSelect frm = new FormUpFileSelect(bEnableSelDir);
                // OK picks files, Yes picks a directory, and any other result closes the form.
                switch (frm.ShowDialog())
                {
                    case DialogResult.OK:
                        AddFiles();
                        break;
                    case DialogResult.Yes:
                        AddDir();
                        break;
                    default:
                        Close();
                        break;
                }
            }
        }
        /// <summary>
        /// 访问的服务器地址
        /// </summary>
        private string sBaseUrl;
        /// <summary>
        /// 上传地址
        /// </summary>
        private string sPostUrl;
        //文件名
        private string sSvrFileName;
        //存储路径
        private string sFilePath;
        //能否修改目录
        private bool bEnableSelDir;
        //文件扩展名，如果为空就正常上传，如果不为空就上传文件扩展名匹配的文件
        private string sfileext;

        private string sCertName = ""; //证书名称
        private string sCA = "";//CA供应商，如果为HBCA就是压缩文件后在上传
    }
}
