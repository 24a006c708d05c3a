using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebCamActiveX;
using Xunit;

public class UpFileTests
{
    /// <summary>
    /// Opens FormUpFile through the control with folders allowed. The system folder dialog is
    /// cancelled, and the test fills the list itself as AddFiles does, then uploads it.
    /// </summary>
    private static void UpFile(Site site, string[] arrPath, string sFileExt, string sCA, params Dialogs.Step[] arrThen)
    {
        Dialogs.Step[] arrFirst =
        {
            Dialogs.On("FormUpFileSelect", f => Dialogs.Click(f, "btnAddDir")),
            Dialogs.On("DialogForm", f => f.Close()),
            Dialogs.On("FormUpFile", f =>
            {
                // Nodes carry the plain path as text, as AddFiles adds them.
                foreach (string sPath in arrPath) Dialogs.Get<TreeView>(f, "tvFiles").Nodes.Add(new TreeNode(sPath));
                Dialogs.Click(f, "btnUpFiles");
            })
        };
        // Folders are allowed. The asserts show files landing under "files/up/", named after the
        // zip without its extension.
        Dialogs.Run(() => new WebCam().UpFile(site.sUrl, "up.zip", "files", true, sFileExt, "", sCA), arrFirst.Concat(arrThen).ToArray());
    }

    [Fact]
    public void TwoFiles_LandUnzippedUnderTheServerRoot()
    {
        using (Site site = new Site())
        {
            string sDir = Site.NewDir();
            byte[] bData = new byte[300000];
            // The fixed seed gives the same 300000 bytes on every run.
            new Random(3).NextBytes(bData);
            File.WriteAllBytes(Path.Combine(sDir, "a.bin"), bData);
            File.WriteAllText(Path.Combine(sDir, "b.txt"), "说明");
            string sMsg = null;

            UpFile(site, new string[] { Path.Combine(sDir, "a.bin"), Path.Combine(sDir, "b.txt") }, "", "",
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }));

            Assert.Equal("上传完毕", sMsg);
            Assert.Equal(bData, File.ReadAllBytes(Path.Combine(site.sRoot, "files/up/a.bin")));
            Assert.Equal("说明", File.ReadAllText(Path.Combine(site.sRoot, "files/up/b.txt")));
        }
    }

    [Fact]
    public void Folder_LandsWithItsSubFolders()
    {
        using (Site site = new Site())
        {
            string sDocs = Path.Combine(Site.NewDir(), "docs");
            Directory.CreateDirectory(Path.Combine(sDocs, "sub"));
            File.WriteAllText(Path.Combine(sDocs, "a.txt"), "甲");
            File.WriteAllText(Path.Combine(sDocs, "sub", "b.txt"), "乙");

            UpFile(site, new string[] { sDocs }, "", "", Dialogs.On("MessageBoxForm", f => f.Close()));

            Assert.Equal("甲", File.ReadAllText(Path.Combine(site.sRoot, "files/up/docs/a.txt")));
            Assert.Equal("乙", File.ReadAllText(Path.Combine(site.sRoot, "files/up/docs/sub/b.txt")));
        }
    }

    [Fact]
    public void ServerError_IsShownAfterTheRetries_AndTheButtonsComeBack()
    {
        using (Site site = new Site())
        {
            // The server can't make the folder "files", so it answers its closing step with a message.
            File.WriteAllText(Path.Combine(site.sRoot, "files"), "");
            string sFile = Path.Combine(Site.NewDir(), "a.txt");
            File.WriteAllText(sFile, "a");
            string sMsg = null;
            bool bEnabled = false;

            UpFile(site, new string[] { sFile }, "", "",
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }),
                Dialogs.On("FormUpFile", f =>
                {
                    bEnabled = new string[] { "btnUpFiles", "btnClearFiles", "btnAddFiles", "btnAddDir" }.All(s => Dialogs.Get<Button>(f, s).Enabled);
                    f.Close();
                }, f => Dialogs.Get<Button>(f, "btnUpFiles").Enabled));

            Assert.Contains("\r\n6", sMsg);
            Assert.True(bEnabled);
        }
    }

    [Fact]
    public void HbcaZipError_IsShown_AndTheButtonsComeBack()
    {
        using (Site site = new Site())
        {
            string sLabel = null;
            // With "HBCA" and a missing file, the error shows in the status label and not in a
            // message box.
            UpFile(site, new string[] { Path.Combine(Site.NewDir(), "missing.txt") }, ".txt", "HBCA",
                Dialogs.On("FormUpFile", f =>
                {
                    sLabel = ((StatusStrip)Dialogs.Get<Control>(f, "statusStrip1")).Items["tslblProgress"].Text;
                    f.Close();
                }, f => Dialogs.Get<Button>(f, "btnUpFiles").Enabled));

            Assert.StartsWith("错误:", sLabel);
        }
    }
}
