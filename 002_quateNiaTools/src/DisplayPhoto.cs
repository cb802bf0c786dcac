using System;
using System.Windows.Forms;

namespace quateNia.Tools
{
    /// <summary>
    /// Allows the photos to be displayed or saved to disc.
    /// </summary>
    public partial class DisplayPhoto : Form
    {
        /// <summary>
        /// Creates DisplayPhoto.
        /// </summary>
        public DisplayPhoto()
        {
            InitializeComponent();
            // The path is relative to the current working directory, not to the executable's
            // folder.
            pictureBox.Load(System.IO.Path.GetFullPath(".\\deleteme.bmp"));
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
