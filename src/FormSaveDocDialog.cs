/*
 * A modal progress dialog that builds an XML upload package and sends it in chunks from a
 * background thread. The constructor writes an ID, a signature, a revision count, an optional
 * Base64 zip of the saved document and optional signing data into an XML file under
 * SysSet.sTempDir. It keeps that file's path in sUploadFile. On Load, ThreadUp is started through
 * myUpFile whenever that path is set. ThreadUp posts each chunk with its offset, the total length
 * and a per-run temporary name, retries each chunk, and reports progress through the Invoke
 * helpers, since the worker thread must not touch controls directly.
 */
using System;
using System.Windows.Forms;

using System.Net;

using System.Text;


using System.Threading;
using System.Xml;
using System.IO;

namespace WebCamActiveX
{
    /// <summary>
    /// 用于Web上传文件
    /// </summary>
    public class FormSaveDocDialog : Form
    {
        #region 实例化属性

        /// <summary>
        /// Path of the generated package; null when building it failed, which Load reads as nothing
        /// to upload.
        /// </summary>
        private string sUploadFile;
        /// <summary>
        /// Set in the constructor to the caller's base URL plus a slash and the handler name.
        /// </summary>
        private string sUploadUrl;

        public System.Windows.Forms.Label tslblProgress;
        public System.Windows.Forms.ProgressBar tsPBar;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.Button btnReUp;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造属性

        /// <summary>
        /// Builds the upload package as an XML file; on any error the message is shown and
        /// sUploadFile is left unset, so the dialog only offers to close.
        /// </summary>
        public FormSaveDocDialog(string _sUploadUrl, string sID, string sKeyMac, string sGetRevCount,
            string sSaveTmpFile, string signedData, string sSKI, string username)
        {
            try
            {
                InitializeComponent();
                // The title shows the chunk size in bytes that ThreadUp will use.
                this.Text += string.Format("({0})", SysSet.iUpByteCount);
                sUploadUrl = _sUploadUrl;
                btnReUp.Enabled = false;
                btnClose.Enabled = false;
                tsPBar.Value = 0;
                tsPBar.Maximum = 100;
                tslblProgress.Text = "";
                if (sUploadUrl[sUploadUrl.Length - 1] != '/') sUploadUrl += "/";
                sUploadUrl += "bstSaveDocThread.ashx";

                //组xm上传_开始(配合CDocSaveThread.cs)
                XmlDocument doc = new XmlDocument();
                XmlNode process = doc.CreateNode(XmlNodeType.XmlDeclaration, "xml", "");
                // XmlDocument.Save writes the file in the encoding named by this declaration.
                process.Value = "version=\"1.0\" encoding=\"GBK\"  standalone=\"no\"";
                doc.AppendChild(process);
                XmlNode root1 = doc.CreateNode(XmlNodeType.Element, "root", "");
                XmlNode node = doc.CreateNode(XmlNodeType.Element, "ID", "");
                node.InnerText = sID;
                root1.AppendChild(node);
                node = doc.CreateNode(XmlNodeType.Element, "sign", "");
                node.InnerText = sKeyMac;
                root1.AppendChild(node);
                node = doc.CreateNode(XmlNodeType.Element, "revCount", "");
                node.InnerText = sGetRevCount;
                root1.AppendChild(node);

                // The document is zipped in memory as a single entry and Base64-encoded, so the
                // binary fits in element text.
                if (sSaveTmpFile != null)
                {
                    node = doc.CreateNode(System.Xml.XmlNodeType.Element, "FileContent", "");
                    byte[] bFileContent = BestZip.ZipFiles(new string[] { sSaveTmpFile });
                    node.InnerText = Convert.ToBase64String(bFileContent);
                    root1.AppendChild(node);
                }

                // The three signing elements are written together, and only when both signedData
                // and sSKI are non-null.
                if (signedData != null && sSKI != null)
                {
                    node = doc.CreateNode(System.Xml.XmlNodeType.Element, "CASignedData", "");
                    node.InnerText = signedData;
                    root1.AppendChild(node);
                    node = doc.CreateNode(System.Xml.XmlNodeType.Element, "CASKI", "");
                    node.InnerText = sSKI;
                    root1.AppendChild(node);
                    node = doc.CreateNode(System.Xml.XmlNodeType.Element, "username", "");
                    node.InnerText = username;
                    root1.AppendChild(node);
                }

                doc.AppendChild(root1);
                // A dash-free GUID gives each package a unique name in the temp folder.
                sUploadFile = Path.Combine(SysSet.sTempDir, Guid.NewGuid().ToString("N")) + ".xml";
                doc.Save(sUploadFile);
                //组xm上传_结束
            }
            catch (Exception ex)
            {
                MessageBox.Show("1:" + ex.ToString());
                sUploadFile = null;
            }


        }
        #endregion

