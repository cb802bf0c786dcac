/*
 * Shows the rows of a search result in a read-only grid, with the photo of the selected row beside
 * it, and lets the user mark rows for deletion and then delete them. Initialise binds the first
 * table of the given DataSet and reads the card's database path and photo folder from an INI file.
 * Deleting rows in the grid only adds their PSYS_SERIAL values to deletedData; nothing leaves disk
 * or database until Close && Delete starts DeleteThread on a worker thread. That thread removes
 * each marked serial's photo and its rows in the ODBC table and the card's RECORDS table, posting
 * UI changes back through BeginInvoke, and then closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Data.Odbc;
using System.Data.OleDb;

namespace quateNia.Tools
{
    public partial class Results : Form
    {
        /// <summary>
        /// Signatures for FormClose, FormEnable and ProgressUpdate, so DeleteThread can post them
        /// to the UI thread through BeginInvoke.
        /// </summary>
        private delegate void FormCloseDelegate();
        private delegate void FormEnableDelegate(bool enabled);
        private delegate void ProgressUpdateDelegate(string text);
        /// <summary>
        /// One-shot timer whose callback signals timeEvent; it exists only while WaitForUpdateEvent
        /// is blocked and is null otherwise.
        /// </summary>
        private System.Threading.Timer waitTimer;
        /// <summary>
        /// Sits between the grid and the DataTable handed to Initialise.
        /// </summary>
        BindingSource bindingSource = new BindingSource();
        /// <summary>
        /// Path of the card's Access database, read from the DBQ key; DeleteThread opens it with
        /// the Jet OLE DB provider.
        /// </summary>
        private string designCardName = "";
        /// <summary>
        /// Folder holding each record's photo, whose file name is built from the serial plus an
        /// a.jpg ending.
        /// </summary>
        private string photoDirectory = "";
        private string designDatabase = "";
        /// <summary>
        /// Name of the card's table in that database, built by Initialise as RECORDS_ plus the card
        /// name with spaces turned into underscores.
        /// </summary>
        private string sysRecordsTableName = "";
        /// <summary>
        /// ODBC data source name; DeleteThread connects with DSN= followed by this value.
        /// </summary>
        private string odbcName = "";
        private int nRowsToDelete = -1;
        /// <summary>
        /// Worker that runs DeleteThread, so the file and database work does not block the UI
        /// thread.
        /// </summary>
        private Thread processThread;
        /// <summary>
        /// Created unsignalled; set by the timer callback and consumed by WaitOne in
        /// WaitForUpdateEvent.
        /// </summary>
        private AutoResetEvent timeEvent = new AutoResetEvent(false);
        /// <summary>
        /// PSYS_SERIAL values of the rows the user has deleted from the grid, each kept once, in
        /// the order they were marked; DeleteThread processes them in that order.
        /// </summary>
        private List<int> deletedData = new List<int>();
        /// <summary>
        /// Table in the ODBC source from which marked serials are also deleted; a null value is
        /// treated as an empty name.
        /// </summary>
        private string sqlTableName = "";

        public Results()
        {
            InitializeComponent();
            // Starts with the placeholder image so the picture box shows it until a photo is
            // loaded.
            photo.Image = photo.InitialImage;
        }

        /// <summary>
        /// Runs on the UI thread when posted by DeleteThread; sets the status line under the grid.
        /// </summary>
        private void ProgressUpdate(string text)
        {
            progress.Text = text;
        }

        /// <summary>
        /// Disabling the whole form blocks input to every control while DeleteThread works.
        /// </summary>
        private void FormEnable(bool enabled)
        {
            Enabled = enabled;    
        }

        private void FormClose()
        {
            Close();
        }

        /// <summary>
        /// Blocks the calling thread until a timer fires about 1 ms later: the timer is due in 1 ms
        /// with period 0, so its callback runs once and sets timeEvent, which releases WaitOne.
        /// DeleteThread calls it after posting a status update; any exception is swallowed.
        /// </summary>
        private void WaitForUpdateEvent()
        {
            try
            {
                waitTimer = new System.Threading.Timer(new TimerCallback(wait), null, 1, 0);
                timeEvent.WaitOne();
                timeEvent.Reset();
                waitTimer.Dispose();
                waitTimer = null;
            }
            catch (Exception)
            {
            }
        }

        private void wait(object o)
        {
            timeEvent.Set();
        }

        // Called to initialise the records dialog.
        // The cardInfo is the Design Card Manager's informational file; and the cardName is the record we wish to inspect
        // from that file. The ODBC and the SQL table name permit database deletions to be performed.
        public void Initialise(DataSet data, string cardInfo, string cardName, string odbc, string tableName)
        {
            odbcName = odbc;
            sqlTableName = tableName;

            // Card settings live in the section named after the card plus .info; for example card
            // Staff reads section Staff.info for its DBQ and PhotoDirectory keys.
            IniFile cnf = new IniFile(cardInfo);
            string sectionName = string.Format("{0}.info", cardName);
            designCardName = cnf.IniReadValue(sectionName, "DBQ");
            photoDirectory = cnf.IniReadValue(sectionName, "PhotoDirectory");
            // A card named Staff List gives RECORDS_Staff List, then RECORDS_Staff_List after the
            // space replacement.
            sysRecordsTableName = string.Format("RECORDS_{0}", cardName);
            sysRecordsTableName = sysRecordsTableName.Replace(' ', '_');

            // Only the first table of the DataSet is shown; it needs a PSYS_SERIAL column for
            // photos and deletions to work.
            DataTable table = data.Tables[0];
            bindingSource.DataSource = table;
            dataGridView.DataSource = bindingSource;
            // The grid does not allow added rows, so RowCount is the number of data rows.
            records.Text = string.Format("# Records: {0} ", dataGridView.RowCount.ToString()) ;
            // Selecting the first row and loading its photo gives the dialog an initial preview.
            dataGridView.Rows[0].Selected = true;
            ViewSelectedPhoto();
        }
  
        private void Delete_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Are you sure you wish to delete these entries?", "Record Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Loads the photo for the single selected row; with zero or several rows selected, or on
        /// any failure (null cell, serial not stored as an int, missing or unreadable file), the
        /// placeholder image is shown instead.
        /// </summary>
        private void ViewSelectedPhoto()
        {
            if (dataGridView.SelectedRows.Count == 1)
            {
                int psys_serial = 0;

                try
                {
                    DataGridViewRow selectedRow = dataGridView.SelectedRows[0];
                    string value = selectedRow.Cells["PSYS_SERIAL"].Value.ToString();
                    // The unboxing cast only succeeds if the cell holds a boxed int; any other
                    // type throws and lands in the catch.
                    psys_serial = (int)selectedRow.Cells["PSYS_SERIAL"].Value;

                    // The path is photoDirectory, a backslash, the name Utils gives for the
                    // serial, then a.jpg; DeleteThread builds the same path to remove the file.
                    string photoFullName = string.Format("{0}\\{1}{2}", photoDirectory, Utils.SerialNumberToPhotoFileName(psys_serial), "a.jpg");
                    photo.Load(Path.GetFullPath(photoFullName));
                }
                catch (Exception)
                {
                    photo.Image = photo.InitialImage;
                }
            }
            else
            {
                photo.Image = photo.InitialImage;
            }
        }

        /// <summary>
        /// After confirmation the deletions run on a new thread; the dialog closes when that thread
        /// finishes, whether or not any rows were marked.
        /// </summary>
        private void CloseBtn_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Are you sure you wish to exit the dialog?", "Results", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Yes)
            {
                try
                {
                    processThread = new Thread(new ThreadStart(this.DeleteThread));
                    processThread.Start();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Worker-thread body. With an empty deletedData it runs only the final block, which
        /// re-enables the form, clears the status line and closes the dialog. Otherwise it disables
        /// the form, opens both connections, deletes each marked serial and reports failures in one
        /// message box.
        /// </summary>
        private void DeleteThread()
        {
            try
            {
                // Only try to delete if a least one row has been selected for deletion.
                if (deletedData.Count > 0)
                {
                    // On the worker thread InvokeRequired is true, so the change is queued on the
                    // UI thread rather than made here; the direct branch covers a call made on the
                    // UI thread.
                    if (InvokeRequired)
                    {
                        object[] pList = { false };
                        BeginInvoke(new FormEnableDelegate(FormEnable), pList);
                    }
                    else
                    {
                        Enabled = false;
                    }

                    string label = "";

                    if (InvokeRequired)
                    {
                        object[] pList = { "" };
                        BeginInvoke(new ProgressUpdateDelegate(ProgressUpdate), pList);
                    }
                    else
                    {
                        ProgressUpdate("");
                    }

                    WaitForUpdateEvent();

                    OdbcConnection odbcConnection = null;
                    OleDbConnection dataConnection = null;

                    // Now delete the selected rows.
                    try
                    {
                        string connectionString = "";

                        // For flat file and ODBC delivered data, it is no longer Microsoft Access and needs to be in the SYS_RECORDS table
                        connectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0};", designCardName);
                        // The card database connection opens before the ODBC one. If either open
                        // fails, the loop never runs, nothing is deleted and the reason is shown.
                        dataConnection = new OleDbConnection(connectionString);
                        dataConnection.Open();

                        connectionString = string.Format("DSN={0};", odbcName);
                        odbcConnection = new OdbcConnection(connectionString);
                        odbcConnection.Open();

                        string failures = "";
                        // Example: marked serials 12 and 40 show the status lines Deleting record
                        // 12. and Deleting record 40. in that order.
                        for (int i = 0 ; i < deletedData.Count ; i++)
                        {
                            int psys_serial = deletedData[i];
                            label = string.Format("Deleting record {0}.", psys_serial.ToString());

                            if (InvokeRequired)
                            {
                                object[] pList = { label };
                                BeginInvoke(new ProgressUpdateDelegate(ProgressUpdate), pList);
                            }
                            else
                            {
                                ProgressUpdate(label);
                            }

                            WaitForUpdateEvent();

                            // For each serial the photo file goes first, then the ODBC row, then
                            // the card database row. A failure deleting the photo skips both row
                            // deletes for that serial through the outer catch, and the loop moves
                            // on to the next one. Each failure is listed after the loop.
                            string photoFullName = string.Format("{0}\\{1}{2}", photoDirectory, Utils.SerialNumberToPhotoFileName(psys_serial), "a.jpg");
                            try
                            {
                                FileInfo fi = new FileInfo(photoFullName);
                                if (fi.Exists)
                                {
                                    // A photo that does not exist is skipped without error, so the
                                    // row deletes still run.
                                    fi.Delete();
                                }

                                try
                                {
                                    OdbcDataAdapter daDeleteRow = new OdbcDataAdapter();
                                    daDeleteRow.DeleteCommand = new OdbcCommand();
                                    daDeleteRow.DeleteCommand.Connection = odbcConnection;
                                    daDeleteRow.DeleteCommand.CommandType = System.Data.CommandType.Text;
                                    // The table name goes inside brackets with each ] doubled, so
                                    // a name like a]b becomes [a]]b]; the serial is an int and is
                                    // written as a plain number.
                                    daDeleteRow.DeleteCommand.CommandText = string.Format("DELETE FROM [{0}] WHERE [PSYS_SERIAL] = {1}", (sqlTableName ?? "").Replace("]", "]]"), psys_serial);
                                    daDeleteRow.DeleteCommand.ExecuteNonQuery();
                                    daDeleteRow.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    // An ODBC failure is recorded but does not stop the card
                                    // database delete for the same serial.
                                    failures += string.Format("Record {0}: {1}\n", psys_serial, ex.Message);
                                }

                                try
                                {
                                    OleDbDataAdapter daDeleteRow = new OleDbDataAdapter();
                                    daDeleteRow.DeleteCommand = new OleDbCommand();
                                    daDeleteRow.DeleteCommand.Connection = dataConnection;
                                    daDeleteRow.DeleteCommand.CommandType = System.Data.CommandType.Text;
                                    // Same statement against the card's RECORDS table over the Jet
                                    // connection.
                                    daDeleteRow.DeleteCommand.CommandText = string.Format("DELETE FROM [{0}] WHERE [PSYS_SERIAL] = {1}", sysRecordsTableName.Replace("]", "]]"), psys_serial);
                                    daDeleteRow.DeleteCommand.ExecuteNonQuery();
                                    daDeleteRow.Dispose();
                                }
                                catch (Exception ex)
                                {
                                    failures += string.Format("Record {0}: {1}\n", psys_serial, ex.Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                failures += string.Format("Record {0}: {1}\n", psys_serial, ex.Message);
                            }
                        }
                        // One line per failure, each prefixed with its serial, so a serial can
                        // appear twice when both row deletes fail.
                        if (failures.Length > 0)
                        {
                            MessageBox.Show("Failed to delete these records.\n\nReason:\n\n" + failures, "Results", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached when opening either connection fails, before any serial is
                        // processed.
                        MessageBox.Show("Failed to delete the records.\n\nReason:\n\n" + ex.Message, "Results", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Runs on success or failure; either connection may still be null if the
                        // failure came before it was created.
                        if (dataConnection != null)
                        {
                            if (dataConnection.State != ConnectionState.Closed)
                            {
                                dataConnection.Close();
                                dataConnection.Dispose();
                            }
                        } 
                        if (odbcConnection != null)
                        {
                            if (odbcConnection.State != ConnectionState.Closed)
                            {
                                odbcConnection.Close();
                                odbcConnection.Dispose();
                            }
                        } 
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs however the work ended: the form is re-enabled, the status line cleared,
                // and after the short wait the dialog closes.
                if (InvokeRequired)
                {
                    object[] pList = { true };
                    BeginInvoke(new FormEnableDelegate(FormEnable), pList);
                }
                else
                {
                    Enabled = true;
                }
               
                if (InvokeRequired)
                {
                    object[] pList = { "" };
                    BeginInvoke(new ProgressUpdateDelegate(ProgressUpdate), pList);
                }
                else
                {
                    ProgressUpdate("");
                }

                WaitForUpdateEvent();
                
                if (InvokeRequired)
                {
                    BeginInvoke(new FormCloseDelegate(FormClose));
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Closes without running DeleteThread, so serials in deletedData are dropped and nothing
        /// on disk or in either database changes.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show("Are you sure you wish to exit the dialog and discard any record deletions?", "Results", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Yes)
            {
                Close();
            }
        }

        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            ViewSelectedPhoto();
        }

        private void dataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Asks first, with No as the default button.
            if (e.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                DialogResult dialogResult = MessageBox.Show("Are you sure you wish to delete the records?", "Results", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (dialogResult != DialogResult.Yes)
                {
                    // Declining marks the key as handled and suppresses it so the grid does not
                    // act on it.
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    // Mono's grid deletes on this key whatever Handled says: barred for this key press only.
                    dataGridView.AllowUserToDeleteRows = false;
                    // BeginInvoke runs after the current message has been handled, which is what
                    // restores deletion once this key press is over.
                    BeginInvoke((MethodInvoker)delegate { dataGridView.AllowUserToDeleteRows = true; });
                }
                else
                {
                    ViewSelectedPhoto();
                    // Mono's grid removes the rows without raising UserDeletingRow, so they are
                    // marked here; the handler skips a serial already marked.
                    foreach (DataGridViewRow row in dataGridView.SelectedRows)
                    {
                        dataGridView_UserDeletingRow(dataGridView, new DataGridViewRowCancelEventArgs(row));
                    }
                }
            }
        }

        /// <summary>
        /// Adds the row's serial to deletedData unless already there, so a row reported both by the
        /// KeyDown loop and by the grid's own event is counted once; it never cancels the removal.
        /// A row whose serial is null or not an int is left unmarked. The preview is reset because
        /// the shown photo may belong to the removed row.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            try
            {
                DataGridViewRow selectedRow = e.Row;
                string value = selectedRow.Cells["PSYS_SERIAL"].Value.ToString();
                int psys_serial = (int)selectedRow.Cells["PSYS_SERIAL"].Value;

                if (!deletedData.Contains(psys_serial))
                {
                    deletedData.Add(psys_serial);
                }
                photo.Image = photo.InitialImage;
            }
            catch (Exception)
            {
            }
        }
    }
}
