using System;
using System.Windows.Forms;

namespace GUIEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the editor.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
