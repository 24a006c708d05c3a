// Stand-in for the deployment's web site that hosts the page: the few routes that the
// dialogs of WebCamActiveX call, doing the real work on the bytes they send.
// Usage: mono WebServer.exe PORT ROOT   (listens on http://127.0.0.1:PORT/ and serves ROOT)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using WebCamActiveX;

namespace WebServer
{
    public class Program
    {
        private static readonly Encoding encGB2312 = Encoding.GetEncoding("gb2312");
        private readonly string sRoot;
        private readonly HttpListener listener = new HttpListener();
        //bsuf.aspx:请求标识 -> 已收到的字节
        private readonly Dictionary<string, MemoryStream> dicUpload = new Dictionary<string, MemoryStream>();

        static void Main(string[] args)
        {
            Start(Convert.ToInt32(args[0]), args[1]);
            Console.WriteLine("WebServer ready: http://127.0.0.1:{0}/ serving {1}", args[0], Path.GetFullPath(args[1]));
            Thread.Sleep(Timeout.Infinite);
        }

        private Program(string _sRoot)
        {
            sRoot = _sRoot;
        }

        /// <summary>
        /// 在 127.0.0.1:iPort 上开始服务 sRoot,返回的监听器 Stop 后结束
        /// </summary>
        public static HttpListener Start(int iPort, string _sRoot)
        {
            Program svr = new Program(_sRoot);
            svr.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", iPort));
            svr.listener.Start();
            new Thread(svr.Run) { IsBackground = true }.Start();
            return svr.listener;
        }

        private void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string[] arrUrl = ctx.Request.RawUrl.Split(new char[] { '?' }, 2);
            string sPath = Regex.Replace(arrUrl[0], "/+", "/");
            NameValueCollection query = HttpUtility.ParseQueryString(arrUrl.Length > 1 ? arrUrl[1] : "", encGB2312);
            MemoryStream msBody = new MemoryStream();
            ctx.Request.InputStream.CopyTo(msBody);
            byte[] bBody = msBody.ToArray();

            string sReply;
            try
            {
                switch (sPath)
                {
                    case "/sxtsz/bsuf.aspx":
                        sReply = Bsuf(bBody, query["pos"]);
                        break;
                    case "/sxtsz/fmudmg.ashx":
                        sReply = FileManage(bBody);
                        break;
                    case "/bstSaveDocThread.ashx":
                        sReply = SaveDoc(bBody, Convert.ToInt64(query["pos"]), query["id"]);
                        break;
                    case "/ShowCzySeal.ashx":
                        sReply = CheckSealUser(query["c"], query["s"]);
                        break;
                    default:
                        string sFile = MapPath(Uri.UnescapeDataString(sPath.TrimStart('/')));
                        if (File.Exists(sFile)) Reply(ctx, 200, File.ReadAllBytes(sFile));
                        else Reply(ctx, 404, encGB2312.GetBytes("404"));
                        return;
                }
            }
            catch (Exception ex)
            {
                sReply = ex.Message;
            }
            Reply(ctx, 200, encGB2312.GetBytes(sReply));
        }

        private static void Reply(HttpListenerContext ctx, int iStatus, byte[] bReply)
        {
            ctx.Response.StatusCode = iStatus;
            ctx.Response.ContentType = "text/plain; charset=gb2312";
            ctx.Response.ContentLength64 = bReply.Length;
            ctx.Response.OutputStream.Write(bReply, 0, bReply.Length);
            ctx.Response.Close();
        }

        //相对ROOT的路径,可用反斜杠
        private string MapPath(string sName)
        {
            return Path.Combine(sRoot, sName.Replace('\\', '/'));
        }

