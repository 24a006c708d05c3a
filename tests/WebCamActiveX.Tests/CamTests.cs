using System;
using System.IO;
using WebCamActiveX;
using Xunit;

public class CamTests
{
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

            Assert.Equal(bData, File.ReadAllBytes(Path.Combine(site.sRoot, "photos", "a.jpg")));
        }
    }
}
