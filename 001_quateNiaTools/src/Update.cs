/*
 * A Windows Forms tool that picks a card design listed in an INI file and reads that design's
 * Access configuration database to learn an ODBC data source, a SQL table and a photo folder. It
 * then runs one of four jobs against that table: find rows whose chosen field is blank, rows whose
 * photo file is missing or all black, rows whose chosen field repeats case-insensitively, or copy
 * one Excel column into a card field by matching key columns. The card selection handler must run
 * first, because every job reads the odbcName, sqlTableName and photoDir fields it fills. Each job
 * runs on a new worker thread that disables the form and sends progress text to the UI thread with
 * BeginInvoke. After each progress post the worker pauses in WaitForUpdateEvent. The three
 * searches show their remaining rows in a Results dialog. The Excel job instead writes updates to
 * the database and appends lines to a text audit file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.IO;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using XPTable.Models;
using XPTable.Editors;
using XPTable.Events;

namespace quateNia.Tools
{

    public class Update : System.Windows.Forms.Form
    {
        /// <summary>
        /// Pairs a field's display name, taken from FIELDCONFIG.TABLEFIELD, with the column name
        /// built from its FIELDINDEX. For example, index 3 with TABLEFIELD "Surname" gives name
        /// "Surname" and fieldName "USERINFO3".
        /// </summary>
        private class IDFields
        {
            public string name = "";
            public string fieldName = "";
        }

        /// <summary>
        /// Holds the Excel update settings. excelUpdateBtn_Click copies them from the controls on
        /// the UI thread, so ExcelUpdateThread and RecordsToUpdate read plain strings rather than
        /// touching controls from a worker thread.
        /// </summary>
        private class ExcelThreadParams
        {
            public string fileName = "";
            public string sheet = "";
            /// <summary>
            /// Column in the Excel sheet whose trimmed value must equal the card key column's
            /// trimmed value for a row to be updated.
            /// </summary>
            public string excelKeyField = "";
            public string cardKeyField = "";
            public string excelColumnField = "";
            /// <summary>
            /// Column of the SQL table that RecordsToUpdate overwrites with the matched Excel
            /// value; it is also written into each audit line.
            /// </summary>
            public string cardColumnField = "";
            public bool headerRecord;           // true if excel file contains a header record
        }

        /// <summary>
        /// Set once in Initialise from the common application data folder; cardInfo is derived from
        /// it there.
        /// </summary>
        private string allUsersQuateNiaDir = "";
        private string cardInfo = "";
        /// <summary>
        /// Filled in place by ReadQuateNiaFields; its Count decides which search and Excel controls
        /// get enabled.
        /// </summary>
        private List<IDFields> cardDesignFieldValues = new List<IDFields>();

        /// <summary>
        /// The connection settings from here to sysRecordsTableName are cleared and reloaded on
        /// every card selection. sqlTableName comes from the KEYTABLENAME config row, and odbcName,
        /// used as the DSN, comes from SOURCEDBQ.
        /// </summary>
        private string sqlTableName = "";
        private string odbcName = "";
        private string accessDBName = "";
        private string photoDir = "";
        private string sysRecordsTableName = "";

        /// <summary>
        /// Each start button replaces this with a new thread; the previous one is neither joined
        /// nor checked.
        /// </summary>
        private Thread processThread;
        /// <summary>
        /// Starts unsignalled; set by the timer callback wait and awaited in WaitForUpdateEvent.
        /// </summary>
        private AutoResetEvent timeEvent = new AutoResetEvent( false );
        private System.Threading.Timer waitTimer;
        /// <summary>
        /// Column name that duplicateSearch_Click or EmptyFieldSearch_Click set on the UI thread
        /// before starting their worker, which then reads it instead of the combo box.
        /// </summary>
        private string searchField = "";
        private ExcelThreadParams excelThreadParams = new ExcelThreadParams();
        /// <summary>
        /// A relative path, so it resolves against the process's current directory. An empty string
        /// turns off every audit method below, because each one checks Length first.
        /// </summary>
        private string auditFilename = "Audit.txt";

        // xp table columns
        private ComboBoxColumn tableCol;
        private ComboBoxColumn outputCol;

        /// <summary>
        /// Appends one ASCII line about a single record. A failure line carries the reason, and a
        /// success line says "Updated" or "Added". For example, updated false, success true and
        /// serial 12 give "Added: Record number '12'.".
        /// </summary>
        private void UpdateAuditFile( bool updated, bool success, int serial, string errorMsg )
        {
            if ( auditFilename.Length > 0 )
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo( auditFilename );

                    // A missing file is created and an existing one is appended to, so lines from
                    // earlier runs are kept.
                    if ( fi == null || !fi.Exists )
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Create );
                    }
                    else
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Append );
                    }

                    if ( fs.CanWrite )
                    {
                        string act = "Updated";
                        if ( !updated )
                        {
                            act = "Added";
                        }
                        string content = "";
                        if ( !success )
                        {
                            content = string.Format( "Failed: Record number '{0}'. Reason: '{1}'", serial, errorMsg );
                        }
                        else
                        {
                            content = string.Format( "{0}: Record number '{1}'.", act, serial );
                        }

                        // Encoding.ASCII turns any non-ASCII character, for example in errorMsg,
                        // into '?'.
                        byte[] buffer = System.Text.Encoding.ASCII.GetBytes( content );
                        if ( buffer != null )
                        {
                            fs.Write( buffer, 0, buffer.Length );
                            // line break
                            buffer = System.Text.Encoding.ASCII.GetBytes( "\r\n" );
                            fs.Write( buffer, 0, buffer.Length );
                        }
                    }
                    fs.Close();
                }
                catch ( Exception e )
                {
                    // Callers receive a plain Exception that carries only the message text.
                    throw new Exception( e.Message );
                }
            }
        }

        /// <summary>
        /// Same append pattern as above, but the line names both the source record and the SQL
        /// record. For example, updated true, success true, serial 5 and destSerial 9 give "Updated
        /// record '5' to SQL as record '9',", ending in a comma.
        /// </summary>
        private void UpdateCardToSQLAuditFile( bool updated, bool success, int serial, int destSerial, string errorMsg )
        {
            if ( auditFilename.Length > 0 )
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo( auditFilename );

                    if ( fi == null || !fi.Exists )
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Create );
                    }
                    else
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Append );
                    }

                    if ( fs.CanWrite )
                    {

                        string content = "";
                        string act = "Added";
                        if ( updated )
                        {
                            act = "Updated";
                        }
                        if ( !success )
                        {
                            content = string.Format( "Failed: Record number '{0}' to SQL as record '{1}'. Reason: '{2}',", serial, destSerial, errorMsg );
                        }
                        else
                        {
                            content = string.Format( "{0} record '{1}' to SQL as record '{2}',", act, serial, destSerial );
                        }

                        byte[] buffer = System.Text.Encoding.ASCII.GetBytes( content );
                        if ( buffer != null )
                        {
                            fs.Write( buffer, 0, buffer.Length );
                            // line break
                            buffer = System.Text.Encoding.ASCII.GetBytes( "\r\n" );
                            fs.Write( buffer, 0, buffer.Length );
                        }
                    }
                    fs.Close();
                }
                catch ( Exception e )
                {
                    throw new Exception( e.Message );
                }
            }
        }

        /// <summary>
        /// Writes one line per field change. RecordsToUpdate calls it only after that record's
        /// ExecuteNonQuery returns, so a failed UPDATE leaves no line. For example, "42", "Dept",
        /// "Sales" gives "Updated record 42: Set field 'Dept' to 'Sales'.".
        /// </summary>
        private void UpdateAuditFile( string serialNumber, string field, string value )
        {
            if ( auditFilename.Length > 0 )
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo( auditFilename );

                    if ( fi == null || !fi.Exists )
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Create );
                    }
                    else
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Append );
                    }

                    if ( fs.CanWrite )
                    {
                        string content = string.Format( "Updated record {0}: Set field '{1}' to '{2}'.",serialNumber, field, value );
                        byte[] buffer = System.Text.Encoding.ASCII.GetBytes( content );
                        if ( buffer != null )
                        {
                            fs.Write( buffer, 0, buffer.Length );
                            // line break
                            buffer = System.Text.Encoding.ASCII.GetBytes( "\r\n" );
                            fs.Write( buffer, 0, buffer.Length );
                        }
                    }
                    fs.Close();
                }
                catch ( Exception e )
                {
                    throw new Exception( e.Message );
                }
            }
        }

        /// <summary>
        /// Writes the run's header line naming the DSN and table. It reads odbcName and
        /// sqlTableName, so it must run after a card has been selected.
        /// </summary>
        private void StartAuditFile()
        {
            if ( auditFilename.Length > 0 )
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo( auditFilename );

                    if ( fi == null || !fi.Exists )
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Create );
                    }
                    else
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Append );
                    }

                    if ( fs.CanWrite )
                    {
                        string content = string.Format( "Updating ODBC connnection '{0}' Table '{1}'.", odbcName, sqlTableName );
                        byte[] buffer = System.Text.Encoding.ASCII.GetBytes( content );
                        if ( buffer != null )
                        {
                            fs.Write( buffer, 0, buffer.Length );
                            // line break
                            buffer = System.Text.Encoding.ASCII.GetBytes( "\r\n" );
                            fs.Write( buffer, 0, buffer.Length );
                        }
                    }
                    fs.Close();
                }
                catch ( Exception e )
                {
                    throw new Exception( e.Message );
                }

            }
        }
        /// <summary>
        /// Closes a run with a count line followed by an empty line, which separates runs in the
        /// file. ExcelUpdateThread passes the number of distinct matched serials, not the number of
        /// Excel rows or of successful updates. For example, 3 gives "Finished updating '3' records
        /// from '&lt;dsn&gt;'.".
        /// </summary>
        private void FinishAuditFile( int nRecords )
        {
            if ( auditFilename.Length > 0 )
            {
                try
                {
                    FileStream fs;
                    FileInfo fi = new FileInfo( auditFilename );

                    if ( fi == null || !fi.Exists )
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Create );
                    }
                    else
                    {
                        fs = new FileStream( auditFilename, System.IO.FileMode.Append );
                    }

                    if ( fs.CanWrite )
                    {
                        string content = string.Format( "Finished updating '{0}' records from '{1}'.", nRecords, odbcName );
                        byte[] buffer = System.Text.Encoding.ASCII.GetBytes( content );
                        if ( buffer != null )
                        {
                            fs.Write( buffer, 0, buffer.Length );
                            // line break
                            buffer = System.Text.Encoding.ASCII.GetBytes( "\r\n\r\n" );
                            fs.Write( buffer, 0, buffer.Length );
                        }
                    }
                    fs.Close();
                }
                catch ( Exception e )
                {
                    throw new Exception( e.Message );
                }

            }
        }

        #region "Constructor and Initialise"

        /// <summary>
        /// InitializeComponent must run before Initialise, because Initialise adds columns to
        /// excelColumnModel and items to cardDesigns, and both are created there.
        /// </summary>
        public Update()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Initialise();
        }

        /// <summary>
        /// Any failure is reported in a message box and the form still opens, possibly with an
        /// empty design list.
        /// </summary>
        void Initialise()
        {
            try
            {
                // get quateNia path
                allUsersQuateNiaDir = System.Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData ) + "\\quateNia";
                // For a CommonApplicationData of C:\ProgramData this gives
                // C:\ProgramData\quateNia\Ini\CardInfo.ini.
                cardInfo = string.Format( "{0}\\Ini\\CardInfo.ini", allUsersQuateNiaDir );


                // create xp table columns
                tableCol = new ComboBoxColumn( "Excel Field", 178 );
                outputCol = new ComboBoxColumn( "Card Field", 178 );

                // Column 0 is the Excel field and column 1 the card field. excelTable_BeginEditing
                // picks its item source by this index, and excelUpdateBtn_Click reads cells[0] and
                // cells[1] in the same order.
                excelColumnModel.Columns.Add( tableCol );
                excelColumnModel.Columns.Add( outputCol );

                // Filling the list here leaves ReadCardDesignField disabled until
                // cardDesigns_SelectedIndexChanged sees a selection.
                PopulateCardList();

            }
            catch ( Exception e )
            {
                MessageBox.Show( "Failed to initialise the program.\n\nReason:\n\n" + e.Message, "quateNia v2.6 Import", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Reads NumCards from the [Cards] section, then the names Card1 to CardN. Each name is
        /// listed only when its "&lt;name&gt;.info" section has a Driver value equal to "sql"
        /// ignoring case. For example, NumCards=2, Card1=Staff with Driver=SQL and Card2=Visitors
        /// with another driver lists only "Staff".
        /// </summary>
        private void PopulateCardList()
        {
            try
            {

                IniFile ini = new IniFile( cardInfo );

                // int.Parse throws on a missing or non-numeric value; the catch below shows the
                // reason, and no card is listed.
                int nCards = int.Parse( ini.IniReadValue( "Cards", "NumCards" ) );
                string cardData = "";
                string cardiniData = "";
                for ( int i = 1; i <= nCards; i++ )
                {
                    cardData = string.Format( "Card{0}", i );
                    cardiniData = ini.IniReadValue( "Cards", cardData );

                    string cardType = string.Format( "{0}.info", cardiniData );
                    // The value is lowered first, so the comparison below accepts SQL in any
                    // letter case.
                    string driverType = ini.IniReadValue( cardType, "Driver" ).ToLower();
                    if ( driverType == "SQL" || driverType == "sql" )
                    {
                        cardDesigns.Items.Add( cardiniData );
                    }
                }

            }
            catch ( Exception e )
            {
                MessageBox.Show( "Failed to list the quateNia cards.\n\nReason:\n\n" + e.Message, "quateNia v2.6 Import", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        #endregion

        /// <summary>
        /// Pauses the calling worker thread until a one-shot timer fires about 1 ms later; a period
        /// of 0 means the timer never repeats. The workers call this after each BeginInvoke, so the
        /// loops do not post progress text with no break at all. Any exception here is swallowed,
        /// and the worker then carries on at once.
        /// </summary>
        private void WaitForUpdateEvent()
        {
            try
            {
                waitTimer = new System.Threading.Timer( wait, null, 1, 0 );
                timeEvent.WaitOne();
                timeEvent.Reset();
                waitTimer.Dispose();
                waitTimer = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Timer callback running on a thread-pool thread; setting the event releases the WaitOne
        /// in WaitForUpdateEvent.
        /// </summary>
        private void wait( Object o )
        {
            timeEvent.Set();
        }

        /// <summary>
        /// The delegates below are the BeginInvoke targets that let worker threads run these
        /// members on the UI thread.
        /// </summary>
        private delegate void ShowMessageBoxDelegate( string message );
        private void ShowMessageBox( string text )
        {
            MessageBox.Show( text, "Clean", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        private delegate void ProgressUpdateDelegate( string text );
        private void ProgressUpdate( string text )
        {
            progress.Text = text;
        }

        private delegate void FormEnableDelegate( bool enabled );
        private void FormEnable( bool enabled )
        {
            Enabled = enabled;
        }

        private delegate void ResultsDialogDelegate( DataSet data );
        /// <summary>
        /// Opens the Results dialog modally. It passes the data together with the INI path, the
        /// selected card name, the DSN and the table name, and disposes the dialog once it closes.
        /// cardDesigns.Text is read when this runs, not when the search started.
        /// </summary>
        private void ShowResultsDialog( DataSet data )
        {
            Results results = new Results();
            results.Initialise( data, cardInfo, cardDesigns.Text, odbcName, sqlTableName );
            results.ShowDialog();
            results.Dispose();
        }

        /// <summary>
        /// Returns true only when the file exists, loads, and holds at least one pixel that is not
        /// opaque black. For example, an all-black image or a file that fails to load gives false.
        /// </summary>
        private bool IsPhotoPresent( string file )
        {
            bool photoPresent = false;
            try
            {
                FileInfo fi = new FileInfo( file );
                if ( fi.Exists )
                {

                    // check whether the jpeg holds anything but opaque black pixels
                    imageTest.Load( Path.GetFullPath( file ) );

                    Bitmap im = new Bitmap( imageTest.Image );

                    // pixel scanner
                    bool exit = false;
                    // Scans column by column and stops at the first pixel that is not opaque
                    // black, so a real photo usually ends the scan early. An all-black image costs
                    // one GetPixel call per pixel.
                    for ( int x = 0; x < im.Width && !exit; x++ )
                    {
                        for ( int y = 0; y < im.Height && !exit; y++ )
                        {
                            Color c = im.GetPixel( x, y );
                            if ( c.A != 255 || c.R != 0 || c.G != 0 || c.B != 0 )
                            {
                                exit = true;
                                photoPresent = true;
                            }
                        }
                    }

                    // free
                    im.Dispose();
                    im = null;
                }
                else
                {
                    photoPresent = false;
                }
            }
            catch ( Exception )
            {
                photoPresent = false;
            }

            return photoPresent;
        }


        #region "Control events"

        /// <summary>
        /// Reads the selected card's DBQ (an Access database path) and PhotoDirectory from the INI
        /// file. It then opens that database to read KEYTABLENAME and SOURCEDBQ from its CARDCONFIG
        /// table. A config key that is absent leaves its field as an empty string, and a key that
        /// appears twice keeps the last row's value.
        /// </summary>
        private void cardDesigns_SelectedIndexChanged( object sender, EventArgs e )
        {
            // The Read Fields button is enabled only when a card is selected, so
            // ReadQuateNiaFields always gets a card name from that button.
            ReadCardDesignField.Enabled = cardDesigns.Text.Length > 0;

            accessDBName = "";
            odbcName = "";
            sysRecordsTableName = "";
            sqlTableName = "";
            photoDir = "";

            if ( cardDesigns.Text.Length > 0 )
            {
                IniFile cardiniData = new IniFile( cardInfo );
                string cardType = string.Format( "{0}.info", cardDesigns.Text );
                accessDBName = cardiniData.IniReadValue( cardType, "DBQ" );
                photoDir = cardiniData.IniReadValue( cardType, "PhotoDirectory" );
                // Spaces become underscores. For example, a DBQ of "Staff Cards" gives
                // "RECORDS_Staff_Cards".
                sysRecordsTableName = string.Format( "RECORDS_{0}", accessDBName );
                sysRecordsTableName = sysRecordsTableName.Replace( ' ', '_' );

                OleDbConnection cn = null;
                try
                {
                    string connectionString = String.Format( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", accessDBName );
                    cn = new OleDbConnection( connectionString );
                    cn.Open();

                    OleDbDataAdapter SQLOleDbAdapter = new OleDbDataAdapter();
                    SQLOleDbAdapter.SelectCommand = new OleDbCommand();
                    SQLOleDbAdapter.SelectCommand.Connection = cn;
                    SQLOleDbAdapter.SelectCommand.CommandType = CommandType.Text;
                    // CARDCONFIG
                    SQLOleDbAdapter.SelectCommand.CommandText = "SELECT * FROM [CARDCONFIG] WHERE CONFIGFIELD LIKE 'KEYTABLENAME' OR CONFIGFIELD LIKE 'SOURCEDBQ'";
                    DataSet ds = new DataSet();
                    SQLOleDbAdapter.Fill( ds );

                    if ( ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
                    {
                        for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ )
                        {
                            // Exact, case-sensitive string comparison on the values the LIKE query
                            // returned; any other CONFIGFIELD value is ignored.
                            if ( ds.Tables[0].Rows[i]["CONFIGFIELD"].ToString() == "KEYTABLENAME" )
                            {
                                sqlTableName = ds.Tables[0].Rows[i]["CONFIGVALUE"].ToString();
                            }
                            else if ( ds.Tables[0].Rows[i]["CONFIGFIELD"].ToString() == "SOURCEDBQ" )
                            {
                                odbcName = ds.Tables[0].Rows[i]["CONFIGVALUE"].ToString();
                            }
                        }
                    }
                    SQLOleDbAdapter.Dispose();
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( "Failed to read the quateNia card design configuration table.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Import", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
                finally
                {
                    // The connection is closed on both success and failure, but the fields read
                    // before any error keep their values.
                    if ( cn != null && cn.State != ConnectionState.Closed )
                    {
                        cn.Close();
                        cn.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// addEmptyEntry is false here, so the field list and the three combo boxes line up
        /// one-to-one. The controls are enabled only when at least one FIELDCONFIG row was read.
        /// </summary>
        private void ReadCardDesignField_Click( object sender, EventArgs e )
        {
            ReadQuateNiaFields( ref cardDesignFieldValues, cardDesigns.Text, false );
            fieldsList.Enabled = cardDesignFieldValues.Count > 0;
            duplicateFields.Enabled = cardDesignFieldValues.Count > 0;
            searchNoPhotos.Enabled = cardDesignFieldValues.Count > 0;
            excelFile.Enabled = cardDesignFieldValues.Count > 0;
            excelFileSelectBtn.Enabled = cardDesignFieldValues.Count > 0;
            excelUpdateBtn.Enabled = cardDesignFieldValues.Count > 0;
        }

        /// <summary>
        /// Opens the card's Access database through the DBQ path in the INI file and reads
        /// FIELDINDEX and TABLEFIELD from every FIELDCONFIG row, in the order Fill returns them.
        /// Each row is added to fieldValues and to the three combo boxes in that same order.
        /// </summary>
        private void ReadQuateNiaFields( ref List<IDFields> fieldValues, string cardName, bool addEmptyEntry )
        {
            // The combo boxes and fieldValues are cleared before the read, so on failure or with no
            // FIELDCONFIG rows they end up empty.
            fieldsList.Items.Clear();
            duplicateFields.Items.Clear();
            cardKeyFieldList.Items.Clear();
            fieldValues.Clear();

            OleDbConnection cn = null;
            try
            {
                OleDbDataAdapter SQLOleDbAdapter = new OleDbDataAdapter();
                SQLOleDbAdapter.SelectCommand = new OleDbCommand();
                string accessDB = "";
                string cardType = string.Format( "{0}.info", cardName );
                IniFile cardiniData = new IniFile( cardInfo );
                accessDB = cardiniData.IniReadValue( cardType, "DBQ" );

                string connectionString = String.Format( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", accessDB );
                cn = new OleDbConnection( connectionString );
                cn.Open();

                SQLOleDbAdapter.SelectCommand.Connection = cn;
                SQLOleDbAdapter.SelectCommand.CommandType = CommandType.Text;
                SQLOleDbAdapter.SelectCommand.CommandText = "SELECT [FIELDINDEX], [TABLEFIELD] FROM [FIELDCONFIG]";
                DataSet ds = new DataSet();
                SQLOleDbAdapter.Fill( ds );

                if ( ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
                {
                    IDFields fieldItem = null;

                    // The blank entry goes into fieldValues only, not into the combo boxes, so
                    // with addEmptyEntry true the combo indexes are one lower than the list
                    // indexes.
                    if ( addEmptyEntry )
                    {
                        // Add blank entry at the start (used when selecting the entire quateNia card design)
                        fieldItem = new IDFields();
                        fieldItem.fieldName = "";
                        fieldItem.name = "";
                        fieldValues.Add( fieldItem );
                    }

                    for ( int j = 0; j < ds.Tables[0].Rows.Count; j++ )
                    {
                        string index = ds.Tables[0].Rows[j]["FIELDINDEX"].ToString();
                        // The direct cast throws for a DBNull TABLEFIELD; the catch reports it,
                        // and any rows already added stay in the lists.
                        string FieldName = (string)ds.Tables[0].Rows[j]["TABLEFIELD"];
                        fieldItem = new IDFields();
                        fieldItem.fieldName = string.Format( "USERINFO{0}", index );
                        fieldItem.name = FieldName;
                        fieldValues.Add( fieldItem );
                        fieldsList.Items.Add( FieldName );
                        duplicateFields.Items.Add( FieldName );
                        cardKeyFieldList.Items.Add( FieldName );
                    }
                }
                SQLOleDbAdapter.Dispose();
            }
            catch ( Exception ex )
            {
                MessageBox.Show( "Failed to read the quateNia card design objects.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Import", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            finally
            {
                if ( cn != null && cn.State != ConnectionState.Closed )
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
        }

        /// <summary>
        /// The empty-field search can start only once a field is chosen, so EmptyFieldSearch_Click
        /// normally sees a non-empty name.
        /// </summary>
        private void fieldsList_SelectedIndexChanged( object sender, EventArgs e )
        {
            EmptyFieldSearch.Enabled = fieldsList.Text.Length > 0;
        }

        /// <summary>
        /// Only fills the auditFile text box with the chosen path.
        /// </summary>
        private void auditFileSelectButton_Click( object sender, EventArgs e )
        {
            DialogResult result = openAuditFileDialog.ShowDialog();
            if ( result == DialogResult.OK )
            {
                auditFile.Text = openAuditFileDialog.FileName;
            }
        }

        private void Exit_Click( object sender, EventArgs e )
        {
            DialogResult answer = MessageBox.Show( "Are you sure you wish to close the program?",
                "Exit", MessageBoxButtons.YesNo );

            if ( answer == DialogResult.Yes )
            {
                this.Close();
            }
        }

        private void duplicateFields_SelectedIndexChanged( object sender, EventArgs e )
        {
            duplicateSearch.Enabled = duplicateFields.Text.Length > 0;
        }

        /// <summary>
        /// Copies the field name into searchField before the thread starts, so the worker never
        /// reads the combo box.
        /// </summary>
        private void duplicateSearch_Click( object sender, EventArgs e )
        {
            searchField = duplicateFields.Text;
            if ( duplicateFields.Text.Length > 0 )
            {
                processThread = new Thread( DuplicateThread );
                processThread.Start();
            }
        }

        /// <summary>
        /// Loads the whole table sorted on searchField and trims that field in memory. It sorts the
        /// rows again, deletes every row whose lower-cased value matches neither neighbour, and
        /// shows the rest. Nothing is written back to the database. On any error the message is
        /// shown and ds becomes null, so no result appears.
        /// </summary>
        private void DuplicateThread()
        {
            OdbcConnection cn = null;
            DataSet ds = new DataSet();
            try
            {
                // On a worker thread InvokeRequired is true, so the form is disabled through a
                // queued UI call. The else branch covers a call made on the UI thread itself.
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { false } );
                }
                else
                {
                    Enabled = false;
                }

                string updateText = "";

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                WaitForUpdateEvent();

                OdbcDataAdapter SQLOdbcAdapter = new OdbcDataAdapter();
                SQLOdbcAdapter.SelectCommand = new OdbcCommand();
                string connectionString = String.Format( "DSN={0}", odbcName );
                cn = new OdbcConnection( connectionString );
                cn.Open();

                SQLOdbcAdapter.SelectCommand.Connection = cn;
                SQLOdbcAdapter.SelectCommand.CommandType = CommandType.Text;
                string sortOrder = string.Format( "{0} ASC", searchField );
                // The same column is also kept in sortOrder for the in-memory sort after trimming.
                SQLOdbcAdapter.SelectCommand.CommandText = string.Format( "SELECT * FROM [{0}] ORDER BY [{1}] ASC", sqlTableName, searchField );
                SQLOdbcAdapter.Fill( ds );

                if ( ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
                {
                    int count = ds.Tables[0].Rows.Count;
                    for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ )
                    {
                        updateText = string.Format( "Pre-processing record {0} of {1}.", i.ToString(), count.ToString() );
                        if ( this.InvokeRequired )
                        {
                            BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                        }
                        else
                        {
                            ProgressUpdate( updateText );
                        }
                        WaitForUpdateEvent();
                        // trim field
                        string str = ds.Tables[0].Rows[i][searchField].ToString();
                        str = str.Trim();

                        ds.Tables[0].Rows[i][searchField] = str;

                    }
                    // Commits the trimmed values, so the row states are Unchanged before any
                    // Delete below.
                    ds.AcceptChanges();

                    // sort data
                    updateText = string.Format( "Sorting data." );
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                    }
                    else
                    {
                        ProgressUpdate( updateText );
                    }
                    WaitForUpdateEvent();
                    // The trimmed values are sorted again, as a leading space had put a value out of
                    // the ORDER BY order.
                    DataRow[] sortedRows = ds.Tables[0].Select( "PSYS_SERIAL > -1", sortOrder );
                    ds.AcceptChanges();


                    // search for duplicates
                    updateText = string.Format( "Searching for duplicates." );
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                    }
                    else
                    {
                        ProgressUpdate( updateText );
                    }
                    WaitForUpdateEvent();
                    string prevstr = "";
                    count = sortedRows.Length;
                    // Duplicates are found only between neighbouring rows, so this scan depends on
                    // the sort above having placed equal values next to each other.
                    for ( int i = 0; i < count; i++ )
                    {
                        updateText = string.Format( "Searching for duplicates {0} of {1}.", i.ToString(), count.ToString() );
                        if ( this.InvokeRequired )
                        {
                            BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                        }
                        else
                        {
                            ProgressUpdate( updateText );
                        }
                        WaitForUpdateEvent();

                        string str = sortedRows[i][searchField].ToString();
                        string strlower = str.ToLower();
                        // The sorted array keeps each row in place after Delete, so index i and i +
                        // 1 keep pointing at the same rows for the whole loop. A row survives when
                        // its lower-cased value equals the previous row's or the next row's. For
                        // example, a, A, b, c, c keeps a, A, c, c and deletes b.
                        if ( prevstr != strlower )
                        {
                            if ( i + 1 < count )
                            {
                                string nextstr = sortedRows[i + 1][searchField].ToString();
                                if ( strlower != nextstr.ToLower() )
                                {
                                    sortedRows[i].Delete();
                                }
                                else
                                {
                                    //assign next lower string to the current
                                    strlower = nextstr.ToLower();
                                }
                            }
                            else
                            {
                                sortedRows[i].Delete();
                            }
                        }
                        // prevstr comes from the current row, so the next row is kept whenever it
                        // equals this one, whether or not this row was deleted.
                        prevstr = str.ToLower();
                    }
                    // Removes the rows marked deleted, leaving only the duplicate groups for the
                    // dialog.
                    ds.AcceptChanges();
                }
                SQLOdbcAdapter.Dispose();
            }
            catch ( Exception ex )
            {
                System.Windows.Forms.MessageBox.Show( "Failed to read the selected SQL Server database. Reason:\r\n\r\n" + ex.Message, "Search" );
                ds = null;
            }
            finally
            {
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { true } );
                }
                else
                {
                    Enabled = true;
                }

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                if ( cn != null && cn.State != ConnectionState.Closed )
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
            // The null check skips the dialog after a failure that the catch above has already
            // reported.
            if ( ds != null )
            {
                if ( ds.Tables[0].Rows.Count > 0 )
                {
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ResultsDialogDelegate( ShowResultsDialog ), new Object[] { ds } );
                    }
                    else
                    {
                        ShowResultsDialog( ds );
                    }
                }
                else
                {
                    ShowMessageBox( "No duplicate records found" );
                }
            }
        }

        /// <summary>
        /// Copies the chosen field into searchField for the worker; with no field chosen nothing
        /// starts.
        /// </summary>
        private void EmptyFieldSearch_Click( object sender, EventArgs e )
        {
            searchField = fieldsList.Text;
            if ( searchField.Length > 0 )
            {
                processThread = new Thread( EmptyFieldSearchThread );
                processThread.Start();
            }
        }

        /// <summary>
        /// Loads every row of the table and keeps only those whose searchField value is empty after
        /// trimming, including nulls. For example, "  " is kept and "Smith" is deleted. Like the
        /// other searches, it works on an in-memory copy and shows the result in the Results
        /// dialog.
        /// </summary>
        private void EmptyFieldSearchThread()
        {
            OdbcConnection cn = null;
            DataSet ds = new DataSet();
            try
            {
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { false } );
                }
                else
                {
                    Enabled = false;
                }

                string updateText = "";

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                WaitForUpdateEvent();

                OdbcDataAdapter SQLOdbcAdapter = new OdbcDataAdapter();
                SQLOdbcAdapter.SelectCommand = new OdbcCommand();
                string connectionString = String.Format( "DSN={0}", odbcName );
                cn = new OdbcConnection( connectionString );
                cn.Open();

                SQLOdbcAdapter.SelectCommand.Connection = cn;
                SQLOdbcAdapter.SelectCommand.CommandType = CommandType.Text;
                SQLOdbcAdapter.SelectCommand.CommandText = string.Format( "SELECT * FROM [{0}]", sqlTableName );
                SQLOdbcAdapter.Fill( ds );

                if ( ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
                {
                    int count = ds.Tables[0].Rows.Count;
                    for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ )
                    {
                        updateText = string.Format( "Processing record {0} of {1}.", i.ToString(), count.ToString() );
                        if ( this.InvokeRequired )
                        {
                            BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                        }
                        else
                        {
                            ProgressUpdate( updateText );
                        }
                        WaitForUpdateEvent();
                        // trim field
                        string str = ds.Tables[0].Rows[i][searchField].ToString();
                        str = str.Trim();
                        if ( str.Length > 0 )
                        {
                            // Delete on a row loaded by Fill only marks it, so the row indexes and
                            // the loop bound stay valid until the AcceptChanges after the loop.
                            ds.Tables[0].Rows[i].Delete();
                        }
                    }
                    ds.AcceptChanges();
                    // resort data
                    ds.Tables[0].Select( "PSYS_SERIAL > -1", "PSYS_SERIAL ASC" );
                    ds.AcceptChanges();
                }
                SQLOdbcAdapter.Dispose();
            }
            catch ( Exception ex )
            {
                System.Windows.Forms.MessageBox.Show( "Failed to read the selected SQL Server database. Reason:\r\n\r\n" + ex.Message, "Search" );
                ds = null;
            }
            finally
            {
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { true } );
                }
                else
                {
                    Enabled = true;
                }

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                if ( cn != null && cn.State != ConnectionState.Closed )
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
            if ( ds != null )
            {
                if ( ds.Tables[0].Rows.Count > 0 )
                {
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ResultsDialogDelegate( ShowResultsDialog ), new Object[] { ds } );
                    }
                    else
                    {
                        ShowResultsDialog( ds );
                    }
                }
                else
                {
                    ShowMessageBox( "No records with an empty field found" );
                }
            }
        }

        /// <summary>
        /// Needs photoDir, odbcName and sqlTableName from the card selection; unlike the field
        /// searches it uses no searchField.
        /// </summary>
        private void searchNoPhotos_Click( object sender, EventArgs e )
        {
            processThread = new Thread( MissingPhotosThread );
            processThread.Start();
        }

        /// <summary>
        /// Builds each row's photo path from its PSYS_SERIAL and deletes every row whose photo
        /// IsPhotoPresent accepts. The rows left are those with no file, a file that fails to load,
        /// or an all-black image.
        /// </summary>
        private void MissingPhotosThread()
        {
            OdbcConnection cn = null;
            DataSet ds = new DataSet();
            try
            {
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { false } );
                }
                else
                {
                    Enabled = false;
                }

                string updateText = "";

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                WaitForUpdateEvent();


                OdbcDataAdapter SQLOdbcAdapter = new OdbcDataAdapter();
                SQLOdbcAdapter.SelectCommand = new OdbcCommand();
                string connectionString = String.Format( "DSN={0}", odbcName );
                cn = new OdbcConnection( connectionString );
                cn.Open();

                SQLOdbcAdapter.SelectCommand.Connection = cn;
                SQLOdbcAdapter.SelectCommand.CommandType = CommandType.Text;
                SQLOdbcAdapter.SelectCommand.CommandText = string.Format( "SELECT * FROM [{0}]", sqlTableName );
                SQLOdbcAdapter.Fill( ds );

                if ( ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 )
                {
                    int count = ds.Tables[0].Rows.Count;
                    for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ )
                    {
                        updateText = string.Format( "Processing record {0} of {1}.", i.ToString(), count.ToString() );
                        if ( this.InvokeRequired )
                        {
                            BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                        }
                        else
                        {
                            ProgressUpdate( updateText );
                        }
                        WaitForUpdateEvent();

                        // The cast requires PSYS_SERIAL to be a non-null Int32. Any other value
                        // throws into the outer catch, which ends the whole search with no result.
                        int serial = (int)ds.Tables[0].Rows[i]["PSYS_SERIAL"];
                        // The path is photoDir, a backslash, the stem from
                        // Utils.SerialNumberToPhotoFileName, then "a.jpg".
                        string photoDest = string.Format( "{0}\\{1}{2}", photoDir, Utils.SerialNumberToPhotoFileName( serial ), "a.jpg" );
                        // check to see if the photo exists
                        if ( IsPhotoPresent( photoDest ) )
                        {
                            ds.Tables[0].Rows[i].Delete();
                        }
                    }
                    ds.AcceptChanges();
                    // resort data
                    ds.Tables[0].Select( "PSYS_SERIAL > -1", "PSYS_SERIAL ASC" );
                    ds.AcceptChanges();
                }
                SQLOdbcAdapter.Dispose();
            }
            catch ( Exception ex )
            {
                System.Windows.Forms.MessageBox.Show( "Failed to read the selected SQL Server database. Reason:\r\n\r\n" + ex.Message, "Search" );
                ds = null;
            }
            finally
            {
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { true } );
                }
                else
                {
                    Enabled = true;
                }

                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
                }
                else
                {
                    ProgressUpdate( "" );
                }
                if ( cn != null && cn.State != ConnectionState.Closed )
                {
                    cn.Close();
                    cn.Dispose();
                }
            }
            if ( ds != null )
            {
                if ( ds.Tables[0].Rows.Count > 0 )
                {
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ResultsDialogDelegate( ShowResultsDialog ), new Object[] { ds } );
                    }
                    else
                    {
                        ShowResultsDialog( ds );
                    }
                }
                else
                {
                    ShowMessageBox( "No records with missing photos found" );
                }
            }
        }


        #endregion

        /// <summary>
        /// The Test button is hidden in the designer. It loads a DataSet with its schema from
        /// ds.xml at the root of the current drive and ignores any error.
        /// </summary>
        private void TestBtn_Click( object sender, EventArgs e )
        {
            // load file
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml( @"\ds.xml", XmlReadMode.ReadSchema );
                ShowResultsDialog( ds );
            }
            catch ( Exception ) { }
        }

        /// <summary>
        /// The dialog does not insist that the file exists, so the FileInfo check decides whether
        /// any sheets are read.
        /// </summary>
        private void excelFileSelectBtn_Click( object sender, EventArgs e )
        {
            DialogResult result = excelFileDialog.ShowDialog();
            if ( result == DialogResult.OK )
            {
                excelFile.Text = excelFileDialog.FileName;
                FileInfo fi = new FileInfo( excelFile.Text );
                if ( fi.Exists )
                {
                    ReadExcelSheets();
                    excelSheetList.Enabled = true;
                    headerRecord.Enabled = true;
                }
                else
                {
                    excelSheetList.Enabled = false;
                    headerRecord.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Refills the combo editor each time a cell enters edit mode. Column 0 takes the current
        /// sheet's columns from keyFieldList and column 1 takes the card fields from
        /// cardKeyFieldList, so the choices follow the latest file, sheet and card. Errors are
        /// ignored and the editor keeps whatever items it has.
        /// </summary>
        private void excelTable_BeginEditing( object sender, CellEditEventArgs e )
        {
            // refresh the display
            try
            {
                if ( e.Editor is ComboBoxCellEditor )
                {
                    string[] items = null;
                    ((ComboBoxCellEditor)e.Editor).Items.Clear();
                    if ( e.Column == 0 )
                    {
                        // excel field
                        items = new string[keyFieldList.Items.Count];
                        for ( int i = 0; i < keyFieldList.Items.Count; i++ )
                        {
                            items[i] = (keyFieldList.Items[i]).ToString();
                        }
                    }
                    else
                    {
                        // card field
                        items = new string[cardKeyFieldList.Items.Count];
                        for ( int i = 0; i < cardKeyFieldList.Items.Count; i++ )
                        {
                            items[i] = (cardKeyFieldList.Items[i]).ToString();
                        }
                    }

                    ((ComboBoxCellEditor)e.Editor).Items.AddRange( items );
                }
            }
            catch ( Exception ) { }
        }

        /// <summary>
        /// Choosing a sheet reloads its column list and resets the mapping table to a single empty
        /// row. excelUpdateBtn_Click reads only that row.
        /// </summary>
        private void excelSheetList_SelectedIndexChanged( object sender, EventArgs e )
        {
            excelTable.Enabled = excelSheetList.Text.Length > 0;
            keyFieldList.Enabled = excelSheetList.Text.Length > 0;
            cardKeyFieldList.Enabled = excelSheetList.Text.Length > 0;
            if ( excelSheetList.Text.Length > 0 )
            {
                ReadExcelTables();
                excelTableModel.Rows.Clear();
                Cell[] cells = new Cell[2];
                cells[0] = new Cell( "" );
                cells[1] = new Cell( "" );
                excelTableModel.Rows.Add( new Row( cells ) );

                excelTable.BeginUpdate();
                // The handler is removed before being added, so it stays attached exactly once
                // however many times the sheet changes.
                excelTable.BeginEditing -= new XPTable.Events.CellEditEventHandler( excelTable_BeginEditing );
                excelTable.BeginEditing += new XPTable.Events.CellEditEventHandler( excelTable_BeginEditing );
                excelTable.EndUpdate();
            }
        }

        /// <summary>
        /// Lists the workbook's worksheets through the Jet OLE DB schema: type TABLE rows, with the
        /// name in column 2, such as "Sheet1$". It also clears the sheet and column lists so they
        /// never mix two files.
        /// </summary>
        private void ReadExcelSheets()
        {
            if ( excelFile.Text.Length > 0 )
            {
                // Resets the header box to checked for each new file, so the sheet list is read
                // with HDR=Yes.
                headerRecord.Checked = true;
                excelSheetList.Items.Clear();
                keyFieldList.Items.Clear();
                try
                {
                    OleDbConnection Connection = new OleDbConnection();
                    DataTable dtable;
                    string hdr = "Yes";
                    if ( !headerRecord.Checked )
                    {
                        hdr = "No";
                    }
                    // IMEX=1 makes Jet read mixed-type columns as text, which the key matching
                    // relies on since it compares strings.
                    Connection.ConnectionString = string.Format( ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR={1};IMEX=1\";"), excelFile.Text, hdr );
                    Connection.Open();
                    dtable = Connection.GetOleDbSchemaTable( System.Data.OleDb.OleDbSchemaGuid.Tables, new Object[] { null, null, null, "TABLE" } );
                    for ( int i = 0; i < dtable.Rows.Count; i++ )
                    {
                        excelSheetList.Items.Add( dtable.Rows[i].ItemArray[2].ToString() );
                    }
                    Connection.Close();
                    Connection.Dispose();
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( "Failed to read the Excel sheets.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
        }

        /// <summary>
        /// Lists the chosen sheet's columns from the Columns schema; column 3 of each schema row is
        /// the column name. With HDR=Yes the names come from the sheet's first row, otherwise Jet
        /// names them F1, F2 and so on. Blank names are skipped.
        /// </summary>
        private void ReadExcelTables()
        {
            if ( excelSheetList.Text.Length > 0 )
            {
                try
                {
                    keyFieldList.Items.Clear();
                    OleDbConnection Connection = new OleDbConnection();
                    DataTable dtable;
                    string hdr = "Yes";
                    if ( !headerRecord.Checked )
                    {
                        hdr = "No";
                    }
                    Connection.ConnectionString = string.Format( ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR={1};IMEX=1\";"), excelFile.Text, hdr );
                    Connection.Open();
                    dtable = Connection.GetOleDbSchemaTable( System.Data.OleDb.OleDbSchemaGuid.Columns, new Object[] { null, null, excelSheetList.Text, null } );
                    for ( int i = 0; i < dtable.Rows.Count; i++ )
                    {
                        string fieldname = dtable.Rows[i].ItemArray[3].ToString();
                        fieldname = fieldname.Trim();
                        if ( fieldname.Length > 0 )
                        {
                            keyFieldList.Items.Add( fieldname );
                        }
                    }
                    Connection.Close();
                    Connection.Dispose();
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( "Failed to read the Excel table.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }
        }

        /// <summary>
        /// Starts the update only when the mapping row and all four other choices are filled in;
        /// otherwise it returns without any message.
        /// </summary>
        private void excelUpdateBtn_Click( object sender, EventArgs e )
        {
            try
            {
                if ( excelTableModel.Rows.Count > 0 )
                {
                    excelThreadParams.cardColumnField = "";
                    excelThreadParams.excelColumnField = "";
                    Row row = excelTableModel.Rows[0];
                    CellCollection cells = row.Cells;
                    excelThreadParams.excelColumnField = cells[0].Text;
                    excelThreadParams.cardColumnField = cells[1].Text;
                    if ( excelThreadParams.cardColumnField.Length > 0 &&
                        excelThreadParams.excelColumnField.Length > 0 &&
                        excelFile.Text.Length > 0 &&
                        excelSheetList.Text.Length > 0 &&
                        keyFieldList.Text.Length > 0 &&
                        cardKeyFieldList.Text.Length > 0 )
                    {
                        excelThreadParams.cardKeyField = cardKeyFieldList.Text;
                        excelThreadParams.excelKeyField = keyFieldList.Text;
                        excelThreadParams.fileName = excelFile.Text;
                        excelThreadParams.sheet = excelSheetList.Text;
                        excelThreadParams.headerRecord = headerRecord.Checked;
                        processThread = new Thread( ExcelUpdateThread );
                        processThread.Start();
                    }
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( "Failed to update the database.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// Reads every Excel row and looks up table rows whose card key contains that row's trimmed
        /// key. It keeps only exact trimmed matches and maps each match's PSYS_SERIAL to that Excel
        /// row's mapped column value. No database write happens until every Excel row has been
        /// matched, and then RecordsToUpdate applies the map.
        /// </summary>
        private void ExcelUpdateThread()
        {
            if ( this.InvokeRequired )
            {
                BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { false } );
            }
            else
            {
                Enabled = false;
            }

            // Keys are PSYS_SERIAL ints and values are Excel text. A later Excel row matching the
            // same serial overwrites an earlier one, so each record is updated once.
            Hashtable excelHash = new Hashtable();
            OleDbConnection excelCN = null;
            OdbcConnection sqlCN = null;
            try
            {
                // Writes the run header before any connection is opened, so even a run that fails
                // to connect leaves a start line. An audit file that cannot be written ends the
                // run here.
                StartAuditFile();
                OleDbDataAdapter SQLOleDbAdapter = new OleDbDataAdapter();
                SQLOleDbAdapter.SelectCommand = new OleDbCommand();

                OdbcDataAdapter SQLOdbcAdapter = new OdbcDataAdapter();
                SQLOdbcAdapter.SelectCommand = new OdbcCommand();

                string hdr = "Yes";
                if ( !excelThreadParams.headerRecord )
                {
                    hdr = "No";
                }
                string excelConnectionString = string.Format( ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR={1};IMEX=1\";"), excelThreadParams.fileName, hdr );
                excelCN = new OleDbConnection( excelConnectionString );
                excelCN.Open();

                string sqlConnectionString = String.Format( "DSN={0}", odbcName );
                sqlCN = new OdbcConnection( sqlConnectionString );
                sqlCN.Open();

                // Get updates from the excel
                SQLOleDbAdapter.SelectCommand.Connection = excelCN;
                SQLOleDbAdapter.SelectCommand.CommandType = CommandType.Text;
                SQLOleDbAdapter.SelectCommand.CommandText = string.Format( "SELECT * FROM [{0}] ", excelThreadParams.sheet );
                // get destination values from the SQL table
                SQLOdbcAdapter.SelectCommand.Connection = sqlCN;
                SQLOdbcAdapter.SelectCommand.CommandType = CommandType.Text;

                // Work out which records need updating
                string updateText = string.Format( "Select records from excel spreadsheet '{0}' sheet '{1}'.", excelThreadParams.fileName, excelThreadParams.sheet );
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                }
                else
                {
                    ProgressUpdate( updateText );
                }
                WaitForUpdateEvent();


                DataSet excelDS = new DataSet();
                SQLOleDbAdapter.Fill( excelDS );
                if ( excelDS.Tables.Count > 0 && excelDS.Tables[0].Rows.Count > 0 )
                {
                    for ( int i = 0; i < excelDS.Tables[0].Rows.Count; i++ )
                    {
                        // Reading a column the sheet lacks throws into the outer catch, which ends
                        // the run before any update.
                        string keyvalue = excelDS.Tables[0].Rows[i][excelThreadParams.excelKeyField].ToString();
                        keyvalue = keyvalue.Trim();

                        updateText = string.Format( "Processing record {0} of {1}.", i.ToString(), excelDS.Tables[0].Rows.Count.ToString() );
                        if ( this.InvokeRequired )
                        {
                            BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                        }
                        else
                        {
                            ProgressUpdate( updateText );
                        }
                        WaitForUpdateEvent();

                        // OdbcCommand binds ? markers by position, so the "@keyvalue" name is
                        // ignored and the single parameter fills the one marker.
                        SQLOdbcAdapter.SelectCommand.CommandText = string.Format( "SELECT * FROM [{0}] WHERE [{1}] LIKE ? ", sqlTableName, excelThreadParams.cardKeyField );
                        SQLOdbcAdapter.SelectCommand.Parameters.Clear();
                        // The LIKE search finds candidates that contain the key, and the exact
                        // check below filters them. For example, key "12" finds "112", "120" and
                        // "12 ", but only "12 " trims to "12" and is kept. An empty key gives
                        // "%%", which returns every non-null key, and then only keys that trim to
                        // empty match.
                        SQLOdbcAdapter.SelectCommand.Parameters.AddWithValue( "@keyvalue", "%" + keyvalue + "%" );
                        // first search for possible candidates
                        DataSet sqlDS = new DataSet();
                        SQLOdbcAdapter.Fill( sqlDS );
                        if ( sqlDS.Tables.Count > 0 && sqlDS.Tables[0].Rows.Count > 0 )
                        {
                            for ( int j = 0; j < sqlDS.Tables[0].Rows.Count; j++ )
                            {
                                // hard matching of excel key to sql entry
                                string sqlkeyvalue = sqlDS.Tables[0].Rows[j][excelThreadParams.cardKeyField].ToString();
                                sqlkeyvalue = sqlkeyvalue.Trim();
                                // Plain string equality, so the match is case-sensitive even when
                                // the LIKE search was not.
                                if ( sqlkeyvalue == keyvalue )
                                {
                                    try
                                    {
                                        // A PSYS_SERIAL that is not a non-null Int32, or a missing
                                        // Excel value column, throws here. That match alone is
                                        // skipped silently.
                                        excelHash[(int)sqlDS.Tables[0].Rows[j]["PSYS_SERIAL"]] = excelDS.Tables[0].Rows[i][excelThreadParams.excelColumnField].ToString();
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
                SQLOleDbAdapter.Dispose();
                SQLOdbcAdapter.Dispose();
                if ( excelHash.Count > 0 )
                {
                    // No updates are attempted when nothing matched; the audit file still gets its
                    // start and finish lines.
                    RecordsToUpdate( excelHash );
                }
            }

            catch ( Exception ex )
            {
                MessageBox.Show( "Failed to update the database.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            finally
            {
                if ( excelCN != null && excelCN.State != ConnectionState.Closed )
                {
                    excelCN.Close();
                    excelCN.Dispose();
                }
                if ( sqlCN != null && sqlCN.State != ConnectionState.Closed )
                {
                    sqlCN.Close();
                    sqlCN.Dispose();
                }
                try
                {
                    // Runs even after a failure, recording the number of serials collected so far;
                    // an audit write error is shown instead of being thrown.
                    FinishAuditFile( excelHash.Count );
                }
                catch ( Exception ex )
                {
                    MessageBox.Show( "Failed to update the database.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
                }
            }

            if ( this.InvokeRequired )
            {
                BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { "" } );
            }
            else
            {
                ProgressUpdate( "" );
            }

            if ( this.InvokeRequired )
            {
                BeginInvoke( new FormEnableDelegate( FormEnable ), new Object[] { true } );
            }
            else
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Runs on the calling worker thread and opens its own connection to the same DSN. It
        /// issues one parameterised UPDATE per map entry, in Hashtable order, which is unspecified.
        /// Each success is followed by an audit line. The first failure stops the loop and shows
        /// the reason, and updates already run stay in the database because no transaction wraps
        /// them.
        /// </summary>
        private void RecordsToUpdate( Hashtable records )
        {
            OdbcConnection cnDest = null;
            try
            {
                string updateText;
                updateText = string.Format( "Updating SQL Table '{0}'.", sqlTableName );
                if ( this.InvokeRequired )
                {
                    BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                }
                else
                {
                    ProgressUpdate( updateText );
                }
                WaitForUpdateEvent();

                string destConnectionString = String.Format( "DSN={0}", odbcName );
                cnDest = new OdbcConnection( destConnectionString );
                cnDest.Open();
                OdbcDataAdapter SQLOdbcAdapter = new OdbcDataAdapter();
                // The adapter serves only to hold the command; ExecuteNonQuery runs it directly.
                SQLOdbcAdapter.UpdateCommand = new OdbcCommand();
                SQLOdbcAdapter.UpdateCommand.Connection = cnDest;
                SQLOdbcAdapter.UpdateCommand.CommandType = CommandType.Text;

                IDictionaryEnumerator e = records.GetEnumerator();
                while ( e.MoveNext() )
                {
                    string serialnumber = e.Key.ToString();
                    string val = e.Value.ToString();

                    updateText = string.Format( "Updating record '{0}' field '{1}' to '{2}'.", serialnumber, excelThreadParams.cardColumnField, val );
                    if ( this.InvokeRequired )
                    {
                        BeginInvoke( new ProgressUpdateDelegate( ProgressUpdate ), new Object[] { updateText } );
                    }
                    else
                    {
                        ProgressUpdate( updateText );
                    }
                    WaitForUpdateEvent();
                    string fieldUpdate = string.Format( "[{0}] = ?", excelThreadParams.cardColumnField );
                    // The serial comes from an int key and goes into the text, while the value is
                    // bound as a parameter. For example, table "T", field "Dept" and serial 42
                    // give "UPDATE [T] SET [Dept] = ? WHERE [PSYS_SERIAL] = 42".
                    string insertDestSql = string.Format( "UPDATE [{0}] SET {1} WHERE [PSYS_SERIAL] = {2} ", sqlTableName, fieldUpdate, serialnumber );
                    SQLOdbcAdapter.UpdateCommand.CommandText = insertDestSql;
                    SQLOdbcAdapter.UpdateCommand.Parameters.Clear();
                    // The value is passed as a string, so the ODBC driver converts it to the
                    // column's type and a value it cannot convert fails the UPDATE.
                    SQLOdbcAdapter.UpdateCommand.Parameters.AddWithValue( "@val", val );
                    SQLOdbcAdapter.UpdateCommand.ExecuteNonQuery();
                    // An audit write error throws into the catch below, which also stops the
                    // remaining updates.
                    UpdateAuditFile( serialnumber, excelThreadParams.cardColumnField, val );
                }
                SQLOdbcAdapter.Dispose();

            }
            catch ( Exception ex )
            {
                MessageBox.Show( "Failed to update the database.\n\nReason:\n\n" + ex.Message, "quateNia v2.6 Update", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            finally
            {
                if ( cnDest != null && cnDest.State != ConnectionState.Closed )
                {
                    cnDest.Close();
                    cnDest.Dispose();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.inputGroupBox = new System.Windows.Forms.GroupBox();
            this.TestBtn = new System.Windows.Forms.Button();
            this.ReadCardDesignField = new System.Windows.Forms.Button();
            this.cardDesigns = new System.Windows.Forms.ListBox();
            this.designLabel = new System.Windows.Forms.Label();
            this.EmptyFieldSearch = new System.Windows.Forms.Button();
            this.emptyFieldGroupBox = new System.Windows.Forms.GroupBox();
            this.fieldsList = new System.Windows.Forms.ComboBox();
            this.fieldLabel = new System.Windows.Forms.Label();
            this.auditFileLabel = new System.Windows.Forms.Label();
            this.auditFileSelectButton = new System.Windows.Forms.Button();
            this.auditGroupBox = new System.Windows.Forms.GroupBox();
            this.auditFile = new System.Windows.Forms.TextBox();
            this.openAuditFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.missingPhotoBox = new System.Windows.Forms.GroupBox();
            this.searchNoPhotos = new System.Windows.Forms.Button();
            this.duplicateBox = new System.Windows.Forms.GroupBox();
            this.duplicateFields = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.duplicateSearch = new System.Windows.Forms.Button();
            this.Exit = new System.Windows.Forms.Button();
            this.imageTest = new System.Windows.Forms.PictureBox();
            this.progress = new System.Windows.Forms.TextBox();
            this.excelUpdateGroupBox = new System.Windows.Forms.GroupBox();
            this.headerRecord = new System.Windows.Forms.CheckBox();
            this.excelSheetList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cardKeyFieldList = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.keyFieldList = new System.Windows.Forms.ComboBox();
            this.keyFieldLabel = new System.Windows.Forms.Label();
            this.selectFieldMatch = new System.Windows.Forms.Label();
            this.excelTable = new XPTable.Models.Table();
            this.excelColumnModel = new XPTable.Models.ColumnModel();
            this.excelTableModel = new XPTable.Models.TableModel();
            this.excelFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.excelFileSelectBtn = new System.Windows.Forms.Button();
            this.excelFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.excelUpdateBtn = new System.Windows.Forms.Button();
            this.inputGroupBox.SuspendLayout();
            this.emptyFieldGroupBox.SuspendLayout();
            this.auditGroupBox.SuspendLayout();
            this.missingPhotoBox.SuspendLayout();
            this.duplicateBox.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imageTest ) ).BeginInit();
            this.excelUpdateGroupBox.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.excelTable ) ).BeginInit();
            this.SuspendLayout();
            // 
            // inputGroupBox
            // 
            this.inputGroupBox.Controls.Add( this.TestBtn );
            this.inputGroupBox.Controls.Add( this.ReadCardDesignField );
            this.inputGroupBox.Controls.Add( this.cardDesigns );
            this.inputGroupBox.Controls.Add( this.designLabel );
            this.inputGroupBox.Location = new System.Drawing.Point( 12, 12 );
            this.inputGroupBox.Name = "inputGroupBox";
            this.inputGroupBox.Size = new System.Drawing.Size( 397, 131 );
            this.inputGroupBox.TabIndex = 0;
            this.inputGroupBox.TabStop = false;
            // 
            // TestBtn
            // 
            this.TestBtn.Location = new System.Drawing.Point( 305, 61 );
            this.TestBtn.Name = "TestBtn";
            this.TestBtn.Size = new System.Drawing.Size( 71, 23 );
            this.TestBtn.TabIndex = 42;
            this.TestBtn.Text = "Test";
            this.TestBtn.UseVisualStyleBackColor = true;
            this.TestBtn.Visible = false;
            this.TestBtn.Click += new System.EventHandler( this.TestBtn_Click );
            // 
            // ReadCardDesignField
            // 
            this.ReadCardDesignField.Enabled = false;
            this.ReadCardDesignField.Location = new System.Drawing.Point( 305, 19 );
            this.ReadCardDesignField.Name = "ReadCardDesignField";
            this.ReadCardDesignField.Size = new System.Drawing.Size( 75, 23 );
            this.ReadCardDesignField.TabIndex = 20;
            this.ReadCardDesignField.Text = "Read Fields";
            this.ReadCardDesignField.UseVisualStyleBackColor = true;
            this.ReadCardDesignField.Click += new System.EventHandler( this.ReadCardDesignField_Click );
            // 
            // cardDesigns
            // 
            this.cardDesigns.FormattingEnabled = true;
            this.cardDesigns.Location = new System.Drawing.Point( 64, 16 );
            this.cardDesigns.Name = "cardDesigns";
            this.cardDesigns.Size = new System.Drawing.Size( 227, 95 );
            this.cardDesigns.TabIndex = 1;
            this.cardDesigns.SelectedIndexChanged += new System.EventHandler( this.cardDesigns_SelectedIndexChanged );
            // 
            // designLabel
            // 
            this.designLabel.AutoSize = true;
            this.designLabel.Location = new System.Drawing.Point( 6, 16 );
            this.designLabel.Name = "designLabel";
            this.designLabel.Size = new System.Drawing.Size( 40, 13 );
            this.designLabel.TabIndex = 0;
            this.designLabel.Text = "Design";
            // 
            // EmptyFieldSearch
            // 
            this.EmptyFieldSearch.Enabled = false;
            this.EmptyFieldSearch.Location = new System.Drawing.Point( 305, 19 );
            this.EmptyFieldSearch.Name = "EmptyFieldSearch";
            this.EmptyFieldSearch.Size = new System.Drawing.Size( 71, 23 );
            this.EmptyFieldSearch.TabIndex = 2;
            this.EmptyFieldSearch.Text = "Search";
            this.EmptyFieldSearch.UseVisualStyleBackColor = true;
            this.EmptyFieldSearch.Click += new System.EventHandler( this.EmptyFieldSearch_Click );
            // 
            // emptyFieldGroupBox
            // 
            this.emptyFieldGroupBox.Controls.Add( this.fieldsList );
            this.emptyFieldGroupBox.Controls.Add( this.fieldLabel );
            this.emptyFieldGroupBox.Controls.Add( this.EmptyFieldSearch );
            this.emptyFieldGroupBox.Location = new System.Drawing.Point( 12, 165 );
            this.emptyFieldGroupBox.Name = "emptyFieldGroupBox";
            this.emptyFieldGroupBox.Size = new System.Drawing.Size( 397, 57 );
            this.emptyFieldGroupBox.TabIndex = 3;
            this.emptyFieldGroupBox.TabStop = false;
            this.emptyFieldGroupBox.Text = "Search For Empty Field";
            // 
            // fieldsList
            // 
            this.fieldsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fieldsList.Enabled = false;
            this.fieldsList.FormattingEnabled = true;
            this.fieldsList.Location = new System.Drawing.Point( 64, 20 );
            this.fieldsList.Name = "fieldsList";
            this.fieldsList.Size = new System.Drawing.Size( 220, 21 );
            this.fieldsList.TabIndex = 4;
            this.fieldsList.SelectedIndexChanged += new System.EventHandler( this.fieldsList_SelectedIndexChanged );
            // 
            // fieldLabel
            // 
            this.fieldLabel.AutoSize = true;
            this.fieldLabel.Location = new System.Drawing.Point( 6, 24 );
            this.fieldLabel.Name = "fieldLabel";
            this.fieldLabel.Size = new System.Drawing.Size( 34, 13 );
            this.fieldLabel.TabIndex = 3;
            this.fieldLabel.Text = "Fields";
            // 
            // auditFileLabel
            // 
            this.auditFileLabel.AutoSize = true;
            this.auditFileLabel.Location = new System.Drawing.Point( 14, 21 );
            this.auditFileLabel.Name = "auditFileLabel";
            this.auditFileLabel.Size = new System.Drawing.Size( 26, 13 );
            this.auditFileLabel.TabIndex = 39;
            this.auditFileLabel.Text = "File:";
            // 
            // auditFileSelectButton
            // 
            this.auditFileSelectButton.Location = new System.Drawing.Point( 305, 19 );
            this.auditFileSelectButton.Name = "auditFileSelectButton";
            this.auditFileSelectButton.Size = new System.Drawing.Size( 28, 19 );
            this.auditFileSelectButton.TabIndex = 40;
            this.auditFileSelectButton.Text = "...";
            this.auditFileSelectButton.UseVisualStyleBackColor = true;
            this.auditFileSelectButton.Click += new System.EventHandler( this.auditFileSelectButton_Click );
            // 
            // auditGroupBox
            // 
            this.auditGroupBox.Controls.Add( this.auditFile );
            this.auditGroupBox.Controls.Add( this.auditFileLabel );
            this.auditGroupBox.Controls.Add( this.auditFileSelectButton );
            this.auditGroupBox.Location = new System.Drawing.Point( 12, 149 );
            this.auditGroupBox.Name = "auditGroupBox";
            this.auditGroupBox.Size = new System.Drawing.Size( 10, 10 );
            this.auditGroupBox.TabIndex = 41;
            this.auditGroupBox.TabStop = false;
            this.auditGroupBox.Text = "Audit File";
            this.auditGroupBox.Visible = false;
            // 
            // auditFile
            // 
            this.auditFile.Location = new System.Drawing.Point( 72, 18 );
            this.auditFile.Name = "auditFile";
            this.auditFile.Size = new System.Drawing.Size( 227, 20 );
            this.auditFile.TabIndex = 41;
            // 
            // openAuditFileDialog
            // 
            this.openAuditFileDialog.CheckFileExists = false;
            this.openAuditFileDialog.DefaultExt = "txt";
            this.openAuditFileDialog.Filter = "Text Files|*.txt|All files|*.*";
            this.openAuditFileDialog.Title = "Select audit file";
            // 
            // missingPhotoBox
            // 
            this.missingPhotoBox.Controls.Add( this.searchNoPhotos );
            this.missingPhotoBox.Location = new System.Drawing.Point( 12, 228 );
            this.missingPhotoBox.Name = "missingPhotoBox";
            this.missingPhotoBox.Size = new System.Drawing.Size( 397, 57 );
            this.missingPhotoBox.TabIndex = 5;
            this.missingPhotoBox.TabStop = false;
            this.missingPhotoBox.Text = "Search For Missing Photo";
            // 
            // searchNoPhotos
            // 
            this.searchNoPhotos.Enabled = false;
            this.searchNoPhotos.Location = new System.Drawing.Point( 9, 19 );
            this.searchNoPhotos.Name = "searchNoPhotos";
            this.searchNoPhotos.Size = new System.Drawing.Size( 102, 23 );
            this.searchNoPhotos.TabIndex = 2;
            this.searchNoPhotos.Text = "Missing Photos";
            this.searchNoPhotos.UseVisualStyleBackColor = true;
            this.searchNoPhotos.Click += new System.EventHandler( this.searchNoPhotos_Click );
            // 
            // duplicateBox
            // 
            this.duplicateBox.Controls.Add( this.duplicateFields );
            this.duplicateBox.Controls.Add( this.label1 );
            this.duplicateBox.Controls.Add( this.duplicateSearch );
            this.duplicateBox.Location = new System.Drawing.Point( 12, 300 );
            this.duplicateBox.Name = "duplicateBox";
            this.duplicateBox.Size = new System.Drawing.Size( 397, 57 );
            this.duplicateBox.TabIndex = 5;
            this.duplicateBox.TabStop = false;
            this.duplicateBox.Text = "Search For Duplicate Entries";
            // 
            // duplicateFields
            // 
            this.duplicateFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.duplicateFields.Enabled = false;
            this.duplicateFields.FormattingEnabled = true;
            this.duplicateFields.Location = new System.Drawing.Point( 64, 20 );
            this.duplicateFields.Name = "duplicateFields";
            this.duplicateFields.Size = new System.Drawing.Size( 220, 21 );
            this.duplicateFields.TabIndex = 4;
            this.duplicateFields.SelectedIndexChanged += new System.EventHandler( this.duplicateFields_SelectedIndexChanged );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 6, 24 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 34, 13 );
            this.label1.TabIndex = 3;
            this.label1.Text = "Fields";
            // 
            // duplicateSearch
            // 
            this.duplicateSearch.Enabled = false;
            this.duplicateSearch.Location = new System.Drawing.Point( 305, 19 );
            this.duplicateSearch.Name = "duplicateSearch";
            this.duplicateSearch.Size = new System.Drawing.Size( 71, 23 );
            this.duplicateSearch.TabIndex = 2;
            this.duplicateSearch.Text = "Search";
            this.duplicateSearch.UseVisualStyleBackColor = true;
            this.duplicateSearch.Click += new System.EventHandler( this.duplicateSearch_Click );
            // 
            // Exit
            // 
            this.Exit.Location = new System.Drawing.Point( 335, 617 );
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size( 71, 23 );
            this.Exit.TabIndex = 5;
            this.Exit.Text = "Exit";
            this.Exit.UseVisualStyleBackColor = true;
            this.Exit.Click += new System.EventHandler( this.Exit_Click );
            // 
            // imageTest
            // 
            this.imageTest.Location = new System.Drawing.Point( 37, 602 );
            this.imageTest.Name = "imageTest";
            this.imageTest.Size = new System.Drawing.Size( 53, 38 );
            this.imageTest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imageTest.TabIndex = 42;
            this.imageTest.TabStop = false;
            this.imageTest.Visible = false;
            // 
            // progress
            // 
            this.progress.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.progress.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.progress.ForeColor = System.Drawing.Color.Black;
            this.progress.Location = new System.Drawing.Point( -2, 646 );
            this.progress.Name = "progress";
            this.progress.ReadOnly = true;
            this.progress.Size = new System.Drawing.Size( 421, 20 );
            this.progress.TabIndex = 43;
            this.progress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // excelUpdateGroupBox
            // 
            this.excelUpdateGroupBox.Controls.Add( this.excelUpdateBtn );
            this.excelUpdateGroupBox.Controls.Add( this.headerRecord );
            this.excelUpdateGroupBox.Controls.Add( this.excelSheetList );
            this.excelUpdateGroupBox.Controls.Add( this.label3 );
            this.excelUpdateGroupBox.Controls.Add( this.cardKeyFieldList );
            this.excelUpdateGroupBox.Controls.Add( this.label4 );
            this.excelUpdateGroupBox.Controls.Add( this.keyFieldList );
            this.excelUpdateGroupBox.Controls.Add( this.keyFieldLabel );
            this.excelUpdateGroupBox.Controls.Add( this.selectFieldMatch );
            this.excelUpdateGroupBox.Controls.Add( this.excelTable );
            this.excelUpdateGroupBox.Controls.Add( this.excelFile );
            this.excelUpdateGroupBox.Controls.Add( this.label2 );
            this.excelUpdateGroupBox.Controls.Add( this.excelFileSelectBtn );
            this.excelUpdateGroupBox.Location = new System.Drawing.Point( 13, 372 );
            this.excelUpdateGroupBox.Name = "excelUpdateGroupBox";
            this.excelUpdateGroupBox.Size = new System.Drawing.Size( 396, 233 );
            this.excelUpdateGroupBox.TabIndex = 44;
            this.excelUpdateGroupBox.TabStop = false;
            this.excelUpdateGroupBox.Text = "Update Field From Excel";
            // 
            // headerRecord
            // 
            this.headerRecord.AutoSize = true;
            this.headerRecord.Checked = true;
            this.headerRecord.CheckState = System.Windows.Forms.CheckState.Checked;
            this.headerRecord.Enabled = false;
            this.headerRecord.Location = new System.Drawing.Point( 319, 58 );
            this.headerRecord.Name = "headerRecord";
            this.headerRecord.Size = new System.Drawing.Size( 61, 17 );
            this.headerRecord.TabIndex = 53;
            this.headerRecord.Text = "Header";
            this.headerRecord.UseVisualStyleBackColor = true;
            // 
            // excelSheetList
            // 
            this.excelSheetList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.excelSheetList.Enabled = false;
            this.excelSheetList.FormattingEnabled = true;
            this.excelSheetList.Location = new System.Drawing.Point( 87, 55 );
            this.excelSheetList.Name = "excelSheetList";
            this.excelSheetList.Size = new System.Drawing.Size( 212, 21 );
            this.excelSheetList.TabIndex = 52;
            this.excelSheetList.SelectedIndexChanged += new System.EventHandler( this.excelSheetList_SelectedIndexChanged );
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 14, 58 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 67, 13 );
            this.label3.TabIndex = 51;
            this.label3.Text = "Excel Sheet:";
            // 
            // cardKeyFieldList
            // 
            this.cardKeyFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cardKeyFieldList.Enabled = false;
            this.cardKeyFieldList.FormattingEnabled = true;
            this.cardKeyFieldList.Location = new System.Drawing.Point( 102, 191 );
            this.cardKeyFieldList.Name = "cardKeyFieldList";
            this.cardKeyFieldList.Size = new System.Drawing.Size( 188, 21 );
            this.cardKeyFieldList.TabIndex = 50;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 14, 194 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 78, 13 );
            this.label4.TabIndex = 49;
            this.label4.Text = "Card Key Field:";
            // 
            // keyFieldList
            // 
            this.keyFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keyFieldList.Enabled = false;
            this.keyFieldList.FormattingEnabled = true;
            this.keyFieldList.Location = new System.Drawing.Point( 102, 164 );
            this.keyFieldList.Name = "keyFieldList";
            this.keyFieldList.Size = new System.Drawing.Size( 188, 21 );
            this.keyFieldList.TabIndex = 48;
            // 
            // keyFieldLabel
            // 
            this.keyFieldLabel.AutoSize = true;
            this.keyFieldLabel.Location = new System.Drawing.Point( 14, 167 );
            this.keyFieldLabel.Name = "keyFieldLabel";
            this.keyFieldLabel.Size = new System.Drawing.Size( 82, 13 );
            this.keyFieldLabel.TabIndex = 47;
            this.keyFieldLabel.Text = "Excel Key Field:";
            // 
            // selectFieldMatch
            // 
            this.selectFieldMatch.AutoSize = true;
            this.selectFieldMatch.Location = new System.Drawing.Point( 14, 84 );
            this.selectFieldMatch.Name = "selectFieldMatch";
            this.selectFieldMatch.Size = new System.Drawing.Size( 213, 13 );
            this.selectFieldMatch.TabIndex = 46;
            this.selectFieldMatch.Text = "Match Excel field to the database to update";
            // 
            // excelTable
            // 
            this.excelTable.ColumnModel = this.excelColumnModel;
            this.excelTable.Enabled = false;
            this.excelTable.FullRowSelect = true;
            this.excelTable.GridLines = XPTable.Models.GridLines.Both;
            this.excelTable.Location = new System.Drawing.Point( 17, 100 );
            this.excelTable.Name = "excelTable";
            this.excelTable.NoItemsText = "";
            this.excelTable.SelectionStyle = XPTable.Models.SelectionStyle.Grid;
            this.excelTable.Size = new System.Drawing.Size( 363, 47 );
            this.excelTable.TabIndex = 45;
            this.excelTable.TableModel = this.excelTableModel;
            // 
            // excelFile
            // 
            this.excelFile.Enabled = false;
            this.excelFile.Location = new System.Drawing.Point( 72, 18 );
            this.excelFile.Name = "excelFile";
            this.excelFile.ReadOnly = true;
            this.excelFile.Size = new System.Drawing.Size( 227, 20 );
            this.excelFile.TabIndex = 44;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 14, 21 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 55, 13 );
            this.label2.TabIndex = 42;
            this.label2.Text = "Excel File:";
            // 
            // excelFileSelectBtn
            // 
            this.excelFileSelectBtn.Enabled = false;
            this.excelFileSelectBtn.Location = new System.Drawing.Point( 305, 19 );
            this.excelFileSelectBtn.Name = "excelFileSelectBtn";
            this.excelFileSelectBtn.Size = new System.Drawing.Size( 28, 19 );
            this.excelFileSelectBtn.TabIndex = 43;
            this.excelFileSelectBtn.Text = "...";
            this.excelFileSelectBtn.UseVisualStyleBackColor = true;
            this.excelFileSelectBtn.Click += new System.EventHandler( this.excelFileSelectBtn_Click );
            // 
            // excelFileDialog
            // 
            this.excelFileDialog.CheckFileExists = false;
            this.excelFileDialog.DefaultExt = "txt";
            this.excelFileDialog.Filter = "Excel Files|*.xls|All files|*.*";
            this.excelFileDialog.Title = "Select excel file";
            // 
            // excelUpdateBtn
            // 
            this.excelUpdateBtn.Enabled = false;
            this.excelUpdateBtn.Location = new System.Drawing.Point( 319, 189 );
            this.excelUpdateBtn.Name = "excelUpdateBtn";
            this.excelUpdateBtn.Size = new System.Drawing.Size( 71, 23 );
            this.excelUpdateBtn.TabIndex = 5;
            this.excelUpdateBtn.Text = "Update";
            this.excelUpdateBtn.UseVisualStyleBackColor = true;
            this.excelUpdateBtn.Click += new System.EventHandler( this.excelUpdateBtn_Click );
            // 
            // Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 420, 666 );
            this.Controls.Add( this.excelUpdateGroupBox );
            this.Controls.Add( this.progress );
            this.Controls.Add( this.imageTest );
            this.Controls.Add( this.emptyFieldGroupBox );
            this.Controls.Add( this.Exit );
            this.Controls.Add( this.duplicateBox );
            this.Controls.Add( this.missingPhotoBox );
            this.Controls.Add( this.auditGroupBox );
            this.Controls.Add( this.inputGroupBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "Update";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.inputGroupBox.ResumeLayout( false );
            this.inputGroupBox.PerformLayout();
            this.emptyFieldGroupBox.ResumeLayout( false );
            this.emptyFieldGroupBox.PerformLayout();
            this.auditGroupBox.ResumeLayout( false );
            this.auditGroupBox.PerformLayout();
            this.missingPhotoBox.ResumeLayout( false );
            this.duplicateBox.ResumeLayout( false );
            this.duplicateBox.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imageTest ) ).EndInit();
            this.excelUpdateGroupBox.ResumeLayout( false );
            this.excelUpdateGroupBox.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.excelTable ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox inputGroupBox;
        private System.Windows.Forms.ListBox cardDesigns;
        private System.Windows.Forms.Label designLabel;
        private System.Windows.Forms.Button EmptyFieldSearch;
        private System.Windows.Forms.GroupBox emptyFieldGroupBox;
        /// <summary>
        /// fieldsList, duplicateFields and cardKeyFieldList are all filled by ReadQuateNiaFields
        /// from the same FIELDCONFIG rows.
        /// </summary>
        private System.Windows.Forms.ComboBox fieldsList;
        private System.Windows.Forms.Label fieldLabel;
        private System.Windows.Forms.Button ReadCardDesignField;
        private System.Windows.Forms.Label auditFileLabel;
        private System.Windows.Forms.Button auditFileSelectButton;
        /// <summary>
        /// Hidden in the designer, together with the auditFile text box and picker it contains.
        /// </summary>
        private System.Windows.Forms.GroupBox auditGroupBox;
        private System.Windows.Forms.TextBox auditFile;
        private System.Windows.Forms.OpenFileDialog openAuditFileDialog;
        private System.Windows.Forms.GroupBox missingPhotoBox;
        private System.Windows.Forms.Button searchNoPhotos;
        private System.Windows.Forms.GroupBox duplicateBox;
        private System.Windows.Forms.Button Exit;
        private System.Windows.Forms.ComboBox duplicateFields;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button duplicateSearch;
        /// <summary>
        /// Hidden picture box that IsPhotoPresent uses only to load each photo file.
        /// </summary>
        private System.Windows.Forms.PictureBox imageTest;
        /// <summary>
        /// Read-only status line that the workers update through ProgressUpdate and clear when they
        /// finish.
        /// </summary>
        private System.Windows.Forms.TextBox progress;
        private System.Windows.Forms.Button TestBtn;
        private System.Windows.Forms.GroupBox excelUpdateGroupBox;
        private System.Windows.Forms.TextBox excelFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button excelFileSelectBtn;
        private System.Windows.Forms.OpenFileDialog excelFileDialog;
        /// <summary>
        /// Lists the selected sheet's column names; its selection becomes the Excel key field of
        /// the update.
        /// </summary>
        private System.Windows.Forms.ComboBox keyFieldList;
        private System.Windows.Forms.Label keyFieldLabel;
        private System.Windows.Forms.ComboBox cardKeyFieldList;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label selectFieldMatch;
        /// <summary>
        /// Its two columns are added in Initialise, and its row model is reset to one empty row on
        /// each sheet change.
        /// </summary>
        private XPTable.Models.Table excelTable;
        private XPTable.Models.ColumnModel excelColumnModel;
        private XPTable.Models.TableModel excelTableModel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox excelSheetList;
        /// <summary>
        /// Sets HDR in the Excel connection strings and is copied into
        /// excelThreadParams.headerRecord when an update starts.
        /// </summary>
        private System.Windows.Forms.CheckBox headerRecord;
        private System.Windows.Forms.Button excelUpdateBtn;
    }
}
