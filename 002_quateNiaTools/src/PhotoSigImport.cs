using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace quateNia.Tools
{
    /// <summary>
    /// Allows the user to set up the photo import properties.
    /// </summary>
    public partial class PhotoSigImport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates PhotoSigImport.
        /// </summary>
        public PhotoSigImport()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Tells the calling process that the photo is required to be imported.
        /// </summary>
        public bool importPhoto;
        /// <summary>
        /// Controls where the photo is to be imported from.
        /// </summary>
        public List<string> importPhotoDirectory = new List<string>();
        /// <summary>
        /// Which field will be used to link in the photos.
        /// </summary>
        public List<string> importPhotoLinkField = new List<string>();
        /// <summary>
        /// Tells the calling section that the signature is to be imported.
        /// </summary>
        public bool importSignature;
        /// <summary>
        /// Controls where the signatures are to be imported from.
        /// </summary>
        public string importSignatureDirectory = "";
        /// <summary>
        /// Which field will be used to link in the signature.
        /// </summary>
        public string importSignatureLinkField = "";
        /// <summary>
        /// The user pressed the cancel button.
        /// </summary>
        public bool cancelPressed;

        /// <summary>
        /// Set up the screen ready for action.
        /// </summary>
        /// <param name="fields">The list of fields that are available to be used to point to the photos.</param>
        /// <param name="photoImportDirectory">The directory where the photos are to be imported from.</param>
        /// <param name="photoImportField">The field that links into the photos table.</param>
        /// <param name="signatureImportDirectory">The directory where the signatures are to be imported from.</param>
        /// <param name="signatureImportField">The field that links into the signatures table.</param>
        public void Initialise(List<string> fields, List<string> photoImportDirectory, List<string> photoImportField,
                                string signatureImportDirectory, string signatureImportField)
        {
            //Provide the available fields for the user to select from.
            foreach (String fieldName in fields)
            {
                photoFieldList.Items.Add(fieldName);
                photo2FieldList.Items.Add(fieldName);
                signatureFieldList.Items.Add(fieldName);
            }

            //Detect what has already been defined by the user earlier on.
            if (photoImportDirectory.Count == 0 && photoImportField.Count == 0)
            {
                // Setting Checked raises CheckedChanged only when the value changes, so leaving it
                // unticked relies on the designer starting every photo control disabled.
                photoImport.Checked = false;
            }
            else
            {
                photoImport.Checked = true;
            }
            if (signatureImportDirectory == "" && signatureImportField == "")
            {
                signatureImport.Checked = false;
            }
            else
            {
                signatureImport.Checked = true;
            }
            // Only a stored pair is compared, so with fewer than two directories the designer
            // default of "same directory" stays ticked.
            if (photoImportDirectory.Count > 1)
            {
                if (photoImportDirectory[0] == photoImportDirectory[1])
                {
                    secondPhotoSameDir.Checked = true;
                }
                else
                {
                    secondPhotoSameDir.Checked = false;
                }
            }
            if (photoImportDirectory.Count > 0)
            {
                photoDirectory.Text = photoImportDirectory[0];
            }
            if (photoImportDirectory.Count > 1)
            {
                photo2Directory.Text = photoImportDirectory[1];
            }
            signatureDirectory.Text = signatureImportDirectory;
            if (photoImportField.Count > 0)
            {
                // A stored field that is blank or no longer offered is not selected, and the
                // matching directory box is emptied instead.
                if (photoImportField[0] != "" && photoFieldList.Items.Contains(photoImportField[0]))
                {
                    photoFieldList.SelectedItems.Add(photoImportField[0]);
                }
                else
                {
                    photoDirectory.Text = "";
                }
                if (photoImportField.Count > 1)
                {
                    // The second field is checked against the first list, which holds the same
                    // names as the second list.
                    if (photoImportField[1] != "" && photoFieldList.Items.Contains(photoImportField[1]))
                    {
                        photo2FieldList.SelectedItems.Add(photoImportField[1]);
                    }
                    else
                    {
                        photo2Directory.Text = "";
                    }
                }
            }
            if (signatureImportField != "" && signatureFieldList.Items.Contains(signatureImportField))
            {
                signatureFieldList.SelectedItems.Add(signatureImportField);
            }
        }
        private void dirSelectBtn_Click(object sender, EventArgs e)
        {
            directorySelect.Description = "Select the directory the photos are located in";
            if (DialogResult.OK == directorySelect.ShowDialog())
            {
                photoDirectory.Text = directorySelect.SelectedPath;
                // While "same directory" is ticked, the second photo directory follows every new
                // choice of the first.
                if (secondPhotoSameDir.Checked)
                {
                    photo2Directory.Text = directorySelect.SelectedPath;
                }
            }
        }

        private void directorySelect_HelpRequest(object sender, EventArgs e)
        {
        }

        private void sigDirSelectBtn_Click(object sender, EventArgs e)
        {
            signatureDirectorySelect.Description = "Select the directory the signatures are located in";
            if (DialogResult.OK == signatureDirectorySelect.ShowDialog())
            {
                signatureDirectory.Text = signatureDirectorySelect.SelectedPath;
            }
        }

        private void photoImport_CheckedChanged(object sender, EventArgs e)
        {
            photoDirSelectBtn.Enabled = photoImport.Checked;
            photoFieldList.Enabled = photoImport.Checked;
            photo2FieldList.Enabled = photoImport.Checked;
            photoSelectionClear.Enabled = photoImport.Checked;
            photo2SelectionClear.Enabled = photoImport.Checked;
            secondPhotoSameDir.Enabled = photoImport.Checked;
            // The second directory can be picked only when photos are imported and the second
            // photo has its own folder.
            photo2DirSelectBtn.Enabled = (photoImport.Checked && !secondPhotoSameDir.Checked);
            photo2Directory.Enabled = (photoImport.Checked && !secondPhotoSameDir.Checked);
        }

        private void signatureImport_CheckedChanged(object sender, EventArgs e)
        {
            sigDirSelectBtn.Enabled = signatureImport.Checked;
            signatureFieldList.Enabled = signatureImport.Checked;
            sigSelectionClear.Enabled = signatureImport.Checked;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Both flags are cleared so a caller that ignores cancelPressed still imports nothing.
            importPhoto = false;
            importSignature = false;
            cancelPressed = true;
            this.Close();
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            // A chosen directory alone does not turn on photo import; at least one link field must
            // be selected.
            importPhoto = (photoImport.Checked && (photoFieldList.SelectedItems.Count > 0 || photo2FieldList.SelectedItems.Count > 0));
            importSignature = (signatureImport.Checked && (signatureFieldList.SelectedItems.Count > 0));
            // The signature directory is copied even when signature import is off.
            importSignatureDirectory = signatureDirectory.Text;
            // Afterwards the list always holds at least two entries, index 0 for the first photo
            // and index 1 for the second. Existing entries are overwritten, not appended to.
            if (importPhotoDirectory.Count > 0)
            {
                importPhotoDirectory[0] = photoDirectory.Text;
            }
            else
            {
                importPhotoDirectory.Add(photoDirectory.Text);
            }
            if (importPhotoDirectory.Count > 1)
            {
                importPhotoDirectory[1] = photo2Directory.Text;
            }
            else
            {
                importPhotoDirectory.Add(photo2Directory.Text);
            }
            if (photoFieldList.SelectedItems.Count > 0)
            {
                importPhotoLinkField.Add(photoFieldList.SelectedItems[0].ToString());
            }
            if (photo2FieldList.SelectedItems.Count > 0)
            {
                // Field positions match directory positions. Example: only a second field "Ref"
                // gives ["", "Ref"], keeping "Ref" at index 1.
                if (importPhotoLinkField.Count == 0)  //It needs to be in #0 place.
                {
                    importPhotoLinkField.Add("");
                }
                importPhotoLinkField.Add(photo2FieldList.SelectedItems[0].ToString());
            }
            if (signatureFieldList.SelectedItems.Count > 0)
            {
                // With nothing selected the previous value is left as it was.
                importSignatureLinkField = signatureFieldList.SelectedItems[0].ToString();
            }
            // Neither button sets DialogResult, so the caller must read cancelPressed and the
            // public fields after the form closes.
            this.Close();
        }

        private void photoSelectionClear_Click(object sender, EventArgs e)
        {
            photoFieldList.SelectedItems.Clear();
        }

        private void photo2SelectionClear_Click(object sender, EventArgs e)
        {
            photo2FieldList.SelectedItems.Clear();
        }

        private void sigSelectionClear_Click(object sender, EventArgs e)
        {
            signatureFieldList.SelectedItems.Clear();
        }

        private void secondPhotoSameDir_CheckedChanged(object sender, EventArgs e)
        {
            photo2DirSelectBtn.Enabled = (photoImport.Checked && !secondPhotoSameDir.Checked);
            photo2Directory.Enabled = (photoImport.Checked && !secondPhotoSameDir.Checked);
            if (secondPhotoSameDir.Checked)
            {
                // Unticking leaves the copied path in place until the user picks another folder.
                photo2Directory.Text = photoDirectory.Text;
            }
        }

        private void photo2DirSelectBtn_Click(object sender, EventArgs e)
        {
            directorySelect.Description = "Select the directory the photos are located in";
            if (DialogResult.OK == directorySelect.ShowDialog())
            {
                photo2Directory.Text = directorySelect.SelectedPath;
            }
        }
    }
}
