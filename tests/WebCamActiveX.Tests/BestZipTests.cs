using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using WebCamActiveX;
using Xunit;

public class BestZipTests
{
    [Fact]
    public void ZipHelpers_KeepTheBytesAndTheEntryNames()
    {
        string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(sDir);
        string sFile = Path.Combine(sDir, "a.txt");
        byte[] bData = new byte[10000];
        // A fixed seed gives the same bytes on every run.
        new System.Random(1).NextBytes(bData);
        File.WriteAllBytes(sFile, bData);

        string sZip = Path.Combine(sDir, "one.zip");
        BestZip.ZipFile(sFile, sZip);
        Assert.Equal(bData, BestZip.UnZip2Bytes(sZip));

        string sZips = Path.Combine(sDir, "many.zip");
        BestZip.ZipFiles(new string[] { sFile }, sZips);
        // The single-file and list helpers must unzip to the same bytes.
        Assert.Equal(bData, BestZip.UnZip2Bytes(sZips));

        BestZip.AddFile2Zip(sFile, "sub/b.txt", sZip);
        using (ICSharpCode.SharpZipLib.Zip.ZipFile zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(sZip))
        {
            // Two entries: the original file plus the one added under "sub/b.txt".
            Assert.Equal(2, zf.Count);
            Assert.NotNull(zf.GetEntry("sub/b.txt"));
        }
        // Reached only when every assert passes.
        Directory.Delete(sDir, true);
    }
}
