using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using WebCamActiveX;
using Xunit;

public class SaveDocTests
{
    /// <summary>
    /// Saves a document through the control in chunks of 20000 bytes, and waits until the
    /// dialog can be closed. Returns the close button's text.
    /// </summary>
    private static string SaveDoc(Site site, string sDoc, string sSignedData, string sSKI, params Dialogs.Step[] arrFirst)
    {
        string sButton = null;
        // SysSet.iUpByteCount is static, so the old chunk size is kept here and put back below.
        int iOld = SysSet.iUpByteCount;
        // A zip of 50000 random bytes doesn't shrink, so at 20000 bytes it spans at least three
        // chunks.
        SysSet.iUpByteCount = 20000;
        try
        {
            Dialogs.Run(() => new WebCam().SaveDoc(site.sUrl, "1001", "mac", "3", sDoc, sSignedData, sSKI, "张三"),
                arrFirst.Concat(new Dialogs.Step[] { Dialogs.On("FormSaveDocDialog", f =>
                {
                    sButton = Dialogs.Get<Button>(f, "btnClose").Text;
                    Dialogs.Click(f, "btnClose");
                }, f => Dialogs.Get<Button>(f, "btnClose").Enabled) }).ToArray());
        }
        finally
        {
            // Restored in finally, so a failing dialog step doesn't leave the small chunk size for
            // other tests.
            SysSet.iUpByteCount = iOld;
        }
        return sButton;
    }

    private static XmlDocument Uploaded(Site site)
    {
        XmlDocument doc = new XmlDocument();
        // Single() requires exactly one "~*.xml" package in the root, so a second or missing
        // package fails the test.
        doc.Load(Directory.GetFiles(site.sRoot, "~*.xml").Single());
        return doc;
    }

    private static string NewDoc(byte[] bData)
    {
        string sDoc = Path.Combine(Site.NewDir(), "a.doc");
        // The fixed seed gives the same bytes on every run.
        new Random(4).NextBytes(bData);
        File.WriteAllBytes(sDoc, bData);
        return sDoc;
    }

    [Fact]
    public void Document_IsPutTogetherOnTheServer_AsTheXmlPackage()
    {
        using (Site site = new Site())
        {
            byte[] bData = new byte[50000];
            string sDoc = NewDoc(bData);

            Assert.Equal("上传完毕，点击关闭", SaveDoc(site, sDoc, null, null));

            XmlDocument doc = Uploaded(site);
            Assert.Equal("1001", doc.SelectSingleNode("/root/ID").InnerText);
            Assert.Equal("mac", doc.SelectSingleNode("/root/sign").InnerText);
            Assert.Equal("3", doc.SelectSingleNode("/root/revCount").InnerText);
            string sZip = sDoc + ".zip";
            // FileContent holds the zip as base64. It is written to disk because UnZip2Bytes takes
            // a path.
            File.WriteAllBytes(sZip, Convert.FromBase64String(doc.SelectSingleNode("/root/FileContent").InnerText));
            Assert.Equal(bData, BestZip.UnZip2Bytes(sZip));
            Assert.Null(doc.SelectSingleNode("/root/CASignedData"));
        }
    }

    [Fact]
    public void CaElements_OnlyWhenBothAreGiven()
    {
        // One document serves both sites below.
        string sDoc = NewDoc(new byte[100]);
        using (Site site = new Site())
        {
            // Signed data without an SKI must leave out the CA elements.
            SaveDoc(site, sDoc, "签名", null);
            Assert.Null(Uploaded(site).SelectSingleNode("/root/CASignedData"));
        }
        using (Site site = new Site())
        {
            SaveDoc(site, sDoc, "签名", "ski");
            XmlDocument doc = Uploaded(site);
            Assert.Equal("签名", doc.SelectSingleNode("/root/CASignedData").InnerText);
            Assert.Equal("ski", doc.SelectSingleNode("/root/CASKI").InnerText);
            Assert.Equal("张三", doc.SelectSingleNode("/root/username").InnerText);
        }
    }

    [Fact]
    public void ServerError_IsShownAfterTheRetries_AndReUploadIsEnabled()
    {
        // A server whose root is a file can't write the chunk, and answers with a message.
        string sRoot = Path.Combine(Site.NewDir(), "root");
        // Root is a file, not a folder, so the server can't write anything under it.
        File.WriteAllText(sRoot, "");
        using (Site site = new Site(sRoot))
        {
            string sMsg = null;
            bool bReUp = false;
            SaveDoc(site, NewDoc(new byte[100]), null, null,
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }),
                Dialogs.On("FormSaveDocDialog", f => bReUp = Dialogs.Get<Button>(f, "btnReUp").Enabled, f => Dialogs.Get<Button>(f, "btnClose").Enabled));

            Assert.Contains("\n11", sMsg);
            Assert.True(bReUp);
        }
    }

    [Fact]
    public void MissingDocument_IsShown_AndTheDialogOnlyCloses()
    {
        using (Site site = new Site())
        {
            string sMsg = null;
            string sButton = SaveDoc(site, Path.Combine(Site.NewDir(), "missing.doc"), null, null,
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }));

            Assert.StartsWith("1:", sMsg);
            Assert.Equal("关闭", sButton);
            // Nothing reaches the server when the document can't be read.
            Assert.Empty(Directory.GetFiles(site.sRoot));
        }
    }
}
