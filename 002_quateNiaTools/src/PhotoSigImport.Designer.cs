#pragma warning disable 1591

namespace quateNia.Tools
{
	partial class PhotoSigImport
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoSigImport));
            this.photoImportBox = new System.Windows.Forms.GroupBox();
            this.secondPhotoSameDir = new System.Windows.Forms.CheckBox();
            this.photo2DirSelectBtn = new System.Windows.Forms.Button();
            this.photo2Directory = new System.Windows.Forms.TextBox();
            this.secondPhotoLabel = new System.Windows.Forms.Label();
            this.photo2SelectionClear = new System.Windows.Forms.Button();
            this.photoSelectionClear = new System.Windows.Forms.Button();
            this.photo2FieldList = new System.Windows.Forms.ListBox();
            this.secondPhotoFieldLabel = new System.Windows.Forms.Label();
            this.photoFieldList = new System.Windows.Forms.ListBox();
            this.photoDirSelectBtn = new System.Windows.Forms.Button();
            this.photoDirectory = new System.Windows.Forms.TextBox();
            this.photoImport = new System.Windows.Forms.CheckBox();
            this.photoLinkLabel = new System.Windows.Forms.Label();
            this.photoDirectoryLabel = new System.Windows.Forms.Label();
            this.directorySelect = new System.Windows.Forms.FolderBrowserDialog();
            this.signatureDirectorySelect = new System.Windows.Forms.FolderBrowserDialog();
            this.signatureGroupBox = new System.Windows.Forms.GroupBox();
            this.sigSelectionClear = new System.Windows.Forms.Button();
            this.signatureFieldList = new System.Windows.Forms.ListBox();
            this.sigDirSelectBtn = new System.Windows.Forms.Button();
            this.signatureDirectory = new System.Windows.Forms.TextBox();
            this.signatureImport = new System.Windows.Forms.CheckBox();
            this.signatureLinkLabel = new System.Windows.Forms.Label();
            this.signatureDirectoryLabel = new System.Windows.Forms.Label();
            this.CancelButton = new System.Windows.Forms.Button();
            this.ImportButton = new System.Windows.Forms.Button();
            this.photoImportBox.SuspendLayout();
            this.signatureGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // photoImportBox
            // 
            this.photoImportBox.Controls.Add(this.secondPhotoSameDir);
            this.photoImportBox.Controls.Add(this.photo2DirSelectBtn);
            this.photoImportBox.Controls.Add(this.photo2Directory);
            this.photoImportBox.Controls.Add(this.secondPhotoLabel);
            this.photoImportBox.Controls.Add(this.photo2SelectionClear);
            this.photoImportBox.Controls.Add(this.photoSelectionClear);
            this.photoImportBox.Controls.Add(this.photo2FieldList);
            this.photoImportBox.Controls.Add(this.secondPhotoFieldLabel);
            this.photoImportBox.Controls.Add(this.photoFieldList);
            this.photoImportBox.Controls.Add(this.photoDirSelectBtn);
            this.photoImportBox.Controls.Add(this.photoDirectory);
            this.photoImportBox.Controls.Add(this.photoImport);
            this.photoImportBox.Controls.Add(this.photoLinkLabel);
            this.photoImportBox.Controls.Add(this.photoDirectoryLabel);
            this.photoImportBox.Location = new System.Drawing.Point(12, 12);
            this.photoImportBox.Name = "photoImportBox";
            this.photoImportBox.Size = new System.Drawing.Size(541, 323);
            this.photoImportBox.TabIndex = 3;
            this.photoImportBox.TabStop = false;
            this.photoImportBox.Text = "Photo Import";
            // 
            // secondPhotoSameDir
            // 
            this.secondPhotoSameDir.AutoSize = true;
            this.secondPhotoSameDir.Checked = true;
            this.secondPhotoSameDir.CheckState = System.Windows.Forms.CheckState.Checked;
            this.secondPhotoSameDir.Enabled = false;
            this.secondPhotoSameDir.Location = new System.Drawing.Point(15, 179);
            this.secondPhotoSameDir.Name = "secondPhotoSameDir";
            this.secondPhotoSameDir.Size = new System.Drawing.Size(325, 17);
            this.secondPhotoSameDir.TabIndex = 39;
            this.secondPhotoSameDir.Text = "Second photo is located in the same directory as the first photo.";
            this.secondPhotoSameDir.UseVisualStyleBackColor = true;
            this.secondPhotoSameDir.CheckedChanged += new System.EventHandler(this.secondPhotoSameDir_CheckedChanged);
            // 
            // photo2DirSelectBtn
            // 
            this.photo2DirSelectBtn.Enabled = false;
            this.photo2DirSelectBtn.Location = new System.Drawing.Point(459, 203);
            this.photo2DirSelectBtn.Name = "photo2DirSelectBtn";
            this.photo2DirSelectBtn.Size = new System.Drawing.Size(28, 19);
            this.photo2DirSelectBtn.TabIndex = 38;
            this.photo2DirSelectBtn.Text = "...";
            this.photo2DirSelectBtn.UseVisualStyleBackColor = true;
            this.photo2DirSelectBtn.Click += new System.EventHandler(this.photo2DirSelectBtn_Click);
            // 
            // photo2Directory
            // 
            this.photo2Directory.Location = new System.Drawing.Point(141, 202);
            this.photo2Directory.Name = "photo2Directory";
            this.photo2Directory.ReadOnly = true;
            this.photo2Directory.Size = new System.Drawing.Size(303, 20);
            this.photo2Directory.TabIndex = 37;
            // 
            // secondPhotoLabel
            // 
            this.secondPhotoLabel.AutoSize = true;
            this.secondPhotoLabel.Location = new System.Drawing.Point(12, 202);
            this.secondPhotoLabel.Name = "secondPhotoLabel";
            this.secondPhotoLabel.Size = new System.Drawing.Size(123, 13);
            this.secondPhotoLabel.TabIndex = 36;
            this.secondPhotoLabel.Text = "Second Photo Directory:";
            // 
            // photo2SelectionClear
            // 
            this.photo2SelectionClear.Enabled = false;
            this.photo2SelectionClear.Location = new System.Drawing.Point(459, 237);
            this.photo2SelectionClear.Name = "photo2SelectionClear";
            this.photo2SelectionClear.Size = new System.Drawing.Size(49, 23);
            this.photo2SelectionClear.TabIndex = 35;
            this.photo2SelectionClear.Text = "Clear";
            this.photo2SelectionClear.UseVisualStyleBackColor = true;
            this.photo2SelectionClear.Click += new System.EventHandler(this.photo2SelectionClear_Click);
            // 
            // photoSelectionClear
            // 
            this.photoSelectionClear.Enabled = false;
            this.photoSelectionClear.Location = new System.Drawing.Point(459, 88);
            this.photoSelectionClear.Name = "photoSelectionClear";
            this.photoSelectionClear.Size = new System.Drawing.Size(49, 23);
            this.photoSelectionClear.TabIndex = 34;
            this.photoSelectionClear.Text = "Clear";
            this.photoSelectionClear.UseVisualStyleBackColor = true;
            this.photoSelectionClear.Click += new System.EventHandler(this.photoSelectionClear_Click);
            // 
            // photo2FieldList
            // 
            this.photo2FieldList.Enabled = false;
            this.photo2FieldList.FormattingEnabled = true;
            this.photo2FieldList.Location = new System.Drawing.Point(141, 237);
            this.photo2FieldList.Name = "photo2FieldList";
            this.photo2FieldList.Size = new System.Drawing.Size(303, 69);
            this.photo2FieldList.Sorted = true;
            this.photo2FieldList.TabIndex = 33;
            // 
            // secondPhotoFieldLabel
            // 
            this.secondPhotoFieldLabel.AutoSize = true;
            this.secondPhotoFieldLabel.Location = new System.Drawing.Point(12, 237);
            this.secondPhotoFieldLabel.Name = "secondPhotoFieldLabel";
            this.secondPhotoFieldLabel.Size = new System.Drawing.Size(103, 13);
            this.secondPhotoFieldLabel.TabIndex = 32;
            this.secondPhotoFieldLabel.Text = "Second Photo Field:";
            // 
            // photoFieldList
            // 
            this.photoFieldList.Enabled = false;
            this.photoFieldList.FormattingEnabled = true;
            this.photoFieldList.Location = new System.Drawing.Point(141, 88);
            this.photoFieldList.Name = "photoFieldList";
            this.photoFieldList.Size = new System.Drawing.Size(303, 69);
            this.photoFieldList.Sorted = true;
            this.photoFieldList.TabIndex = 31;
            // 
            // photoDirSelectBtn
            // 
            this.photoDirSelectBtn.Enabled = false;
            this.photoDirSelectBtn.Location = new System.Drawing.Point(459, 56);
            this.photoDirSelectBtn.Name = "photoDirSelectBtn";
            this.photoDirSelectBtn.Size = new System.Drawing.Size(28, 19);
            this.photoDirSelectBtn.TabIndex = 30;
            this.photoDirSelectBtn.Text = "...";
            this.photoDirSelectBtn.UseVisualStyleBackColor = true;
            this.photoDirSelectBtn.Click += new System.EventHandler(this.dirSelectBtn_Click);
            // 
            // photoDirectory
            // 
            this.photoDirectory.Location = new System.Drawing.Point(141, 55);
            this.photoDirectory.Name = "photoDirectory";
            this.photoDirectory.ReadOnly = true;
            this.photoDirectory.Size = new System.Drawing.Size(303, 20);
            this.photoDirectory.TabIndex = 6;
            // 
            // photoImport
            // 
            this.photoImport.AutoSize = true;
            this.photoImport.Location = new System.Drawing.Point(15, 21);
            this.photoImport.Name = "photoImport";
            this.photoImport.Size = new System.Drawing.Size(181, 17);
            this.photoImport.TabIndex = 5;
            this.photoImport.Text = "Do you wish to import the photo?";
            this.photoImport.UseVisualStyleBackColor = true;
            this.photoImport.CheckedChanged += new System.EventHandler(this.photoImport_CheckedChanged);
            // 
            // photoLinkLabel
            // 
            this.photoLinkLabel.AutoSize = true;
            this.photoLinkLabel.Location = new System.Drawing.Point(12, 88);
            this.photoLinkLabel.Name = "photoLinkLabel";
            this.photoLinkLabel.Size = new System.Drawing.Size(85, 13);
            this.photoLinkLabel.TabIndex = 4;
            this.photoLinkLabel.Text = "First Photo Field:";
            // 
            // photoDirectoryLabel
            // 
            this.photoDirectoryLabel.AutoSize = true;
            this.photoDirectoryLabel.Location = new System.Drawing.Point(12, 55);
            this.photoDirectoryLabel.Name = "photoDirectoryLabel";
            this.photoDirectoryLabel.Size = new System.Drawing.Size(105, 13);
            this.photoDirectoryLabel.TabIndex = 3;
            this.photoDirectoryLabel.Text = "First Photo Directory:";
            // 
            // directorySelect
            // 
            this.directorySelect.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.directorySelect.ShowNewFolderButton = false;
            this.directorySelect.HelpRequest += new System.EventHandler(this.directorySelect_HelpRequest);
            // 
            // signatureDirectorySelect
            // 
            this.signatureDirectorySelect.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.signatureDirectorySelect.ShowNewFolderButton = false;
            // 
            // signatureGroupBox
            // 
            this.signatureGroupBox.Controls.Add(this.sigSelectionClear);
            this.signatureGroupBox.Controls.Add(this.signatureFieldList);
            this.signatureGroupBox.Controls.Add(this.sigDirSelectBtn);
            this.signatureGroupBox.Controls.Add(this.signatureDirectory);
            this.signatureGroupBox.Controls.Add(this.signatureImport);
            this.signatureGroupBox.Controls.Add(this.signatureLinkLabel);
            this.signatureGroupBox.Controls.Add(this.signatureDirectoryLabel);
            this.signatureGroupBox.Location = new System.Drawing.Point(12, 352);
            this.signatureGroupBox.Name = "signatureGroupBox";
            this.signatureGroupBox.Size = new System.Drawing.Size(541, 182);
            this.signatureGroupBox.TabIndex = 32;
            this.signatureGroupBox.TabStop = false;
            this.signatureGroupBox.Text = "Signature Import";
            // 
            // sigSelectionClear
            // 
            this.sigSelectionClear.Enabled = false;
            this.sigSelectionClear.Location = new System.Drawing.Point(459, 87);
            this.sigSelectionClear.Name = "sigSelectionClear";
            this.sigSelectionClear.Size = new System.Drawing.Size(49, 23);
            this.sigSelectionClear.TabIndex = 36;
            this.sigSelectionClear.Text = "Clear";
            this.sigSelectionClear.UseVisualStyleBackColor = true;
            this.sigSelectionClear.Click += new System.EventHandler(this.sigSelectionClear_Click);
            // 
            // signatureFieldList
            // 
            this.signatureFieldList.Enabled = false;
            this.signatureFieldList.FormattingEnabled = true;
            this.signatureFieldList.Location = new System.Drawing.Point(118, 87);
            this.signatureFieldList.Name = "signatureFieldList";
            this.signatureFieldList.Size = new System.Drawing.Size(326, 82);
            this.signatureFieldList.Sorted = true;
            this.signatureFieldList.TabIndex = 31;
            // 
            // sigDirSelectBtn
            // 
            this.sigDirSelectBtn.Enabled = false;
            this.sigDirSelectBtn.Location = new System.Drawing.Point(459, 55);
            this.sigDirSelectBtn.Name = "sigDirSelectBtn";
            this.sigDirSelectBtn.Size = new System.Drawing.Size(28, 19);
            this.sigDirSelectBtn.TabIndex = 30;
            this.sigDirSelectBtn.Text = "...";
            this.sigDirSelectBtn.UseVisualStyleBackColor = true;
            this.sigDirSelectBtn.Click += new System.EventHandler(this.sigDirSelectBtn_Click);
            // 
            // signatureDirectory
            // 
            this.signatureDirectory.Location = new System.Drawing.Point(118, 54);
            this.signatureDirectory.Name = "signatureDirectory";
            this.signatureDirectory.ReadOnly = true;
            this.signatureDirectory.Size = new System.Drawing.Size(326, 20);
            this.signatureDirectory.TabIndex = 6;
            // 
            // signatureImport
            // 
            this.signatureImport.AutoSize = true;
            this.signatureImport.Location = new System.Drawing.Point(15, 20);
            this.signatureImport.Name = "signatureImport";
            this.signatureImport.Size = new System.Drawing.Size(197, 17);
            this.signatureImport.TabIndex = 5;
            this.signatureImport.Text = "Do you wish to import the signature?";
            this.signatureImport.UseVisualStyleBackColor = true;
            this.signatureImport.CheckedChanged += new System.EventHandler(this.signatureImport_CheckedChanged);
            // 
            // signatureLinkLabel
            // 
            this.signatureLinkLabel.AutoSize = true;
            this.signatureLinkLabel.Location = new System.Drawing.Point(12, 87);
            this.signatureLinkLabel.Name = "signatureLinkLabel";
            this.signatureLinkLabel.Size = new System.Drawing.Size(80, 13);
            this.signatureLinkLabel.TabIndex = 4;
            this.signatureLinkLabel.Text = "Signature Field:";
            // 
            // signatureDirectoryLabel
            // 
            this.signatureDirectoryLabel.AutoSize = true;
            this.signatureDirectoryLabel.Location = new System.Drawing.Point(12, 54);
            this.signatureDirectoryLabel.Name = "signatureDirectoryLabel";
            this.signatureDirectoryLabel.Size = new System.Drawing.Size(100, 13);
            this.signatureDirectoryLabel.TabIndex = 3;
            this.signatureDirectoryLabel.Text = "Signature Directory:";
            // 
            // CancelButton
            // 
            this.CancelButton.Location = new System.Drawing.Point(311, 551);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(71, 24);
            this.CancelButton.TabIndex = 40;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // ImportButton
            // 
            this.ImportButton.Location = new System.Drawing.Point(182, 551);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new System.Drawing.Size(71, 24);
            this.ImportButton.TabIndex = 39;
            this.ImportButton.Text = "OK";
            this.ImportButton.UseVisualStyleBackColor = true;
            this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
            // 
            // PhotoSigImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(565, 587);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.ImportButton);
            this.Controls.Add(this.signatureGroupBox);
            this.Controls.Add(this.photoImportBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "PhotoSigImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Photos And Signatures Import";
            this.photoImportBox.ResumeLayout(false);
            this.photoImportBox.PerformLayout();
            this.signatureGroupBox.ResumeLayout(false);
            this.signatureGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.GroupBox photoImportBox;
        private System.Windows.Forms.CheckBox photoImport;
        private System.Windows.Forms.Label photoLinkLabel;
        private System.Windows.Forms.Label photoDirectoryLabel;
        private System.Windows.Forms.TextBox photoDirectory;
        private System.Windows.Forms.Button photoDirSelectBtn;
        private System.Windows.Forms.FolderBrowserDialog directorySelect;
        private System.Windows.Forms.ListBox photoFieldList;
        private System.Windows.Forms.FolderBrowserDialog signatureDirectorySelect;
        private System.Windows.Forms.GroupBox signatureGroupBox;
        private System.Windows.Forms.ListBox signatureFieldList;
        private System.Windows.Forms.Button sigDirSelectBtn;
        private System.Windows.Forms.TextBox signatureDirectory;
        private System.Windows.Forms.CheckBox signatureImport;
        private System.Windows.Forms.Label signatureLinkLabel;
        private System.Windows.Forms.Label signatureDirectoryLabel;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button ImportButton;
        private System.Windows.Forms.ListBox photo2FieldList;
        private System.Windows.Forms.Label secondPhotoFieldLabel;
        private System.Windows.Forms.Button photo2SelectionClear;
        private System.Windows.Forms.Button photoSelectionClear;
        private System.Windows.Forms.Button sigSelectionClear;
        private System.Windows.Forms.Button photo2DirSelectBtn;
        private System.Windows.Forms.TextBox photo2Directory;
        private System.Windows.Forms.Label secondPhotoLabel;
        private System.Windows.Forms.CheckBox secondPhotoSameDir;
    }
}

#pragma warning restore 1591