        #region 上传函数


        /// <summary>
        /// 上传函数
        /// </summary>

        private void myUpFile()
        {
            try
            {
                // A background thread keeps the UI thread free to repaint progress and does not
                // keep the process alive on exit.
                new Thread(new ThreadStart(ThreadUp)) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                ShowMsg("2:" + ex.Message);
            }
        }
        private void ThreadUp()
        {
            try
            {
                // Both buttons stay disabled while a run is in progress, so a second run cannot
                // start and the dialog cannot close mid-upload.
                SetButtonEnable(btnReUp, false);
                SetButtonEnable(btnClose, false);
                SetLabel(tslblProgress, "Begin");

                // Sent as id with every chunk of this run; a retry through btnReUp starts again at
                // position 0 under a new name.
                string sTempFileName = string.Format("~{0}.xml", Guid.NewGuid().ToString("N"));

                #region 方法2(自动拆分文件，分次上传)
                //打开上传文件
                FileStream fs = new FileStream(sUploadFile, FileMode.Open, FileAccess.Read);
                WebClient c = new WebClient();
                try
                {
                    #region
                    int retryCount = 10;
                    long totallen = fs.Length;
                    // The chunk size is capped at the file length, so a small file goes up in one
                    // request. A 250,000-byte file with 100,000-byte chunks goes up as 100,000,
                    // 100,000 and 50,000 bytes.
                    long readlen = SysSet.iUpByteCount;//每块大小
                    if (readlen > totallen) readlen = totallen;
                    byte[] buffer = new byte[readlen];
                    //开始读取
                    int readbyte = fs.Read(buffer, 0, buffer.Length);
                    double iTimeSpanSeconds = 0;
                    long position = 0;//开始位置
                    int iSend = 0;//已发送次数(每块传送)
                    string sNetError = "";
                    DateTime beginDateTime = DateTime.Now;//设置开始读的时间
                    int iBlockSum = 0;
                    // An empty package gives a zero-length buffer, so Read returns 0 and the loop
                    // is skipped straight to the completion message.
                    while (readbyte > 0)
                    {
                        iBlockSum++;
                        iSend = 0;//已发送次数(每块传送)
                        sNetError = "";//记录上传错误(每块传送)
                        // A reply of "1" means the chunk was accepted. Any other reply or any
                        // network error counts as a failed attempt, and the chunk is re-sent from
                        // the same position.
                        while (true)//上传一块直至成功
                        {
                            try
                            {
                                iSend++;
                                string sReturnValue = Encoding.GetEncoding("gb2312").GetString(c.UploadData(string.Format("{0}?pos={1}&totallen={2}&id={3}",
                                    sUploadUrl, position, totallen, sTempFileName), buffer));
                                if (sReturnValue == "1") break;
                                else throw new Exception(sReturnValue);
                            }
                            catch (Exception ex)
                            {
                                sNetError += string.Format("{0}{1}\r\n", iSend, ex.Message);
                                // After the eleventh failed attempt at one chunk, the collected
                                // messages abort the whole run through the catch below.
                                if (iSend > retryCount) throw new Exception(sNetError);
                                SetLabel(tslblProgress, string.Format("U:{0}{1}\r\n", iSend, ex.Message));
                                // One second between attempts.
                                Thread.Sleep(1000);
                                continue;
                            }
                        }
                        //计算变量
                        iTimeSpanSeconds = DateTime.Now.Subtract(beginDateTime).TotalSeconds;
                        // Advancing by the bytes actually read keeps pos equal to the offset of
                        // the next chunk.
                        position = position + readbyte;
                        decimal decKBS = 0;
                        // 3 MB sent in 2 s gives 3072 / 2 = 1536 KB/s.
                        if (iTimeSpanSeconds > 0) decKBS = Convert.ToDecimal(position / 1024.0 / iTimeSpanSeconds);
                        decimal decprocess = Convert.ToDecimal(position) * 100.0M / totallen;
                        string sTimeSpan = "00:00:00";
                        if (decKBS == 0) sTimeSpan = "--:--:--";
                        else
                        {
                            // Remaining seconds are remaining bytes divided by the average rate.
                            // With 3 MB of 9 MB sent in 2 s: 6 MB / 1.5 MB/s = 4 s, shown as
                            // 00:00:04.
                            double iSeconds = (totallen - position) / (position / iTimeSpanSeconds);
                            TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(iSeconds));
                            sTimeSpan = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
                        }
                        //监测均衡处理
                        double iKJ = 0;
                        int iSleep = 0;
                        // Throttling starts after five chunks. iKJ is the average number of chunks
                        // per second; above 1 the thread sleeps (iKJ − 1) × 1000 ms. For example,
                        // 12 chunks in 8 s gives 1.5 and a 500 ms sleep, pulling the pace back
                        // toward one chunk per second.
                        if (iBlockSum > 5 && iTimeSpanSeconds > 0)
                        {
                            iKJ = iBlockSum / iTimeSpanSeconds;//当前算法为每块以后当前的平均速度
                            if (iKJ > 1) iSleep = Convert.ToInt32((iKJ - 1) * 1000);//提速了，休息(提速的幅度*1000)
                        }
                        // iKJ × 10 is the average number of requests per ten seconds that the
                        // label reports.
                        string sInfo = string.Format("{0:0.0},{1},{2:0.0},{3}", iKJ * 10, iBlockSum, iTimeSpanSeconds, iSleep);

                        SetLabel(tslblProgress, string.Format("进度{0:0.00}%,{1:N0}/{2:N0},\r\n速度:{3}KB/s,剩余时间:{4}\r\n本次读取字节:{5},请求数(10s):{6}",
                            decprocess, position, totallen, decKBS.ToString("#.##0").PadLeft(10, ' '), sTimeSpan, readbyte, sInfo));
                        SetPBar(tsPBar, System.Convert.ToInt32(decprocess), 100);

                        if (iSleep > 0) Thread.Sleep(iSleep);//上传太快，强制客户端等待一段时间

                        // The last chunk shrinks to the bytes left; a fresh buffer of that size is
                        // sent so no stale bytes from the previous chunk go out.
                        if (totallen - position < readlen) readlen = totallen - position;
                        buffer = new byte[readlen];
                        readbyte = fs.Read(buffer, 0, buffer.Length);
                    }
                    #endregion
                    // Reached only after every chunk has been acknowledged with "1".
                    SetButtonText(btnClose, "上传完毕，点击关闭");
                    SetButtonEnable(btnClose, true);
                }
                catch (Exception ex)
                {
                    // Upload failures, including exhausted retries, re-enable both buttons so the
                    // user can retry or close.
                    ShowMsg(ex.Message);
                    SetButtonEnable(btnReUp, true);
                    SetButtonEnable(btnClose, true);
                }
                finally
                {
                    // Runs on success and on failure, releasing the package file and the WebClient
                    // before any retry reopens them.
                    fs.Close();
                    c.Dispose();
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Catches failures before the upload loop, such as the package file failing to
                // open.
                ShowMsg("3:" + ex.Message);
                SetButtonEnable(btnReUp, true);
                SetButtonEnable(btnClose, true);
            }
        }
        #endregion

