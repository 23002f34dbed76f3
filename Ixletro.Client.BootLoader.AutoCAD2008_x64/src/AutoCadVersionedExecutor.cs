/*
 * Sends command text to the host's command line through a native export of acad.exe. The export is
 * picked on first use by process bitness and cached in a static delegate that all instances share.
 * Execute and CancelCurrentCommand both post text through that delegate, while IsCommandInProgress
 * reads the CMDNAMES system variable.
 */
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Ixletro.Client.AutoCAD.Core.Contracts.AutoCAD;

namespace Ixletro.Client.BootLoader.AutoCAD
{
    public class AutoCadVersionedExecutor : IAutoCadExecutor
    {
        /// <summary>
        /// Null until the first Execute or CancelCurrentCommand call, then holds one of the two
        /// imports below for the rest of the process.
        /// </summary>
        private static ExecuteCommandDelegate _executeCommandMethod;

        /// <summary>
        /// DllImport binds its entry point only on the first call, so the import that does not
        /// match the process is never resolved.
        /// </summary>
        [DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto,
            EntryPoint = "?acedPostCommand@@YAHPEB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand64(string strExpr);

        [DllImport("acad.exe", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto,
            EntryPoint = "?acedPostCommand@@YAHPB_W@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedPostCommand32(string strExpr);

        public void Execute(string command, bool echo = true)
        {
            InitializeDelegate();
            _executeCommandMethod(command);
        }

        public void CancelCurrentCommand()
        {
            InitializeDelegate();
            // Cancelling posts the text CANCELCMD as an ordinary command through the same
            // delegate.
            _executeCommandMethod("CANCELCMD");
        }

        public bool IsCommandInProgress()
        {
            // A non-string value becomes null through "as", so both that case and an empty name
            // list count as no command running.
            return !string.IsNullOrEmpty(Application.GetSystemVariable("CMDNAMES") as string);
        }

        private void InitializeDelegate()
        {
            // Both public callers run this first, so the delegate is assigned before they invoke
            // it.
            if (_executeCommandMethod == null)
            {
                // The export follows the host process: a 32-bit AutoCAD on a 64-bit system has
                // only the 32-bit one.
                if (System.Environment.Is64BitProcess)
                {
                    _executeCommandMethod = acedPostCommand64;
                }
                else
                {
                    _executeCommandMethod = acedPostCommand32;
                }
            }
        }
    }
}
