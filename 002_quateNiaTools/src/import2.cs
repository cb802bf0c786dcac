namespace quateNia.Tools
{
	using System.IO;
	using Microsoft.Win32;
	using System;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using System.Data.Odbc;
	using System.Data;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Forms;
	
	
	public partial class Import : System.Windows.Forms.Form
	{
		/// <summary>
		/// Wraps ProgressUpdate so the import thread can hand a status string to the UI thread
		/// through BeginInvoke whenever InvokeRequired is true, instead of writing the progress box
		/// from the worker.
		/// </summary>
		delegate void ProgressUpdateDelegate(string text);
		/// <summary>
		/// Wraps FormEnable for the same purpose: ImportThread posts false before the import
		/// routine runs and true from its finally block, so the whole form stays greyed out for the
		/// length of a run.
		/// </summary>
		delegate void FormEnableDelegate(bool enabled);

       
		/// <summary>
		/// Pairs a display name with a real column name: name is what the match grid and its combo
		/// boxes show, fieldName is the column read or written, such as Text_7_25 for an instantID
		/// field or USERINFO3 for a card design field. Lookups by name scan the list in order, so
		/// when two entries share a name the first one wins.
		/// </summary>
		private class IDFields
		{
			public string name = "";
			public string fieldName = "";
		}

        /// <summary>
        /// Holds the SQL Server login used whenever windowsAuthentication is unchecked. Both
        /// strings start empty, and windowsAuthentication_CheckedChanged only prompts for them
        /// automatically while both are still empty; SQLLogonBtn_Click edits them at any time.
        /// </summary>
        public class SADetails
        {
            public string username = "";
            public string password = "";
        }

		/// <summary>
		/// Snapshot of the form's choices taken by ImportButton_Click before the worker thread
		/// starts, so the import routines can read plain fields rather than control text. The List
		/// fields are assigned by reference, so they are the same list objects the form holds, not
		/// copies, and one instance is reused and overwritten on every Import click.
		/// </summary>
		private class ThreadConfigValues
		{
			/// <summary>
			/// Zero-based CSV column whose value is matched against the SQL column in
			/// csvSQLKeyFieldColumn when overwriting. It comes from
			/// csvKeyColumnValue.SelectedIndex, so -1 means no key column was picked and CsvToSQL
			/// then inserts every row.
			/// </summary>
			public int csvKeyFieldColumn = 0;
			/// <summary>
			/// "None" means no image column is used; any other text is an ID_Pro column name, such
			/// as Blob_2, that SaveInstantIDImage reads as a blob.
			/// </summary>
			public string photoFieldText = "None";
			public string signatureFieldText = "None";
			public string sqlServerName = "";			
			public string sqlDBName = "";
			public string photoDirectory = "";
			public string password = "";
			public string instantIDFile = "";
			/// <summary>
			/// Data source name placed in a "DSN=..." connection string by InstantIDSQLToSQL when
			/// reading ID_Pro over ODBC.
			/// </summary>
			public string instantIDSQLDSN = "";
			public string sqlTable = "";
			public string csvFile = "";
			/// <summary>
			/// srcCardDesign is the card read by CardToSQL and destCardDesign the card written by
			/// CsvToCardDesign and InstantIDToCardDesign; both become the "&lt;name&gt;.info"
			/// section looked up in CardInfo.ini for the database path and photo folder.
			/// </summary>
			public string srcCardDesign = "";
			public string destCardDesign = "";
			/// <summary>
			/// SQL column name that appears in the WHERE clause when CsvToSQL looks for, and then
			/// updates, an existing row with the same key value.
			/// </summary>
			public string csvSQLKeyFieldColumn = "";
			/// <summary>
			/// Names of CSV header columns that hold image file names. Position 0 feeds the a.jpg
			/// image and position 1 the b.jpg image, and photoImportDirectory must have the source
			/// folder for each position at the same index.
			/// </summary>
			public List<String> photoImportFields = new List<string>();
			public List<String> signatureImportFields = new List<string>();
			public string signatureImportDirectory = "";
			public List<String> photoImportDirectory = new List<string>();
			public bool windowsAuthentication = true;
			public string saUsername = "";
			public string saPassword = "";
			/// <summary>
			/// Either empty or the text chosen in customOptionsBox; only the value "LANLADEX"
			/// changes anything, in the TelNo transforms and in GetInstantIDValues. It is forced
			/// empty for CSV and card design input.
			/// </summary>
			public string customOptions = "";
			/// <summary>
			/// Column names of the chosen SQL table; ImportButton_Click assigns the same list
			/// object as tableValues. CustomFieldTransformUpdateProcess searches it for a Notes
			/// column.
			/// </summary>
			public List<String> sqlTableFields = new List<string>();
		}

		/// <summary>
		/// Column 1 of the match grid: an editable combo-box column whose item list
		/// table_BeginEditing fills with target names at the moment a cell starts editing.
		/// </summary>
		private XPTable.Models.ComboBoxColumn tableCol;
		/// <summary>
		/// Column 0 of the match grid, read-only, holding the source field names. Every import
		/// routine reads Cells[0] as the source and Cells[1] as the target, so the order in which
		/// Initialise adds the columns must stay.
		/// </summary>
		private XPTable.Models.TextColumn outputCol;
		/// <summary>
		/// True when the current target carries a serial column: ReadTables sets it when the SQL
		/// table has PSYS_SERIAL and ReadQuateNiaFields sets it after reading a card. When false,
		/// both SQLRecordExists overloads answer "not found" without querying and the SQL insert
		/// builders leave PSYS_SERIAL out.
		/// </summary>
		private bool hasSerialField = false;
		/// <summary>
		/// Counts of signature and photo objects in the last card read by ReadQuateNiaFields, reset
		/// to zero at the start of each read; they decide whether photosListBtn is enabled for card
		/// output.
		/// </summary>
		private int numberSignatures = 0;
		private int numberPhotos = 0;
		/// <summary>
		/// Column names of the selected SQL table as filled by ReadTables, starting with an empty
		/// entry so a grid row can be left unmapped.
		/// </summary>
		private List<String> tableValues = new List<string>();
		/// <summary>
		/// Header row of the selected CSV file. Its positions are CSV column indexes: the photo and
		/// signature loops find a column by searching this list and then read the same position in
		/// each data row.
		/// </summary>
		private List<String> csvValues = new List<string>();
		/// <summary>
		/// Source fields read from the instantID IDConfig table, with ID_Pro column names as
		/// fieldName.
		/// </summary>
		private List<IDFields> instantIDFieldValues = new List<IDFields>();
		/// <summary>
		/// Fields of the output card chosen in cardList, always led by a blank entry that serves as
		/// the "unmapped" choice in the grid editor.
		/// </summary>
		private List<IDFields> cardFieldValues = new List<IDFields>();
        /// <summary>
        /// Fields of the input card chosen in cardDesignList for CardToSQL; read without a blank
        /// entry because they fill grid column 0.
        /// </summary>
        private List<IDFields> cardDesignFieldValues = new List<IDFields>();
		/// <summary>
		/// Base folder for CardInfo.ini and for relative photo paths in CsvToCardDesign; Initialise
		/// sets it to the working directory, or to the common application data folder when the
		/// working directory has no Ini\CardInfo.ini.
		/// </summary>
		private string allUsersQuateNiaDir = "";
		/// <summary>
		/// Full path of CardInfo.ini, read by every method that needs a card's database or photo
		/// folder.
		/// </summary>
		private string cardInfo = "";
		/// <summary>
		/// Signalled by the timer callback wait and waited on by WaitForUpdateEvent; it starts
		/// unsignalled.
		/// </summary>
		private AutoResetEvent timeEvent = new AutoResetEvent(false);
		private System.Threading.Timer waitTimer = null;
		private Thread importThread = null;
		/// <summary>
		/// Filled by ImportButton_Click on the UI thread and read by the import routines on the
		/// worker thread.
		/// </summary>
		private ThreadConfigValues threadProcessSettings = new ThreadConfigValues();
		/// <summary>
		/// Choices returned by the PhotoSigImport dialog in photosListClearBtn_Click;
		/// cardList_SelectedIndexChanged clears them whenever another output card is chosen.
		/// </summary>
		public List<String> photoImportFields = new List<string>();
		public List<String> signatureImportFields = new List<string>();
		public string signatureImportDirectory = "";
		public List<String> photoImportDirectory = new List<string>();
		/// <summary>
		/// Credentials entered through the SQLAdmin dialog; every SQL connection string in this
		/// class reads them when windowsAuthentication is unchecked.
		/// </summary>
		public SADetails saDetails = new SADetails();
		
		public Import()
		{
			InitializeComponent();
			// InitializeComponent must run first, because Initialise adds columns to columnModel
			// and fills cardList and cardDesignList, all created there.
			Initialise();
		}

		//Intialise the controls
		void Initialise()
		{
			try
			{
				// The event must start unsignalled so the first WaitForUpdateEvent really waits
				// for its timer.
				timeEvent.Reset();

				//Set up table columns
				tableCol = new XPTable.Models.ComboBoxColumn("Output Field", 330);
                // Width values are pixels; the two columns together span most of the grid's width
                // set in the designer.
                outputCol = new XPTable.Models.TextColumn("Input Field", 365);
                // Source names are fixed; only the target column may be edited.
                outputCol.Editable = false;
				// Added first so it becomes column 0, the source column that import routines read
				// as Cells[0]; tableCol becomes column 1, which table_BeginEditing checks for.
				columnModel.Columns.Add(outputCol);
				columnModel.Columns.Add(tableCol);

				//Clear status windoow
				progress.Text = "";

				//Get quateNia data directory
				allUsersQuateNiaDir = Environment.CurrentDirectory.ToString();

				//Fetch CardInfo.ini
				cardInfo = string.Format("{0}\\Ini\\CardInfo.ini", allUsersQuateNiaDir);
				// CardInfo.ini is looked for first under the working directory's Ini folder.
				FileInfo fi = new FileInfo(cardInfo);
				if (!fi.Exists)
				{
					// When it is not there, the common application data folder is used instead,
					// without checking that the second file exists.
					allUsersQuateNiaDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\quateNia";
					cardInfo = string.Format("{0}\\Ini\\CardInfo.ini", allUsersQuateNiaDir);
				}

				//Populate the card list
				PopulateCardList();
				// Index 0 of both combo boxes is "None"; setting it raises SelectedIndexChanged,
				// which disables the photo and signature Test buttons.
				photoFieldBox.SelectedIndex = 0;
				signatureField.SelectedIndex = 0;
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to initialise the program.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		//List the cards
		private void PopulateCardList()
		{
			try
			{
				// The Cards section gives a count NumCards and keys Card1 to CardN; for NumCards =
				// 3 the loop reads Card1, Card2 and Card3.
				IniFile iniFile = new IniFile(cardInfo);
				// A non-numeric NumCards makes int.Parse throw before any card is added, and the
				// catch below reports it.
				int nCards = int.Parse(iniFile.IniReadValue("Cards", "NumCards"));
				for (int i = 1; i <= nCards; i++)
				{
					string key = string.Format("Card{0}", i);
					string cardName = iniFile.IniReadValue("Cards", key);
					string infoName = string.Format("{0}.info", cardName);
					// The driver name is lower-cased before comparing, so ACCESS97 and Access97
					// both match.
					string driver = iniFile.IniReadValue(infoName, "Driver").ToLower();
					// Only Access-backed cards are listed, matching every card routine here, which
					// opens the design through the Jet OLE DB provider.
					if (driver == "access95" ||
						driver == "access97" ||
						driver == "access")
					{
						// The same cards go to both the output list and the card design input
						// list.
						cardList.Items.Add(cardName);
                        cardDesignList.Items.Add(cardName);
					}
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to list the quateNia cards.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		//Selcect the input CSV file
		void fileSelect_Click(object sender, System.EventArgs e)
		{           
			DialogResult rc = openFileDialog.ShowDialog();
			if (rc == System.Windows.Forms.DialogResult.OK)
			{
				csvFile.Text = openFileDialog.FileName;
				// ReadCSVHeader replaces csvValues with the first line of the chosen file.
				ReadCSVHeader();
                // The key-value list is refilled with the non-empty header names; its
                // SelectedIndex is later stored as csvKeyFieldColumn and used as a column index
                // into each CSV row.
                csvKeyColumnValue.Items.Clear();
                foreach (string value in csvValues)
                {
                    if (value != "")
                    {
                        csvKeyColumnValue.Items.Add(value);
                    }
                }

                // The grid is only rebuilt here when some field list has already been read;
                // otherwise selecting a table in sqlTableList rebuilds it later.
                if (instantIDFieldValues.Count > 0 || cardFieldValues.Count > 0)
                {                  
					this.InitialiseFieldMatchTable();
                }
			}
		}

		//On loading
		void Import_Load(object sender, System.EventArgs e)
		{
			// Puts the cursor in the CSV path box when the form first shows.
			csvFile.Focus();
		}

        /// <summary>
        /// Selecting a table is the step that loads the target columns and enables Import.
        /// </summary>
        void sqlTableList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Any one of these combinations counts as ready: a CSV file with a table, an ODBC DSN
            // or Access file with its radio checked, card output with a card chosen, or card
            // design input with SQL output and a table.
            if ((csvFile.Text.Length > 0 && sqlTableList.Text.Length > 0) ||
                (instantIDSQL.Text != "" && instantIDSQLRadioBtn.Checked == true) ||
                (instantIDFile.Text != "" && instantIDRadioBtn.Checked == true) ||
                (cardSelectBtn.Checked && cardList.Text.Length > 0) ||
                (cardDesignRadioBtn.Checked && sqlDatabaseBtn.Checked && sqlTableList.Text != ""))
			{                
                // ReadTables reloads tableValues, and the key combo and the grid are then rebuilt
                // from it.
                this.ReadTables();
                //Populate the key fields box
                csvKeyField.Items.Clear();
                // The key-field combo lists every non-empty column so CsvToSQL can match on any of
                // them.
                foreach (string value in tableValues)
                {
                    if (value != "")
                    {
                        csvKeyField.Items.Add(value);
                    }
                }
                
                // Rebuilding the grid clears every mapping already made, so choosing another table
                // always starts with empty targets.
                this.InitialiseFieldMatchTable();
                ImportButton.Enabled = true;
			}
		}

		//Cancel pressed
		void CancelButton_Click(object sender, System.EventArgs e)
		{
			// Closing only happens after a Yes answer.
			DialogResult rc = MessageBox.Show("Are you sure you wish to close the program?", "Exit", MessageBoxButtons.YesNo);
			if (rc == DialogResult.Yes)
			{
				Close();
			}
		}

		//List the tables in the selected SQL database
		private void listTableButton_Click(object sender, System.EventArgs e)
		{
			// Both the server and database names must be non-empty before ListSQLTables opens a
			// connection.
			if (sqlDBName.Text.Length > 0 && sqlServerName.Text.Length > 0)
			{
				ListSQLTables();
			}
		}

        //Select audit file
        void auditFileSelect_Click(object sender, System.EventArgs e)
        {
            // The audit dialog has CheckFileExists off, so a new file name may be typed; the audit
            // writers create the file on first use.
            DialogResult rc = openAuditFileDialog.ShowDialog();
            if (rc == System.Windows.Forms.DialogResult.OK)
            {
                auditFile.Text = openAuditFileDialog.FileName;
            }
        }

        /// <summary>
        /// Radio buttons raise CheckedChanged when checked and when unchecked, so SetNavigation
        /// runs on both sides of every input switch.
        /// </summary>
        void csvFileRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            SetNavigation();
            // The grid is refilled from the CSV header only when a CSV file is already chosen and
            // some other field list has been read before.
            if (instantIDFieldValues.Count > 0 || cardFieldValues.Count > 0)
            {
                if (csvFile.Text != "")
                {
                    this.InitialiseFieldMatchTable();    
                }
                
            }
        }

		/// <summary>
		/// Handler for the Access input radio: recomputes enabled controls and re-reads the field
		/// list when a file path is already set.
		/// </summary>
		void instantIDRadioBtn_CheckedChanged(object sender, EventArgs e)
		{
			SetNavigation();
			if (instantIDFile.Text != "")
			{
				ReadInstantIDFields();
			}
		}

		/// <summary>
		/// Only stores the path; the fields are read when Read Fields is clicked or the radio is
		/// toggled.
		/// </summary>
		void instantIDSelect_Click(object sender, System.EventArgs e)
		{
			DialogResult rc = openAccessDatabase.ShowDialog();
			if (rc == System.Windows.Forms.DialogResult.OK)
			{
				instantIDFile.Text = openAccessDatabase.FileName;
			}
		}

		/// <summary>
		/// Switching to card output disables the SQL server, database, table list and photo-folder
		/// controls and enables the card list.
		/// </summary>
		void cardSelectBtn_CheckedChanged(object sender, EventArgs e)
		{
			sqlServerName.Enabled = !cardSelectBtn.Checked;
			sqlDBName.Enabled = !cardSelectBtn.Checked;
			listTableButton.Enabled = !cardSelectBtn.Checked;
			dirSelectBtn.Enabled = !cardSelectBtn.Checked;
			cardList.Enabled = cardSelectBtn.Checked;
            // Overwrite stays available unless the output is a card and the input is CSV, since
            // CsvToCardDesign always inserts.
            sqlOverwrite.Enabled = (!cardSelectBtn.Checked || !csvFileRadioBtn.Checked);
		}

		/// <summary>
		/// cardSelectBtn and sqlDatabaseBtn share outputGroupBox, so they behave as one radio pair;
		/// this handler updates the SQL controls and resyncs cardList.
		/// </summary>
		void sqlDatabaseBtn_CheckedChanged(object sender, EventArgs e)
		{
			sqlServerName.Enabled = sqlDatabaseBtn.Checked;
			sqlDBName.Enabled = sqlDatabaseBtn.Checked;
			listTableButton.Enabled = sqlDatabaseBtn.Checked;
            cardList.Enabled = cardSelectBtn.Checked;
		}

		/// <summary>
		/// Either path being set is enough; ReadInstantIDFields then picks the Access or ODBC
		/// reader from the radio buttons.
		/// </summary>
		void readFieldsBtn_Click(object sender, System.EventArgs e)
		{
			if (instantIDFile.Text.Length > 0  || instantIDSQL.Text.Length > 0)
			{
				ReadInstantIDFields();
			}
		}

		/// <summary>
		/// Choosing an output card reads its field list and image counts and resets the image
		/// import choices.
		/// </summary>
		void cardList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cardList.Text.Length > 0)
			{
				// The blank first entry added here lets a grid row be mapped to nothing; the read
				// also resets numberPhotos and numberSignatures and sets hasSerialField.
				ReadQuateNiaFields(ref cardFieldValues, cardList.Text, true);
				this.InitialiseFieldMatchTable();
				// Earlier photo and signature choices are dropped so they must be made again
				// against this card.
				signatureImportDirectory = "";
				photoImportDirectory.Clear();
				photoImportFields.Clear();
				signatureImportFields.Clear();
			
				// The image button is enabled only when the card has at least one photo or
				// signature object.
				if ((numberSignatures > 0 || numberPhotos > 0))
				{
					photosListBtn.Enabled = true;
				}
				else
				{
					photosListBtn.Enabled = false;
				}
			}
		}

        /// <summary>
        /// TestLoadPhoto reads the chosen blob column, such as Blob_1, from the Access file in
        /// instantIDFile.
        /// </summary>
        void testPhoto_Click(object sender, EventArgs e)
        {
            if (photoFieldBox.Text != "None")
            {
                TestLoadPhoto(photoFieldBox.Text);
            }
        }

        /// <summary>
        /// The Test button follows the combo box: off for "None", on for any blob column.
        /// </summary>
        void photoFieldBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (photoFieldBox.Text == "None")
            {
                testPhoto.Enabled = false;
            }
            else
            {
                testPhoto.Enabled = true;
            }
        }

        void signatureField_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (signatureField.Text == "None")
            {
                signatureTest.Enabled = false;
            }
            else
            {
                signatureTest.Enabled = true;
            }
        }

        /// <summary>
        /// Signature tests go through the same TestLoadPhoto path as photos, using the signature
        /// column instead.
        /// </summary>
        void signatureTest_Click(object sender, EventArgs e)
        {
            if (signatureField.Text != "None")
            {
                TestLoadPhoto(signatureField.Text);
            }
        }

		//Select source photo directory
		void dirSelectBtn_Click(object sender, System.EventArgs e)
		{
			// The chosen folder is the destination root for images written by the SQL imports;
			// SerialNumberToPhotoFileName adds sub-folders below it.
			directorySelect.Description = "Select a directory to save the photos and signatures to";
			if (System.Windows.Forms.DialogResult.OK == directorySelect.ShowDialog())
			{
				photoDirectory.Text = directorySelect.SelectedPath;
			}
		}

        /// <summary>
        /// Handler for the card design input radio; the grid is rebuilt only when an input card is
        /// already selected.
        /// </summary>
        void cardDesignRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            this.SetNavigation();
            if (cardDesignList.Text != "")
            {
                this.InitialiseFieldMatchTable();
            }
        }

		/// <summary>
		/// Recomputes which controls are enabled from the radio and check-box states; apart from
		/// forcing SQL output for card design input it never changes which radios are checked.
		/// </summary>
		private void SetNavigation()
		{
            if (cardDesignRadioBtn.Checked == true)
            {
                // Card design input is only supported towards SQL Server (ImportThread calls
                // CardToSQL for it), so SQL output is forced on.
                sqlDatabaseBtn.Checked = cardDesignRadioBtn.Checked;
            }
            cardDesignList.Enabled = cardDesignRadioBtn.Checked;
			// Card output is possible for CSV, card design and Access input, but not for ODBC
			// input.
			cardSelectBtn.Enabled = cardDesignRadioBtn.Checked || csvFileRadioBtn.Checked || instantIDRadioBtn.Checked;
			cardList.Enabled = cardDesignRadioBtn.Checked;
			// The password box and file selector apply to the Access file only.
			passwordText.Enabled = instantIDRadioBtn.Checked;
			instantIDSelect.Enabled = instantIDRadioBtn.Checked;
			// Read Fields serves both instantID inputs, Access and ODBC.
			readFieldsBtn.Enabled = instantIDRadioBtn.Checked || instantIDSQLRadioBtn.Checked;
			importHeader.Enabled = csvFileRadioBtn.Checked;
			fileSelect.Enabled = csvFileRadioBtn.Checked;
			// Blob column choices and custom options apply to both instantID inputs.
			signatureField.Enabled = instantIDRadioBtn.Checked || instantIDSQLRadioBtn.Checked;
			photoFieldBox.Enabled = instantIDRadioBtn.Checked || instantIDSQLRadioBtn.Checked;
			customOptionsBox.Enabled = instantIDRadioBtn.Checked || instantIDSQLRadioBtn.Checked;
			// convertDate is enabled for Access input only, although GetInstantIDValues also reads
			// its checked state for ODBC input, where it keeps its last value, checked by default.
			convertDate.Enabled = instantIDRadioBtn.Checked;
			ReadCardDesignField.Enabled = cardDesignRadioBtn.Checked;
			
            // Overwrite applies to CSV and card design input; the instantID routines always update
            // a record whose serial already exists.
            sqlOverwrite.Enabled = (cardDesignRadioBtn.Checked || csvFileRadioBtn.Checked);
			// The key column controls need both CSV input and overwrite, the same rule
			// sqlOverwrite_CheckedChanged applies.
			csvKeyField.Enabled = (csvFileRadioBtn.Checked && sqlOverwrite.Checked);
			csvKeyFieldLabel.Enabled = csvKeyField.Enabled;
            csvKeyColumnValueLabel.Enabled = csvKeyField.Enabled;
            csvKeyColumnValue.Enabled = csvKeyField.Enabled;
            instantIDSQL.Enabled = instantIDSQLRadioBtn.Checked;
            // Loading saved matches is turned off for ODBC input.
            loadMatches.Enabled = !instantIDSQLRadioBtn.Checked;
			// photosListBtn is on for any CSV input, or when a card with at least one photo is
			// chosen as the output.
			if ((csvFileRadioBtn.Checked == true) ||
				(((cardList.Text != "") && (numberPhotos > 0)) &&
				((cardSelectBtn.Enabled == true) && (cardSelectBtn.Checked == true))))
			{
				photosListBtn.Enabled = true;
			}
			else
			{
				photosListBtn.Enabled = false;
			}
            // This final assignment decides cardList's state, tying it to the output radio.
            cardList.Enabled = cardSelectBtn.Checked;

			// The Test buttons only work with the Access file, since LoadPhoto opens
			// instantIDFile, so for other inputs they stay off and otherwise follow the blob
			// column choices.
			if (instantIDRadioBtn.Checked == false)
			{
                signatureTest.Enabled = false;
                testPhoto.Enabled = false;
            }
            else
            {
                signatureTest.Enabled = (signatureField.Text != "None");
                testPhoto.Enabled = (photoFieldBox.Text != "None");
            }
		}

        /// <summary>
        /// Clicking the grid can enable Import once a complete input and output combination exists;
        /// nothing here disables it again.
        /// </summary>
        void fieldMatch_Click(object sender, EventArgs e)
        {
            if (ImportButton.Enabled == false)
            {
                if ((csvFile.Text.Length > 0 && sqlTableList.Text.Length > 0) ||
                    (instantIDFile.Text != "" && instantIDRadioBtn.Checked == true && cardSelectBtn.Checked == true && cardList.Text.Length > 0) ||
                    (instantIDSQL.Text != "" && instantIDSQLRadioBtn.Checked == true && cardSelectBtn.Checked == true && cardList.Text.Length > 0) ||
                    ((cardDesignRadioBtn.Checked) && cardDesignList.Text != "" && sqlDatabaseBtn.Checked && sqlTableList.Text != "") ||
                    (cardSelectBtn.Checked == true && cardList.Text != "" && csvFile.Text.Length > 0 && csvFileRadioBtn.Checked == true))
                {
                    ImportButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Reads the input card's fields for CardToSQL and rebuilds the grid with them as source
        /// names.
        /// </summary>
        void ReadCardDesignField_Click(object sender, EventArgs e)
        {
            if (cardDesignList.Text != "")
            {
                // No blank entry is added because these names fill grid column 0, where every row
                // is a real source field.
                ReadQuateNiaFields(ref cardDesignFieldValues , cardDesignList.Text, false);
                InitialiseFieldMatchTable();
            }
        }

		//Import CSV pressed
		void ImportButton_Click(object sender, System.EventArgs e)
		{
			//Save params
			threadProcessSettings.photoFieldText = photoFieldBox.Text;
			// Every value the import routines read from threadProcessSettings is copied here on
			// the UI thread. Some choices, among them importHeader, sqlOverwrite,
			// windowsAuthentication, convertDate, auditFile and the grid rows, are still read from
			// the controls while the import runs.
			threadProcessSettings.signatureFieldText = signatureField.Text;
			threadProcessSettings.csvFile = csvFile.Text;
			threadProcessSettings.instantIDFile = instantIDFile.Text;
			threadProcessSettings.instantIDSQLDSN = instantIDSQL.Text;
			threadProcessSettings.password = passwordText.Text;
			threadProcessSettings.photoDirectory = photoDirectory.Text;
			threadProcessSettings.sqlDBName = sqlDBName.Text;
			threadProcessSettings.sqlServerName = sqlServerName.Text;			
			threadProcessSettings.sqlTable = sqlTableList.Text;
			threadProcessSettings.srcCardDesign = cardDesignList.Text;
			threadProcessSettings.destCardDesign = cardList.Text;
			threadProcessSettings.csvSQLKeyFieldColumn = csvKeyField.Text;
			// SelectedIndex is -1 when no key value is picked, which CsvToSQL treats as no key
			// column.
			threadProcessSettings.csvKeyFieldColumn = csvKeyColumnValue.SelectedIndex;
			// These lists are shared by reference with the form, not copied.
			threadProcessSettings.photoImportDirectory = photoImportDirectory;
			threadProcessSettings.signatureImportDirectory = signatureImportDirectory;
			threadProcessSettings.photoImportFields = photoImportFields;
			threadProcessSettings.signatureImportFields = signatureImportFields;
			threadProcessSettings.windowsAuthentication = windowsAuthentication.Checked;
			threadProcessSettings.saUsername = saDetails.username;
			threadProcessSettings.saPassword = saDetails.password;
			// tableValues is shared as well; ReadTables clears and refills this same list.
			threadProcessSettings.sqlTableFields = tableValues;

            // Custom options only apply to the instantID inputs; other inputs always run with an
            // empty option.
            if (instantIDRadioBtn.Checked == true || instantIDSQLRadioBtn.Checked == true)
            {
                threadProcessSettings.customOptions = customOptionsBox.Text;
            }
            else
            {
                threadProcessSettings.customOptions = "";
            }

			// The photo folder is checked only for SQL output with photo fields chosen; card
			// output takes its folder from CardInfo.ini.
			bool proceed = true;
			//Test for existance of photo directory is user wants to import photos
			if (sqlDatabaseBtn.Checked == true)
			{
				if (photoImportFields.Count > 0)
				{
					// An empty folder with photos chosen stops the import before any thread
					// starts.
					if (photoDirectory.Text.Length == 0)
					{
						proceed = false;
						MessageBox.Show("Failed to import records.\n\nReason: User has selected to import photos but the destination photo directory has not been selected\n\n", "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						try
						{
							DirectoryInfo di = new DirectoryInfo(photoDirectory.Text);
							// A malformed path makes DirectoryInfo throw, which is treated the
							// same as a folder that does not exist.
							proceed = di.Exists;
						}
						catch
						{
							proceed = false;
						}

						if (proceed == false)
						{
							MessageBox.Show("Failed to import records.\n\nReason: User has selected a directory to import the photos to but the destination photo directory does not exist.\n\n", "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}

			if (proceed == true)
			{
				// A new Thread is a foreground thread by default, so the process keeps running
				// until the import routine returns.
				importThread = new Thread(new ThreadStart(ImportThread));
				importThread.Start();
			}
		}

        /// <summary>
        /// Key column controls follow overwrite only for CSV input, as in SetNavigation.
        /// </summary>
        void sqlOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            csvKeyField.Enabled = (sqlOverwrite.Checked && csvFileRadioBtn.Checked);
            csvKeyFieldLabel.Enabled = csvKeyField.Enabled;
            csvKeyColumnValueLabel.Enabled = csvKeyField.Enabled;
            csvKeyColumnValue.Enabled = csvKeyField.Enabled;
        }

		/// <summary>
		/// Opens PhotoSigImport with the CSV header and the current choices, and replaces the
		/// choices when the dialog is not cancelled.
		/// </summary>
		private void photosListClearBtn_Click(object sender, System.EventArgs e)
		{
			PhotoSigImport photoSigPopup = new PhotoSigImport();
			string signatureField = "";

			// Only the first signature field is passed, matching the import loops that use
			// signatureImportFields[0] alone.
			if (signatureImportFields.Count > 0)
			{
				signatureField = signatureImportFields[0];
			}
			photoSigPopup.Initialise(csvValues, photoImportDirectory, photoImportFields, signatureImportDirectory, signatureField);  
			photoSigPopup.ShowDialog();
			// A cancelled dialog leaves every earlier choice in place.
			if (photoSigPopup.cancelPressed == false)
			{
				photoImportFields.Clear();
				photoImportDirectory.Clear();
				if (photoSigPopup.importPhoto == true)
				{
					// The photo lists become the dialog's own list objects rather than copies of
					// them.
					photoImportFields = photoSigPopup.importPhotoLinkField;
					photoImportDirectory = photoSigPopup.importPhotoDirectory;
				}
				signatureImportFields.Clear();
				signatureImportDirectory = "";
				if (photoSigPopup.importSignature == true)
				{
					// The signature list is rebuilt with the single field from the dialog.
					signatureImportFields.Add(photoSigPopup.importSignatureLinkField);
					signatureImportDirectory = photoSigPopup.importSignatureDirectory;
				}
			}
		}

		/// <summary>
		/// Looks the column up in lower case, matching the keys GetTableFieldTypesNumeric stores; a
		/// column not in the map, or an empty map, counts as non-numeric, so its value is quoted.
		/// </summary>
		private bool IsTableFieldNumeric(Hashtable fieldTypes, string fieldName)
		{
			bool ret = false;
			string fieldNameLower = fieldName.ToLower();
			if (fieldTypes.ContainsKey(fieldNameLower))
			{
				ret = (bool)fieldTypes[fieldNameLower];
			}
			return ret;
		}

		/// <summary>
		/// Builds a lower-cased column name to bool map for one SQL table. Char, object, string,
		/// DateTime and Boolean columns map to false; any other CLR type, such as Int32 or Decimal,
		/// maps to true and later has its value written without quotes. Errors are swallowed,
		/// leaving whatever map was built so far, so unmapped columns fall back to quoting.
		/// </summary>
		private void GetTableFieldTypesNumeric(SqlConnection connection, string tableName, ref Hashtable fieldTypes)
		{
			try
			{
                // FillSchema reads column metadata only; no rows are fetched by this query.
                SqlDataAdapter myData = new SqlDataAdapter(string.Format("SELECT * FROM [{0}]", tableName), connection);
				DataTable schema = new DataTable();
				myData.FillSchema(schema, SchemaType.Mapped);
				// A new Hashtable replaces the caller's through ref, so entries from an older map
				// are never mixed in.
				fieldTypes = new Hashtable();
				for (int i = 0; i < schema.Columns.Count; i++)
				{
					DataColumn col = schema.Columns[i];
					string fieldName = col.ColumnName.ToLower();
					// The CLR type name is compared in lower case, so for example System.Int32
					// arrives as "system.int32" and falls to the default branch.
					switch (col.DataType.FullName.ToLower())
					{
						case "system.char":
						case "system.object":
						case "system.string":
						case "system.date":
						case "system.datetime":
						case "system.boolean":
							fieldTypes[fieldName] = false;
							break;
						default:
							fieldTypes[fieldName] = true;
							break;
					}
				}
				myData.Dispose();
			}
			catch {}
		}

		//Reads all the fields in the specified table
		private void ReadTables()
		{
			// Reads the column names of the selected table, using the same credential choice as
			// ListSQLTables. Nothing happens when no table is selected.
			if (sqlTableList.Text.Length > 0)
			{
				tableValues.Clear();
				// Reset before reading so a table without PSYS_SERIAL leaves it false.
				hasSerialField = false;
				try
				{
					OleDbConnection conn = new OleDbConnection();
					if (windowsAuthentication.Checked == false)
					{
						conn.ConnectionString = string.Format("Provider=sqloledb;Data Source={0};Initial Catalog={1};User Id={2};Password={3};Trusted_Connection=False;",
							sqlServerName.Text, sqlDBName.Text, saDetails.username, saDetails.password);
					}
					else
					{
						// Integrated security uses the Windows account running the program; the
						// other branch uses the login in saDetails.
						conn.ConnectionString = string.Format("Provider=SQLOLEDB;Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
							sqlServerName.Text, sqlDBName.Text);
					}
					
					conn.Open();
					// The restriction array is catalog, schema, table, column, so only the table
					// name filters the result.
					DataTable schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, 
						new object[] {null, null, sqlTableList.Text, null});
					// The leading empty entry gives every grid row a "no target" choice.
					tableValues.Add("");
					for (int i = 0; i < schemaTable.Rows.Count; i++)
					{
						// ItemArray[3] is the COLUMN_NAME column of the OLE DB Columns schema.
						string fieldName = schemaTable.Rows[i].ItemArray[3].ToString();
						// PSYS_SERIAL marks the table as serial-numbered; it is only offered as a
						// target for CSV input, because the other SQL imports write PSYS_SERIAL
						// themselves.
						if (fieldName == "PSYS_SERIAL")
						{
							hasSerialField = true;
							if (csvFileRadioBtn.Checked == true)
							{
								tableValues.Add(fieldName);
							}
						}
						else
						{
							tableValues.Add(fieldName);
						}
					}
					conn.Close();
					conn.Dispose();
				}
				catch (System.Exception e)
				{
					MessageBox.Show("Failed to read the SQL database tables.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		//Returns true if the record already exists
		private bool AccessRecordExists(int serial, string cardName)
		{
			// Checks the card's CONTENTS table for a record with this SMM_SERIAL. Any error,
			// including a missing database, is swallowed and reported as not found, which sends
			// InstantIDToCardDesign down the insert path.
			bool ret = false;
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();
				string database = "";

				//Get card design info
				string infoName = string.Format("{0}.info", cardName);
				IniFile iniFile = new IniFile(cardInfo);
				// The DBQ entry of the card's info section holds the path to its Access database.
				database = iniFile.IniReadValue(infoName, "DBQ");

				string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", database);
				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
				// The serial is an int, so it is formatted straight into the query text.
				myAdapter.SelectCommand.CommandText = string.Format("SELECT [SMM_SERIAL] FROM [CONTENTS] WHERE [SMM_SERIAL] = {0}", serial);
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				if (myDataSet.Tables.Count > 0 &&
					myDataSet.Tables[0].Rows.Count > 0)
				{
					ret = true;
				}
				myAdapter.Dispose();
			}
			catch
			{
			}
			finally
			{
				// The connection is closed in finally so an exception during the query does not
				// leave it open.
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns true when the table has a row with this PSYS_SERIAL. It opens its own
		/// SqlConnection per call instead of using the import's open connection, and any error
		/// counts as not found.
		/// </summary>
		private bool SQLRecordExists(int serial, string dbServerName, string dbName, string dbTable)
		{
			bool ret = false;
			// Without a PSYS_SERIAL column the method returns false at once, so callers then
			// always insert.
			if (hasSerialField)
			{
				SqlConnection conn = null;
				try
				{
					SqlDataAdapter myAdapter  = new SqlDataAdapter();
					myAdapter.SelectCommand = new SqlCommand();
					string provider = "";
					if (windowsAuthentication.Checked == false)
					{
						provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False", 
							dbServerName, dbName, saDetails.username, saDetails.password);
					}
					else
					{
						provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
							dbServerName, dbName);
					}
					conn = new SqlConnection(provider);
					conn.Open();
					myAdapter.SelectCommand.Connection = conn;
					myAdapter.SelectCommand.CommandType = CommandType.Text;
					// The table name is placed as given, without brackets.
					myAdapter.SelectCommand.CommandText = string.Format("SELECT [PSYS_SERIAL] FROM {0} WHERE [PSYS_SERIAL] = {1}", dbTable, serial);
					DataSet myDataSet = new DataSet();
					myAdapter.Fill(myDataSet);
					if (myDataSet.Tables.Count > 0 &&
						myDataSet.Tables[0].Rows.Count > 0)
					{
						ret = true;
					}
					myAdapter.Dispose();
				}
				catch
				{
				}
				finally
				{
					if (conn != null && conn.State != ConnectionState.Closed)
					{
						conn.Close();
						conn.Dispose();
					}
				}
			}
			return ret;
		}

        /// <summary>
        /// Finds a record by any column and returns its PSYS_SERIAL, or -1 when nothing matches,
        /// the serial does not parse, hasSerialField is false or any error occurs. With several
        /// matches the first row returned is used.
        /// </summary>
        private int SQLRecordExists(string field, string value, string dbServerName, string dbName, string dbTable)
        {
            int ret = -1;
            if (hasSerialField)
            {
                SqlConnection conn = null;
                try
                {
                    SqlDataAdapter myAdapter = new SqlDataAdapter();
                    myAdapter.SelectCommand = new SqlCommand();
                    string provider = "";
                    if (windowsAuthentication.Checked == false)
                    {
                        provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False",
                            dbServerName, dbName, saDetails.username, saDetails.password);
                    }
                    else
                    {
                        provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
                            dbServerName, dbName);
                    }
                    conn = new SqlConnection(provider);
                    conn.Open();
                    myAdapter.SelectCommand.Connection = conn;
                    myAdapter.SelectCommand.CommandType = CommandType.Text;
                    // Column and table names are formatted into the text inside brackets, while
                    // the value goes in as the @keyValue parameter.
                    myAdapter.SelectCommand.CommandText = string.Format("SELECT [PSYS_SERIAL] FROM [{1}] WHERE [{0}] = @keyValue",
                        field, dbTable);
                    myAdapter.SelectCommand.Parameters.AddWithValue("@keyValue", value);
                    DataSet myDataSet = new DataSet();
                    myAdapter.Fill(myDataSet);
                    if (myDataSet.Tables.Count > 0 &&
                        myDataSet.Tables[0].Rows.Count > 0)
                    {
                        try
                        {
                            // A NULL PSYS_SERIAL gives an empty string that does not parse, so the
                            // method answers -1 as if no row matched.
                            ret = int.Parse(myDataSet.Tables[0].Rows[0]["PSYS_SERIAL"].ToString());
                        }
                        catch
                        {
                            ret = -1;
                        }
                    }
                    myAdapter.Dispose();
                }
                catch
                {
                }
                finally
                {
                    if (conn != null && conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
            return ret;
        }

		/// <summary>
		/// Returns one more than the highest PSYS_SERIAL in the table, for example 42 when the
		/// largest is 41, whatever serial was passed.
		/// </summary>
		private int SQLFindNextFreeRecord(int serial, string dbServerName, string dbName, string dbTable)
		{
			// The passed serial only counts when the table is empty, the query fails or
			// hasSerialField is false: then serial + 1 comes back, so -1 gives 0. Only the local
			// copy of serial changes.
			int ret = serial = serial + 1;
			if (hasSerialField)
			{
				SqlConnection conn = null;
				try
				{
					SqlDataAdapter myAdapter  = new SqlDataAdapter();
					myAdapter.SelectCommand = new SqlCommand();
					string provider = "";
					if (windowsAuthentication.Checked == false)
					{
						provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False", 
							dbServerName, dbName, saDetails.username, saDetails.password);
					}
					else
					{
						provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
							dbServerName, dbName);
					}
					conn = new SqlConnection(provider);
					conn.Open();
					myAdapter.SelectCommand.Connection = conn;
					myAdapter.SelectCommand.CommandType = CommandType.Text;
					// TOP 1 with descending order returns the current maximum.
					myAdapter.SelectCommand.CommandText = string.Format("SELECT TOP 1 PSYS_SERIAL FROM {0} ORDER BY PSYS_SERIAL DESC", dbTable);
					DataSet myDataSet = new DataSet();
					myAdapter.Fill(myDataSet);
					if (myDataSet.Tables.Count > 0 &&
						myDataSet.Tables[0].Rows.Count > 0)
					{
						try
						{
							ret = int.Parse(myDataSet.Tables[0].Rows[0]["PSYS_SERIAL"].ToString());
							ret++;
						}
						catch 
						{
						}
					}
					myAdapter.Dispose();
				}
				catch
				{
				}
                finally
                {
                    if (conn != null && conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                }
			}
			return ret;
		}

		//Find next free serial number
		private int AccessFindNextFreeRecord(string cardName)
		{
			// Returns the highest SMM_SERIAL in the card's CONTENTS table plus one, or 1 for an
			// empty table or any error, so the first record in a new card gets serial 1.
			int ret = 1;
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();
				string database = "";
				//Get card design info
				string infoName = string.Format("{0}.info", cardName);
				IniFile iniFile = new IniFile(cardInfo);
				database = iniFile.IniReadValue(infoName, "DBQ");

				string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", database);
				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
				myAdapter.SelectCommand.CommandText = string.Format("SELECT SMM_SERIAL FROM CONTENTS ORDER BY SMM_SERIAL DESC");
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				if (myDataSet.Tables.Count > 0 &&
					myDataSet.Tables[0].Rows.Count > 0)
				{
					try
					{
						// Only the first row is read, because the query orders serials from
						// highest to lowest.
						ret = int.Parse(myDataSet.Tables[0].Rows[0]["SMM_SERIAL"].ToString());
						ret++;
					}
					catch {}
				}
				myAdapter.Dispose();
			}
			catch
			{
			}
			finally
			{
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
			return ret;
		}	

		//Jet provider for the chosen InstantID file, with its password when one is given
		private string InstantIDFileProvider()
		{
			// Reads the file and password from threadProcessSettings, so it is only valid after
			// ImportButton_Click has filled them. An empty password gives a connection string
			// without the Jet password property.
			if (threadProcessSettings.password != "")
			{
				return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Jet OLEDB:Database Password={1}", 
					threadProcessSettings.instantIDFile, threadProcessSettings.password);
			}
			return string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", threadProcessSettings.instantIDFile);
		}

		//Build the access insert query
		private string BuildAccessInsert(int serial, List<string> values, List<string> matchingFields)
		{
			// Builds one INSERT for the card's CONTENTS table, pairing matchingFields[i] with
			// values[i]; an empty matching field skips that position, so values must be at least
			// as long as matchingFields. The fixed columns SMM_SERIAL, SMM_FLAGS, SMM_MODTM and
			// USERINFO1 come first, and every value, the serial included, is written as a quoted
			// string.
			string ret = "";
			try
			{
				StringBuilder fields = new StringBuilder("");
				StringBuilder fieldValues = new StringBuilder("");
				for (int i = 0; i < matchingFields.Count; i++)
				{
					// Empty entries are source columns the user left unmapped.
					if (matchingFields[i].Length > 0)
					{
						// The separator goes in before each column except the first, so both lists
						// stay in step.
						if (fields.Length > 0)
						{
							fields.Append(", ");
							fieldValues.Append(", ");
						}
						fields.AppendFormat("{0}", matchingFields[i]);
						
						//Trim value to length
						if (values[i].Length >= 100)
						{
							// Values of 100 characters or more are cut to their first 99, so a
							// 150-character value is stored as 99. The list entry itself changes,
							// so the caller's values, and any audit line written from them, show
							// the trimmed text.
							values[i] = values[i].Substring(0, 99);
						}

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							// Doubling single quotes keeps a value such as it's inside its string
							// literal as it''s; this also edits the caller's list.
							values[i] = values[i].Replace("'", "''");
						}

						fieldValues.AppendFormat("'{0}'", values[i]);
					}
				}
				DateTime time = DateTime.Now;
                
                // The arguments are strings, so the D specifier has no effect and only the
                // alignment pads them; the padding spaces then become zeros. With month 3, day 7,
                // hour 9 and minute 5 this gives the year, then 03070905, then 00 for seconds.
                string dateNow = string.Format("{0,4:D}{1,2:D}{2,2:D}{3,2:D}{4,2:D}00", time.Year.ToString(),  time.Month.ToString(), time.Day.ToString(), time.Hour.ToString(), time.Minute.ToString());                
                dateNow = dateNow.Replace(" ", "0");
                                
                // The second stamp is month, day and year separated by commas, for example 03,07
                // followed by the four-digit year for month 3, day 7.
                string timeNow = string.Format("{0,2:D},{1,2:D},{2,4:D}", time.Month.ToString(), time.Day.ToString(), time.Year.ToString());
				timeNow = timeNow.Replace(" ", "0");
				
				// SMM_FLAGS is always written as '0' and USERINFO1 always takes the date stamp,
				// before the mapped columns.
				ret = string.Format("INSERT INTO CONTENTS (SMM_SERIAL, SMM_FLAGS, SMM_MODTM, USERINFO1, {0}) VALUES ('{1}','0','{2}','{3}',{4}) ", 
                    fields.ToString(), serial, dateNow, timeNow, fieldValues.ToString());
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the insert query.\n\nReason:\n\n" + e.Message, "quateNia 3.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;

		}

		/// <summary>
		/// Type-aware insert used by InstantIDSQLToSQL: column names are bracketed, each value
		/// passes through the custom transform, and columns that fieldTypes marks numeric get
		/// FormatNumericValue instead of quotes.
		/// </summary>
		private string BuildSQLServerInsertEx(int serial, List<string> values, List<string> matchingFields, Hashtable fieldTypes, string dbTable)
		{
			string ret = "";
			Hashtable custom = new Hashtable();
			try
			{
				StringBuilder fields = new StringBuilder("");
				StringBuilder fieldValues = new StringBuilder("");
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						if (fields.Length > 0)
						{
							fields.Append(", ");
							fieldValues.Append(", ");
						}
						// Brackets let column names contain spaces or reserved words.
						fields.AppendFormat("[{0}]", matchingFields[i]);

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}

						// For the LANLADEX TelNo column the transform returns the number part,
						// which replaces the value; an empty result leaves the value unchanged.
						// Quotes have already been doubled at this point.
						string temp = CustomFieldTransformInsertProcess(threadProcessSettings .customOptions, matchingFields[i], values[i], ref custom);
						if (temp.Length > 0)
						{
							values[i] = temp;
						}

						// A numeric column takes the value bare when it parses or is NULL, and
						// quoted otherwise.
						if (IsTableFieldNumeric(fieldTypes, matchingFields[i]))
						{
							fieldValues.AppendFormat("{0}", FormatNumericValue(values[i]));
						}
						else
						{
							fieldValues.AppendFormat("'{0}'", values[i]);
						}
					}
				}
				DateTime time = DateTime.Now;

				// PSYS_SERIAL is prepended unquoted only when the table has it.
				if (hasSerialField == true)
				{
					ret = string.Format("INSERT INTO {0} (PSYS_SERIAL, {1}) VALUES ({2}, {3}) ", dbTable,
						fields.ToString(), serial, fieldValues.ToString());
				}
				else
				{
					ret = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) ", dbTable,
						fields.ToString(), fieldValues.ToString());
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the SQL insert query.\n\nReason:\n\n" + e.Message, "quateNia 3.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;

		}


		/// <summary>
		/// Acts only for option LANLADEX on a column named TelNo in any case, and then returns a
		/// whole SET fragment instead of a value; an empty return tells BuildSQLUpdateEx to write
		/// the column normally. For "0123 ext" the scan stops at index 5, giving TelNo "0123 " and
		/// "ext" for Notes.
		/// </summary>
		private string CustomFieldTransformUpdateProcess(string option, string fieldName, string fieldValue, ref Hashtable custom)
		{
			StringBuilder ret = new StringBuilder("");
			if (option == "LANLADEX" && fieldName.ToLower() == "telno")
			{
				int i = 0;
				bool alphaFound = false;
				bool numberFound = false;
				for (i = 0; i < fieldValue.Length; i++)
				{
					// Character code 163 is treated like a letter here, though not in the insert
					// version.
					if ((fieldValue[i] >= 'A' && fieldValue[i] <= 'Z') ||
						(fieldValue[i] >= 'a' && fieldValue[i] <= 'z') ||
						(fieldValue[i] == 163))
					{
						// A letter after at least one digit ends the number part at this index.
						if (numberFound == true)
						{
							break;
						}
						else
						{
							// A letter before any digit sets alphaFound; the whole value then goes
							// to Notes and TelNo is written empty.
							alphaFound = true;
							break;
						}
					}
					else if (fieldValue[i] >= '0' && fieldValue[i] <= '9')
					{
						numberFound = true;
					}
				}
				string appendTelNo = "";
                string appendNotes = "";
				// With no letter at all the loop ends with i equal to the length and the whole
				// value becomes TelNo.
				if (alphaFound == false)
				{
					if (i <= fieldValue.Length)
					{
						appendTelNo = fieldValue.Substring(0, i);
					}
                    else
                    {
                        appendTelNo = fieldValue;
                    }
				}
				else
				{
                    // Resetting i makes Notes take the value from its first character.
                    i = 0;
				}

                bool notesFieldFound = false;
                // Notes is only written when the table has a Notes column, compared in lower case
                // against sqlTableFields.
                for (int j = 0; j < this.threadProcessSettings.sqlTableFields.Count; j++)
                {
                    if (this.threadProcessSettings.sqlTableFields[j].ToLower() == "notes")
                    {
                        notesFieldFound = true;
                    }
                }

                if (notesFieldFound == true)
                {
                    // When i reached the end there is nothing left for Notes, so it stays empty.
                    if (i < fieldValue.Length)
                    {
                        appendNotes = fieldValue.Substring(i);
                    }
                    // Tabs and line breaks are removed from the Notes text only; TelNo keeps its
                    // characters.
                    appendNotes = appendNotes.Replace("\t", "");
                    appendNotes = appendNotes.Replace("\r", "");
                    appendNotes = appendNotes.Replace("\n", "");

                    // Both columns go into one fragment; the values were quote-doubled by the
                    // caller before the transform ran.
                    ret.AppendFormat("[TelNo] = '{0}', [Notes] = '{1}'", appendTelNo, appendNotes);
                }
                else
                {
                    ret.AppendFormat("[TelNo] = '{0}'", appendTelNo);
                }
			}
			return ret.ToString();
		}

		/// <summary>
		/// Insert-side TelNo transform for LANLADEX: returns the characters before the first letter
		/// that follows a digit, such as "0123 " for "0123 ext", or a single space when a letter
		/// comes before any digit. It never writes Notes, and an empty input returns an empty
		/// string, which leaves the caller's value unchanged.
		/// </summary>
		private string CustomFieldTransformInsertProcess(string option, string fieldName, string fieldValue, ref Hashtable custom)
		{
            StringBuilder ret = new StringBuilder("");
			if (option == "LANLADEX" && fieldName.ToLower() == "telno")
			{
				int i = 0;
				bool alphaFound = false;
				bool numberFound = false;
				for (i = 0; i < fieldValue.Length; i++)
				{
					if ((fieldValue[i] >= 'A' && fieldValue[i] <= 'Z') ||
						(fieldValue[i] >= 'a' && fieldValue[i] <= 'z'))
					{
						if (numberFound == true)
						{
							break;
						}
						else
						{
							alphaFound = true;
							break;
						}
					}
					else if (fieldValue[i] >= '0' && fieldValue[i] <= '9')
					{
						numberFound = true;
					}
				}
				// The single-space default is non-empty, so the caller does replace the value with
				// it when a letter leads.
				string ret2 = " ";
				if (alphaFound == false)
				{
					// Without letters i equals the length, so the whole value is kept.
					ret2 = fieldValue.Substring(0, i);
				}
                ret.Append(ret2);
			}
            return ret.ToString();
		}

		/// <summary>
		/// Plain insert used by InstantIDToSQL and CardToSQL: every value, and PSYS_SERIAL when
		/// hasSerialField is set, is written as a quoted string, relying on SQL Server's implicit
		/// conversion for non-text columns.
		/// </summary>
		private string BuildSQLServerInsert(int serial, List<string> values, List<string> matchingFields, string dbTable)
		{
			string ret = "";
			try
			{
				StringBuilder fields = new StringBuilder("");
				StringBuilder fieldValues = new StringBuilder("");
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						if (fields.Length > 0)
						{
							fields.Append(", ");
							fieldValues.Append(", ");
						}
						fields.AppendFormat("[{0}]", matchingFields[i]);

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}

						fieldValues.AppendFormat("'{0}'", values[i]);
					}
				}
				DateTime time = DateTime.Now;

				if (hasSerialField == true)
				{
					// The serial sits in quotes here, unlike in BuildSQLServerInsertEx and
					// BuildInsert.
					ret = string.Format("INSERT INTO {0} (PSYS_SERIAL, {1}) VALUES ('{2}',{3}) ", dbTable,
						fields.ToString(), serial, fieldValues.ToString());
				}
				else
				{
					ret = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) ", dbTable,
						fields.ToString(), fieldValues.ToString());
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the SQL insert query.\n\nReason:\n\n" + e.Message, "quateNia 3.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;

		}

		//Build the access update query
		private string BuildAccessUpdate(int serial, List<string> values, List<string> matchingFields)
		{
			// Builds UPDATE CONTENTS keyed on SMM_SERIAL, with the same 99-character trim, quote
			// doubling and in-place edits to values as BuildAccessInsert. SMM_MODTM and the other
			// fixed columns keep their stored values.
			string ret = "";
			try
			{
				StringBuilder fields = new StringBuilder("");
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						if (fields.Length > 0)
						{
							fields.Append(", ");
						}

						//Trim value to length
						if (values[i].Length >= 100)
						{
							values[i] = values[i].Substring(0, 99);
						}

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}
						
						fields.AppendFormat("[{0}] = '{1}'", matchingFields[i], values[i]);
					}
				}

				// The serial is an int and goes into the WHERE clause unquoted.
				ret = string.Format("UPDATE CONTENTS SET {0} WHERE [SMM_SERIAL] = {1} ", 
					fields.ToString(), serial);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the update query.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;
		}

		/// <summary>
		/// Update keyed on PSYS_SERIAL, built by BuildSQLUpdate with every value quoted.
		/// </summary>
		private string BuildSQLServerUpdate(int serial, List<string> values, List<string> matchingFields, string dbTable)
		{
			// Passing -1 as serialNumber keeps PSYS_SERIAL out of the SET list; the serial appears
			// only in the WHERE clause, quoted, for example WHERE PSYS_SERIAL = '42'.
			return BuildSQLUpdate("PSYS_SERIAL", serial.ToString(), values, matchingFields, dbTable, -1);
		}


		/// <summary>
		/// Type-aware update: numeric columns from fieldTypes get FormatNumericValue, others are
		/// quoted, and the LANLADEX TelNo transform may replace a column's whole assignment. When
		/// serialNumber is not -1, PSYS_SERIAL = serialNumber opens the SET list; InstantIDSQLToSQL
		/// passes the same serial as key, so the row keeps its number.
		/// </summary>
		private string BuildSQLUpdateEx(string keyField, string keyFieldValue,
			List<string> values, List<string> matchingFields,
			Hashtable fieldTypes, string dbTable, int serialNumber)
		{
			string ret = "";
			Hashtable custom = new Hashtable();
			try
			{
				StringBuilder fields = new StringBuilder("");
				if (serialNumber > -1)
				{
					fields.AppendFormat("[PSYS_SERIAL] = {0}", serialNumber);
				}
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						// The comma goes in before the transform runs, so a TelNo fragment still
						// lands in its proper place in the list.
						if (fields.Length > 0)
						{
							fields.Append(", ");
						}

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}

						string temp = CustomFieldTransformUpdateProcess(threadProcessSettings .customOptions, matchingFields[i], values[i], ref custom);
						if (temp.Length > 0)
						{
							// The fragment already names its columns, so it is appended as it
							// stands.
							fields.Append(temp);
						}
						else if (IsTableFieldNumeric(fieldTypes, matchingFields[i]))
						{
							fields.AppendFormat("[{0}] = {1}", matchingFields[i], FormatNumericValue(values[i]));
						}
						else
						{
							fields.AppendFormat("[{0}] = '{1}'", matchingFields[i], values[i]);
						}
					}
				}

				//Fix up the apostrophe in the key value
				if (keyFieldValue != null)
				{
					// Only the key value is escaped here; the column values were escaped inside
					// the loop.
					keyFieldValue = keyFieldValue.Replace("'", "''");
				}

				// The key is quoted or not by the same type test, for example WHERE PSYS_SERIAL =
				// 42 for a numeric column.
				if (IsTableFieldNumeric(fieldTypes, keyField))
				{
					ret = string.Format("UPDATE {0} SET {1} WHERE {2} = {3} ", 
						dbTable, fields.ToString(), keyField, FormatNumericValue(keyFieldValue));
				}
				else
				{
					ret = string.Format("UPDATE {0} SET {1} WHERE {2} = '{3}' ", 
						dbTable, fields.ToString(), keyField, keyFieldValue);
				}
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the SQL Server update query.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;
		}

		//Writes a value for a numeric column: numbers and NULL as they are, anything else as a quoted string
		private string FormatNumericValue(string value)
		{
			// Returns the value unchanged when it is null, spells NULL in any case, or parses as a
			// decimal with the invariant culture and Float style, which allows a sign, a decimal
			// point and an exponent but no thousands separator. So "42" and "-1.5e3" stay bare,
			// while "1,000" and "12a" come back as '1,000' and '12a'.
			decimal number;
			if (value == null || value.Trim().ToUpper() == "NULL" ||
				decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
			{
				return value;
			}
			// Non-numeric text is quoted so SQL Server, not this code, decides whether it
			// converts.
			return string.Format("'{0}'", value);
		}

		/// <summary>
		/// Text-only update used by CsvToSQL and the card path: every value is quoted, including
		/// the key in the WHERE clause. Empty entries in matchingFields are skipped, and a
		/// serialNumber other than -1 is written first as PSYS_SERIAL.
		/// </summary>
		private string BuildSQLUpdate(string keyField, string keyFieldValue,
			List<string> values, List<string> matchingFields,
			string dbTable, int serialNumber)
		{
			string ret = "";
			try
			{
				StringBuilder fields = new StringBuilder("");
				// The serial is written bare, ahead of the mapped columns.
				if (serialNumber > -1)
				{
					fields.AppendFormat("[PSYS_SERIAL] = {0}", serialNumber);
				}
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						if (fields.Length > 0)
						{
							fields.Append(", ");
						}

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}

						fields.AppendFormat("[{0}] = '{1}'", matchingFields[i], values[i]);
					}
				}

				//Fix up the apostrophe in the key value
				if (keyFieldValue != null)
				{
					keyFieldValue = keyFieldValue.Replace("'", "''");
				}

				// The key column name is placed without brackets, as given.
				ret = string.Format("UPDATE {0} SET {1} WHERE {2} = '{3}' ", 
					dbTable, fields.ToString(), keyField, keyFieldValue);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the SQL Server update query.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;
		}

		//Build the SQL insert query
		private string BuildInsert(string dbTable, List<string> values, List<string> matchingFields, int serialNumber)
		{
			// Insert used by CsvToSQL: when serialNumber is not -1, PSYS_SERIAL comes first with
			// the number unquoted, then each mapped column with its value quoted. It does not look
			// at hasSerialField, so the caller decides whether the serial column is written.
			string ret = "";
			try
			{
				StringBuilder fields = new StringBuilder("");
				StringBuilder fieldValues = new StringBuilder("");
				if (serialNumber > -1)
				{
					fields.Append("[PSYS_SERIAL]");
					fieldValues.AppendFormat("{0}", serialNumber);
				}
				for (int i = 0; i < matchingFields.Count; i++)
				{
					if (matchingFields[i].Length > 0)
					{
						if (fields.Length > 0)
						{
							fields.Append(", ");
							fieldValues.Append(", ");
						}

						//Fix up the apostrophe
						if (values[i].IndexOf("'") > -1)
						{
							values[i] = values[i].Replace("'", "''");
						}

						fields.AppendFormat("[{0}]", matchingFields[i]);
						fieldValues.AppendFormat("'{0}'", values[i]);
					}
				}
				
				// The table name goes in as given, without brackets.
				ret = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) ", dbTable, 
					fields.ToString(), fieldValues.ToString());
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to build the SQL insert query.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return ret;
		}

		//Get number photos and signatures in the design
		private void GetImagesInCardDesign(string cardName, out int photos, out int signatures, out int thumbprints)
		{
			// Counts image objects in the card design's OBJECTS table by FieldType: 2 adds to
			// photos, 256 to thumbprints and 512 to signatures, as the switch below shows. All
			// three outputs are zeroed first, so a failed read reports none.
			signatures = photos = thumbprints = 0;
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();
				string database = "";

				//Get card design info
				string infoName = string.Format("{0}.info", cardName);
				IniFile iniFile = new IniFile(cardInfo);
				// The card's database path comes from its DBQ entry in CardInfo.ini.
				database = iniFile.IniReadValue(infoName, "DBQ");

				string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", database);
				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
				myAdapter.SelectCommand.CommandText = "SELECT [FieldType] FROM [OBJECTS] WHERE [FieldType] = 2 OR [FieldType] = 256 OR [FieldType] = 512 ";
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				if (myDataSet.Tables.Count > 0 &&
					myDataSet.Tables[0].Rows.Count > 0)
				{
					for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
					{
						try
						{
							// A row whose FieldType does not parse is skipped by the inner catch.
							int fType = int.Parse(myDataSet.Tables[0].Rows[i]["FieldType"].ToString());							
							switch (fType)
							{
								case 2:
									photos++;
									break;
								case 256:
									thumbprints++;
									break;
								case 512:
									signatures++;
									break;
								default:
									break;
							}
						}
						catch
						{
						}
					}
				}
				myAdapter.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to read the quateNia card design objects.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		//Read the csv header names
		private void ReadCSVHeader()
		{
			// Only the first line of the file is read; it becomes the list of CSV column names.
			csvValues.Clear();
			csv f = new csv(csvFile.Text);
			f.Open();
			// csvValues is replaced by the list ReadLine returns, so the earlier Clear only
			// matters if the read throws.
			csvValues = f.ReadLine();
			f.Close();
		}

		//Populate the table
		private void InitialiseFieldMatchTable()
		{
			// Clears all rows, so any targets already picked are lost, then adds one row per
			// source field: CSV header names for CSV input, cardDesignFieldValues names for card
			// design input, and instantIDFieldValues names otherwise. Empty CSV header names still
			// get rows.
			tableModel.Rows.Clear();
            if (csvFileRadioBtn.Checked)
            {
                foreach (string text in csvValues)
                {
                    XPTable.Models.Cell[] cells = new XPTable.Models.Cell[2];
                    cells[0] = new XPTable.Models.Cell(text);
                    // Column 1 starts blank, meaning unmapped, until the user picks a target.
                    cells[1] = new XPTable.Models.Cell("");
                    tableModel.Rows.Add(new XPTable.Models.Row(cells));
                }
            }
            else if (cardDesignRadioBtn.Checked)
            {
                foreach (IDFields field in this.cardDesignFieldValues)
                {
                    XPTable.Models.Cell[] cells = new XPTable.Models.Cell[2];
                    cells[0] = new XPTable.Models.Cell(field.name);
                    cells[1] = new XPTable.Models.Cell("");
                    tableModel.Rows.Add(new XPTable.Models.Row(cells));
                }
            }
			else
			{
				foreach (IDFields field in this.instantIDFieldValues)
				{
					XPTable.Models.Cell[] cells = new XPTable.Models.Cell[2];
					cells[0] = new XPTable.Models.Cell(field.name);
					cells[1] = new XPTable.Models.Cell("");
					tableModel.Rows.Add(new XPTable.Models.Row(cells));
				}
			}
			// The grid is enabled here and table_BeginEditing is attached so target names are
			// loaded as a cell enters edit mode.
			fieldMatch.Enabled = true;
			fieldMatch.BeginUpdate();
			fieldMatch.BeginEditing += new XPTable.Events.CellEditEventHandler(this.table_BeginEditing);
			fieldMatch.EndUpdate();			
		}
		
		//Populate the combo boxes
		private void table_BeginEditing(object sender, XPTable.Events.CellEditEventArgs e)
		{
			// Fills the combo editor for grid column 1 with the target names; other columns and
			// editors are left alone. Errors are ignored so an edit never fails.
			try
			{
				if(e.Editor is XPTable.Editors.ComboBoxCellEditor)
				{
					string[] ctrText = null;    //text on combobox
					((XPTable.Editors.ComboBoxCellEditor)e.Editor).Items.Clear();
					// Column 1 is tableCol, the target column.
					if (e.Column == 1) //data column
					{
						// For SQL output the items are tableValues, whose first entry is blank.
						if (sqlDatabaseBtn.Checked)
						{
							ctrText = new string[tableValues.Count];
							for (int i = 0; i < tableValues.Count; i++)
							{
                                // PSYS_SERIAL is only offered for CSV input; for other inputs its
                                // slot stays null.
                                if (tableValues[i] == "PSYS_SERIAL")
                                {
                                    if (csvFileRadioBtn.Checked == true)
                                    {
                                        ctrText[i] = tableValues[i];
                                    }
                                }
                                else
                                {
                                    ctrText[i] = tableValues[i];
                                }
							}
						}
						else
						{
							// For card output the items are the output card's field names, led by
							// the blank entry ReadQuateNiaFields adds.
							ctrText = new string[this.cardFieldValues.Count];
							for (int i = 0; i < this.cardFieldValues.Count; i++)
							{
                                ctrText[i] = this.cardFieldValues[i].name;
							}
						}
						((XPTable.Editors.ComboBoxCellEditor)e.Editor).Items.AddRange(ctrText);
					}
				}
			}
			catch
			{
			}
		}

		//Convert bitmap to jpeg
		private void ConvertBitmapToJpeg(String bmpFile, String jpgFilename)
		{
			// Loads any image GDI+ can read, copies it into a new Bitmap and disposes the original
			// so the source file is no longer held open, removes an existing target and saves a
			// JPEG. Errors are rethrown as a plain Exception carrying only the message.
			try
			{
				Bitmap bitmap = new Bitmap(Path.GetFullPath(bmpFile));
				Bitmap newBitmap = new Bitmap((Image)bitmap);
				bitmap.Dispose();
				FileInfo fi = new FileInfo(jpgFilename);
				// An existing target is deleted first so the save always writes a fresh file.
				if (fi.Exists)
				{
					fi.Delete();
				}
				newBitmap.Save(Path.GetFullPath(jpgFilename), System.Drawing.Imaging.ImageFormat.Jpeg);
				newBitmap.Dispose();
			}
			catch (System.Exception e)
			{
				throw new Exception(e.Message);
			}
		}		

		//Splits a serial number into component folders
		private string SerialNumberToPhotoFileName(int serial)
		{
			// Formats the serial as seven upper-case hex digits, zero-filled, split into three
			// two-digit folders and a final stem. For serial 26 the hex is 1A, padded to 000001A,
			// giving 00\00\01\A; callers then append an extension such as a.jpg.
			string ret = "";
			try
			{
				// Alignment pads with spaces, which the next line turns into zeros.
				ret = string.Format("{0,7:X}", serial);
				ret = ret.Replace(" ", "0");
				ret = string.Format("{0}{1}\\{2}{3}\\{4}{5}\\{6}", ret[0], ret[1], ret[2], ret[3], ret[4], ret[5], ret[6]);
			}
			catch (System.Exception e)
			{
				throw new Exception(e.Message);
			}
			return ret;
		}

		//Creates a full directory path
		private void CreateDirectory(string fullFileName)
		{
			// Takes a file path and creates its parent folder, with any missing ancestors, when
			// absent. If the path is not valid, dirName stays empty and Directory.CreateDirectory
			// throws, which is rethrown with only the message.
			string dirName = "";
			try
			{
				FileInfo fi = new FileInfo(fullFileName);
				dirName = fi.DirectoryName;
			}
			catch{}
			try
			{	
				// Existing folders are left as they are.
				if (!Directory.Exists(dirName))
				{
					Directory.CreateDirectory(dirName);
				}
			}
			catch (System.Exception e)
			{
				throw new Exception(e.Message);
			}
		}

		//Populate tables
		private void ListSQLTables()
		{
			// Lists base tables in the chosen database through SQLOLEDB, with the stored login or
			// integrated security.
			try
			{
				OleDbConnection conn = new OleDbConnection();
				if (windowsAuthentication.Checked == false)
				{
					conn.ConnectionString = string.Format("Provider=sqloledb;Data Source={0};Initial Catalog={1};User Id={2};Password={3};Trusted_Connection=False;",
						sqlServerName.Text, sqlDBName.Text, saDetails.username, saDetails.password);
				}
				else
				{
					conn.ConnectionString = string.Format("Provider=SQLOLEDB;Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
						sqlServerName.Text, sqlDBName.Text);
				}
				conn.Open();
				// The restriction {null, null, null, "TABLE"} keeps base tables only and leaves
				// out views and system tables.
				DataTable schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] {null, null, null, "TABLE" });
				// The list is cleared only after the connection opens, so a failed connect keeps
				// the previous names.
				sqlTableList.Items.Clear();
				for (int i = 0; i < schemaTable.Rows.Count; i++)
				{
					// ItemArray[2] is the TABLE_NAME column of the OLE DB Tables schema.
					sqlTableList.Items.Add(schemaTable.Rows[i].ItemArray[2].ToString());
				}
				conn.Close();
				conn.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Cannot access the specified database. \n\nReason: \n\n" + e.Message);
			}
		}

		//Determine whether the instantID db is access or sql
		private void ReadInstantIDFields()
		{
			// Picks the reader by the Access radio alone: unless it is checked, the ODBC reader is
			// used.
			if (instantIDRadioBtn.Checked == true)
			{
				ReadInstantIDAccessFields();
			}
			else
			{
				ReadInstantIDSQLFields();
			}
		}

		/// <summary>
		/// Reads IDConfig from the instantID Access file to learn which ID_Pro columns are in use
		/// and what to call them. The list is only cleared when rows come back, so an empty result
		/// keeps the previous fields, and the grid is rebuilt either way.
		/// </summary>
		private void ReadInstantIDAccessFields()
		{
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();

				string provider;
				//Open access file
				if (passwordText.Text.Length > 0)
				{
					// The Jet database password property is added only when the password box is
					// not empty.
					provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Jet OLEDB:Database Password={1}", 
						instantIDFile.Text, passwordText.Text);
				}
				else
				{					
					provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", instantIDFile.Text);
				}

				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
				// Rows are kept when Xtra_2 is set and not '0', and either Xtra_3 or Xtra_1 is set
				// and not '0' or empty; Xtra_2 becomes the display name and F_Key picks the ID_Pro
				// column.
				myAdapter.SelectCommand.CommandText = "SELECT [F_Key], [Xtra_1], [Xtra_2] FROM [IDConfig] "  +
					"WHERE ([Xtra_2] IS NOT NULL AND [Xtra_2]  <> '0') AND (([Xtra_3] IS NOT NULL AND [Xtra_3]  <> '0' AND [Xtra_3]  <> '') OR ([Xtra_1] IS NOT NULL AND [Xtra_1]  <> '0' AND [Xtra_1]  <> '')) ";
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				if (myDataSet.Tables.Count > 0 &&
					myDataSet.Tables[0].Rows.Count > 0)
				{
					instantIDFieldValues.Clear();
					for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
					{
						try
						{
							// A database NULL arrives as DBNull.Value, which passes these null
							// tests and then fails the string cast, landing in the per-row catch
							// with a message; the loop then goes on with the next row.
							if ((myDataSet.Tables[0].Rows[i]["Xtra_2"] != null) &&
								(myDataSet.Tables[0].Rows[i]["F_Key"] != null))
							{
								string fKey = (string)myDataSet.Tables[0].Rows[i]["F_Key"];
								string name = (string)myDataSet.Tables[0].Rows[i]["Xtra_2"];
								IDFields tmp = null;

								// F_Key must be numeric text, otherwise int.Parse throws into the
								// same per-row catch.
								int id = int.Parse(fKey);

                                // F_Key values map to ID_Pro columns: 46 and 47 to Text_46_255 and
                                // Text_47_255, 52 to 55 to Date_2 to Date_5, 61 and 62 to Number_1
                                // and Number_2, 76 to Memo_1, and 1 to 20 to Text_<id>_25, so 7
                                // gives Text_7_25. Keys 48 to 51, 71, 72 and any other value are
                                // left out.
                                switch (id)
                                {
                                    case 46:
                                        //Acc number
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Text_{0}_255", id);
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp
                                            );
                                        break;
                                    case 47:
                                       //Sort code
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Text_{0}_255", id);
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 48:
                                    case 49:
                                    case 50:
                                    case 51:
                                        break;
                                    case 52:
                                        //Date of birth
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_2");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 53:
                                        //Date of issue
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_3");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 54:
                                        //Date of expiry
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_4");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 55:
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_5");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 61:
                                        //TelNo1
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Number_1");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 62:
                                        //TelNo2
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Number_2");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 71:
                                    case 72:
                                        break;
                                    case 76:
                                       //Memo
                                        tmp = new IDFields();
                                        tmp.fieldName = "Memo_1";
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    default:
                                        // Keys 1 to 20 are the short text columns; anything
                                        // outside that range falls through without an entry.
                                        if ((id > 0) && (id < 21))
                                        {
                                            tmp = new IDFields();
                                            tmp.fieldName = string.Format("Text_{0}_25", id);
                                            tmp.name = name;
                                            instantIDFieldValues.Add(tmp);
                                        }
                                        break;
                                }

							}
						}
						catch (System.Exception e)
						{
							MessageBox.Show("Failed to read the instantid IDConfig table.\n\nReason:\n\n" + e.Message, 
								"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				myAdapter.Dispose();
				
				// The grid is rebuilt even when no rows were read, keeping the old field list in
				// that case.
				this.InitialiseFieldMatchTable();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to read the instantid IDConfig table.\n\nReason:\n\n" + e.Message, 
					"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

        /// <summary>
        /// Same query and F_Key mapping as ReadInstantIDAccessFields, run over ODBC with the DSN
        /// typed in instantIDSQL, so a change to the mapping must be made in both methods.
        /// </summary>
        private void ReadInstantIDSQLFields()
        {
            System.Data.Odbc.OdbcConnection conn = null;
            try
            {
                System.Data.Odbc.OdbcDataAdapter myAdapter = new System.Data.Odbc.OdbcDataAdapter();
                myAdapter.SelectCommand = new System.Data.Odbc.OdbcCommand();
                // The DSN name is the whole connection string; any login comes from the data
                // source's own setup.
                string provider = string.Format("DSN={0}", instantIDSQL.Text);
                conn = new System.Data.Odbc.OdbcConnection(provider);
                conn.Open();
                myAdapter.SelectCommand.Connection = conn;
                myAdapter.SelectCommand.CommandType = CommandType.Text;
                myAdapter.SelectCommand.CommandText = "SELECT [F_Key], [Xtra_1], [Xtra_2] FROM [IDConfig] " +
                    "WHERE ([Xtra_2] IS NOT NULL AND [Xtra_2]  <> '0') AND (([Xtra_3] IS NOT NULL AND [Xtra_3]  <> '0' AND [Xtra_3]  <> '') OR ([Xtra_1] IS NOT NULL AND [Xtra_1]  <> '0' AND [Xtra_1]  <> '')) ";
                DataSet myDataSet = new DataSet();
                myAdapter.Fill(myDataSet);
                if (myDataSet.Tables.Count > 0 &&
                    myDataSet.Tables[0].Rows.Count > 0)
                {
                    // As in the Access reader, the list is only cleared when rows come back.
                    instantIDFieldValues.Clear();
                    for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        try
                        {
                            if ((myDataSet.Tables[0].Rows[i]["Xtra_2"] != null) &&
                                (myDataSet.Tables[0].Rows[i]["F_Key"] != null))
                            {
                                string fKey = (string)myDataSet.Tables[0].Rows[i]["F_Key"];
                                string name = (string)myDataSet.Tables[0].Rows[i]["Xtra_2"];
                                IDFields tmp = null;

                                int id = int.Parse(fKey);

                                switch (id)
                                {
                                    case 46:
                                        //Acc number
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Text_{0}_255", id);
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp
                                            );
                                        break;
                                    case 47:
                                        //Sort code
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Text_{0}_255", id);
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 48:
                                    case 49:
                                    case 50:
                                    case 51:
                                        break;
                                    case 52:
                                        //Date of birth
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_2");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 53:
                                        //Date of issue
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_3");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 54:
                                        //Date of expiry
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_4");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 55:
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Date_5");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 61:
                                        //TelNo1
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Number_1");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 62:
                                        //TelNo2
                                        tmp = new IDFields();
                                        tmp.fieldName = string.Format("Number_2");
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    case 71:
                                    case 72:
                                        break;
                                    case 76:
                                        //Memo
                                        tmp = new IDFields();
                                        tmp.fieldName = "Memo_1";
                                        tmp.name = name;
                                        instantIDFieldValues.Add(tmp);
                                        break;
                                    default:
                                        if ((id > 0) && (id < 21))
                                        {
                                            tmp = new IDFields();
                                            tmp.fieldName = string.Format("Text_{0}_25", id);
                                            tmp.name = name;
                                            instantIDFieldValues.Add(tmp);
                                        }
                                        break;
                                }

                            }
                        }
                        catch (System.Exception e)
                        {
                            MessageBox.Show("Failed to read the instantID IDConfig table.\n\nReason:\n\n" + e.Message,
                                "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                myAdapter.Dispose();

                this.InitialiseFieldMatchTable();
            }
            catch (System.Exception e)
            {
                MessageBox.Show("Failed to read the instantID IDConfig table.\n\nReason:\n\n" + e.Message,
                    "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (conn != null && conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads a card design's OBJECTS table: FieldType 4 rows become fields named
        /// USERINFO&lt;FieldIndex&gt; with Content as display name, so FieldIndex 3 gives
        /// USERINFO3, while type 2 and 512 rows only add to numberPhotos and numberSignatures. On
        /// success hasSerialField becomes true, overriding what ReadTables found until ReadTables
        /// runs again.
        /// </summary>
        private void ReadQuateNiaFields(ref List<IDFields> fieldValues, string cardName, bool addEmptyEntry)
		{
			numberSignatures = 0;
			numberPhotos = 0;
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();
				string database = "";

				//Get card design info
				string infoName = string.Format("{0}.info", cardName);
				IniFile iniFile = new IniFile(cardInfo);
				database = iniFile.IniReadValue(infoName, "DBQ");

				//Open DB
				string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", database);
				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
                // Only field, photo and signature objects are fetched.
                myAdapter.SelectCommand.CommandText = "SELECT [FieldIndex], [Content], [FieldType] FROM [OBJECTS] WHERE [FieldType] = 4 OR [FieldType] = 2 OR [FieldType] = 512 ";
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				// The list is cleared only after the query succeeds, so a failed read keeps the
				// old fields.
				fieldValues.Clear();
				IDFields tmp = null;
				// The blank entry gives the grid editor a "no target" choice; card design input
				// lists skip it.
				if (addEmptyEntry)
				{
					tmp = new IDFields();
					tmp.fieldName = "";
					tmp.name = "";
					fieldValues.Add(tmp);
				}
				if (myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
				{
					for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
					{
						// A non-numeric FieldType makes int.Parse throw out of the loop into the
						// outer catch, ending the read.
						switch (int.Parse(myDataSet.Tables[0].Rows[i]["FieldType"].ToString()))
						{
							case 3:
								break;
							case 4:
								//Fields are OK to import
								string index = myDataSet.Tables[0].Rows[i]["FieldIndex"].ToString();
								// Content must be text; a NULL there fails the cast and ends the
								// read the same way.
								string name = (string)myDataSet.Tables[0].Rows[i]["Content"];
								tmp = new IDFields();
								tmp.fieldName = string.Format("USERINFO{0}", index);
								tmp.name = name;
								fieldValues.Add(tmp);
								break;
							case 2:
								this.numberPhotos += 1;
								break;
							case 512:
								this.numberSignatures += 1;
								break;
							default:
								break;
						}
					}
				}
				myAdapter.Dispose();
				hasSerialField = true;
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to read the quateNia card design objects.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
		}

		/// <summary>
		/// Imports CSV rows into the output card's CONTENTS table, always inserting, with serials
		/// starting at AccessFindNextFreeRecord and rising by one per row. For each inserted row
		/// the photo and signature columns chosen in PhotoSigImport are copied into the card's
		/// photo folder under the new serial. Progress is posted after every row and a totals box
		/// is shown at the end.
		/// </summary>
		private void CsvToCardDesign()
		{
			int recordsImported = 0;
			int recordsFailed = 0;
			int fields = -1;
			List<String> valueFields = new List<string>();
			string auditDetails = string.Format("Database name: {0}", this.threadProcessSettings.destCardDesign);
			StartAuditFile(csvFile.Text, auditDetails);

			//Just get fields that user has selected
			try
			{
				// valueFields gets one entry per grid row, that is per CSV header column, holding
				// the card column whose display name matches the chosen target, or empty when
				// unmapped; it lines up with each CSV row by position.
				for (int row = 0; row < tableModel.Rows.Count; row++)
				{
					//Get table / model names
					XPTable.Models.Row r = tableModel.Rows[row];
					XPTable.Models.CellCollection c = r.Cells;
					string cardField = c[1].Text;
					string field = "";
					if (cardField != "")
					{
						foreach (IDFields fieldC in cardFieldValues)
						{
							if (fieldC.name == cardField)
							{
								field = fieldC.fieldName;
								break;
							}
						}
					}
					valueFields.Add(field);
				}
			}
			catch
			{
			}

			//Read values from CSV file
			csv f = new csv(threadProcessSettings.csvFile);
			f.Open();
			// The first line fixes the expected column count. With importHeader checked it is
			// skipped as a header; otherwise it is imported as data.
			List<String> values = f.ReadLine();
			fields = values.Count;
			if (importHeader.Checked)
			{
				values = f.ReadLine();
			}
			try
			{
				//Fetch card design directory
				string infoName = string.Format("{0}.info", threadProcessSettings.destCardDesign);
				IniFile iniFile = new IniFile(cardInfo);

				//Get photo root direcory
				string photoDir = iniFile.IniReadValue(infoName, "PhotoDirectory");
				// A PhotoDirectory starting with .\ is relative to allUsersQuateNiaDir;
				// Substring(1) keeps the backslash, so .\Photos becomes <base>\Photos.
				if (photoDir.StartsWith(".\\") == true)
				{
                     photoDir = string.Format("{0}{1}", allUsersQuateNiaDir,
						photoDir.Substring(1, photoDir.Length - 1));
                    
				}

				//Get db directory
				string destDB = iniFile.IniReadValue(infoName, "DBQ");

				//Create db connections and Start table SQL inserts
				string provider = "";
				// The starting serial is read once; later rows add one each time instead of
				// querying again.
				int newSerial = -1;

				//Find next free serial number
				newSerial = AccessFindNextFreeRecord(threadProcessSettings.destCardDesign);
				
                provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", destDB);
				OleDbConnection destConn = new OleDbConnection(provider);
				destConn.Open();
				OleDbDataAdapter destAdapter  = new OleDbDataAdapter();
				// Rows run until ReadLine gives an empty list or a row has more columns than the
				// header; shorter rows are padded below so they pass this test.
				while (values.Count > 0 && fields == values.Count)
				{
					destAdapter.InsertCommand = new OleDbCommand();
					destAdapter.InsertCommand.Connection = destConn;
					// A new command is made per row on the one open connection.
					destAdapter.InsertCommand.CommandType = CommandType.Text;
					
					//Create insert query
					destAdapter.InsertCommand.CommandText = BuildAccessInsert(newSerial, values, valueFields);

					//Execute query
					try
					{
						// A row counts as imported when the insert affects at least one record;
						// BuildAccessInsert has already trimmed and quote-doubled values, and the
						// audit line shows that text.
						if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
						{
							recordsImported++;
							UpdateCSVAuditFile(false, true, values, "");

							//See if we must import any images
							if (threadProcessSettings.photoImportFields.Count > 0)
							{
								// Only positions 0 and 1 of photoImportFields are used, for a.jpg
								// and b.jpg; the CSV column is found by name in csvValues and the
								// value in this row is the source file name.
								for (int i = 0; i < (threadProcessSettings.photoImportFields.Count); i++)
								{
									string importValue = "";
									if (threadProcessSettings.photoImportFields[i] != "")
									{
										for (int j = 0; j < csvValues.Count; j++)
										{
											if (csvValues[j] == threadProcessSettings.photoImportFields[i])
											{
												importValue = values[j];
												break;
											}
										}
									}
									if (importValue != "")
									{
										if (i == 0)
										{
											ImportImage(newSerial, photoDir, threadProcessSettings.photoImportDirectory[0], importValue, "a.jpg");
										}
										else if (i == 1)
										{
											ImportImage(newSerial, photoDir, threadProcessSettings.photoImportDirectory[1], importValue, "b.jpg");
										}
									}
								}
							}

							//See if we must import a signature
							if (threadProcessSettings.signatureImportFields.Count > 0)
							{
								//Just get the first signature for now
								string importValue = "";
								// Only the first signature field is used, saved with the .sig
								// extension.
								if (threadProcessSettings.signatureImportFields[0] != "")
								{
									for (int i = 0; i < csvValues.Count; i++)
									{
										if (csvValues[i] == threadProcessSettings.signatureImportFields[0])
										{
											importValue = values[i];
											break;
										}
									}
								}
								if (importValue != "")
								{
									// An exception from ImportImage lands in the catch below and
									// is logged against this row.
									ImportImage(newSerial, photoDir, threadProcessSettings.signatureImportDirectory, importValue, ".sig");
								}
							}
						}
						else
						{
							UpdateCSVAuditFile(false, false, values, "");
							recordsFailed++;
						}
					}
					catch (System.Exception e)
					{
						UpdateCSVAuditFile(false, false, values, e.Message);
						recordsFailed++;
					}
					// Disposing the adapter does not close destConn; the connection stays open for
					// the whole run.
					destAdapter.Dispose();

					string progressText = string.Format("{0} record(s) processed. ", recordsImported.ToString());
					// On the worker thread InvokeRequired is true, so the text is posted to the UI
					// thread; the direct call covers a run on the UI thread.
					if (this.InvokeRequired)
					{
						BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
							new object[] {progressText});
					}
					else
					{
						this.ProgressUpdate(progressText);
					}
					// Pauses briefly after each record; see WaitForUpdateEvent.
					this.WaitForUpdateEvent();

					// The serial advances for every row, including failed ones, so a failure
					// leaves a gap in the numbering.
					newSerial++;
					values = f.ReadLine();
					// With a five-column header, a three-column row gets two empty strings so
					// positions still match valueFields.
					if (values.Count > 0 && fields != values.Count)
					{
						//Pad the end words so table input is not messed up
						for (int i = values.Count; i < fields; i++)
						{
							values.Add("");
						}
					}
				}
				
				destAdapter.Dispose();
				destConn.Close();
				destConn.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error has occurred importing the CSV file into the cardd esign.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The CSV reader is closed even after an error, before the audit footer is written.
			f.Close();
			FinishAuditFile(recordsImported, csvFile.Text);
			// The totals box is raised from the import thread, before the progress text is
			// cleared.
			MessageBox.Show(string.Format("Added {0} records to database. Failed {1} record(s)", 
				recordsImported.ToString(), recordsFailed.ToString()));

			if (this.InvokeRequired)
			{
				BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
					new object[] {""});
			}
			else
			{
				this.ProgressUpdate("");
			}
		}

		/// <summary>
		/// Copies one image file for a record into the serial-path folder tree: the target is
		/// &lt;cardPhotoDirectory&gt;\&lt;serial path&gt;&lt;ext&gt;, the source is importFields
		/// alone or joined to importDirectory. For serial 26, ext a.jpg, folder &lt;dir&gt; and
		/// value P1, the copy goes from &lt;dir&gt;\P1.jpg to
		/// &lt;cardPhotoDirectory&gt;\00\00\01\Aa.jpg, overwriting any existing file.
		/// </summary>
		private void ImportImage(int serialNumber, string cardPhotoDirectory, string importDirectory, 
			string importFields, string ext)
		{
			try
			{
				string toFile = string.Format("{0}\\{1}{2}", cardPhotoDirectory, 
					this.SerialNumberToPhotoFileName(serialNumber), ext);

				// The target's folders are made before any copy or conversion.
				this.CreateDirectory(toFile);

				string fromFile = importFields;
				if (importDirectory != "")
				{
					fromFile = string.Format("{0}\\{1}", importDirectory, importFields);
				}

				// A .bmp source, in any letter case, is converted to JPEG instead of copied.
				if (fromFile.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
				{
					this.ConvertBitmapToJpeg(fromFile, toFile);
				}
				else
				{
					// For .jpg targets a missing .jpg is appended to the source name; .sig targets
					// do not end in .jpg, so signature names are used as given.
					if (ext.EndsWith(".jpg") && !fromFile.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
					{
						fromFile = string.Format("{0}.jpg", fromFile);
					}
					FileInfo fi = new FileInfo(fromFile);
					fi.CopyTo(toFile, true);
				}
			}
			catch (System.Exception e)
			{
				// Any failure is rethrown with the serial and source name so the caller can log
				// it.
				throw new Exception(string.Format("Could not copy serial number {0} image '{1}.jpg'. {2}", 
					serialNumber, importFields, e.Message));                
			}
		}

		/// <summary>
		/// Imports each CSV row into the chosen SQL table: when overwrite is on and the key column
		/// value matches an existing row, that row is updated; otherwise a row is inserted.
		/// valueFields takes the grid's target names directly, one per CSV column, and the builders
		/// skip empty entries. Photos in photoImportFields are copied into photoDirectory under the
		/// row's serial after each write.
		/// </summary>
		private void CsvToSQL()
		{
			int recordsImported = 0;
			int recordsFailed = 0;
			int fields = -1;
			List<String> valueFields = new List<string>();
			string auditDetails = string.Format("Database name: {0} - Table: {1}", this.threadProcessSettings.sqlServerName, this.threadProcessSettings.sqlDBName);
			StartAuditFile(csvFile.Text, auditDetails);

			//Just get fields that user has selected
			try
			{
				for (int row = 0; row < tableModel.Rows.Count; row++)
				{
					//Get table / model names
					XPTable.Models.Row r = tableModel.Rows[row];
					XPTable.Models.CellCollection c = r.Cells;
					// The target text is used as the SQL column name without further lookup.
					valueFields.Add(c[1].Text);
				}
			}
			catch
			{
			}

			//Read values from CSV file
			csv f = new csv(threadProcessSettings.csvFile);
			f.Open();
			List<String> values = f.ReadLine();
			fields = values.Count;
			// importHeader is read from the control while the thread runs.
			if (importHeader.Checked)
			{
				values = f.ReadLine();
			}

			try
			{
				//Fetch photo directory
				string photoDir = threadProcessSettings.photoDirectory.TrimEnd(new char[] { '\\' });
				
				//Create db connections and Start table SQL inserts
				string provider = "";
				SqlConnection destConn = null;		
				SqlDataAdapter destAdapter  = new SqlDataAdapter();

				// The credential choice comes from the control, while the login itself comes from
				// the snapshot.
				if (windowsAuthentication.Checked == false)
				{
					provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False", 
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName, 
						threadProcessSettings.saUsername, threadProcessSettings.saPassword);
				}
				else
				{
					provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
				}

				destConn = new SqlConnection(provider);
				destConn.Open();
				// newSerial carries over between rows: -1 until a lookup or SQLFindNextFreeRecord
				// sets it, and then reused as the base for the next call.
				int newSerial = -1;

				while (values.Count > 0 && fields == values.Count)
				{
					// Each row starts as an insert; a successful key match turns it into an
					// update.
					bool insert = true;
					//Try and update if SQL overwrite specified
					if (sqlOverwrite.Checked && threadProcessSettings .csvKeyFieldColumn > -1 &&
						threadProcessSettings.csvKeyFieldColumn < values.Count)
					{

						// The key column index must lie inside the row: -1, meaning nothing
						// picked, or an index past the row skips the lookup, and an empty key
						// value skips it too, so the row is inserted.
						string keyFieldValue = values[threadProcessSettings.csvKeyFieldColumn];
						//Try and update if SQL overwrite specified
						if (keyFieldValue != "")
						{
							// A match returns that row's PSYS_SERIAL; -1 means no match, no
							// PSYS_SERIAL column or a failed query, and the row is then inserted.
							newSerial = SQLRecordExists(threadProcessSettings.csvSQLKeyFieldColumn, keyFieldValue, 
								threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName, 
								threadProcessSettings.sqlTable);
							if (newSerial > -1)
							{
								//See if we need to find a new serial number
								if (newSerial == 0 && threadProcessSettings.photoImportFields.Count > 0)
								{
									// A matched row whose serial is 0 gets the next free serial
									// when photos are imported, and BuildSQLUpdate writes the new
									// number into its PSYS_SERIAL so the photos copied below are
									// filed under it.
									newSerial = SQLFindNextFreeRecord(newSerial, threadProcessSettings.sqlServerName, 
										threadProcessSettings.sqlDBName, threadProcessSettings.sqlTable);
								}
								insert = false;
								destAdapter.UpdateCommand = new SqlCommand();
								destAdapter.UpdateCommand.Connection = destConn;
								destAdapter.UpdateCommand.CommandType = CommandType.Text;
								// PSYS_SERIAL = newSerial is part of the SET list, so the matched
								// row keeps or receives that serial; the WHERE clause uses the key
								// column and value.
								destAdapter.UpdateCommand.CommandText = BuildSQLUpdate(threadProcessSettings.csvSQLKeyFieldColumn, 
									keyFieldValue, values, valueFields, threadProcessSettings.sqlTable, newSerial);
								//Execute query
								try
								{
									// An update that touches at least one row counts as imported
									// and is logged as Updated.
									if (destAdapter.UpdateCommand.ExecuteNonQuery() > 0)
									{
										recordsImported++;
										UpdateCSVAuditFile(true, true, values, "");
									}
									else
									{
										UpdateCSVAuditFile(true, false, values, "");
										recordsFailed++;
									}
								}
								catch (System.Exception e)
								{
									UpdateCSVAuditFile(true, false, values, e.Message);
									recordsFailed++;
								}
								destAdapter.Dispose();
							}
						}
					}
					if (insert)
					{
						//Create new instance
						destAdapter.InsertCommand = new SqlCommand();
						destAdapter.InsertCommand.Connection = destConn;
						destAdapter.InsertCommand.CommandType = CommandType.Text;
						
						//Create insert query
						if (threadProcessSettings.photoImportFields.Count > 0)
						{
							// With photo import each insert takes max(PSYS_SERIAL)+1 so the image
							// path is known in advance; on an empty table, with newSerial still
							// -1, the first row gets 0.
							newSerial = SQLFindNextFreeRecord(newSerial, threadProcessSettings.sqlServerName, 
								threadProcessSettings.sqlDBName, threadProcessSettings.sqlTable);
							destAdapter.InsertCommand.CommandText = this.BuildInsert(this.threadProcessSettings.sqlTable, 
								values, valueFields, newSerial);
						}
						else
						{
							// Without photos PSYS_SERIAL is not written at all.
							destAdapter.InsertCommand.CommandText = this.BuildInsert(this.threadProcessSettings.sqlTable, 
								values, valueFields, -1);
						}

						//Execute query
						try
						{
							// Failed inserts are logged with the row's values and the error text,
							// and the loop continues.
							if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
							{
								recordsImported++;
								UpdateCSVAuditFile(false, true, values, "");
							}
							else
							{
								UpdateCSVAuditFile(false, false, values, "");
								recordsFailed++;
							}
						}
						catch (System.Exception e)
						{
							UpdateCSVAuditFile(false, false, values, e.Message);
							recordsFailed++;
						}
						destAdapter.Dispose();
					}

					//See if we must import any images
					if (threadProcessSettings.photoImportFields.Count > 0)
					{
						// Images are copied for updated and inserted rows alike, named by
						// newSerial.
						for (int i = 0; i < (threadProcessSettings.photoImportFields.Count); i++)
						{
							string importValue = "";
							if (threadProcessSettings.photoImportFields[i] != "")
							{
								for (int j = 0; j < csvValues.Count; j++)
								{
									if (csvValues[j] == threadProcessSettings.photoImportFields[i])
									{
										importValue = values[j];
										break;
									}
								}
							}
							if (importValue != "")
							{
								if (i == 0)
								{
                                    try
                                    {
                                        ImportImage(newSerial, photoDir, threadProcessSettings.photoImportDirectory[0], importValue, "a.jpg");
                                        // !insert is passed as the updated flag, so copies for
                                        // updated rows log as Updated.
                                        UpdateAuditFile(!insert, true, newSerial, "Copied photo sucessfully");
                                    }
                                    catch (System.Exception e)
                                    {
                                        UpdateAuditFile(!insert, false, newSerial, "Failed to copy photo " + e.Message);
                                    }
								}
								else if (i == 1)
								{
                                    try
                                    {
                                        ImportImage(newSerial, photoDir, threadProcessSettings.photoImportDirectory[1], importValue, "b.jpg");
                                        UpdateAuditFile(!insert, true, newSerial, "Copied photo sucessfully");
                                    }
                                    catch (System.Exception e)
                                    {
                                        UpdateAuditFile(!insert, false, newSerial, "Failed to copy photo " + e.Message);
                                    }
								}
							}
						}
					}

					string progressText = string.Format("{0} record(s) processed. ", recordsImported.ToString());
					if (this.InvokeRequired)
					{
						BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
							new object[] {progressText});
					}
					else
					{
						this.ProgressUpdate(progressText);
					}
					this.WaitForUpdateEvent();

					// The next line is read only after the pause, so progress is posted once per
					// row.
					values = f.ReadLine();
					if (values.Count > 0 && fields != values.Count)
					{
						//Pad the end words so table input is not messed up
						for (int i = values.Count; i < fields; i++)
						{
							values.Add("");
						}
					}
				}

                destAdapter.Dispose();				
				destConn.Close();
				destConn.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error has occurred importing the CSV file into SQL Server.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			f.Close();
			FinishAuditFile(recordsImported, csvFile.Text);
			MessageBox.Show(string.Format("Added {0} records to database. Failed {1} record(s)", 
				recordsImported.ToString(), recordsFailed.ToString()));
			if (this.InvokeRequired)
			{
				BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
					new object[] {""});
			}
			else
			{
				this.ProgressUpdate("");
			}
		}

		/// <summary>
		/// Copies every ID_Pro row from the instantID Access file into the SQL table, keyed by the
		/// IS_KEY serial: an existing PSYS_SERIAL is updated, otherwise a row is inserted with that
		/// serial. Photo and signature blobs are saved as JPEG files under photoDirectory before
		/// the database write, and values are written as quoted text without a column-type lookup.
		/// </summary>
		private void InstantIDToSQL()
		{
			int recordsImported = 0;
			int recordsFailed = 0;

			List<String> valueFields = new List<string>();
			List<String> instantFields = new List<string>();

			SqlConnection destConn = null;
			string auditDetails = "";
			try
			{
				string auditFrom = string.Format("InstantID database {0}", threadProcessSettings.instantIDFile);
				auditDetails = string.Format("Database name: {0} - Table: {1}", threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
				StartAuditFile(auditFrom, auditDetails);

				// Only rows with a target chosen are used; valueFields, the SQL columns, and
				// instantFields, the ID_Pro columns, grow in step, so GetInstantIDValues returns
				// values in matching order. A source name missing from instantIDFieldValues gives
				// an empty column name, whose value comes back empty.
				for (int row = 0; row < tableModel.Rows.Count; row++)
				{
					//Get table / model names
					XPTable.Models.Row r = tableModel.Rows[row];
					XPTable.Models.CellCollection c = r.Cells;

					string srcField = c[1].Text;
					//Just get fields that user has selected
					if (srcField != "")
					{
						string field = srcField;
						valueFields.Add(field);

						srcField = c[0].Text;						
						field = "";
						foreach (IDFields fieldC in instantIDFieldValues)
						{
							if (fieldC.name == srcField)
							{
								field = fieldC.fieldName;
								break;
							}
						}
						instantFields.Add(field);
					}
				}
			}
			catch
			{
			}

			try
			{
				//Fetch photo directory
				string photoDir = threadProcessSettings.photoDirectory.TrimEnd(new char[] { '\\' });

				// Used to strip leading zeros from each IS_KEY.
				char[] trimZero = new char[] { '0' };

				string provider;
				OleDbConnection srcConn = null;
				OleDbDataAdapter srcAdapter  = new OleDbDataAdapter();
				srcAdapter.SelectCommand = new OleDbCommand();
				if (windowsAuthentication.Checked == false)
				{
					provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False", 
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName, 
						threadProcessSettings.saUsername, threadProcessSettings.saPassword);
				}
				else
				{
					provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
				}
				destConn = new SqlConnection(provider);
				destConn.Open();

				// The source connection string comes from the snapshot, including the database
				// password when one was given.
				provider = InstantIDFileProvider();
				srcConn = new OleDbConnection(provider);
				srcConn.Open();
				srcAdapter.SelectCommand.Connection = srcConn;
				srcAdapter.SelectCommand.CommandType = CommandType.Text;
				// The whole ID_Pro table is loaded into memory before the loop starts.
				srcAdapter.SelectCommand.CommandText = string.Format("SELECT * FROM [ID_Pro]");
				DataSet srcDataSet = new DataSet();
				srcAdapter.Fill(srcDataSet);
				if (srcDataSet.Tables.Count > 0 &&
					srcDataSet.Tables[0].Rows.Count > 0)
				{

					for (int i = 0; i < srcDataSet.Tables[0].Rows.Count; i++)
					{
						bool insert = false;
						// IS_KEY is read as a string with leading zeros removed, so 000123 becomes
						// serial 123.
						string serialStr = (string)srcDataSet.Tables[0].Rows[i]["IS_KEY"];
						serialStr = serialStr.TrimStart(trimZero);
						// A key of only zeros becomes empty and int.Parse throws; this sits
						// outside the inner try, so it ends the whole import through the outer
						// catch.
						int serial = int.Parse(serialStr);
						bool update = false;

						//Import using new serial number
						try
						{
							List<string> values = this.GetInstantIDValues(srcDataSet.Tables[0].Rows[i], instantFields);

							// Images are saved only when an output folder was chosen, named a.jpg
							// or sig.jpg under the serial path, before and whatever the outcome of
							// the database write.
							if (photoDir != "")
							{
								if (threadProcessSettings.photoFieldText != "None")
								{
									//Read photo from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, serial, 
										this.threadProcessSettings.photoFieldText, "a.jpg");
								}

								if (threadProcessSettings.signatureFieldText != "None")
								{
									//Read signature from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, (serial), 
										this.threadProcessSettings.signatureFieldText, "sig.jpg");
								}
							}

							// SQLRecordExists opens its own connection; with hasSerialField false
							// it reports not found and every row is inserted.
							if (SQLRecordExists(serial, this.threadProcessSettings.sqlServerName, this.threadProcessSettings.sqlDBName, this.threadProcessSettings.sqlTable))
							{
								try
								{
									SqlDataAdapter destAdapter  = new SqlDataAdapter();
									destAdapter.UpdateCommand = new SqlCommand();
									destAdapter.UpdateCommand.Connection = destConn;
									destAdapter.UpdateCommand.CommandType = CommandType.Text;							
									destAdapter.UpdateCommand.CommandText = BuildSQLServerUpdate(serial, values, valueFields, 
										threadProcessSettings.sqlTable);
									//Execute query
									if (destAdapter.UpdateCommand.ExecuteNonQuery() > 0)
									{
										// An update counts as imported: both flags are set so the
										// audit line says Updated.
										update = insert = true;
									}
									destAdapter.Dispose();
								}
								catch
								{
									// A failed update is dropped without a message; the row is
									// then counted as failed below.
									;
								}
							}
							else
							{
								SqlDataAdapter destAdapter  = new SqlDataAdapter();
								destAdapter.InsertCommand = new SqlCommand();
								destAdapter.InsertCommand.Connection = destConn;
								destAdapter.InsertCommand.CommandType = CommandType.Text;
								destAdapter.InsertCommand.CommandText = BuildSQLServerInsert (serial, 
									values, valueFields, threadProcessSettings.sqlTable);
								//Execute query
								if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
								{
									insert = true;
								}
								destAdapter.Dispose();
							} 
						}
						catch (System.Exception e)
						{
							// Insert errors are rethrown, which leaves the row loop and ends the
							// import through the outer catch.
							throw new Exception (e.Message);
						}
					
						List<string> updateValues = new List<string>();
						updateValues.Add(serial.ToString());
						// One audit line per record records whether it was added, updated or
						// failed.
						UpdateAuditFile(update, insert, serial, "");
						if (insert)
						{
							recordsImported++;
						}
						else
						{
							recordsFailed++;
						}

						// The text shows imported records against the total row count.
						string progressText = string.Format("{0} record(s) of {1} processed. ", recordsImported.ToString(),
							srcDataSet.Tables[0].Rows.Count.ToString());
						if (this.InvokeRequired)
						{
							BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
								new object[] {progressText});
						}
						else
						{
							this.ProgressUpdate(progressText);
						}
						this.WaitForUpdateEvent();
					}
				}
				srcAdapter.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error has occurred importing the instantID database into SQL database.\n\nReason:\n\n" + e.Message, 
					"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				try
				{
					if (destConn != null && destConn.State != ConnectionState.Closed)
					{
						destConn.Close();
						destConn.Dispose();
					}
				}
				catch{}
			}
			
			// The footer names the source file, matching the header written at the start.
			FinishAuditFile(recordsImported, "InstantID database " + threadProcessSettings.instantIDFile);

			MessageBox.Show(string.Format("Added {0} records to database. Failed {1} record(s)", 
				recordsImported.ToString(), recordsFailed.ToString()));
			if (this.InvokeRequired)
			{
				BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
					new object[] {""});
			}
			else
			{
				this.ProgressUpdate("");
			}
		}

		/// <summary>
		/// ODBC counterpart of InstantIDToSQL: reads ID_Pro through the DSN, fetches the target
		/// column types once and builds type-aware statements with BuildSQLUpdateEx and
		/// BuildSQLServerInsertEx, which also apply the LANLADEX TelNo transforms. A failed
		/// statement is written to the audit file with its text and the loop moves on.
		/// </summary>
		private void InstantIDSQLToSQL()
		{
			int recordsImported = 0;
			int recordsFailed = 0;

			List<String> valueFields = new List<string>();
			List<String> instantFields = new List<string>();

			SqlConnection destConn = null;
			string auditDetails = "";
			try
			{
				string auditFrom = string.Format("InstantID database DSN={0}", threadProcessSettings.instantIDSQLDSN);
				auditDetails = string.Format("Database name: {0} - Table: {1}", threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
				StartAuditFile(auditFrom, auditDetails);

				for (int row = 0; row < tableModel.Rows.Count; row++)
				{
					//Get table / model names
					XPTable.Models.Row r = tableModel.Rows[row];
					XPTable.Models.CellCollection c = r.Cells;

					string srcField = c[1].Text;
					//Just get fields that user has selected
					if (srcField != "")
					{
						string field = srcField;
						valueFields.Add(field);

						srcField = c[0].Text;						
						field = "";
						foreach (IDFields fieldC in instantIDFieldValues)
						{
							if (fieldC.name == srcField)
							{
								field = fieldC.fieldName;
								break;
							}
						}
						instantFields.Add(field);
					}
				}
			}
			catch
			{
			}

			try
			{
				//Fetch photo directory
				string photoDir = threadProcessSettings.photoDirectory.TrimEnd(new char[] { '\\' });

				char[] trimZero = new char[] { '0' };

				string provider;
				Hashtable dbTypes = new Hashtable();

				if (windowsAuthentication.Checked == false)
				{
					provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False", 
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName, 
						threadProcessSettings.saUsername, threadProcessSettings.saPassword);
				}
				else
				{
					provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
						threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
				}
				destConn = new SqlConnection(provider);
				destConn.Open();
				// Types are read on the destination connection before the source opens; an empty
				// map makes every value quoted.
				this.GetTableFieldTypesNumeric(destConn, threadProcessSettings.sqlTable, ref dbTypes);

				OdbcConnection srcConn = null;
				OdbcDataAdapter srcAdapter  = new OdbcDataAdapter();
				srcAdapter.SelectCommand = new OdbcCommand();
				provider = string.Format("DSN={0}", threadProcessSettings.instantIDSQLDSN);               
               
                
				srcConn = new OdbcConnection(provider);
				srcConn.Open();
				srcAdapter.SelectCommand.Connection = srcConn;
				srcAdapter.SelectCommand.CommandType = CommandType.Text;
				srcAdapter.SelectCommand.CommandText = string.Format("SELECT * FROM [ID_Pro]");
				DataSet srcDataSet = new DataSet();
				srcAdapter.Fill(srcDataSet);
				if (srcDataSet.Tables.Count > 0 &&
					srcDataSet.Tables[0].Rows.Count > 0)
				{

					for (int i = 0; i < srcDataSet.Tables[0].Rows.Count; i++)
					{
						bool insert = false;
						// Same IS_KEY handling as InstantIDToSQL: leading zeros trimmed, and a
						// non-numeric or all-zero key ends the run.
						string serialStr = (string)srcDataSet.Tables[0].Rows[i]["IS_KEY"];
						serialStr = serialStr.TrimStart(trimZero);
						int serial = int.Parse(serialStr);						
						bool update = false;

                        try
                        {
                            //Import using new serial number
                            List<string> values = this.GetInstantIDValues(srcDataSet.Tables[0].Rows[i], instantFields);
                            
                            if (photoDir != "")
							{
								if (threadProcessSettings.photoFieldText != "None")
								{
									//Read photo from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, serial, 
										this.threadProcessSettings.photoFieldText, "a.jpg");
								}

								if (threadProcessSettings.signatureFieldText != "None")
								{
									//Read signature from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, serial, 
										this.threadProcessSettings.signatureFieldText, "sig.jpg");
								}
							}
                            
							if (SQLRecordExists(serial, this.threadProcessSettings .sqlServerName, this.threadProcessSettings .sqlDBName, this.threadProcessSettings .sqlTable))
							{
								SqlDataAdapter destAdapter  = new SqlDataAdapter();
								destAdapter.UpdateCommand = new SqlCommand();
								destAdapter.UpdateCommand.Connection = destConn;
								destAdapter.UpdateCommand.CommandType = CommandType.Text;
								try
								{
									// The serial is passed both as key and as serialNumber, so the
									// SET list restates PSYS_SERIAL with its current value.
									destAdapter.UpdateCommand.CommandText = BuildSQLUpdateEx("PSYS_SERIAL", serial.ToString(), values, valueFields, 
										dbTypes, threadProcessSettings.sqlTable, serial);
									//Execute query
									if (destAdapter.UpdateCommand.ExecuteNonQuery() > 0)
									{
										update = insert = true;
									}
									destAdapter.Dispose();
								}
                                catch (System.Exception e)
								{
                                    // The failure line is written with both flags still false, and
                                    // the per-record line below is written too, so such a record
                                    // gets two audit lines.
                                    this.UpdateAuditFile(update, insert, serial, "Problem running query: " + e.Message + 
                                        " : " + destAdapter.UpdateCommand.CommandText);
								}
							}
							else
							{
								SqlDataAdapter destAdapter  = new SqlDataAdapter();
								destAdapter.InsertCommand = new SqlCommand();
								destAdapter.InsertCommand.Connection = destConn;
								destAdapter.InsertCommand.CommandType = CommandType.Text;
								try
								{
                                    // Inserts carry PSYS_SERIAL unquoted when the table has it.
                                    destAdapter.InsertCommand.CommandText = BuildSQLServerInsertEx(serial, values, valueFields, dbTypes, threadProcessSettings.sqlTable);
									//Execute query
									if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
									{
										insert = true;
									}
									destAdapter.Dispose();
								} 
								catch (System.Exception e)
								{
                                    this.UpdateAuditFile(update, insert, serial, "Problem running query: " + e.Message + 
                                        " : " + destAdapter.InsertCommand.CommandText);
								}
							}
						}
						catch (System.Exception e)
						{
							throw new Exception (e.Message);
						}
					
						List<string> updateValues = new List<string>();
						updateValues.Add(serial.ToString());
						this.UpdateAuditFile(update, insert, serial, "");
						if (insert)
						{
							recordsImported++;
						}
						else
						{
							recordsFailed++;
						}

						string progressText = string.Format("{0} record(s) of {1} processed. ", recordsImported.ToString(),
							srcDataSet.Tables[0].Rows.Count.ToString());
						if (this.InvokeRequired)
						{
							BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
								new object[] {progressText});
						}
						else
						{
							this.ProgressUpdate(progressText);
						}
						this.WaitForUpdateEvent();
					}
				}
				srcAdapter.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error has occurred importing the instantID database into SQL database.\n\nReason:\n\n" + e.Message, 
					"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				try
				{
					if (destConn != null && destConn.State != ConnectionState.Closed)
					{
						destConn.Close();
						destConn.Dispose();
					}
				}
				catch{}
			}
			
			FinishAuditFile(recordsImported, "InstantID database DSN=" + threadProcessSettings.instantIDSQLDSN);

			MessageBox.Show(string.Format("Added {0} records to database. Failed {1} record(s)", 
				recordsImported.ToString(), recordsFailed.ToString()));
			if (this.InvokeRequired)
			{
				BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
					new object[] {""});
			}
			else
			{
				this.ProgressUpdate("");
			}
		}

		/// <summary>
		/// Copies ID_Pro rows from the instantID Access file into the output card's CONTENTS table.
		/// Targets are card display names, turned into USERINFO columns through cardFieldValues;
		/// sources become ID_Pro columns through instantIDFieldValues. Each IS_KEY serial updates
		/// an existing SMM_SERIAL or inserts a new one, and images go under the card's
		/// PhotoDirectory from CardInfo.ini.
		/// </summary>
		private void InstantIDToCardDesign()
		{
			int recordsImported = 0;
			int recordsFailed = 0;

			List<string> valueFields = new List<string>();
			List<string> instantFields = new List<string>();

			OleDbConnection destConn = null;

			//Just get fields that user has selected
			try
			{
				string auditFrom = string.Format("InstantID database {0}", threadProcessSettings.instantIDFile);
				StartAuditFile(auditFrom, threadProcessSettings.destCardDesign);

				for (int row = 0; row < tableModel.Rows.Count; row++)
				{
					//Get table / model names
					XPTable.Models.Row r = tableModel.Rows[row];
					XPTable.Models.CellCollection c = r.Cells;

					// Rows with no target are skipped, keeping valueFields and instantFields in
					// step.
					string srcField = c[1].Text;
					if (srcField != "")
					{
						string field = "";
						foreach (IDFields fieldC in cardFieldValues)
						{
							if (fieldC.name == srcField)
							{
								field = fieldC.fieldName;
								break;
							}
						}
						valueFields.Add(field);

						srcField = c[0].Text;						
						field = "";
						foreach (IDFields fieldC in instantIDFieldValues)
						{
							if (fieldC.name == srcField)
							{
								field = fieldC.fieldName;
								break;
							}
						}
						instantFields.Add(field);
					}
				}
			}
			catch
			{
			}

			//Fetch card design directory
			string infoName = string.Format("{0}.info", threadProcessSettings.destCardDesign);
			IniFile iniFile = new IniFile(cardInfo);

			//Get photo root direcory
			string photoDir = iniFile.IniReadValue(infoName, "PhotoDirectory");
			// Any PhotoDirectory starting with a dot is taken relative to the working directory
			// here, whereas CsvToCardDesign requires .\ and uses allUsersQuateNiaDir.
			if (photoDir.StartsWith("."))
			{
				photoDir = string.Format("{0}{1}", Environment.CurrentDirectory.ToString(), 
					photoDir.Substring(1, photoDir.Length - 1));
			}
			// Trailing backslashes go so the path join in SaveInstantIDImage does not double them.
			char[] trimSlash = new char[] { '\\' };
			photoDir = photoDir.TrimEnd(trimSlash);
			
			//Get db directory
			string destDB = iniFile.IniReadValue(infoName, "DBQ");				

			try
			{
				//Create db connections and Start table SQL inserts
				string provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", destDB);
				destConn = new OleDbConnection(provider);
				destConn.Open();

				//Open access file for reading
				OleDbConnection srcConn = null;
				OleDbDataAdapter srcAdapter  = new OleDbDataAdapter();
				srcAdapter.SelectCommand = new OleDbCommand();
				// The source is opened after the destination, with the password from the snapshot.
				provider = InstantIDFileProvider();
				srcConn = new OleDbConnection(provider);
				srcConn.Open();
				srcAdapter.SelectCommand.Connection = srcConn;
				srcAdapter.SelectCommand.CommandType = CommandType.Text;
				srcAdapter.SelectCommand.CommandText = string.Format("SELECT * FROM [ID_Pro]");
				DataSet srcDataSet = new DataSet();
				srcAdapter.Fill(srcDataSet);
				if (srcDataSet.Tables.Count > 0 &&
					srcDataSet.Tables[0].Rows.Count > 0)
				{
					char[] trimZero = new char[] { '0' };

					for (int i = 0; i < srcDataSet.Tables[0].Rows.Count; i++)
					{
						bool insert = false;
						// Same IS_KEY handling as the SQL routines; a bad key ends the whole
						// import.
						string serialStr = (string)srcDataSet.Tables[0].Rows[i]["IS_KEY"];
						serialStr = serialStr.TrimStart(trimZero);
						int serial = int.Parse(serialStr);
						bool update = false;

						//Import using new serial number
						try
						{
							List<string> values = this.GetInstantIDValues(srcDataSet.Tables[0].Rows[i], instantFields);

							if (photoDir != "")
							{
								if (threadProcessSettings.photoFieldText != "None")
								{
									//Read photo from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, serial, 
										this.threadProcessSettings.photoFieldText, "a.jpg");
								}

								if (threadProcessSettings.signatureFieldText != "None")
								{
									//Read signature from database and save to file
									this.SaveInstantIDImage(srcDataSet.Tables[0].Rows[i], photoDir, serial, 
										this.threadProcessSettings.signatureFieldText, "sig.jpg");
								}
							}

							// AccessRecordExists opens a second connection to the same database
							// for each record and reports not found on any error.
							if (AccessRecordExists(serial, this.threadProcessSettings.destCardDesign))
							{
								try
								{
									OleDbDataAdapter destAdapter  = new OleDbDataAdapter();
									destAdapter.UpdateCommand = new OleDbCommand();
									destAdapter.UpdateCommand.Connection = destConn;
									destAdapter.UpdateCommand.CommandType = CommandType.Text;							
									// BuildAccessUpdate trims and escapes the values in place.
									destAdapter.UpdateCommand.CommandText = BuildAccessUpdate(serial, values, valueFields);
									//Execute query
									if (destAdapter.UpdateCommand.ExecuteNonQuery() > 0)
									{
										update = insert = true;
									}
									destAdapter.Dispose();
								}
								catch
								{
									// A failed update is dropped silently and the record is
									// counted as failed.
									;
								}
							}
							else
							{
								OleDbDataAdapter destAdapter  = new OleDbDataAdapter();
								destAdapter.InsertCommand = new OleDbCommand();
								destAdapter.InsertCommand.Connection = destConn;
								destAdapter.InsertCommand.CommandType = CommandType.Text;
								// New records keep the IS_KEY serial as SMM_SERIAL.
								destAdapter.InsertCommand.CommandText = BuildAccessInsert (serial, values, valueFields);
								//Execute query
								if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
								{
									insert = true;
								}
								destAdapter.Dispose();
							} 
						}
						catch (System.Exception e)
						{
							// Insert errors end the whole import through the outer catch.
							throw new Exception (e.Message);
						}
					
						List<string> updateValues = new List<string>();
						updateValues.Add(serial.ToString());
						this.UpdateAuditFile(update, insert, serial, "");
						if (insert)
						{
							recordsImported++;
						}
						else
						{
							recordsFailed++;
						}

						string progressText = string.Format("{0} record(s) of {1} processed. ", recordsImported.ToString(),
							srcDataSet.Tables[0].Rows.Count.ToString());
						if (this.InvokeRequired)
						{
							BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
								new object[] {progressText});
						}
						else
						{
							this.ProgressUpdate(progressText);
						}
						this.WaitForUpdateEvent();
					}
				}
				srcAdapter.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("An error has occurred importing the instantID database into the card design.\n\nReason:\n\n" + e.Message, 
					"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The destination is closed after the loop whether or not it failed.
			try
			{
				if (destConn != null && destConn.State != ConnectionState.Closed)
				{
					destConn.Close();
					destConn.Dispose();
				}
			}
			catch{}

			FinishAuditFile(recordsImported, "InstantID database " + threadProcessSettings.instantIDFile);

			MessageBox.Show(string.Format("Added {0} records to database. Failed {1} record(s)", 
				recordsImported.ToString(), recordsFailed.ToString()));
			if (this.InvokeRequired)
			{
				BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
					new object[] {""});
			}
			else
			{
				this.ProgressUpdate("");
			}
		}

		//Get values from the specified instantid fields
		private List<string> GetInstantIDValues(DataRow row, List<string> instantFields)
		{
			// Returns one string per entry in instantFields, in the same order, so the list lines
			// up with valueFields. A column name that is empty or absent from the row throws on
			// lookup and leaves the value empty; a database NULL becomes an empty string through
			// ToString. Values are trimmed, and Date_ columns may be reformatted when convertDate
			// is checked.
			List<string> ret = new List<string>();
			try
			{
				foreach (string instantID in instantFields)	
				{
					string value = "";
					try
					{
						if (row[instantID] == null)
						{
							value = "NULL";
						}
						else
						{
							value = row[instantID].ToString();
							value = value.Trim();
                            // For LANLADEX, Text_8_25 is replaced by Text_8_25 and Text_9_25
                            // joined with a space, so "A" and "B" give "A B".
                            if (threadProcessSettings.customOptions == "LANLADEX")
                            {
                                if (instantID.ToLower() == "text_8_25" && row["Text_9_25"] != null)
                                {
                                    value = string.Format("{0} {1}", row["Text_8_25"].ToString().Trim(), row["Text_9_25"].ToString().Trim());
                                }
                            }

							//SQL Server wants only date
							if (instantID.StartsWith("Date_"))
							{
								// A midnight time part is removed so only the date text remains.
								value = value.Replace("00:00:00", "");
								value = value.Trim();
								if (convertDate.Checked == true)
								{
									// Only values of ten characters or more are converted, such as
									// DD/MM/YYYY; shorter text is left as it is.
									if (value.Length > 9)
									{
										value = value.Replace("/", "");
										// For Access input DD/MM/YYYY becomes MM,DD,YYYY; a value
										// too short once the slashes are gone falls back to the
										// fixed default in the catch.
										if (instantIDSQLRadioBtn.Checked == false)
										{
											//Only convert for instantid access
											try
											{
												value = string.Format("{0}{1},{2}{3},{4}{5}{6}{7}", 
													value[2], value[3], value[0], value[1], value[4], value[5], value[6], value[7]);
											}
											catch
											{
												value = "01,01,1970";
											}
										}
										else
										{
                                            //Convert from SQL db
                                            try
                                            {
                                                //Test string
                                                int i = 0;
                                                // For ODBC input the same DDMMYYYY digits become
                                                // YYYY-MM-DD; any letter in the text, or too few
                                                // characters, gives the fixed default instead.
                                                bool alphaFound = false;
                                                for (; i < value.Length; i++)
                                                {
                                                    if ((value[i] >= 'A' && value[i] <= 'Z') ||
                                                        (value[i] >= 'a' && value[i] <= 'z'))
                                                    {
                                                        alphaFound = true;
                                                        break;
                                                    }
                                                }
                                                if (alphaFound == false)
                                                {
                                                    value = string.Format("{0}{1}{2}{3}-{4}{5}-{6}{7}", 
                                                        value[4], value[5], value[6], value[7], value[2], value[3], value[0], value[1]);
                                                }
                                                else
                                                {
                                                    value = "1970-01-01";
                                                }
                                            }
                                            catch
                                            {
                                                value = "1970-01-01";
                                            }
										}
									}
								}
							}
						}
					}
					catch
					{
					}
					// Every field adds exactly one entry, even on error, so positions never shift.
					ret.Add(value);
				}
			}
			catch (System.Exception e)
			{
				string x = e.Message;
			}
			return ret;
		}

		//Get values from the specified quatenia fields
		private List<string> GetQuateNiaValues(DataRow row, List <string> idFields)
		{
			// Reads the listed CONTENTS columns from a card row as strings, one per idField in
			// order; a missing column gives an empty string.
			List<string> ret = new List<string>();
			try
			{
				foreach (string idField in idFields)
				{
					string value = "";
					try
					{
						value =  row[idField].ToString();
						// A trailing .00000 is removed, so 12.00000 becomes 12.
						if (value.EndsWith(".00000"))
						{
							value = value.Substring(0, value.Length - 6);
						}
					}
					catch
					{
					}

					ret.Add(value);
				}
			}
			catch (System.Exception e)
			{
				string x = e.Message;
			}
			return ret;
		}

		//Save instantid image
		private void SaveInstantIDImage(DataRow row, string dir, int serial, 
			string field, string ext)
		{
			// Writes the blob in the named column to .\deleteme.jpg in the working directory,
			// converts it through ConvertBitmapToJpeg to <dir>\<serial path><ext>, then deletes
			// the temporary file. An empty blob is skipped silently; a NULL column fails the
			// byte[] cast and, like any file error, is recorded in the audit file as a failure for
			// this serial.
			try
			{
				byte[] data = (byte[])row[field];
				if ((data != null) && (data.Length > 0))
				{
					// The same fixed temporary name is used for every image and resolves against
					// the current directory.
					FileStream fs = new FileStream(".\\deleteme.jpg", FileMode.Create);
					fs.Write(data, 0, data.Length);
					fs.Close();
					string dest = string.Format("{0}\\{1}{2}", dir, this.SerialNumberToPhotoFileName(serial), ext);
					
					//Try and create dir
					CreateDirectory(dest);

					this.ConvertBitmapToJpeg(".\\deleteme.jpg", dest);
					FileInfo fi = new FileInfo(".\\deleteme.jpg");
					fi.Delete();
				}
			}
			catch
			{
				List<string> updates = new List<string>();
				updates.Add(serial.ToString());
				// The audit text says signature or photo according to the extension passed in.
				if (ext == "sig.jpg")
				{
					this.UpdateAuditFile(true, false, serial, "Cannot read signature from database");
				}
				else
				{
					this.UpdateAuditFile(true, false, serial, "Cannot read photo from database");
				}
			}
		}

		//Import thread
		private void ImportThread()
		{
			// Runs on the worker thread: greys out the form, calls one import routine chosen from
			// the radio buttons, and re-enables the form in finally even after an exception. CSV
			// input goes to CsvToSQL or, with card output chosen, CsvToCardDesign; card design
			// input always goes to CardToSQL; Access input goes to InstantIDToSQL or
			// InstantIDToCardDesign; ODBC input only to InstantIDSQLToSQL.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new FormEnableDelegate(this.FormEnable), new object[] {false});
			}
			else
			{
				this.Enabled = false;
			}
			try
			{

				// The radio states are read from the controls at the moment the thread starts.
				if (csvFileRadioBtn.Checked == true)
				{
					//Import from CSV file
					if (sqlDatabaseBtn.Checked == true)
					{
						//Import to SQL server
						this.CsvToSQL();
					}
					else
					{
						//Import to card design
						if (cardSelectBtn.Checked == true)
						{
							//Import to the selcted card design
							this.CsvToCardDesign();
						}
					}
				}
                else if (cardDesignRadioBtn.Checked == true)
                {
                    this.CardToSQL();
                }
				else if (instantIDRadioBtn.Checked == true)
				{
					//Import from instantID database						
					if (sqlDatabaseBtn.Checked == true)
					{
						//Import to SQL server
						this.InstantIDToSQL();
					}
					else
					{
                        this.InstantIDToCardDesign();
					}
				}
				else if (instantIDSQLRadioBtn.Checked == true)
				{
					//Import from instantID database
					this.InstantIDSQLToSQL();
				}
			}
			catch (System.Exception e)
			{
				// Errors thrown out of an import routine are reported here once.
				MessageBox.Show("An error has occurred during the import.\n\nReason:\n\n" + e.Message, "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new FormEnableDelegate(this.FormEnable), new object[] {true});
				}
				else
				{
					this.Enabled = true;
				}
			}
		}

        /// <summary>
        /// Copies every CONTENTS row of the input card into the SQL table, keeping the SMM_SERIAL
        /// as PSYS_SERIAL when it is free. When the serial already exists, sqlOverwrite decides
        /// between updating in place and inserting under the next free serial. Image files are then
        /// copied from the card's photo tree to photoDestination under the new serial.
        /// </summary>
        private void CardToSQL()
        {
            int recordsImported = 0;
            int recordsFailed = 0;
            
            List<string> valueFields = new List<string>();
            List<string> cardFields = new List<string>();            

            SqlConnection destConn = null;
            try
            {
                string auditFrom = string.Format("Card design: {0}", threadProcessSettings.srcCardDesign);
                string auditDetails = string.Format("Database name: {0} - Table: {1}", threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
                StartAuditFile(auditFrom, auditDetails);

                for (int row = 0; row < tableModel.Rows.Count; row++)
                {
                    //Get table / model names
                    XPTable.Models.Row r = tableModel.Rows[row];
                    XPTable.Models.CellCollection c = r.Cells;

                    string srcField = c[1].Text;
                    //Just get fields that user has selected
                    if (srcField != "")
                    {
                        string field = srcField;
                        valueFields.Add(field);

                        srcField = c[0].Text;
                        field = "";
                        // Sources are card design display names, resolved to USERINFO columns
                        // through cardDesignFieldValues.
                        foreach (IDFields fieldC in cardDesignFieldValues)
                        {
                            if (fieldC.name == srcField)
                            {
                                field = fieldC.fieldName;
                                break;
                            }
                        }
                        cardFields.Add(field);
                    }
                }
            }
            catch
            {
            }

            int numberPhotos = 0;
            int numberSigs = 0;
            int numberThumbs = 0;
            // These local counts shadow the form fields of the same name and describe the input
            // card only.
            this.GetImagesInCardDesign(threadProcessSettings.srcCardDesign, out numberPhotos, out numberSigs, out numberThumbs);

            try
            {
                //Fetch card design directory
                string infoName = string.Format("{0}.info", threadProcessSettings.srcCardDesign);
                IniFile iniFile = new IniFile(cardInfo);

                //Get photo root direcory
                string photoDir = iniFile.IniReadValue(infoName, "PhotoDirectory");
                // A PhotoDirectory starting with a dot is resolved under a fixed Application Data
                // folder below ALLUSERSPROFILE, with the rest of the entry appended.
                if (photoDir.StartsWith("."))
                {
                    photoDir = string.Format("{0}\\Application Data\\quateNia\\Cards{1}", Environment.GetEnvironmentVariable("ALLUSERSPROFILE"),
                            photoDir.Substring(1, photoDir.Length - 1));
                }
                char[] trimSlash = new char[] { '\\' };
                photoDir = photoDir.TrimEnd(trimSlash);

                //Get db directory
                string destDB = iniFile.IniReadValue(infoName, "DBQ");
                string photoDestination = threadProcessSettings.photoDirectory.TrimEnd(trimSlash);

                // A card with any images needs a destination folder; this exception stops the run
                // before any record is read.
                if ((numberPhotos > 0 || numberSigs > 0 || numberThumbs > 0) && (photoDestination == ""))
                {
                    throw new Exception("The selected card design contains either photos, signatures or thumbprints. " +
                        "You must supply a directory to copy these images to.");
                }

                //Create SQL connection
                string provider = "";
                if (windowsAuthentication.Checked == false)
                {
                    provider = string.Format("Server={0};Database={1};User ID={2};Password={3};Trusted_Connection=False",
                        threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName,
                        threadProcessSettings.saUsername, threadProcessSettings.saPassword);
                }
                else
                {
                    provider = string.Format("Persist Security Info=False;Integrated Security=SSPI;Data Source={0};Initial Catalog={1}",
                        threadProcessSettings.sqlServerName, threadProcessSettings.sqlDBName);
                }
                destConn = new SqlConnection(provider);
                destConn.Open();

                //Create access connection
                OleDbConnection srcConn = null;
                OleDbDataAdapter srcAdapter = new OleDbDataAdapter();
                srcAdapter.SelectCommand = new OleDbCommand();
                provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", destDB);
                srcConn = new OleDbConnection(provider);
                srcConn.Open();
                srcAdapter.SelectCommand.Connection = srcConn;
                srcAdapter.SelectCommand.CommandType = CommandType.Text;
                // The source is the card's own CONTENTS table, read whole into memory.
                srcAdapter.SelectCommand.CommandText = string.Format("SELECT * FROM [CONTENTS]");
                DataSet srcDataSet = new DataSet();
                srcAdapter.Fill(srcDataSet);
                if (srcDataSet.Tables.Count > 0 &&
                    srcDataSet.Tables[0].Rows.Count > 0)
                {
                    char[] trimZero = new char[] { '0' };

                    for (int i = 0; i < srcDataSet.Tables[0].Rows.Count; i++)
                    {
                        bool insert = false;
                        // SMM_SERIAL is read through ToString, so numeric columns work; leading
                        // zeros are trimmed.
                        string serialStr = (string)srcDataSet.Tables[0].Rows[i]["SMM_SERIAL"].ToString();
                        serialStr = serialStr.TrimStart(trimZero);
                        // A serial of 0 trims to an empty string that int.Parse rejects, outside
                        // the inner try, so it ends the whole run.
                        int serial = int.Parse(serialStr);
                        // newSerial changes only when the serial is already taken and is not
                        // updated in place.
                        int newSerial = serial;
                        bool update = false;

                        //Import using new serial number
                        try
                        {
                            List<string> values = this.GetQuateNiaValues(srcDataSet.Tables[0].Rows[i], cardFields);

                            // SQLRecordExists reports not found when hasSerialField is false, so
                            // every row is then inserted under its own serial.
                            if (this.SQLRecordExists(serial, this.threadProcessSettings.sqlServerName, this.threadProcessSettings.sqlDBName, this.threadProcessSettings.sqlTable))
                            {
                                if (sqlOverwrite.Checked)
                                {
                                    try
                                    {
                                        SqlDataAdapter destAdapter = new SqlDataAdapter();
                                        destAdapter.UpdateCommand = new SqlCommand();
                                        destAdapter.UpdateCommand.Connection = destConn;
                                        destAdapter.UpdateCommand.CommandType = CommandType.Text;
                                        destAdapter.UpdateCommand.CommandText = BuildSQLServerUpdate(newSerial, values, valueFields, threadProcessSettings.sqlTable);
                                        //Execute query
                                        if (destAdapter.UpdateCommand.ExecuteNonQuery() > 0)
                                        {
                                            update = insert = true;
                                        }
                                        destAdapter.Dispose();
                                    }
                                    catch
                                    {
                                        //Find next serial number for insert
                                        newSerial = SQLFindNextFreeRecord(serial, this.threadProcessSettings.sqlServerName, this.threadProcessSettings.sqlDBName, this.threadProcessSettings.sqlTable);
                                    }
                                }
                                else
                                {
                                    //Find next serial number for insert
                                    newSerial = SQLFindNextFreeRecord(serial, this.threadProcessSettings.sqlServerName, this.threadProcessSettings.sqlDBName, this.threadProcessSettings.sqlTable);
                                }
                            }

                            // The insert runs when the serial was new, when overwrite is off, when
                            // the update threw, or when the update touched no rows; in that last
                            // case newSerial is still the original serial.
                            if (!insert)
                            {
                                SqlDataAdapter destAdapter = new SqlDataAdapter();
                                destAdapter.InsertCommand = new SqlCommand();
                                destAdapter.InsertCommand.Connection = destConn;
                                destAdapter.InsertCommand.CommandType = CommandType.Text;
                                destAdapter.InsertCommand.CommandText = BuildSQLServerInsert(newSerial, values, valueFields,
                                    threadProcessSettings.sqlTable);
                                //Execute query
                                if (destAdapter.InsertCommand.ExecuteNonQuery() > 0)
                                {
                                    insert = true;
                                }
                                destAdapter.Dispose();
                            }

                            //Copy images
                            if (photoDestination != "")
                            {
                                // Image copies use the source serial for the source path and
                                // newSerial for the destination. A second photo copies b.jpg and a
                                // second signature b.sig; a failed copy adds an audit line but
                                // does not change the record's counts.
                                if ((numberPhotos > 0) && !this.CopyQuateNiaImage(photoDir, photoDestination, serial, newSerial, "a.jpg"))
                                {
                                    UpdateCardToSQLAuditFile(true, false, serial, newSerial, "Failed to copy photo 1 to the SQL database.");
                                }
                                if ((numberPhotos > 1) && !this.CopyQuateNiaImage(photoDir, photoDestination, serial, newSerial, "b.jpg"))
                                {
                                    UpdateCardToSQLAuditFile(true, false, serial, newSerial, "Failed to copy photo 2 to the SQL database.");
                                }
                                if ((numberSigs > 0) && !this.CopyQuateNiaImage(photoDir, photoDestination, serial, newSerial, ".sig"))
                                {
                                    UpdateCardToSQLAuditFile(true, false, serial, newSerial, "Failed to copy the signature to the SQL database.");
                                }
                                if ((numberSigs > 1) && !this.CopyQuateNiaImage(photoDir, photoDestination, serial, newSerial, "b.sig"))
                                {
                                    UpdateCardToSQLAuditFile(true, false, serial, newSerial, "Failed to copy the second signature to the SQL database.");
                                }
                            }

                            List<string> updateValues = new List<string>();
                            updateValues.Add(serial.ToString());
                            // The per-record line gives both the card serial and the SQL serial.
                            this.UpdateCardToSQLAuditFile(update, insert, serial, newSerial, "");
                        } 
                        catch (System.Exception e)
                        {
                            // An exception here, such as a failed insert, fails only this record
                            // and the loop continues.
                            insert = false;
                            this.UpdateCardToSQLAuditFile(update, insert, serial, newSerial, e.Message);
                        }

                        if (insert)
                        {
                            recordsImported++;
                        }
                        else
                        {
                            recordsFailed++;
                        }

                        string progressText = string.Format("{0} of {1} record(s) processed. ", 
                            recordsImported.ToString(), srcDataSet.Tables[0].Rows.Count.ToString());
                        if (this.InvokeRequired)
                        {
                            BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
                                                new object[] { progressText});
                        }
                        else
                        {
                            this.ProgressUpdate(progressText);
                        }
                        this.WaitForUpdateEvent();
                    }
                }
                srcAdapter.Dispose();
            }
            catch (System.Exception e)
            {
                MessageBox.Show("An error has occurred importing the instantid database into SQL database.\n\nReason:\n\n" + e.Message, 
                    "quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                if (destConn != null && destConn.State != ConnectionState.Closed)
                {
                    destConn.Close();
                    destConn.Dispose();
                }
            }
            catch { }

            FinishAuditFile(recordsImported, "Card design: " + threadProcessSettings.srcCardDesign);

            MessageBox.Show(string.Format("Added {0} records to SQL database. Failed {1} record(s)",
                recordsImported.ToString(), recordsFailed.ToString()));
            if (this.InvokeRequired)
            {
                BeginInvoke(new ProgressUpdateDelegate(this.ProgressUpdate), 
                    new object[] { ""});
            }
            else
            {
                this.ProgressUpdate("");
            }
        }

        /// <summary>
        /// Copies one image between two serial-path trees; serial 26 to 38 with a.jpg goes from
        /// &lt;src&gt;\00\00\01\Aa.jpg to &lt;dest&gt;\00\00\02\6a.jpg, overwriting. Returns false
        /// on any error, including a source file that does not exist.
        /// </summary>
        private bool CopyQuateNiaImage(string srcDir, string destDir, int serial, int destSerial, string ext)
        {
            bool ret = false;
            try
            {
                string srcFile = string.Format("{0}\\{1}{2}", srcDir, this.SerialNumberToPhotoFileName(serial), ext);
                string destFile = string.Format("{0}\\{1}{2}", destDir, this.SerialNumberToPhotoFileName(destSerial), ext);

                //Try and create directories
                this.CreateDirectory(destFile);

                FileInfo fi = new FileInfo(srcFile);
                fi.CopyTo(destFile, true);
                fi = null;
                ret = true;
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

		/// <summary>
		/// Shows DisplayPhoto only when LoadPhoto wrote .\deleteme.bmp, then deletes that file once
		/// the dialog closes.
		/// </summary>
		private void TestLoadPhoto(string field)
		{
			if (LoadPhoto(field))
			{
				DisplayPhoto popup = new DisplayPhoto();
				popup.ShowDialog();
				FileInfo fi = new FileInfo(".\\deleteme.bmp");
				fi.Delete();
			}
		}

		/// <summary>
		/// Opens the instantID Access file from the form's fields, selects the chosen blob column
		/// from every ID_Pro row and writes the first non-empty blob to .\deleteme.bmp, returning
		/// true. A NULL blob fails the cast, shows a message and stops the search; when no row has
		/// data it returns false.
		/// </summary>
		private bool LoadPhoto(string field)
		{
            bool ret = false;
			OleDbConnection conn = null;
			try
			{
				OleDbDataAdapter myAdapter  = new OleDbDataAdapter();
				myAdapter.SelectCommand = new OleDbCommand();

				string provider;
				//Open access file
				if (passwordText.Text.Length > 0)
				{
					provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Jet OLEDB:Database Password={1}", 
						instantIDFile.Text, passwordText.Text);
				}
				else
				{					
					provider = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", instantIDFile.Text);
				}

				conn = new OleDbConnection(provider);
				conn.Open();
				myAdapter.SelectCommand.Connection = conn;
				myAdapter.SelectCommand.CommandType = CommandType.Text;
				// The column name comes from the combo box, one of Blob_1 to Blob_5.
				myAdapter.SelectCommand.CommandText = string.Format("SELECT {0} FROM [ID_Pro]", field);
					
				DataSet myDataSet = new DataSet();
				myAdapter.Fill(myDataSet);
				if (myDataSet.Tables.Count > 0 &&
					myDataSet.Tables[0].Rows.Count > 0)
				{
					for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
					{
						try
						{
							byte[] data = (byte[])myDataSet.Tables[0].Rows[i][field];
							if (data.Length > 0)
							{
								FileStream fs = new FileStream(".\\deleteme.bmp", FileMode.Create);
								fs.Write(data, 0, data.Length);
								fs.Close();
                                // The first non-empty image is enough for a test, so the scan
                                // stops here.
                                ret = true;
                                break;
							}
						}
						catch
						{
							MessageBox.Show("Failed to read the instantid image from the ID_Pro table.", 
								"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						}
					}
				}
				myAdapter.Dispose();
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Failed to read the instantid IDConfig table.\n\nReason:\n\n" + e.Message, 
					"quateNia v4.0 Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (conn != null && conn.State != ConnectionState.Closed)
				{
					conn.Close();
					conn.Dispose();
				}
			}
            return ret;
		}

		//Wait for db update event
		private void WaitForUpdateEvent()
		{
			// Blocks the import thread until a one-shot thread-pool timer, due after 1 ms with
			// period 0 so it fires once, calls wait and signals timeEvent. Each record thus gets a
			// short pause after its progress text is posted. Errors are ignored.
			try
			{
				waitTimer = new System.Threading.Timer(new TimerCallback(this.wait), 
					null, 1, 0);

				timeEvent.WaitOne();
				timeEvent.Reset();
				// The timer is disposed each pass, so a new one is made for every record.
				waitTimer.Dispose();
				waitTimer = null;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Timer callback on a thread-pool thread; it only releases WaitForUpdateEvent.
		/// </summary>
		private void wait(object o)
		{
			timeEvent.Set();
		}

		//This function is called by a delegate and updates the progress text box
		private void ProgressUpdate(string text)
		{
			// Must run on the UI thread; the import routines reach it through BeginInvoke.
			progress.Text = text;
		}

		//This function is called by a delegate to enbale / disable the form
		private void FormEnable(bool enabled)
		{
			// Called through FormEnableDelegate from ImportThread at the start and end of a run.
			this.Enabled = enabled;
		}

		//Updates the audit file
		void UpdateAuditFile(bool updated, bool success, int serial, string errorMsg)
		{
			// Appends one line per record when an audit file is named, creating the file if
			// needed. A failure reads Failed: Record number '42'. Reason: '<msg>'; a success reads
			// Added or Updated, from the updated flag, then the record number and msg. Text is
			// ASCII-encoded, so characters outside ASCII are written as question marks, and IO
			// errors are rethrown as a plain Exception.
			if (auditFile.Text.Length > 0)
			{
				try
				{
					FileStream fs;
					FileInfo fi = new FileInfo(auditFile.Text);
					// A missing file is created; an existing one is opened for appending.
					if (fi == null || !fi.Exists)
					{
						fs = new FileStream(auditFile.Text, FileMode.Create);
					}
					else
					{
						fs = new FileStream(auditFile.Text, FileMode.Append);
					}
					if (fs.CanWrite == true)
					{
						string operation = "Updated";
						if (updated == false)
						{
							operation = "Added";
						}
						string auditStr = "";
						if (success == false)
						{
							auditStr = string.Format("Failed: Record number '{0}'. Reason: '{1}'", serial, errorMsg) ;
						}
						else
						{
							auditStr = string.Format("{0}: Record number '{1}'. {2}", operation, serial, errorMsg) ;
						}

						byte[] data = System.Text.Encoding.ASCII.GetBytes(auditStr);
						if (data != null)
						{
							fs.Write(data, 0, data.Length);
							data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
							fs.Write(data, 0, data.Length);
						}
					}
					fs.Close();
				}
				catch (System.Exception e)
				{
					throw new Exception(e.Message);
				}
			}
		}

        //Updates the audit file
        void UpdateCardToSQLAuditFile(bool updated, bool success, int serial, int destSerial, string errorMsg)
        {
            // Same file handling as UpdateAuditFile, but the line carries both the card serial and
            // the SQL serial, for example Added record '5' to SQL as record '12', followed by a
            // comma.
            if (auditFile.Text.Length > 0)
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo(auditFile.Text);
                    if (fi == null || !fi.Exists)
                    {
                        fs = new FileStream(auditFile.Text, FileMode.Create);
                    }
                    else
                    {
                        fs = new FileStream(auditFile.Text, FileMode.Append);
                    }
                    if (fs.CanWrite == true)
                    {
                        string auditStr = "";
                        string operation = "Added";
                        if (updated == true)
                        {
                            operation = "Updated";
                        }
                        if (success == false)
                        {
                            auditStr = string.Format("Failed: Record number '{0}' to SQL as record '{1}'. Reason: '{2}',", serial, destSerial, errorMsg);
                        }
                        else
                        {
                            auditStr = string.Format("{0} record '{1}' to SQL as record '{2}',", operation, serial, destSerial);
                        }

                        byte[] data = System.Text.Encoding.ASCII.GetBytes(auditStr);
                        if (data != null)
                        {
                            fs.Write(data, 0, data.Length);
                            data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
                            fs.Write(data, 0, data.Length);
                        }
                    }
                    fs.Close();
                }
                catch (System.Exception e)
                {
                    throw new Exception(e.Message);
                }
            }
        }

		//Updates the audit file
		void UpdateCSVAuditFile(bool updated, bool success, List<String> values, string errorMsg)
		{
			// Logs a CSV row with each value followed by a comma, so a row a,b logs Added: CSV
			// values: 'a,b,'. A failure wins over the updated flag, and its label includes the
			// error text.
			if (auditFile.Text.Length > 0)
			{
				try
				{
					FileStream fs;
					FileInfo fi = new FileInfo(auditFile.Text);
					if (fi == null || !fi.Exists)
					{
						fs = new FileStream(auditFile.Text, FileMode.Create);
					}
					else
					{
						fs = new FileStream(auditFile.Text, FileMode.Append);
					}

					if (fs.CanWrite == true)
					{
						string operation = "Updated";
						if (success == false)
						{
							operation = "Failed. " + errorMsg;
						}
						else if (updated == false)
						{
							operation = "Added";
						}

						StringBuilder print = new StringBuilder("");
						foreach (string value in values)
						{
							print.AppendFormat("{0},", value);
						}
						string auditStr = string.Format("{0}: CSV values: '{1}'.", operation, print.ToString());

						byte[] data = System.Text.Encoding.ASCII.GetBytes(auditStr);
						if (data != null)
						{
							fs.Write(data, 0, data.Length);
							data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
							fs.Write(data, 0, data.Length);
						}
					}
					fs.Close();
				}
				catch (System.Exception e)
				{
					throw new Exception(e.Message);
				}
			}
		}

		//Starts the audit file
		private void StartAuditFile(string from, string to)
		{
			// Writes the opening line of a run naming the source and destination, creating or
			// appending as the per-record writers do.
			if (auditFile.Text.Length > 0)
			{
				try
				{
					FileStream fs;
					FileInfo fi = new FileInfo(auditFile.Text);
					if (fi == null || !fi.Exists)
					{
						fs = new FileStream(auditFile.Text, FileMode.Create);
					}
					else
					{
						fs = new FileStream(auditFile.Text, FileMode.Append);
					}
					if (fs.CanWrite == true)
					{
						string auditStr = string.Format("Importing records from '{0}' to '{1}'.", from, to);
						byte[] data = System.Text.Encoding.ASCII.GetBytes(auditStr);
						if (data != null)
						{
							fs.Write(data, 0, data.Length);
							data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
							fs.Write(data, 0, data.Length);
						}
					}
					fs.Close();
				}
				catch (System.Exception e)
				{
					throw new Exception(e.Message);
				}
			}
		}

		/// <summary>
		/// Writes the closing line with the imported count, followed by a blank line that separates
		/// runs in the same file.
		/// </summary>
		private void FinishAuditFile(int nRecords, string from)
		{
			if (auditFile.Text.Length > 0)
			{
				try
				{
					FileStream fs;
					FileInfo fi = new FileInfo(auditFile.Text);
					if (fi == null || !fi.Exists)
					{
						fs = new FileStream(auditFile.Text, FileMode.Create);
					}
					else
					{
						fs = new FileStream(auditFile.Text, FileMode.Append);
					}
					if (fs.CanWrite == true)
					{
						string auditStr = string.Format("Finished importing '{0}' records from '{1}'.", nRecords, from);
						byte[] data = System.Text.Encoding.ASCII.GetBytes(auditStr);
						if (data != null)
						{
							fs.Write(data, 0, data.Length);
							data = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine + Environment.NewLine);
							fs.Write(data, 0, data.Length);
						}
					}
					fs.Close();
				}
				catch (System.Exception e)
				{
					throw new Exception(e.Message);
				}
			}
		}

		//Load matches from file
		void loadMatches_Click(object sender, EventArgs e)
		{
			// Reads a matches file of input,output lines, as written by saveMatches_Click, and
			// sets column 1 of every grid row whose column 0 equals the input name. Lines with
			// fewer than two values, or failing the check below, are skipped; reading stops when
			// ReadLine returns an empty list.
			DialogResult dr = matchesFileDialog.ShowDialog();
			if (dr == System.Windows.Forms.DialogResult.OK)
			{
				string file = matchesFileDialog.FileName;
				csv f = new csv(file);
				f.Open();
				List<string> values = f.ReadLine();
				while (values.Count > 0)
				{
					if (values.Count >= 2)
					{
						bool foundIt = false;
						//Check it exists in the database
						if (!sqlDatabaseBtn.Checked)
						{
							for (int j = 0; j < cardFieldValues.Count; j++)
							{
								if (values[1].CompareTo(cardFieldValues[j].name) == 0)
								{
									foundIt = true;
									break;
								}
							}
						}
						else
						{
							// For SQL output the source must be a CSV header name and the target a
							// column in tableValues.
							if (csvValues.Contains(values[0]) && tableValues.Contains(values[1]))
							{
								foundIt = true;
							}
						}
						if (foundIt == true)
						{
							// Every grid row with the matching source name is updated, not just
							// the first.
							for (int i = 0; i < fieldMatch.RowCount; i++)
							{
								XPTable.Models.Row r = tableModel.Rows[i] as XPTable.Models.Row;
								XPTable.Models.CellCollection c = r.Cells as XPTable.Models.CellCollection;

								if (c[0].Text.CompareTo(values[0]) == 0)
								{
									tableModel.Rows[i].Cells[1].Text = values[1];							
								}
							}
						}
					}
					values = f.ReadLine();
				}
				f.Close();
			}
		}

		//Save matches to a file
		void saveMatches_Click(object sender, EventArgs e)
		{
			// Writes one input,output, line per row that has both names, in ASCII with CRLF
			// endings, replacing any existing file; loadMatches_Click only needs the first two
			// values of each line.
			DialogResult dr = saveMatchFileDialog.ShowDialog();
			if (dr == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					string file = saveMatchFileDialog.FileName;
					FileInfo fi = new FileInfo(file);
					if (fi.Exists == true)
					{
						fi.Delete();
					}
					FileStream fs = new FileStream(file, FileMode.Create);

					for (int i = 0; i < tableModel.Rows.Count; i++)
					{
						//Get table / model names
						XPTable.Models.Row r = tableModel.Rows[i];
						XPTable.Models.CellCollection c = r.Cells;

						// Rows missing either name are left out of the file.
						if (c[1].Text.Length > 0 && c[0].Text.Length > 0)
						{
							//Save the data
							byte[] data = System.Text.Encoding.ASCII.GetBytes(string.Format("{0},{1},\r\n", c[0].Text, c[1].Text));
							fs.Write(data, 0, data.Length);
						}
					}
					fs.Close();
				}
				catch (System.Exception)
				{
					// Any error while saving shows this one message.
					MessageBox.Show("Cannot save access to the file has been denied.");
				}
			}
		}
/// <summary>
/// Unchecking integrated security enables SQL Logon and asks for credentials straight away only
/// when none are stored yet.
/// </summary>
private void windowsAuthentication_CheckedChanged(object sender, EventArgs e)
		{
			if (windowsAuthentication.Checked == false)
			{
				SQLLogonBtn.Enabled = true;
                if (saDetails.username.Length == 0 && saDetails.password.Length == 0)
                {
                    SQLAdmin popup = new SQLAdmin();
                    popup.Username = saDetails.username;
                    popup.Password = saDetails.password;
                    popup.ShowDialog();
                    // A cancelled dialog leaves the stored credentials empty.
                    if (popup.Cancelled == false)
                    {
                        saDetails.username = popup.Username;
                        saDetails.password = popup.Password;
                    }
                }
			}
			else
			{
				SQLLogonBtn.Enabled = false;
			}
		}

		/// <summary>
		/// Edits the stored SQL login; cancelling keeps the previous values.
		/// </summary>
		private void SQLLogonBtn_Click(object sender, EventArgs e)
		{
			SQLAdmin sqlDetails = new SQLAdmin();
			sqlDetails.Username = saDetails.username;
			sqlDetails.Password = saDetails.password;
			sqlDetails.ShowDialog();
			if (sqlDetails.Cancelled == false)
			{
				saDetails.username = sqlDetails.Username;
				saDetails.password = sqlDetails.Password;
			}
		}

		/// <summary>
		/// The form has no minimize box, being a fixed tool window with MinimizeBox off, so this
		/// button minimizes it.
		/// </summary>
		private void mininise_Click(object sender, EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

        /// <summary>
        /// Handler for the ODBC input radio: recomputes enabled controls and re-reads the field
        /// list when a DSN has been typed.
        /// </summary>
        private void instantidRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetNavigation();
            if (instantIDSQL.Text != "")
            {
                ReadInstantIDFields();
            }        
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }
	}
}
