namespace quateNia.Tools
{
	partial class Import
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Import));
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.instantIDSQL = new System.Windows.Forms.TextBox();
			this.instantIDSQLRadioBtn = new System.Windows.Forms.RadioButton();
			this.ReadCardDesignField = new System.Windows.Forms.Button();
			this.cardDesignList = new System.Windows.Forms.ComboBox();
			this.cardDesignRadioBtn = new System.Windows.Forms.RadioButton();
			this.signatureField = new System.Windows.Forms.ComboBox();
			this.signatureTest = new System.Windows.Forms.Button();
			this.testPhoto = new System.Windows.Forms.Button();
			this.photoFieldBox = new System.Windows.Forms.ComboBox();
			this.passwordText = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.instantIDFile = new System.Windows.Forms.TextBox();
			this.instantIDSelect = new System.Windows.Forms.Button();
			this.instantIDRadioBtn = new System.Windows.Forms.RadioButton();
			this.csvFileRadioBtn = new System.Windows.Forms.RadioButton();
			this.csvFile = new System.Windows.Forms.TextBox();
			this.fileSelect = new System.Windows.Forms.Button();
			this.InstantIDGroup = new System.Windows.Forms.GroupBox();
			this.customOptionsBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.photoFieldLabel = new System.Windows.Forms.Label();
			this.sigantureFieldLabel = new System.Windows.Forms.Label();
			this.readFieldsBtn = new System.Windows.Forms.Button();
			this.sqlDBName = new System.Windows.Forms.TextBox();
			this.sqlDBLabel = new System.Windows.Forms.Label();
			this.sqlLabel = new System.Windows.Forms.Label();
			this.sqlServerName = new System.Windows.Forms.TextBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.outputGroupBox = new System.Windows.Forms.GroupBox();
			this.SQLLogonBtn = new System.Windows.Forms.Button();
			this.windowsAuthentication = new System.Windows.Forms.CheckBox();
			this.photosListBtn = new System.Windows.Forms.Button();
			this.cardList = new System.Windows.Forms.ListBox();
			this.cardSelectBtn = new System.Windows.Forms.RadioButton();
			this.sqlDatabaseBtn = new System.Windows.Forms.RadioButton();
			this.photoDirLabel = new System.Windows.Forms.Label();
			this.photoDirectory = new System.Windows.Forms.TextBox();
			this.dirSelectBtn = new System.Windows.Forms.Button();
			this.sqlTableList = new System.Windows.Forms.ListBox();
			this.listTableButton = new System.Windows.Forms.Button();
			this.sqlTableLabel = new System.Windows.Forms.Label();
			this.importHeader = new System.Windows.Forms.CheckBox();
			this.ImportButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.progress = new System.Windows.Forms.TextBox();
			this.AuditFileLabel = new System.Windows.Forms.Label();
			this.auditFile = new System.Windows.Forms.TextBox();
			this.auditFileSelect = new System.Windows.Forms.Button();
			this.openAuditFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.fieldMatchTable = new System.Windows.Forms.Label();
			this.openAccessDatabase = new System.Windows.Forms.OpenFileDialog();
			this.directorySelect = new System.Windows.Forms.FolderBrowserDialog();
			this.convertDate = new System.Windows.Forms.CheckBox();
			this.sqlOverwrite = new System.Windows.Forms.CheckBox();
			this.csvKeyFieldLabel = new System.Windows.Forms.Label();
			this.csvKeyField = new System.Windows.Forms.ComboBox();
			this.csvKeyColumnValue = new System.Windows.Forms.ComboBox();
			this.csvKeyColumnValueLabel = new System.Windows.Forms.Label();
			this.saveMatches = new System.Windows.Forms.Button();
			this.loadMatches = new System.Windows.Forms.Button();
			this.matchesFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveMatchFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.mininise = new System.Windows.Forms.Button();
			this.fieldMatch = new XPTable.Models.Table();
			this.columnModel = new XPTable.Models.ColumnModel();
			this.tableModel = new XPTable.Models.TableModel();
			this.column1 = new XPTable.Models.TextColumn();
			this.textColumn = new XPTable.Models.TextColumn();
			this.textColumnCSV = new XPTable.Models.TextColumn();
			this.groupBox.SuspendLayout();
			this.InstantIDGroup.SuspendLayout();
			this.outputGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fieldMatch)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.instantIDSQL);
			this.groupBox.Controls.Add(this.instantIDSQLRadioBtn);
			this.groupBox.Controls.Add(this.ReadCardDesignField);
			this.groupBox.Controls.Add(this.cardDesignList);
			this.groupBox.Controls.Add(this.cardDesignRadioBtn);
			this.groupBox.Controls.Add(this.signatureField);
			this.groupBox.Controls.Add(this.signatureTest);
			this.groupBox.Controls.Add(this.testPhoto);
			this.groupBox.Controls.Add(this.photoFieldBox);
			this.groupBox.Controls.Add(this.passwordText);
			this.groupBox.Controls.Add(this.passwordLabel);
			this.groupBox.Controls.Add(this.instantIDFile);
			this.groupBox.Controls.Add(this.instantIDSelect);
			this.groupBox.Controls.Add(this.instantIDRadioBtn);
			this.groupBox.Controls.Add(this.csvFileRadioBtn);
			this.groupBox.Controls.Add(this.csvFile);
			this.groupBox.Controls.Add(this.fileSelect);
			this.groupBox.Controls.Add(this.InstantIDGroup);
			this.groupBox.Location = new System.Drawing.Point(13, -1);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(732, 167);
			this.groupBox.TabIndex = 1;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Input";
			// 
			// instantIDSQL
			// 
			this.instantIDSQL.Enabled = false;
			this.instantIDSQL.Location = new System.Drawing.Point(127, 112);
			this.instantIDSQL.Name = "instantIDSQL";
			this.instantIDSQL.Size = new System.Drawing.Size(184, 20);
			this.instantIDSQL.TabIndex = 21;
			// 
			// instantIDSQLRadioBtn
			// 
			this.instantIDSQLRadioBtn.AutoSize = true;
			this.instantIDSQLRadioBtn.Location = new System.Drawing.Point(14, 112);
			this.instantIDSQLRadioBtn.Name = "instantIDSQLRadioBtn";
			this.instantIDSQLRadioBtn.Size = new System.Drawing.Size(107, 17);
			this.instantIDSQLRadioBtn.TabIndex = 20;
			this.instantIDSQLRadioBtn.TabStop = true;
			this.instantIDSQLRadioBtn.Text = "Instant ID ODBC:";
			this.instantIDSQLRadioBtn.UseVisualStyleBackColor = true;
			this.instantIDSQLRadioBtn.CheckedChanged += new System.EventHandler(this.instantidRadioButton_CheckedChanged);
			// 
			// ReadCardDesignField
			// 
			this.ReadCardDesignField.Enabled = false;
			this.ReadCardDesignField.Location = new System.Drawing.Point(321, 138);
			this.ReadCardDesignField.Name = "ReadCardDesignField";
			this.ReadCardDesignField.Size = new System.Drawing.Size(75, 23);
			this.ReadCardDesignField.TabIndex = 19;
			this.ReadCardDesignField.Text = "Read Fields";
			this.ReadCardDesignField.UseVisualStyleBackColor = true;
			this.ReadCardDesignField.Click += new System.EventHandler(this.ReadCardDesignField_Click);
			// 
			// cardDesignList
			// 
			this.cardDesignList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cardDesignList.Enabled = false;
			this.cardDesignList.FormattingEnabled = true;
			this.cardDesignList.Location = new System.Drawing.Point(90, 138);
			this.cardDesignList.Name = "cardDesignList";
			this.cardDesignList.Size = new System.Drawing.Size(221, 21);
			this.cardDesignList.Sorted = true;
			this.cardDesignList.TabIndex = 18;
			// 
			// cardDesignRadioBtn
			// 
			this.cardDesignRadioBtn.AutoSize = true;
			this.cardDesignRadioBtn.Location = new System.Drawing.Point(14, 138);
			this.cardDesignRadioBtn.Name = "cardDesignRadioBtn";
			this.cardDesignRadioBtn.Size = new System.Drawing.Size(50, 17);
			this.cardDesignRadioBtn.TabIndex = 17;
			this.cardDesignRadioBtn.TabStop = true;
			this.cardDesignRadioBtn.Text = "Card:";
			this.cardDesignRadioBtn.UseVisualStyleBackColor = true;
			this.cardDesignRadioBtn.CheckedChanged += new System.EventHandler(this.cardDesignRadioBtn_CheckedChanged);
			// 
			// signatureField
			// 
			this.signatureField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.signatureField.Enabled = false;
			this.signatureField.FormattingEnabled = true;
			this.signatureField.Items.AddRange(new object[] {
			"None",
			"Blob_1",
			"Blob_2",
			"Blob_3",
			"Blob_4",
			"Blob_5"});
			this.signatureField.Location = new System.Drawing.Point(544, 97);
			this.signatureField.Name = "signatureField";
			this.signatureField.Size = new System.Drawing.Size(71, 21);
			this.signatureField.TabIndex = 15;
			this.signatureField.SelectedIndexChanged += new System.EventHandler(this.signatureField_SelectedIndexChanged);
			// 
			// signatureTest
			// 
			this.signatureTest.Enabled = false;
			this.signatureTest.Location = new System.Drawing.Point(631, 97);
			this.signatureTest.Name = "signatureTest";
			this.signatureTest.Size = new System.Drawing.Size(75, 23);
			this.signatureTest.TabIndex = 16;
			this.signatureTest.Text = "Test";
			this.signatureTest.UseVisualStyleBackColor = true;
			this.signatureTest.Click += new System.EventHandler(this.signatureTest_Click);
			// 
			// testPhoto
			// 
			this.testPhoto.Enabled = false;
			this.testPhoto.Location = new System.Drawing.Point(631, 70);
			this.testPhoto.Name = "testPhoto";
			this.testPhoto.Size = new System.Drawing.Size(75, 23);
			this.testPhoto.TabIndex = 13;
			this.testPhoto.Text = "Test";
			this.testPhoto.UseVisualStyleBackColor = true;
			this.testPhoto.Click += new System.EventHandler(this.testPhoto_Click);
			// 
			// photoFieldBox
			// 
			this.photoFieldBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.photoFieldBox.Enabled = false;
			this.photoFieldBox.FormattingEnabled = true;
			this.photoFieldBox.Items.AddRange(new object[] {
			"None",
			"Blob_1",
			"Blob_2",
			"Blob_3",
			"Blob_4",
			"Blob_5"});
			this.photoFieldBox.Location = new System.Drawing.Point(544, 69);
			this.photoFieldBox.Name = "photoFieldBox";
			this.photoFieldBox.Size = new System.Drawing.Size(71, 21);
			this.photoFieldBox.TabIndex = 12;
			this.photoFieldBox.SelectedIndexChanged += new System.EventHandler(this.photoFieldBox_SelectedIndexChanged);
			// 
			// passwordText
			// 
			this.passwordText.Enabled = false;
			this.passwordText.Location = new System.Drawing.Point(143, 78);
			this.passwordText.Name = "passwordText";
			this.passwordText.Size = new System.Drawing.Size(168, 20);
			this.passwordText.TabIndex = 9;
			this.passwordText.Text = "YOUR_DB_PASSWORD";
			this.passwordText.UseSystemPasswordChar = true;
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(32, 81);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(105, 13);
			this.passwordLabel.TabIndex = 8;
			this.passwordLabel.Text = "Database Password:";
			// 
			// instantIDFile
			// 
			this.instantIDFile.Location = new System.Drawing.Point(90, 52);
			this.instantIDFile.Name = "instantIDFile";
			this.instantIDFile.ReadOnly = true;
			this.instantIDFile.Size = new System.Drawing.Size(221, 20);
			this.instantIDFile.TabIndex = 6;
			// 
			// instantIDSelect
			// 
			this.instantIDSelect.Enabled = false;
			this.instantIDSelect.Location = new System.Drawing.Point(321, 52);
			this.instantIDSelect.Name = "instantIDSelect";
			this.instantIDSelect.Size = new System.Drawing.Size(28, 19);
			this.instantIDSelect.TabIndex = 7;
			this.instantIDSelect.Text = "...";
			this.instantIDSelect.UseVisualStyleBackColor = true;
			this.instantIDSelect.Click += new System.EventHandler(this.instantIDSelect_Click);
			// 
			// instantIDRadioBtn
			// 
			this.instantIDRadioBtn.AutoSize = true;
			this.instantIDRadioBtn.Location = new System.Drawing.Point(14, 52);
			this.instantIDRadioBtn.Name = "instantIDRadioBtn";
			this.instantIDRadioBtn.Size = new System.Drawing.Size(71, 17);
			this.instantIDRadioBtn.TabIndex = 5;
			this.instantIDRadioBtn.TabStop = true;
			this.instantIDRadioBtn.Text = "InstantID:";
			this.instantIDRadioBtn.UseVisualStyleBackColor = true;
			this.instantIDRadioBtn.CheckedChanged += new System.EventHandler(this.instantIDRadioBtn_CheckedChanged);
			// 
			// csvFileRadioBtn
			// 
			this.csvFileRadioBtn.AutoSize = true;
			this.csvFileRadioBtn.Checked = true;
			this.csvFileRadioBtn.Location = new System.Drawing.Point(14, 19);
			this.csvFileRadioBtn.Name = "csvFileRadioBtn";
			this.csvFileRadioBtn.Size = new System.Drawing.Size(68, 17);
			this.csvFileRadioBtn.TabIndex = 2;
			this.csvFileRadioBtn.TabStop = true;
			this.csvFileRadioBtn.Text = "CSV File:";
			this.csvFileRadioBtn.UseVisualStyleBackColor = true;
			this.csvFileRadioBtn.CheckedChanged += new System.EventHandler(this.csvFileRadioBtn_CheckedChanged);
			// 
			// csvFile
			// 
			this.csvFile.Location = new System.Drawing.Point(90, 19);
			this.csvFile.Name = "csvFile";
			this.csvFile.ReadOnly = true;
			this.csvFile.Size = new System.Drawing.Size(221, 20);
			this.csvFile.TabIndex = 3;
			// 
			// fileSelect
			// 
			this.fileSelect.Location = new System.Drawing.Point(321, 19);
			this.fileSelect.Name = "fileSelect";
			this.fileSelect.Size = new System.Drawing.Size(28, 19);
			this.fileSelect.TabIndex = 4;
			this.fileSelect.Text = "...";
			this.fileSelect.UseVisualStyleBackColor = true;
			this.fileSelect.Click += new System.EventHandler(this.fileSelect_Click);
			// 
			// InstantIDGroup
			// 
			this.InstantIDGroup.Controls.Add(this.customOptionsBox);
			this.InstantIDGroup.Controls.Add(this.label1);
			this.InstantIDGroup.Controls.Add(this.photoFieldLabel);
			this.InstantIDGroup.Controls.Add(this.sigantureFieldLabel);
			this.InstantIDGroup.Controls.Add(this.readFieldsBtn);
			this.InstantIDGroup.Location = new System.Drawing.Point(415, 19);
			this.InstantIDGroup.Name = "InstantIDGroup";
			this.InstantIDGroup.Size = new System.Drawing.Size(311, 140);
			this.InstantIDGroup.TabIndex = 22;
			this.InstantIDGroup.TabStop = false;
			this.InstantIDGroup.Text = "InstantID";
			// 
			// customOptionsBox
			// 
			this.customOptionsBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.customOptionsBox.Enabled = false;
			this.customOptionsBox.FormattingEnabled = true;
			this.customOptionsBox.Items.AddRange(new object[] {
			"",
			"LANLADEX"});
			this.customOptionsBox.Location = new System.Drawing.Point(129, 115);
			this.customOptionsBox.Name = "customOptionsBox";
			this.customOptionsBox.Size = new System.Drawing.Size(162, 21);
			this.customOptionsBox.Sorted = true;
			this.customOptionsBox.TabIndex = 23;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(17, 119);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = "Custom:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// photoFieldLabel
			// 
			this.photoFieldLabel.AutoSize = true;
			this.photoFieldLabel.Location = new System.Drawing.Point(17, 53);
			this.photoFieldLabel.Name = "photoFieldLabel";
			this.photoFieldLabel.Size = new System.Drawing.Size(63, 13);
			this.photoFieldLabel.TabIndex = 11;
			this.photoFieldLabel.Text = "Photo Field:";
			this.photoFieldLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// sigantureFieldLabel
			// 
			this.sigantureFieldLabel.AutoSize = true;
			this.sigantureFieldLabel.Location = new System.Drawing.Point(17, 81);
			this.sigantureFieldLabel.Name = "sigantureFieldLabel";
			this.sigantureFieldLabel.Size = new System.Drawing.Size(80, 13);
			this.sigantureFieldLabel.TabIndex = 14;
			this.sigantureFieldLabel.Text = "Signature Field:";
			this.sigantureFieldLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// readFieldsBtn
			// 
			this.readFieldsBtn.Enabled = false;
			this.readFieldsBtn.Location = new System.Drawing.Point(20, 19);
			this.readFieldsBtn.Name = "readFieldsBtn";
			this.readFieldsBtn.Size = new System.Drawing.Size(75, 23);
			this.readFieldsBtn.TabIndex = 10;
			this.readFieldsBtn.Text = "Read Fields";
			this.readFieldsBtn.UseVisualStyleBackColor = true;
			this.readFieldsBtn.Click += new System.EventHandler(this.readFieldsBtn_Click);
			// 
			// sqlDBName
			// 
			this.sqlDBName.Location = new System.Drawing.Point(129, 77);
			this.sqlDBName.Name = "sqlDBName";
			this.sqlDBName.Size = new System.Drawing.Size(203, 20);
			this.sqlDBName.TabIndex = 23;
			// 
			// sqlDBLabel
			// 
			this.sqlDBLabel.AutoSize = true;
			this.sqlDBLabel.Location = new System.Drawing.Point(10, 80);
			this.sqlDBLabel.Name = "sqlDBLabel";
			this.sqlDBLabel.Size = new System.Drawing.Size(111, 13);
			this.sqlDBLabel.TabIndex = 22;
			this.sqlDBLabel.Text = "SQL Database Name:";
			// 
			// sqlLabel
			// 
			this.sqlLabel.AutoSize = true;
			this.sqlLabel.Location = new System.Drawing.Point(10, 48);
			this.sqlLabel.Name = "sqlLabel";
			this.sqlLabel.Size = new System.Drawing.Size(114, 13);
			this.sqlLabel.TabIndex = 20;
			this.sqlLabel.Text = "SQL Database Server:";
			// 
			// sqlServerName
			// 
			this.sqlServerName.Location = new System.Drawing.Point(129, 45);
			this.sqlServerName.Name = "sqlServerName";
			this.sqlServerName.Size = new System.Drawing.Size(203, 20);
			this.sqlServerName.TabIndex = 21;
			this.sqlServerName.Text = "(local)";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "csv";
			this.openFileDialog.Filter = "CSV Files|*.csv|All files|*.*";
			this.openFileDialog.Title = "Select CSV file";
			// 
			// outputGroupBox
			// 
			this.outputGroupBox.Controls.Add(this.SQLLogonBtn);
			this.outputGroupBox.Controls.Add(this.windowsAuthentication);
			this.outputGroupBox.Controls.Add(this.photosListBtn);
			this.outputGroupBox.Controls.Add(this.cardList);
			this.outputGroupBox.Controls.Add(this.cardSelectBtn);
			this.outputGroupBox.Controls.Add(this.sqlDatabaseBtn);
			this.outputGroupBox.Controls.Add(this.photoDirLabel);
			this.outputGroupBox.Controls.Add(this.photoDirectory);
			this.outputGroupBox.Controls.Add(this.dirSelectBtn);
			this.outputGroupBox.Controls.Add(this.sqlDBName);
			this.outputGroupBox.Controls.Add(this.sqlDBLabel);
			this.outputGroupBox.Controls.Add(this.sqlTableList);
			this.outputGroupBox.Controls.Add(this.listTableButton);
			this.outputGroupBox.Controls.Add(this.sqlTableLabel);
			this.outputGroupBox.Controls.Add(this.sqlLabel);
			this.outputGroupBox.Controls.Add(this.sqlServerName);
			this.outputGroupBox.Location = new System.Drawing.Point(12, 172);
			this.outputGroupBox.Name = "outputGroupBox";
			this.outputGroupBox.Size = new System.Drawing.Size(732, 245);
			this.outputGroupBox.TabIndex = 17;
			this.outputGroupBox.TabStop = false;
			this.outputGroupBox.Text = "Output";
			// 
			// SQLLogonBtn
			// 
			this.SQLLogonBtn.Enabled = false;
			this.SQLLogonBtn.Location = new System.Drawing.Point(276, 13);
			this.SQLLogonBtn.Name = "SQLLogonBtn";
			this.SQLLogonBtn.Size = new System.Drawing.Size(78, 28);
			this.SQLLogonBtn.TabIndex = 37;
			this.SQLLogonBtn.Text = "SQL Logon";
			this.SQLLogonBtn.UseVisualStyleBackColor = true;
			this.SQLLogonBtn.Click += new System.EventHandler(this.SQLLogonBtn_Click);
			// 
			// windowsAuthentication
			// 
			this.windowsAuthentication.AutoSize = true;
			this.windowsAuthentication.Checked = true;
			this.windowsAuthentication.CheckState = System.Windows.Forms.CheckState.Checked;
			this.windowsAuthentication.Location = new System.Drawing.Point(129, 22);
			this.windowsAuthentication.Name = "windowsAuthentication";
			this.windowsAuthentication.Size = new System.Drawing.Size(141, 17);
			this.windowsAuthentication.TabIndex = 36;
			this.windowsAuthentication.Text = "Windows Authentication";
			this.windowsAuthentication.UseVisualStyleBackColor = true;
			this.windowsAuthentication.CheckedChanged += new System.EventHandler(this.windowsAuthentication_CheckedChanged);
			// 
			// photosListBtn
			// 
			this.photosListBtn.Location = new System.Drawing.Point(436, 203);
			this.photosListBtn.Name = "photosListBtn";
			this.photosListBtn.Size = new System.Drawing.Size(286, 23);
			this.photosListBtn.TabIndex = 35;
			this.photosListBtn.Text = "Import Photos And Signatures";
			this.photosListBtn.UseVisualStyleBackColor = true;
			this.photosListBtn.Click += new System.EventHandler(this.photosListClearBtn_Click);
			// 
			// cardList
			// 
			this.cardList.Enabled = false;
			this.cardList.FormattingEnabled = true;
			this.cardList.Location = new System.Drawing.Point(436, 48);
			this.cardList.Name = "cardList";
			this.cardList.Size = new System.Drawing.Size(286, 134);
			this.cardList.Sorted = true;
			this.cardList.TabIndex = 30;
			this.cardList.SelectedIndexChanged += new System.EventHandler(this.cardList_SelectedIndexChanged);
			// 
			// cardSelectBtn
			// 
			this.cardSelectBtn.AutoSize = true;
			this.cardSelectBtn.Location = new System.Drawing.Point(436, 19);
			this.cardSelectBtn.Name = "cardSelectBtn";
			this.cardSelectBtn.Size = new System.Drawing.Size(80, 17);
			this.cardSelectBtn.TabIndex = 19;
			this.cardSelectBtn.Text = "Card Select";
			this.cardSelectBtn.UseVisualStyleBackColor = true;
			this.cardSelectBtn.CheckedChanged += new System.EventHandler(this.cardSelectBtn_CheckedChanged);
			// 
			// sqlDatabaseBtn
			// 
			this.sqlDatabaseBtn.AutoSize = true;
			this.sqlDatabaseBtn.Checked = true;
			this.sqlDatabaseBtn.Location = new System.Drawing.Point(13, 19);
			this.sqlDatabaseBtn.Name = "sqlDatabaseBtn";
			this.sqlDatabaseBtn.Size = new System.Drawing.Size(80, 17);
			this.sqlDatabaseBtn.TabIndex = 18;
			this.sqlDatabaseBtn.TabStop = true;
			this.sqlDatabaseBtn.Text = "SQL Server";
			this.sqlDatabaseBtn.UseVisualStyleBackColor = true;
			this.sqlDatabaseBtn.CheckedChanged += new System.EventHandler(this.sqlDatabaseBtn_CheckedChanged);
			// 
			// photoDirLabel
			// 
			this.photoDirLabel.AutoSize = true;
			this.photoDirLabel.Location = new System.Drawing.Point(39, 213);
			this.photoDirLabel.Name = "photoDirLabel";
			this.photoDirLabel.Size = new System.Drawing.Size(81, 13);
			this.photoDirLabel.TabIndex = 27;
			this.photoDirLabel.Text = "Photo directory:";
			// 
			// photoDirectory
			// 
			this.photoDirectory.Enabled = false;
			this.photoDirectory.Location = new System.Drawing.Point(129, 210);
			this.photoDirectory.Name = "photoDirectory";
			this.photoDirectory.ReadOnly = true;
			this.photoDirectory.Size = new System.Drawing.Size(221, 20);
			this.photoDirectory.TabIndex = 28;
			// 
			// dirSelectBtn
			// 
			this.dirSelectBtn.Location = new System.Drawing.Point(360, 210);
			this.dirSelectBtn.Name = "dirSelectBtn";
			this.dirSelectBtn.Size = new System.Drawing.Size(28, 19);
			this.dirSelectBtn.TabIndex = 29;
			this.dirSelectBtn.Text = "...";
			this.dirSelectBtn.UseVisualStyleBackColor = true;
			this.dirSelectBtn.Click += new System.EventHandler(this.dirSelectBtn_Click);
			// 
			// sqlTableList
			// 
			this.sqlTableList.FormattingEnabled = true;
			this.sqlTableList.Location = new System.Drawing.Point(14, 135);
			this.sqlTableList.Name = "sqlTableList";
			this.sqlTableList.Size = new System.Drawing.Size(375, 69);
			this.sqlTableList.TabIndex = 26;
			this.sqlTableList.SelectedIndexChanged += new System.EventHandler(this.sqlTableList_SelectedIndexChanged);
			// 
			// listTableButton
			// 
			this.listTableButton.Location = new System.Drawing.Point(83, 105);
			this.listTableButton.Name = "listTableButton";
			this.listTableButton.Size = new System.Drawing.Size(71, 24);
			this.listTableButton.TabIndex = 25;
			this.listTableButton.Text = "List Tables";
			this.listTableButton.UseVisualStyleBackColor = true;
			this.listTableButton.Click += new System.EventHandler(this.listTableButton_Click);
			// 
			// sqlTableLabel
			// 
			this.sqlTableLabel.AutoSize = true;
			this.sqlTableLabel.Location = new System.Drawing.Point(11, 111);
			this.sqlTableLabel.Name = "sqlTableLabel";
			this.sqlTableLabel.Size = new System.Drawing.Size(66, 13);
			this.sqlTableLabel.TabIndex = 24;
			this.sqlTableLabel.Text = "SQL Tables:";
			// 
			// importHeader
			// 
			this.importHeader.AutoSize = true;
			this.importHeader.Checked = true;
			this.importHeader.CheckState = System.Windows.Forms.CheckState.Checked;
			this.importHeader.Location = new System.Drawing.Point(12, 580);
			this.importHeader.Name = "importHeader";
			this.importHeader.Size = new System.Drawing.Size(179, 17);
			this.importHeader.TabIndex = 33;
			this.importHeader.Text = "Do not import first row in CSV file";
			this.importHeader.UseVisualStyleBackColor = true;
			// 
			// ImportButton
			// 
			this.ImportButton.Enabled = false;
			this.ImportButton.Location = new System.Drawing.Point(277, 659);
			this.ImportButton.Name = "ImportButton";
			this.ImportButton.Size = new System.Drawing.Size(71, 24);
			this.ImportButton.TabIndex = 37;
			this.ImportButton.Text = "Import";
			this.ImportButton.UseVisualStyleBackColor = true;
			this.ImportButton.Click += new System.EventHandler(this.ImportButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.Location = new System.Drawing.Point(406, 659);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(71, 24);
			this.CancelButton.TabIndex = 38;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// progress
			// 
			this.progress.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.progress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.progress.ForeColor = System.Drawing.Color.Black;
			this.progress.Location = new System.Drawing.Point(0, 689);
			this.progress.Name = "progress";
			this.progress.ReadOnly = true;
			this.progress.Size = new System.Drawing.Size(755, 20);
			this.progress.TabIndex = 9;
			this.progress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// AuditFileLabel
			// 
			this.AuditFileLabel.AutoSize = true;
			this.AuditFileLabel.Location = new System.Drawing.Point(12, 629);
			this.AuditFileLabel.Name = "AuditFileLabel";
			this.AuditFileLabel.Size = new System.Drawing.Size(53, 13);
			this.AuditFileLabel.TabIndex = 34;
			this.AuditFileLabel.Text = "Audit File:";
			// 
			// auditFile
			// 
			this.auditFile.Location = new System.Drawing.Point(103, 626);
			this.auditFile.Name = "auditFile";
			this.auditFile.Size = new System.Drawing.Size(200, 20);
			this.auditFile.TabIndex = 35;
			// 
			// auditFileSelect
			// 
			this.auditFileSelect.Location = new System.Drawing.Point(69, 626);
			this.auditFileSelect.Name = "auditFileSelect";
			this.auditFileSelect.Size = new System.Drawing.Size(28, 19);
			this.auditFileSelect.TabIndex = 36;
			this.auditFileSelect.Text = "...";
			this.auditFileSelect.UseVisualStyleBackColor = true;
			this.auditFileSelect.Click += new System.EventHandler(this.auditFileSelect_Click);
			// 
			// openAuditFileDialog
			// 
			this.openAuditFileDialog.CheckFileExists = false;
			this.openAuditFileDialog.DefaultExt = "txt";
			this.openAuditFileDialog.Filter = "Text Files|*.txt|All files|*.*";
			this.openAuditFileDialog.Title = "Select audit file";
			// 
			// fieldMatchTable
			// 
			this.fieldMatchTable.AutoSize = true;
			this.fieldMatchTable.Location = new System.Drawing.Point(13, 436);
			this.fieldMatchTable.Name = "fieldMatchTable";
			this.fieldMatchTable.Size = new System.Drawing.Size(212, 13);
			this.fieldMatchTable.TabIndex = 31;
			this.fieldMatchTable.Text = "Match the fields to the database table fields";
			// 
			// openAccessDatabase
			// 
			this.openAccessDatabase.DefaultExt = "mdb";
			this.openAccessDatabase.Filter = "Access Databse Files|*.mdb";
			this.openAccessDatabase.Title = "Select Access Database";
			// 
			// directorySelect
			// 
			this.directorySelect.RootFolder = System.Environment.SpecialFolder.MyComputer;
			// 
			// convertDate
			// 
			this.convertDate.AutoSize = true;
			this.convertDate.Checked = true;
			this.convertDate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.convertDate.Enabled = false;
			this.convertDate.Location = new System.Drawing.Point(312, 580);
			this.convertDate.Name = "convertDate";
			this.convertDate.Size = new System.Drawing.Size(276, 17);
			this.convertDate.TabIndex = 39;
			this.convertDate.Text = "Convert instantID date format to quateNia date format";
			this.convertDate.UseVisualStyleBackColor = true;
			// 
			// sqlOverwrite
			// 
			this.sqlOverwrite.AutoSize = true;
			this.sqlOverwrite.Checked = true;
			this.sqlOverwrite.CheckState = System.Windows.Forms.CheckState.Checked;
			this.sqlOverwrite.Location = new System.Drawing.Point(12, 603);
			this.sqlOverwrite.Name = "sqlOverwrite";
			this.sqlOverwrite.Size = new System.Drawing.Size(147, 17);
			this.sqlOverwrite.TabIndex = 40;
			this.sqlOverwrite.Text = "Overwrite existing records";
			this.sqlOverwrite.UseVisualStyleBackColor = true;
			this.sqlOverwrite.CheckedChanged += new System.EventHandler(this.sqlOverwrite_CheckedChanged);
			// 
			// csvKeyFieldLabel
			// 
			this.csvKeyFieldLabel.AutoSize = true;
			this.csvKeyFieldLabel.Enabled = false;
			this.csvKeyFieldLabel.Location = new System.Drawing.Point(312, 607);
			this.csvKeyFieldLabel.Name = "csvKeyFieldLabel";
			this.csvKeyFieldLabel.Size = new System.Drawing.Size(77, 13);
			this.csvKeyFieldLabel.TabIndex = 41;
			this.csvKeyFieldLabel.Text = "CSV Key Field:";
			// 
			// csvKeyField
			// 
			this.csvKeyField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.csvKeyField.Enabled = false;
			this.csvKeyField.FormattingEnabled = true;
			this.csvKeyField.Location = new System.Drawing.Point(392, 603);
			this.csvKeyField.Name = "csvKeyField";
			this.csvKeyField.Size = new System.Drawing.Size(125, 21);
			this.csvKeyField.TabIndex = 20;
			// 
			// csvKeyColumnValue
			// 
			this.csvKeyColumnValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.csvKeyColumnValue.Enabled = false;
			this.csvKeyColumnValue.FormattingEnabled = true;
			this.csvKeyColumnValue.Location = new System.Drawing.Point(609, 603);
			this.csvKeyColumnValue.Name = "csvKeyColumnValue";
			this.csvKeyColumnValue.Size = new System.Drawing.Size(125, 21);
			this.csvKeyColumnValue.TabIndex = 42;
			// 
			// csvKeyColumnValueLabel
			// 
			this.csvKeyColumnValueLabel.AutoSize = true;
			this.csvKeyColumnValueLabel.Enabled = false;
			this.csvKeyColumnValueLabel.Location = new System.Drawing.Point(529, 607);
			this.csvKeyColumnValueLabel.Name = "csvKeyColumnValueLabel";
			this.csvKeyColumnValueLabel.Size = new System.Drawing.Size(75, 13);
			this.csvKeyColumnValueLabel.TabIndex = 43;
			this.csvKeyColumnValueLabel.Text = "Column Value:";
			// 
			// saveMatches
			// 
			this.saveMatches.Location = new System.Drawing.Point(674, 433);
			this.saveMatches.Name = "saveMatches";
			this.saveMatches.Size = new System.Drawing.Size(71, 24);
			this.saveMatches.TabIndex = 44;
			this.saveMatches.Text = "Save";
			this.saveMatches.UseVisualStyleBackColor = true;
			this.saveMatches.Click += new System.EventHandler(this.saveMatches_Click);
			// 
			// loadMatches
			// 
			this.loadMatches.Location = new System.Drawing.Point(578, 433);
			this.loadMatches.Name = "loadMatches";
			this.loadMatches.Size = new System.Drawing.Size(71, 24);
			this.loadMatches.TabIndex = 45;
			this.loadMatches.Text = "Load";
			this.loadMatches.UseVisualStyleBackColor = true;
			this.loadMatches.Click += new System.EventHandler(this.loadMatches_Click);
			// 
			// matchesFileDialog
			// 
			this.matchesFileDialog.DefaultExt = "csv";
			this.matchesFileDialog.Filter = "CSV Files|*.csv|All files|*.*";
			this.matchesFileDialog.Title = "Select file";
			// 
			// saveMatchFileDialog
			// 
			this.saveMatchFileDialog.DefaultExt = "csv";
			this.saveMatchFileDialog.Filter = "CSV Files|*.csv|All files|*.*";
			this.saveMatchFileDialog.Title = "Save to";
			// 
			// mininise
			// 
			this.mininise.BackColor = System.Drawing.SystemColors.Control;
			this.mininise.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.mininise.FlatAppearance.BorderSize = 0;
			this.mininise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mininise.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mininise.Image = ((System.Drawing.Image)(resources.GetObject("mininise.Image")));
			this.mininise.Location = new System.Drawing.Point(736, -1);
			this.mininise.Name = "mininise";
			this.mininise.Size = new System.Drawing.Size(19, 22);
			this.mininise.TabIndex = 46;
			this.mininise.UseVisualStyleBackColor = false;
			this.mininise.Click += new System.EventHandler(this.mininise_Click);
			// 
			// fieldMatch
			// 
			this.fieldMatch.ColumnModel = this.columnModel;
			this.fieldMatch.Enabled = false;
			this.fieldMatch.FullRowSelect = true;
			this.fieldMatch.GridLines = XPTable.Models.GridLines.Both;
			this.fieldMatch.Location = new System.Drawing.Point(12, 463);
			this.fieldMatch.Name = "fieldMatch";
			this.fieldMatch.SelectionStyle = XPTable.Models.SelectionStyle.Grid;
			this.fieldMatch.Size = new System.Drawing.Size(732, 101);
			this.fieldMatch.TabIndex = 32;
			this.fieldMatch.TableModel = this.tableModel;
			this.fieldMatch.Click += new System.EventHandler(this.fieldMatch_Click);
			// 
			// column1
			// 
			this.column1.Text = "Field";
			// 
			// textColumn
			// 
			this.textColumn.Text = "Table Field";
			this.textColumn.Width = 150;
			// 
			// textColumnCSV
			// 
			this.textColumnCSV.Text = "CSV Field";
			this.textColumnCSV.Width = 220;
			// 
			// Import
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(755, 709);
			this.Controls.Add(this.mininise);
			this.Controls.Add(this.loadMatches);
			this.Controls.Add(this.saveMatches);
			this.Controls.Add(this.csvKeyColumnValue);
			this.Controls.Add(this.csvKeyColumnValueLabel);
			this.Controls.Add(this.csvKeyField);
			this.Controls.Add(this.csvKeyFieldLabel);
			this.Controls.Add(this.sqlOverwrite);
			this.Controls.Add(this.convertDate);
			this.Controls.Add(this.fieldMatchTable);
			this.Controls.Add(this.fieldMatch);
			this.Controls.Add(this.auditFile);
			this.Controls.Add(this.AuditFileLabel);
			this.Controls.Add(this.auditFileSelect);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.ImportButton);
			this.Controls.Add(this.importHeader);
			this.Controls.Add(this.outputGroupBox);
			this.Controls.Add(this.groupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Import";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "quateNia Universal Import v4.0.0.7";
			this.Load += new System.EventHandler(this.Import_Load);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.InstantIDGroup.ResumeLayout(false);
			this.InstantIDGroup.PerformLayout();
			this.outputGroupBox.ResumeLayout(false);
			this.outputGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fieldMatch)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.TextBox csvFile;
		private System.Windows.Forms.Button fileSelect;
		private System.Windows.Forms.Label sqlLabel;
		private System.Windows.Forms.TextBox sqlServerName;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.GroupBox outputGroupBox;
		private System.Windows.Forms.ListBox sqlTableList;
		private System.Windows.Forms.Button listTableButton;
		private System.Windows.Forms.Label sqlTableLabel;
		private System.Windows.Forms.TextBox sqlDBName;
		private System.Windows.Forms.Label sqlDBLabel;
		private XPTable.Models.TableModel tableModel;
		private XPTable.Models.TextColumn column1;
		private XPTable.Models.TextColumn textColumn;
		private XPTable.Models.TextColumn textColumnCSV;
		private XPTable.Models.ColumnModel columnModel;
		private System.Windows.Forms.CheckBox importHeader;
		private System.Windows.Forms.Button ImportButton;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.TextBox progress;
		private System.Windows.Forms.Label AuditFileLabel;
		private System.Windows.Forms.TextBox auditFile;
		private System.Windows.Forms.Button auditFileSelect;
		private System.Windows.Forms.OpenFileDialog openAuditFileDialog;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.TextBox instantIDFile;
		private System.Windows.Forms.Button instantIDSelect;
		private System.Windows.Forms.RadioButton instantIDRadioBtn;
		private System.Windows.Forms.RadioButton csvFileRadioBtn;
		private System.Windows.Forms.TextBox passwordText;
		private System.Windows.Forms.Label fieldMatchTable;
		private XPTable.Models.Table fieldMatch;
		private System.Windows.Forms.OpenFileDialog openAccessDatabase;
		private System.Windows.Forms.Button readFieldsBtn;
		private System.Windows.Forms.ComboBox photoFieldBox;
		private System.Windows.Forms.Label photoFieldLabel;
		private System.Windows.Forms.RadioButton sqlDatabaseBtn;
		private System.Windows.Forms.Label photoDirLabel;
		private System.Windows.Forms.TextBox photoDirectory;
		private System.Windows.Forms.Button dirSelectBtn;
		private System.Windows.Forms.RadioButton cardSelectBtn;
		private System.Windows.Forms.ListBox cardList;
		private System.Windows.Forms.Button testPhoto;
		private System.Windows.Forms.ComboBox signatureField;
		private System.Windows.Forms.Label sigantureFieldLabel;
		private System.Windows.Forms.Button signatureTest;
		private System.Windows.Forms.FolderBrowserDialog directorySelect;
		private System.Windows.Forms.CheckBox convertDate;
		private System.Windows.Forms.RadioButton cardDesignRadioBtn;
		private System.Windows.Forms.ComboBox cardDesignList;
		private System.Windows.Forms.Button ReadCardDesignField;
		private System.Windows.Forms.CheckBox sqlOverwrite;
		private System.Windows.Forms.Label csvKeyFieldLabel;
		private System.Windows.Forms.ComboBox csvKeyField;
		private System.Windows.Forms.ComboBox csvKeyColumnValue;
		private System.Windows.Forms.Label csvKeyColumnValueLabel;
		private System.Windows.Forms.Button photosListBtn;
		private System.Windows.Forms.Button saveMatches;
		private System.Windows.Forms.Button loadMatches;
		private System.Windows.Forms.OpenFileDialog matchesFileDialog;
		private System.Windows.Forms.SaveFileDialog saveMatchFileDialog;
		private System.Windows.Forms.CheckBox windowsAuthentication;
		private System.Windows.Forms.Button SQLLogonBtn;
		private System.Windows.Forms.Button mininise;
		private System.Windows.Forms.TextBox instantIDSQL;
		private System.Windows.Forms.RadioButton instantIDSQLRadioBtn;
		private System.Windows.Forms.GroupBox InstantIDGroup;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox customOptionsBox;
	}
}
