// Stand-in for the maker's SysFramework.Tools alerts (not available here): ShowAlert shows a real
// WinForms message box. Written from its callers in LicenseActivationForm.
using System;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    /// <summary>The buttons an alert offers (callers use only Yes: one confirming button).</summary>
    public enum Choice
    {
        Yes
    }

    /// <summary>The icon an alert shows.</summary>
    public enum IconType
    {
        Info
    }

    public static class SysUtil
    {
        /// <summary>
        /// Test seam: when set, an alert is handed to it (title, message) instead of being shown, so a
        /// test can observe it without a blocking message box. The program never sets it.
        /// </summary>
        public static Action<string, string> AlertHook;

        public static DialogResult ShowAlert(string p_title, string p_message, Choice p_choice = Choice.Yes, IconType p_icon = IconType.Info)
        {
            if (AlertHook != null)
            {
                AlertHook(p_title, p_message);
                return DialogResult.OK;
            }
            return MessageBox.Show(p_message, p_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