        /// <summary>
        /// 分块上传:请求标识(32字节) + 命令(1握手,2数据块,9结束) + 数据
        /// </summary>
        private string Bsuf(byte[] bBody, string sPos)
        {
            string sId = Encoding.UTF8.GetString(bBody, 0, 32);
            byte[] bData = new byte[bBody.Length - 33];
            Array.Copy(bBody, 33, bData, 0, bData.Length);
            if (bBody[32] == 1)
            {
                if (BestRSA.NewRSADecrypt(Convert.ToBase64String(bData)) != sId) return "请求标识校验失败";
                dicUpload[sId] = new MemoryStream();
                return "1";
            }
            if (!dicUpload.ContainsKey(sId)) return "未知的请求标识:" + sId;
            MemoryStream ms = dicUpload[sId];
            if (bBody[32] == 2)
            {
                ms.Position = sPos == null ? ms.Length : Convert.ToInt64(sPos);
                ms.Write(bData, 0, bData.Length);
                return "1";
            }
            if (bBody[32] != 9) return "未知命令:" + bBody[32];

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(BestRSA.NewRSADecrypt(Convert.ToBase64String(bData)));
            XmlElement xeFile = (XmlElement)doc.SelectSingleNode("/BSUF/FI");
            if (Convert.ToInt64(xeFile.GetAttribute("FileSize")) != ms.Length)
                return string.Format("文件大小不符:{0}/{1}", ms.Length, xeFile.GetAttribute("FileSize"));
            string sFile = MapPath(xeFile.GetAttribute("FileName"));
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllBytes(sFile, ms.ToArray());
            dicUpload.Remove(sId);
            return "1";
        }

        /// <summary>
        /// 服务器文件管理:&lt;root&gt;&lt;a&gt;操作&lt;/a&gt;&lt;sp&gt;参数&lt;/sp&gt;...&lt;/root&gt;
        /// </summary>
        private string FileManage(byte[] bBody)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(encGB2312.GetString(Decrypt(bBody)));
            XmlNodeList lstParam = doc.SelectNodes("/root/sp");
            switch (doc.SelectSingleNode("/root/a").InnerText)
            {
                case "CurrDir":
                    return Path.GetFullPath(sRoot);
                case "UnZip":
                    new FastZip().ExtractZip(MapPath(lstParam[0].InnerText), MapPath(lstParam[1].InnerText), null);
                    return "1";
                default:
                    return "未知操作";
            }
        }

        /// <summary>
        /// FormUpFile encrypts GB2312 bytes, and BestRSA.NewRSADecrypt reads its result back as
        /// UTF-8 only, so this decrypts to bytes with the same key.
        /// </summary>
        private static byte[] Decrypt(byte[] bCipher)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString((string)typeof(BestRSA).GetField("sRsaKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            int iBlock = rsa.KeySize / 8;
            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < bCipher.Length; i += iBlock)
            {
                byte[] bBlock = new byte[Math.Min(iBlock, bCipher.Length - i)];
                Array.Copy(bCipher, i, bBlock, 0, bBlock.Length);
                byte[] bPlain = rsa.Decrypt(bBlock, false);
                ms.Write(bPlain, 0, bPlain.Length);
            }
            return ms.ToArray();
        }

        //保存文档:把本块写到文件 id 的 pos 处
        private string SaveDoc(byte[] bBody, long lPos, string sId)
        {
            using (FileStream fs = new FileStream(Path.Combine(sRoot, sId), FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Position = lPos;
                fs.Write(bBody, 0, bBody.Length);
            }
            return "1";
        }

        /// <summary>
        /// 印章用户:users.txt 中有"用户 密码",且 s 与 FormOfficeSealLogin 由该密码算出的散列相同
        /// </summary>
        private string CheckSealUser(string sUser, string sHash)
        {
            string sUsers = Path.Combine(sRoot, "users.txt");
            string[] arrLine = File.Exists(sUsers) ? File.ReadAllLines(sUsers, Encoding.UTF8) : new string[0];
            HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes("YOUR-HMAC-KEY-PLACEHOLDER"));//密钥,与客户端相同
            foreach (string sLine in arrLine)
            {
                if (!sLine.StartsWith(sUser + " ")) continue;
                string sMac = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(sUser + sLine.Substring(sUser.Length + 1))));
                if (sHash == BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sMac))).Replace("-", "")) return "OK";
            }
            return "用户名或密码错误";
        }
    }
}
