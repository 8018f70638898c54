// Stand-in for Windows' desktop message box, which these machines lack: it shows no window, writes the
// caption and text to standard error, and answers the Win32 id of the first button of the asked type,
// as if Enter were pressed.
using System;

namespace Microsoft.Aspnet.Snapin
{
    public static class AspNetManagementUtility
    {
        public static int MessageBox(IntPtr hWnd, string text, string caption, int type)
        {
            Console.Error.WriteLine(caption + ": " + text);
            switch (type & 0xF)
            {
                case 2: return 3; // Abort
                case 3:
                case 4: return 6; // Yes
                case 5: return 4; // Retry
                case 6: return 2; // Cancel
                default: return 1; // OK
            }
        }

        public static IntPtr GetActiveWindow()
        {
            return IntPtr.Zero;
        }
    }
}
