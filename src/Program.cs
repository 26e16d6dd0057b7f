/*
 * Starts the desktop launcher: enables visual styles, keeps compatible text rendering off, and
 * runs Form1 as the main window on an STA thread.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Draberix.Arquivos
{
    static class Program
    {
        /// <summary>
        /// O ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
