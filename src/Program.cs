using System;
using System.Windows.Forms;

namespace UnitedUI
{
    internal static class Program
    {
        /// <summary>
        /// The start: the login dialog, then the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Define.FrmLogin = new FormLogin();
            if (Define.FrmLogin.ShowDialog() == DialogResult.OK)
            {
                Application.Run(Define.FrmMain = new FormMain());
            }
        }
    }
}
