using System;
using System.Windows.Forms;

namespace quateNia.Tools
{
    /// <summary>
    /// Asks for the SQL Server logon user name and password.
    /// </summary>
    public partial class SQLAdmin : Form
    {
        /// <summary>
        /// Creates SQLAdmin.
        /// </summary>
        public SQLAdmin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The SQL Server user name.
        /// </summary>
        public string Username
        {
            get { return username.Text; }
            set { username.Text = value; }
        }

        /// <summary>
        /// The SQL Server password.
        /// </summary>
        public string Password
        {
            get { return password.Text; }
            set { password.Text = value; }
        }

        /// <summary>
        /// True unless the dialog was closed with OK.
        /// </summary>
        public bool Cancelled = true;

        private void OKBtn_Click(object sender, EventArgs e)
        {
            Cancelled = false;
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Cancelled = true;
            Close();
        }
    }
}
