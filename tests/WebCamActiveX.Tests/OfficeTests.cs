using System;
using System.IO;
using WebCamActiveX;
using Xunit;

public class OfficeTests
{
    [Fact]
    public void MissingDocument_IsShown_AndTheFormCloses()
    {
        // FormOffice downloads into the folder that TEMP names, as on Windows.
        if (Environment.GetEnvironmentVariable("TEMP") == null) Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
        using (Site site = new Site())
        {
            string sMsg = null;
            Dialogs.Run(() => new WebCam().OpenOffice(site.sUrl, "a.doc", "2", "张三"),
                Dialogs.On("MessageBoxForm", f => { sMsg = Dialogs.MessageText(f); f.Close(); }));

            // The control shows the server's 404 for a.doc in a message box, and the handler
            // closes it so Run can return.
            Assert.Contains("404", sMsg);
        }
    }
}
