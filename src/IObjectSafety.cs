/*
 * Declares the IUnknown-based COM safety interface that an ActiveX control exposes so its host can
 * read and set its scripting and initialization safety options.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Web;

namespace WebCamActiveX
{
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]       //IID for IObjectSafety
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        /// <summary>
        /// Reports which safety options the control supports and which are currently enabled.
        /// </summary>
        void GetInterfaceSafetyOptions(int riid,
                                         out int pdwSupportedOptions,
                                         out int pdwEnabledOptions);
        void SetInterfaceSafetyOptions(int riid,
                                         int dwOptionsSetMask,
                                         int dwEnabledOptions);
    }
}
