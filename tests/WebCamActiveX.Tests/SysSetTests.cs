using Microsoft.Win32;
using WebCamActiveX;
using Xunit;

public class SysSetTests
{
    [Fact]
    public void Setting_IsKeptInTheRegistry_ForTheNextForm()
    {
        int iOld = SysSet.iImgFilp;
        SysSet.iImgFilp = 2;
        try
        {
            Assert.Equal(2, SysSet.iImgFilp);
            // The setter writes to the current user's registry key, where a new form reads it
            // back.
            Assert.Equal(2, Registry.CurrentUser.OpenSubKey(@"Software\Calteza\WebCam").GetValue("iImgFilp"));
        }
        finally
        {
            // Put back in finally, because the registry value outlives the test run.
            SysSet.iImgFilp = iOld;
        }
    }
}
