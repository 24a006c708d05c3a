using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WebCamActiveX;
using Xunit;

public class CamTests
{
    /// <summary>
    /// FormCam with a 400x300 frame in its 200x150 preview box. Its Load starts the camera,
    /// which avicap32 alone can do, so the form is not shown and the test raises the
    /// controls' events as a person's mouse and keys would.
    /// </summary>
    private static FormCam NewCam(string sUrl)
    {
        FormCam frm = new FormCam(sUrl, "photos.xml", "photos");
        // Reading Handle creates the window without showing it.
        Assert.NotEqual(IntPtr.Zero, frm.Handle);
        PictureBox pb = Dialogs.Get<PictureBox>(frm, "pictureBox1");
        pb.Image = new Bitmap(400, 300);
        pb.Size = new Size(200, 150);
        return frm;
    }

    private static void Raise(Control ctl, string sEvent, EventArgs e)
    {
        // Calls the protected OnXxx method, so handlers run as they would for real input.
        typeof(Control).GetMethod("On" + sEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { e });
    }

    private static void Snap(FormCam frm)
    {
        // F8 takes a snapshot of the current selection.
        Raise(frm, "KeyDown", new KeyEventArgs(Keys.F8));
    }

    [Fact]
    public void UpFile_LandsUnderTheServerRoot_ByteForByte()
    {
        using (Site site = new Site())
        using (FormCam frm = new FormCam(site.sUrl, "photos.xml", "photos"))
        {
            Assert.NotEqual(IntPtr.Zero, frm.Handle);
            byte[] bData = new byte[400000];
            new Random(5).NextBytes(bData);

            frm.UpFile(bData, Path.Combine("photos", "a.jpg"), 1);

            // The path passed to UpFile is relative to the server root.
            Assert.Equal(bData, File.ReadAllBytes(Path.Combine(site.sRoot, "photos", "a.jpg")));
        }
    }

    [Fact]
    public void Snapshot_OfAnAreaDraggedUpAndLeft_IsThatAreaOfTheFrame()
    {
        using (FormCam frm = NewCam("http://127.0.0.1/"))
        {
            PictureBox pb = Dialogs.Get<PictureBox>(frm, "pictureBox1");
            // The 200x150 box shows a 400x300 frame, so the scale is 2. Dragging from (150,120) to
            // (50,40) marks 100x80 box pixels, which is 200x160 frame pixels.
            Raise(pb, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 150, 120, 0));
            Raise(pb, "MouseMove", new MouseEventArgs(MouseButtons.Left, 0, 50, 40, 0));
            Raise(pb, "MouseUp", new MouseEventArgs(MouseButtons.Left, 1, 50, 40, 0));
            Snap(frm);

            ListView lv = Dialogs.Get<ListView>(frm, "lvCutPic");
            Assert.NotEqual(IntPtr.Zero, lv.Handle);
            lv.Items[0].Selected = true;
            Raise(lv, "DoubleClick", EventArgs.Empty);
            Assert.Equal(new Size(200, 160), Dialogs.Get<PictureBox>(frm, "picPreview").Image.Size);
        }
    }

    [Fact]
    public void Snapshot_BeforeTheFirstFrame_TakesNothing()
    {
        // NewCam is not used, so the box has no image and F8 has nothing to cut.
        using (FormCam frm = new FormCam("http://127.0.0.1/", "photos.xml", "photos"))
        {
            Assert.NotEqual(IntPtr.Zero, frm.Handle);
            Snap(frm);

            Assert.Empty(Dialogs.Get<ListView>(frm, "lvCutPic").Items);
        }
    }

    [Fact]
    public void ListMenu_WithNothingSelected_LeavesTheSnapshots()
    {
        using (FormCam frm = NewCam("http://127.0.0.1/"))
        {
            Snap(frm);
            ContextMenuStrip menu = Dialogs.Get<ListView>(frm, "lvCutPic").ContextMenuStrip;
            // Every menu item is clicked with no item selected, and the one snapshot remains.
            foreach (ToolStripItem item in menu.Items) item.PerformClick();

            Assert.Single(Dialogs.Get<ListView>(frm, "lvCutPic").Items);
        }
    }

    [Fact]
    public void UploadError_IsShown_AndTheButtonsComeBack()
    {
        // The server can't make the folder "photos" under a root that is a file.
        string sRoot = Path.Combine(Site.NewDir(), "root");
        // The root is a file, so the server fails to create "photos" under it.
        File.WriteAllText(sRoot, "");
        using (Site site = new Site(sRoot))
        using (FormCam frm = NewCam(site.sUrl))
        {
            Snap(frm);
            Button btnOK = Dialogs.Get<Button>(frm, "btnOK");
            Raise(btnOK, "Click", EventArgs.Empty);
            // The upload finishes in the background; messages are pumped for up to 30 s until OK
            // is enabled again.
            DateTime dtEnd = DateTime.Now.AddSeconds(30);
            while (!btnOK.Enabled && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert.True(btnOK.Enabled && Dialogs.Get<Button>(frm, "btnCancel").Enabled && Dialogs.Get<Button>(frm, "btnCut").Enabled);
            StatusStrip status = (StatusStrip)Dialogs.Get<Control>(frm, "statusStrip1");
            // The error text shown in the status bar names the root path.
            Assert.Contains(sRoot, status.Items["tslblSingleProgress"].Text);
        }
    }
}
