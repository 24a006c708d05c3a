using System;
using System.Text;
using WebCamActiveX;
using Xunit;

public class BestRSATests
{
    [Fact]
    public void EncryptThenDecrypt_GivesTheTextBack_OverSeveralBlocks()
    {
        string sText = "";
        for (int i = 0; i < 30; i++) sText += "上传文件" + i;
        // More than 351 UTF-8 bytes (3 × 117), so the text spans several blocks.
        Assert.True(Encoding.UTF8.GetByteCount(sText) > 3 * 117);

        Assert.Equal(sText, BestRSA.NewRSADecrypt(BestRSA.NewRSAEncrypt(sText)));
        // The byte overload is checked too, through its Base64 form.
        byte[] bCipher = BestRSA.NewRSAEncrypt(Encoding.UTF8.GetBytes(sText));
        Assert.Equal(sText, BestRSA.NewRSADecrypt(Convert.ToBase64String(bCipher)));
    }
}
