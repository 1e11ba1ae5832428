/*
 * Entry point: runs the main menu form on an STA thread until it is closed.
 */
using System;
using System.Windows.Forms;

namespace TalteFen
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormHlavni());
        }
    }
}
