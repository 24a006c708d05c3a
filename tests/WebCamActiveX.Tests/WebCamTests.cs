using WebCamActiveX;
using Xunit;

public class WebCamTests
{
    [Fact]
    public void Control_IsSafeForUntrustedCallersAndData()
    {
        int iSupported, iEnabled;
        ((IObjectSafety)new WebCam()).GetInterfaceSafetyOptions(0, out iSupported, out iEnabled);
        // 3 sets both IObjectSafety flags: untrusted caller (1) and untrusted data (2).
        Assert.Equal(3, iSupported);
        Assert.Equal(3, iEnabled);
    }
}
