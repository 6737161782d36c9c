using System;
using System.Windows.Forms;

namespace CsTTPlayer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainFrm());
        }
    }
}
