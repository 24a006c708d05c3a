// Internet Explorer's part, and no more: create the control, ask it through IObjectSafety as
// the browser does before scripting it, then call the method named by the first argument.
// Usage: mono Host.exe METHOD ARG...
using System;
using System.Reflection;
using WebCamActiveX;

namespace Host
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            WebCam ctl = new WebCam();
            int iSupported, iEnabled;
            ((IObjectSafety)ctl).GetInterfaceSafetyOptions(0, out iSupported, out iEnabled);
            Console.WriteLine("IObjectSafety: supported {0}, enabled {1}", iSupported, iEnabled);

            MethodInfo mi = typeof(WebCam).GetMethod(args[0]);
            ParameterInfo[] arrParam = mi.GetParameters();
            object[] arrArg = new object[arrParam.Length];
            for (int i = 0; i < arrParam.Length; i++)
                arrArg[i] = Convert.ChangeType(args[i + 1], arrParam[i].ParameterType);
            object oResult = mi.Invoke(ctl, arrArg);
            if (mi.ReturnType != typeof(void)) Console.WriteLine(oResult);
        }
    }
}