        #region trdLabel
        /// <summary>
        /// Invoke runs the update on the form's UI thread and blocks the worker until it finishes;
        /// each helper below follows the same pattern.
        /// </summary>
        private void SetLabel(Label lbl, string s)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                lbl.Text = s;
            }));
        }
        #endregion

        private void SetButtonEnable(Button btn, bool bV)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                btn.Enabled = bV;
            }));
        }
        private void SetButtonText(Button btn, string s)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                btn.Text = s;
            }));
        }
        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it.
        /// </summary>
        private void CloseForm()
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                this.DialogResult = DialogResult.OK;
            }));
        }
        private void ShowMsg(string sMsg)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                MessageBox.Show(sMsg);
            }));
        }
        private void SetPBar(System.Windows.Forms.ProgressBar pBar, int iCurr, int iMax)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                // Maximum is set before Value so that a value above the old maximum is accepted;
                // iCurr must still lie between 0 and iMax.
                pBar.Maximum = iMax;
                pBar.Value = iCurr;
            }));
        }
        private void FormSaveDocDialog_Load(object sender, EventArgs e)
        {
            // When the package could not be built, only Close is enabled and no upload starts.
            if (sUploadFile == null) btnClose.Enabled = true;
            else myUpFile();
        }
        /// <summary>
        /// Updates the label, the log and the bar from WebClient progress arguments; any exception
        /// is swallowed so a display error cannot stop the upload.
        /// </summary>
        private void c_UploadProgress(object sender, System.Net.UploadProgressChangedEventArgs e)
        {
            try
            {
                tslblProgress.Text = string.Format("【正在上传】百分比:{0}%,{1:N0}/{2:N0}",
                    e.ProgressPercentage, e.BytesSent, e.TotalBytesToSend);

                txtLog.Text += string.Format("{0:yyyy-MM-dd HH:mm:ss}|{1}\r\n", DateTime.Now, tslblProgress.Text);
                tsPBar.Value = e.ProgressPercentage;
                this.Update();
            }
            catch
            {
            }
        }
        /// <summary>
        /// A server reply of "OK" counts as saved and the dialog closes; an error keeps it open
        /// with retry and close enabled, and logs the full exception.
        /// </summary>
        private void c_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            //OK为成功(系统上传时直接反馈)
            if (e.Error == null)
            {
                byte[] retData = e.Result;
                string RetStr = System.Text.Encoding.GetEncoding("gb2312").GetString(retData);
                if (RetStr == "OK")
                {
                    tslblProgress.Text = "保存成功"; 
                    txtLog.Text += string.Format("{0:yyyy-MM-dd HH:mm:ss}|{1}\r\n", DateTime.Now, tslblProgress.Text);
                    MessageBox.Show("保存成功");
                }
                else MessageBox.Show(string.Format("保存失败({0})", RetStr));
                btnClose.Enabled = true;
                Close();
            }
            else
            {
                tslblProgress.Text = "上传失败，请重新上传"; 
                txtLog.Text += string.Format("{0:yyyy-MM-dd HH:mm:ss}|{1}\r\n", DateTime.Now, tslblProgress.Text);
                txtLog.Text += string.Format("{0:yyyy-MM-dd HH:mm:ss}|{1}\r\n", DateTime.Now, e.Error.ToString());
                btnReUp.Enabled = true;
                btnClose.Enabled = true;//还是开启(为了关闭而关系而设置)
            }
        }

        private void btnShowLog_Click(object sender, EventArgs e)
        {
            // Switches between 450 (log box visible) and 137 (log box hidden below the buttons).
            if (this.Height == 450) this.Height = 137;
            else this.Height = 450;
        }

        private void btnReUp_Click(object sender, EventArgs e)
        {
            // Rebuilds nothing: it re-sends the package file already built in the constructor.
            myUpFile();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnClose carries DialogResult.OK, so clicking it closes the modal dialog; with
        /// ControlBox off, the buttons are the only way to close it.
        /// </summary>
        private void InitializeComponent()
        {
            this.tslblProgress = new System.Windows.Forms.Label();
            this.tsPBar = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnReUp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tslblProgress
            // 
            this.tslblProgress.AutoSize = true;
            this.tslblProgress.Location = new System.Drawing.Point(48, 50);
            this.tslblProgress.Name = "tslblProgress";
            this.tslblProgress.Size = new System.Drawing.Size(83, 12);
            this.tslblProgress.TabIndex = 3;
            this.tslblProgress.Text = "tslblProgress";
            // 
            // tsPBar
            // 
            this.tsPBar.Location = new System.Drawing.Point(12, 8);
            this.tsPBar.Name = "tsPBar";
            this.tsPBar.Size = new System.Drawing.Size(612, 28);
            this.tsPBar.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(467, 45);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(141, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(12, 117);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.Size = new System.Drawing.Size(609, 278);
            this.txtLog.TabIndex = 5;
            // 
            // btnShowLog
            // 
            this.btnShowLog.Location = new System.Drawing.Point(12, 45);
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.Size = new System.Drawing.Size(17, 23);
            this.btnShowLog.TabIndex = 6;
            this.btnShowLog.Text = "↓";
            this.btnShowLog.UseVisualStyleBackColor = true;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // btnReUp
            // 
            this.btnReUp.Location = new System.Drawing.Point(354, 45);
            this.btnReUp.Name = "btnReUp";
            this.btnReUp.Size = new System.Drawing.Size(75, 23);
            this.btnReUp.TabIndex = 7;
            this.btnReUp.Text = "重新上传";
            this.btnReUp.UseVisualStyleBackColor = true;
            this.btnReUp.Click += new System.EventHandler(this.btnReUp_Click);
            // 
            // FormSaveDocDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 109);
            this.ControlBox = false;
            this.Controls.Add(this.btnReUp);
            this.Controls.Add(this.btnShowLog);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.tsPBar);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tslblProgress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSaveDocDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "上传进度条";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormSaveDocDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
