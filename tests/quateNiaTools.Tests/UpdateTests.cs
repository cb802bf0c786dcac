/*
 * Drives the Update form through its controls on the sample data. It checks the searches, the
 * Results dialog's deletions, the Excel update and Exit against the databases, the photo files,
 * Audit.txt and the recorded messages. The constructor resets the sample, removes Audit.txt and
 * clears the messages, then picks the Staff Card design and reads its fields. Every test therefore
 * starts from the same four Staff records. Buttons are clicked under Ui.Run with an answer string
 * and a callback that receives the dialog shown, and Ui.Sql then queries the data sources to see
 * what changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using quateNia.Tools;
using Xunit;

public class UpdateTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each Fact, so the constructor and Dispose bracket every test
    /// with its own form.
    /// </summary>
    private readonly Update form;
    /// <summary>
    /// Folder under which Ui.SerialFile places each staff serial's photo.
    /// </summary>
    private readonly string photos = Path.Combine(Ui.Sample, "photos", "staff");

    /// <summary>The Update form on the sample data, with design "Staff Card" chosen and its fields read.</summary>
    public UpdateTests()
    {
        Ui.ResetSample();
        // Removed so the Excel update tests assert on an audit file written only during their own
        // run.
        File.Delete(Path.Combine(Ui.Sample, "Audit.txt"));
        Ui.Messages.Clear();
        form = new Update();
        form.Show();
        // Choosing the design and then reading its fields fills the field lists that the searches
        // and the Excel update pick from.
        Ui.Control<ListBox>(form, "cardDesigns").SelectedItem = "Staff Card";
        Ui.Control<Button>(form, "ReadCardDesignField").PerformClick();
    }

    public void Dispose()
    {
        form.Dispose();
        File.Delete("/usr/share/quateNia/Ini/CardInfo.ini");
    }

    /// <summary>Starts a search and returns the serials the Results dialog lists, closing it with Cancel.</summary>
    private List<int> Search(string button, string list = null, string field = null)
    {
        // searchNoPhotos passes no list, since its search needs no field chosen.
        if (list != null)
        {
            Ui.Control<ComboBox>(form, list).SelectedItem = field;
        }
        // Stays null when the search ends with a message instead of a Results dialog, which
        // EmptyFieldSearchListsBlankAndNullFields checks with Assert.Null.
        List<int> found = null;
        Ui.Messages.Clear();
        // The wait ends on either outcome: the callback has read the grid, or a message was
        // recorded.
        Ui.Run(() => Ui.Control<Button>(form, button).PerformClick(), () => found != null || Ui.Messages.Count > 0, "Yes", dialog =>
        {
            found = Serials(dialog);
            Ui.Control<Button>(dialog, "CancelBtn").PerformClick();
        });
        // Returns only once the form is enabled again, so the next search starts on an idle form.
        Ui.Pump(() => form.Enabled);
        return found;
    }

    private static List<int> Serials(Form results)
    {
        // Serials are sorted so tests compare ascending lists whatever order the grid shows.
        return Ui.Control<DataGridView>(results, "dataGridView").Rows.Cast<DataGridViewRow>()
            .Select(r => (int)r.Cells["PSYS_SERIAL"].Value).OrderBy(s => s).ToList();
    }

    [Fact]
    public void ChoosingADesignReadsItsTableAndFields()
    {
        Assert.Equal("Staff", Ui.Get<string>(form, "sqlTableName"));
        Assert.Equal("quateNia", Ui.Get<string>(form, "odbcName"));
        Assert.Equal(new object[] { "FirstName", "LastName", "Department" }, Ui.Control<ComboBox>(form, "fieldsList").Items.Cast<object>());
        Assert.True(Ui.Control<ComboBox>(form, "duplicateFields").Enabled);
        Assert.True(Ui.Control<Button>(form, "searchNoPhotos").Enabled);
    }

    [Fact]
    public void EmptyFieldSearchListsBlankAndNullFields()
    {
        // Serials 2 and 3 have a blank or null Department; no LastName is empty, so the second
        // search ends with the message alone.
        Assert.Equal(new[] { 2, 3 }, Search("EmptyFieldSearch", "fieldsList", "Department"));

        Assert.Null(Search("EmptyFieldSearch", "fieldsList", "LastName"));
        Assert.Equal("No records with an empty field found", Ui.Messages.Last());
    }

    [Fact]
    public void MissingPhotoSearchListsRecordsWithoutARealPhoto()
    {
        // Only serial 1 gets a loadable photo, so 2, 3 and 4 of the four Staff records are listed.
        Ui.Image(Ui.SerialFile(photos, 1, "a.jpg"), Color.Red, ImageFormat.Jpeg);
        Assert.Equal(new[] { 2, 3, 4 }, Search("searchNoPhotos"));
    }

    [Fact]
    public void PhotoIsPresentOnlyWhenItLoadsAndIsNotAllOpaqueBlack()
    {
        string dir = Path.Combine(Ui.Sample, "photos", "rules");
        Ui.Image(Path.Combine(dir, "red.jpg"), Color.Red, ImageFormat.Jpeg);
        Ui.Image(Path.Combine(dir, "black.jpg"), Color.Black, ImageFormat.Jpeg);
        Ui.Image(Path.Combine(dir, "clear.png"), Color.FromArgb(0, 0, 0, 0), ImageFormat.Png);
        File.WriteAllText(Path.Combine(dir, "broken.jpg"), "not a photo");
        // Ui.Call invokes IsPhotoPresent by name with a backslash-joined path.
        Func<string, bool> present = name => (bool)Ui.Call(form, "IsPhotoPresent", dir + "\\" + name);

        // A fully transparent black PNG counts as present, while opaque black, a file that is not
        // an image and an absent file do not.
        Assert.True(present("red.jpg"));
        Assert.True(present("clear.png"));
        Assert.False(present("black.jpg"));
        Assert.False(present("broken.jpg"));
        Assert.False(present("missing.jpg"));
    }

    [Fact]
    public void SerialPathSplitsTheSevenHexDigits()
    {
        // 107187 is 0x1A2B3, padded to the seven hex digits 001A2B3 and split two, two, two, one,
        // with the last digit starting the file name.
        Assert.Equal("00/1A/2B/3a.jpg", Ui.SerialFile("", 107187, "a.jpg"));
        // Import's SerialNumberToPhotoFileName gives the same split with backslashes and no
        // extension, so the helper follows the program's layout.
        Assert.Equal("00\\1A\\2B\\3", Ui.Call(new Import(), "SerialNumberToPhotoFileName", 107187));
    }

    [Fact]
    public void DuplicateSearchListsNeighboursEqualButForCaseAndSpaces()
    {
        // Ann, "ann ", Bob, Carol: only the first two match a neighbour.
        Assert.Equal(new[] { 1, 2 }, Search("duplicateSearch", "duplicateFields", "FirstName"));
    }

    [Fact]
    public void ResultsDeletesTheMarkedRecordsOnCloseAndDelete()
    {
        // Serial 2 gets a blue photo 4 pixels wide so the dialog's picture box can be matched to
        // it and the file's removal seen.
        string photo = Ui.SerialFile(photos, 2, "a.jpg");
        Ui.Image(photo, Color.Blue, ImageFormat.Jpeg);
        Ui.Control<ComboBox>(form, "fieldsList").SelectedItem = "Department";
        bool shown = false;
        bool blank = false;
        Form results = null;
        // Waits until the Results dialog has been seen and hidden again, since closing it is what
        // performs the deletion.
        Ui.Run(() => Ui.Control<Button>(form, "EmptyFieldSearch").PerformClick(), () => results != null && !results.Visible, "Yes", dialog =>
        {
            results = dialog;
            PictureBox box = Ui.Control<PictureBox>(dialog, "photo");
            // True only if the selected row's photo loaded, recognised by its 4-pixel width.
            shown = box.Image != box.InitialImage && box.Image.Width == 4;
            // Row 0 (serial 2) is selected: the Delete key, answered Yes, marks it and blanks its photo.
            PressDelete(dialog);
            blank = box.Image == box.InitialImage;
            Ui.Control<Button>(dialog, "CloseBtn").PerformClick();
        });

        Assert.True(shown);
        Assert.True(blank);
        // After Close, serial 2's photo file, its Staff row and its RECORDS_Staff_Card row are all
        // gone.
        Assert.False(File.Exists(photo));
        Assert.Equal(new[] { "1", "3", "4" }, Ui.Sql("quateNia", "SELECT PSYS_SERIAL FROM Staff").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        Assert.Equal(3, RecordsRows());
    }

    [Fact]
    public void ResultsSaysWhyNothingWasDeletedWhenADatabaseDoesNotOpen()
    {
        string photo = Ui.SerialFile(photos, 2, "a.jpg");
        Ui.Image(photo, Color.Blue, ImageFormat.Jpeg);
        // Moving the design database away after a row is marked makes it fail to open when Close
        // deletes.
        string design = Path.Combine(Ui.Sample, "StaffCard.mdb");
        Ui.Control<ComboBox>(form, "fieldsList").SelectedItem = "Department";
        Form results = null;
        Ui.Run(() => Ui.Control<Button>(form, "EmptyFieldSearch").PerformClick(), () => results != null && !results.Visible, "Yes", dialog =>
        {
            results = dialog;
            PressDelete(dialog);
            File.Move(design, design + ".away");
            Ui.Control<Button>(dialog, "CloseBtn").PerformClick();
        });
        // Moved back outside the callback so the asserts and later tests see the whole sample.
        File.Move(design + ".away", design);

        Assert.StartsWith("Failed to delete the records.", Ui.Messages.Last());
        // Nothing is removed: the photo stays and Staff keeps all four rows.
        Assert.True(File.Exists(photo));
        Assert.Equal(4, Ui.Sql("quateNia", "SELECT PSYS_SERIAL FROM Staff").Rows.Count);
    }

    private static void PressDelete(Form results)
    {
        // OnKeyDown is protected on DataGridView, so reflection raises a Delete key press on the
        // grid as a keystroke would.
        typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Control<DataGridView>(results, "dataGridView"), new object[] { new KeyEventArgs(Keys.Delete) });
    }

    private static int RecordsRows()
    {
        // Counts rows in the design database's RECORDS_Staff_Card, the second store a delete must
        // reach.
        return Ui.Sql("StaffCard.mdb", "SELECT PSYS_SERIAL FROM RECORDS_Staff_Card").Rows.Count;
    }

    [Fact]
    public void ResultsCancelDeletesNothing()
    {
        Ui.Control<ComboBox>(form, "fieldsList").SelectedItem = "Department";
        bool kept = false;
        Form results = null;
        Ui.Run(() => Ui.Control<Button>(form, "EmptyFieldSearch").PerformClick(), () => results != null && !results.Visible, "Yes", dialog =>
        {
            results = dialog;
            // Answered No, the Delete key leaves the row in the grid and marks nothing.
            Ui.Answer = "No";
            PressDelete(dialog);
            // Both empty-Department rows remain and deletedData is still empty.
            kept = Ui.Control<DataGridView>(dialog, "dataGridView").Rows.Count == 2 && Ui.Get<List<int>>(dialog, "deletedData").Count == 0;
            // Runs pending messages between the two key presses.
            Application.DoEvents();
            Ui.Answer = "Yes";
            // This press, answered Yes, does mark a row, so the counts below show that Cancel
            // drops marks without deleting.
            PressDelete(dialog);
            Ui.Control<Button>(dialog, "CancelBtn").PerformClick();
        });

        Assert.True(kept);
        Assert.Equal(4, Ui.Sql("quateNia", "SELECT PSYS_SERIAL FROM Staff").Rows.Count);
        Assert.Equal(4, RecordsRows());
    }

    /// <summary>Chooses people.xls, sheet People, Excel column Dept for card column Department, keyed on Key and LastName.</summary>
    private void ChooseExcel(string cardKey)
    {
        Ui.Control<TextBox>(form, "excelFile").Text = Path.Combine(Ui.Root, "tests", "quateNiaTools.Tests", "people.xls");
        Ui.Call(form, "ReadExcelSheets");
        Ui.Control<ComboBox>(form, "excelSheetList").SelectedItem = "People$";
        // The first mapping row pairs Excel column Dept with card column Department.
        XPTable.Models.Row row = Ui.Get<XPTable.Models.TableModel>(form, "excelTableModel").Rows[0];
        row.Cells[0].Text = "Dept";
        row.Cells[1].Text = "Department";
        Ui.Control<ComboBox>(form, "keyFieldList").SelectedItem = "Key";
        if (cardKey != null)
        {
            Ui.Control<ComboBox>(form, "cardKeyFieldList").SelectedItem = cardKey;
        }
    }

    [Fact]
    public void ExcelUpdateSetsTheColumnOfRecordsWhoseTrimmedKeyMatches()
    {
        // Serials 1 and 3 hold the same key once trimmed and are the only ones updated, while 112
        // and 120 merely contain it.
        Ui.Sql("quateNia", "UPDATE Staff SET LastName = CASE PSYS_SERIAL WHEN 1 THEN '12' WHEN 2 THEN '112' WHEN 3 THEN '12 ' ELSE '120' END");
        ChooseExcel("LastName");
        string audit = Path.Combine(Ui.Sample, "Audit.txt");
        // Waits for the worker itself: reading Audit.txt while it writes would make its next write fail.
        Ui.Run(() => Ui.Control<Button>(form, "excelUpdateBtn").PerformClick(), () => !Ui.Get<System.Threading.Thread>(form, "processThread").IsAlive && form.Enabled);

        Assert.Equal(new[] { "Marketing", "", "Marketing", "Finance" }, Ui.Sql("quateNia", "SELECT Department FROM Staff ORDER BY PSYS_SERIAL").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        string[] lines = File.ReadAllLines(audit);
        Assert.Equal("Updating ODBC connnection 'quateNia' Table 'Staff'.", lines[0]);
        // The two update lines are compared sorted, so either order in the file passes.
        Assert.Equal(new[] { "Updated record 1: Set field 'Department' to 'Marketing'.", "Updated record 3: Set field 'Department' to 'Marketing'." }, lines.Skip(1).Take(2).OrderBy(l => l));
        Assert.Equal("Finished updating '2' records from 'quateNia'.", lines[3]);
        // A successful run records no message.
        Assert.Empty(Ui.Messages);

        // An audit file that cannot be written stops the run before any update, with its reason.
        Ui.Sql("quateNia", "UPDATE Staff SET Department = 'Old'");
        File.Delete(audit);
        // A directory at Audit.txt's path makes opening it for writing fail.
        Directory.CreateDirectory(audit);
        try
        {
            Ui.Run(() => Ui.Control<Button>(form, "excelUpdateBtn").PerformClick(), () => !Ui.Get<System.Threading.Thread>(form, "processThread").IsAlive && form.Enabled, "OK");
        }
        finally
        {
            // Deleted in finally so the directory never outlives a failed wait.
            Directory.Delete(audit);
        }
        Assert.StartsWith("Failed to update the database.", Ui.Messages[0]);
        // Serial 1 still holds 'Old', showing no update ran.
        Assert.Equal("Old", Ui.Sql("quateNia", "SELECT Department FROM Staff WHERE PSYS_SERIAL = 1").Rows[0][0]);
    }

    [Fact]
    public void ExcelUpdateWithAChoiceMissingDoesNothing()
    {
        // No card key is chosen, so clicking update must stop before any audit file is written.
        ChooseExcel(null);
        Ui.Control<Button>(form, "excelUpdateBtn").PerformClick();
        Application.DoEvents();

        Assert.False(File.Exists(Path.Combine(Ui.Sample, "Audit.txt")));
    }

    [Fact]
    public void ExitClosesOnlyOnYes()
    {
        // Answered No, Exit leaves the form open; answered Yes it is disposed, and the same
        // question is recorded both times.
        Ui.Run(() => Ui.Control<Button>(form, "Exit").PerformClick(), () => true, "No");
        Assert.False(form.IsDisposed);
        Ui.Run(() => Ui.Control<Button>(form, "Exit").PerformClick(), () => form.IsDisposed, "Yes");
        Assert.Equal(new[] { "Are you sure you wish to close the program?", "Are you sure you wish to close the program?" }, Ui.Messages);
    }
}
