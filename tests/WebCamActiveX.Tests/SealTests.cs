using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using WebCamActiveX;
using Xunit;

public class SealTests
{
    private static Site SealSite()
    {
        Site site = new Site();
        // One user, whose password the tests type in.
        File.WriteAllText(Path.Combine(site.sRoot, "users.txt"), "张三 密码1\n", Encoding.UTF8);
        Directory.CreateDirectory(Path.Combine(site.sRoot, "Seal"));
        Color[] arrColor = { Color.Red, Color.Blue };
        for (int i = 0; i < 2; i++)
            using (Bitmap bmp = new Bitmap(40 + i, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(arrColor[i]);
                // Saved as 0.gif and 1.gif, the names passed as "0.gif|1.gif".
                bmp.Save(Path.Combine(site.sRoot, "Seal", i + ".gif"), ImageFormat.Gif);
            }
        return site;
    }

    [Fact]
    public void RightPassword_ThenTheSecondSeal_IsCopiedToTheTempFile()
    {
        using (Site site = SealSite())
        {
            string sTmpFile = Path.Combine(Site.NewDir(), "seal.gif");
            int iShown = 0;
            bool bResult = false;
            Dialogs.Run(() => bResult = new WebCam().SelectSeal("张三", site.sUrl, sTmpFile, "0.gif|1.gif"),
                Dialogs.On("FormOfficeSealLogin", f =>
                {
                    Dialogs.Get<TextBox>(f, "txtPwd").Text = "密码1";
                    Dialogs.Click(f, "btnOK");
                }),
                Dialogs.On("FormOfficeSeal", f =>
                {
                    ListView lv = Dialogs.Get<ListView>(f, "lvSeal");
                    iShown = lv.Items.Count;
                    // The second item must bring 1.gif, not 0.gif.
                    lv.Items[1].Selected = true;
                    Dialogs.Click(f, "btnOK");
                }));

            Assert.True(bResult);
            Assert.Equal(2, iShown);
            Assert.Equal(File.ReadAllBytes(Path.Combine(site.sRoot, "Seal", "1.gif")), File.ReadAllBytes(sTmpFile));
        }
    }

    [Fact]
    public void WrongPassword_KeepsTheLoginOpen_AndCancelReturnsFalse()
    {
        using (Site site = SealSite())
        {
            string sTmpFile = Path.Combine(Site.NewDir(), "seal.gif");
            File.WriteAllText(sTmpFile, "old");
            string sMsg = null;
            bool bResult = true;
            Dialogs.Run(() => bResult = new WebCam().SelectSeal("张三", site.sUrl, sTmpFile, "0.gif|1.gif"),
                Dialogs.On("FormOfficeSealLogin", f =>
                {
                    Dialogs.Get<TextBox>(f, "txtPwd").Text = "密码2";
                    Dialogs.Click(f, "btnOK");
                }),
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }),
                Dialogs.On("FormOfficeSealLogin", f => Dialogs.Click(f, "button2")));

            Assert.Equal("密码错误", sMsg);
            Assert.False(bResult);
            // Cancelling leaves the temp file as it was.
            Assert.Equal("old", File.ReadAllText(sTmpFile));
        }
    }

    [Fact]
    public void Login_SendsTheHash_AndNotThePassword()
    {
        // A server of the test's own that takes any login, to read the URL the login asks for.
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        string sUrl = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
        tcp.Stop();
        string sRawUrl = null;
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(sUrl);
            listener.Start();
            // BeginGetContext is called once, so only the first request is answered.
            listener.BeginGetContext(ar =>
            {
                HttpListenerContext ctx = listener.EndGetContext(ar);
                sRawUrl = ctx.Request.RawUrl;
                byte[] bOK = Encoding.ASCII.GetBytes("OK");
                ctx.Response.OutputStream.Write(bOK, 0, bOK.Length);
                ctx.Response.Close();
            }, null);
            // An empty seal list is given, and the seal form is cancelled with button2.
            Dialogs.Run(() => new WebCam().SelectSeal("张三", sUrl, Path.Combine(Site.NewDir(), "seal.gif"), ""),
                Dialogs.On("FormOfficeSealLogin", f =>
                {
                    Dialogs.Get<TextBox>(f, "txtPwd").Text = "secret1";
                    Dialogs.Click(f, "btnOK");
                }),
                Dialogs.On("FormOfficeSeal", f => Dialogs.Click(f, "button2")));
        }

        // Only the request path and the absence of the plain password are checked.
        Assert.StartsWith("/ShowCzySeal.ashx?s=", sRawUrl);
        Assert.DoesNotContain("secret1", sRawUrl);
    }

    [Fact]
    public void UnreachableServer_IsReported_AndTheLoginStaysOpen()
    {
        string sUrl;
        // The site is disposed at once, so its URL points at a port nobody listens on.
        using (Site site = new Site()) sUrl = site.sUrl;
        string sMsg = null;
        bool bResult = true;
        Dialogs.Run(() => bResult = new WebCam().SelectSeal("张三", sUrl, Path.Combine(Site.NewDir(), "seal.gif"), "0.gif"),
            Dialogs.On("FormOfficeSealLogin", f =>
            {
                Dialogs.Get<TextBox>(f, "txtPwd").Text = "密码1";
                Dialogs.Click(f, "btnOK");
            }),
            Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }),
            Dialogs.On("FormOfficeSealLogin", f => Dialogs.Click(f, "button2")));

        // Any message will do, since its text depends on the network error.
        Assert.NotEmpty(sMsg);
        Assert.False(bResult);
    }
}
