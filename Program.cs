using System;
using System.Windows.Forms;

namespace quateNia.Tools
{
    static class Program
    {
        /// <summary>
        /// "update" opens the Update form; "import", or no argument, opens the Import form.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(args.Length > 0 && args[0] == "update" ? (Form)new Update() : new Import());
        }
    }
}
