using System;
using System.Windows.Forms;

namespace FileImageConverter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
