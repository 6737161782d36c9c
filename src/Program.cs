/*
 * Starts the player on a single-threaded apartment with MainFrm as the main window.
 */
using System;
using System.Windows.Forms;

namespace CsTTPlayer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainFrm());
        }
    }
}
