/*
 * Holds the shared fixture and helpers of the partial ImportTests class, together with tests of
 * CSV input, SQL logon, photo choices, window buttons and saved field matches. xUnit builds a new
 * instance for each test, so the constructor resets the sample through its setup script and
 * removes the previous audit. It also clears the recorded message texts, shows a fresh Import form
 * and points the form's audit file at the sample. The helpers drive the form in a user's order: an
 * input (ChooseCsv), an output table (ChooseTable), grid matches (Match) and image choices
 * (ChoosePhotos). Import then clicks the button and pumps messages until the closing message, and
 * Rows flattens the selected rows into strings for short asserts.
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

public partial class ImportTests : IDisposable
{
    private readonly Import form;
    private readonly string audit = Path.Combine(Ui.Sample, "import-audit.txt");
    private readonly string output = Path.Combine(Ui.Sample, "photos", "out");

    /// <summary>The Import form on the sample data, started in the sample folder.</summary>
    public ImportTests()
    {
        Ui.ResetSample();
        // Deleting the old audit makes its first line read back belong to this test's import.
        File.Delete(audit);
        Ui.Messages.Clear();
        // Created here because tests set photoDirectory to this folder.
        Directory.CreateDirectory(output);
        form = new Import();
        // Shown so that PerformClick on its buttons takes effect; PerformClick does nothing on a
        // button that cannot be selected.
        form.Show();
        Ui.Control<TextBox>(form, "auditFile").Text = audit;
    }

    public void Dispose()
    {
        form.Dispose();
        // Removes the CardInfo.ini that the sample setup lays at this system path.
        File.Delete("/usr/share/quateNia/Ini/CardInfo.ini");
    }

    /// <summary>Writes a CSV file in the sample folder and does what fileSelect_Click does after its dialog.</summary>
    private void ChooseCsv(params string[] lines)
    {
        // A random name gives each call its own file, so a second CSV in one test never overwrites
        // the first.
        string file = Path.Combine(Ui.Sample, Path.GetRandomFileName() + ".csv");
        File.WriteAllLines(file, lines);
        Ui.Control<TextBox>(form, "csvFile").Text = file;
        // ReadCSVHeader is private and reached by reflection; it fills the grid and csvValues from
        // the header line.
        Ui.Call(form, "ReadCSVHeader");
        ComboBox keyColumn = Ui.Control<ComboBox>(form, "csvKeyColumnValue");
        // The key column box is refilled with the header values, so a test can pick a column such
        // as "Last" as the key.
        keyColumn.Items.Clear();
        foreach (string value in Ui.Get<List<string>>(form, "csvValues"))
        {
            keyColumn.Items.Add(value);
        }
    }

    private void ChooseTable()
    {
        Ui.Control<TextBox>(form, "sqlDBName").Text = "quateNia";
        // Listing needs the database name first; selecting Staff afterwards fills tableValues, the
        // grid's output choices.
        Ui.Control<Button>(form, "listTableButton").PerformClick();
        Ui.Control<ListBox>(form, "sqlTableList").SelectedItem = "Staff";
    }

    /// <summary>Picks output for the input field in the field-match grid.</summary>
    private void Match(string input, string output)
    {
        foreach (XPTable.Models.Row row in Ui.Get<XPTable.Models.TableModel>(form, "tableModel").Rows)
        {
            // Every row whose input cell equals input is set, and none if there is no such row;
            // passing "" clears a match.
            if (row.Cells[0].Text == input)
            {
                row.Cells[1].Text = output;
            }
        }
    }

    /// <summary>Answers the Photos And Signatures dialog with the given link fields and folders.</summary>
    private void ChoosePhotos(string photo, string photoDir, string photo2, string photo2Dir, string signature, string signatureDir)
    {
        Form dialog = null;
        // Done once the dialog has been seen and has closed again; the handler's work ends with
        // the dialog's own ImportButton.
        Ui.Run(() => Ui.Control<Button>(form, "photosListBtn").PerformClick(), () => dialog != null && !dialog.Visible, "OK", shown =>
        {
            dialog = shown;
            // Photo import is on when either photo field is given; a null field selects nothing in
            // its list.
            Ui.Control<CheckBox>(shown, "photoImport").Checked = photo != null || photo2 != null;
            // With the same-folder box off, photo2Directory is used as given.
            Ui.Control<CheckBox>(shown, "secondPhotoSameDir").Checked = false;
            Select(shown, "photoFieldList", photo);
            Select(shown, "photo2FieldList", photo2);
            Ui.Control<TextBox>(shown, "photoDirectory").Text = photoDir;
            Ui.Control<TextBox>(shown, "photo2Directory").Text = photo2Dir;
            Ui.Control<CheckBox>(shown, "signatureImport").Checked = signature != null;
            Select(shown, "signatureFieldList", signature);
            Ui.Control<TextBox>(shown, "signatureDirectory").Text = signatureDir;
            Ui.Control<Button>(shown, "ImportButton").PerformClick();
        });
    }

    private static void Select(Form dialog, string list, string item)
    {
        if (item != null)
        {
            Ui.Control<ListBox>(dialog, list).SelectedItems.Add(item);
        }
    }

    /// <summary>A click on the field-match grid, which enables Import for a card design output.</summary>
    private void ClickFieldMatch()
    {
        // OnClick is protected, so it is invoked by reflection to raise the grid's Click as a
        // user's click would; Control has no PerformClick.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Control<Control>(form, "fieldMatch"), new object[] { EventArgs.Empty });
    }

    /// <summary>Clicks Import and waits for the closing message.</summary>
    private string Import()
    {
        // Done once some message starts with "Added" and the form is enabled again; earlier
        // messages stay at lower indexes of Messages.
        Ui.Run(() => Ui.Control<Button>(form, "ImportButton").PerformClick(), () => Ui.Messages.Any(m => m.StartsWith("Added")) && form.Enabled, "OK");
        return Ui.Messages.Last();
    }

    private static string[] Rows(string sql, string source = "quateNia")
    {
        // Values are joined with "|", and a null or DBNull value becomes empty, so the row 5, Jo,
        // O'Neil with no department reads "5|Jo|O'Neil|".
        return Ui.Sql(source, sql).Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
    }

    [Fact]
    public void SqlOutputListsTablesAndTheirFields()
    {
        ChooseCsv("First,Last,Dept");
        ChooseTable();

        Assert.Equal(new object[] { "Staff" }, Ui.Control<ListBox>(form, "sqlTableList").Items.Cast<object>());
        // The leading "" is the blank choice; with CSV input, PSYS_SERIAL is offered as a target.
        Assert.Equal(new[] { "", "PSYS_SERIAL", "FirstName", "LastName", "Department", "TelNo", "Notes", "DOB" }, Ui.Get<List<string>>(form, "tableValues"));
        Assert.True(Ui.Control<Button>(form, "ImportButton").Enabled);

        // For any other source the serial is not offered.
        Ui.Control<RadioButton>(form, "cardDesignRadioBtn").Checked = true;
        // Clearing and reselecting the table makes the form build tableValues again for the new
        // source.
        Ui.Control<ListBox>(form, "sqlTableList").SelectedItem = null;
        Ui.Control<ListBox>(form, "sqlTableList").SelectedItem = "Staff";
        Assert.DoesNotContain("PSYS_SERIAL", Ui.Get<List<string>>(form, "tableValues"));
    }

    [Fact]
    public void SqlLogonKeepsTheDetailsUnlessCancelled()
    {
        Form shown = null;
        // Unchecking Windows authentication opens the logon dialog, where sa and secret are
        // entered and accepted.
        Ui.Run(() => Ui.Control<CheckBox>(form, "windowsAuthentication").Checked = false, () => shown != null && !shown.Visible, "OK", dialog =>
        {
            shown = dialog;
            Ui.Control<TextBox>(dialog, "username").Text = "sa";
            Ui.Control<TextBox>(dialog, "password").Text = "secret";
            Ui.Control<Button>(dialog, "OKBtn").PerformClick();
        });
        shown = null;
        // The second opening shows the saved user; the changed name is then cancelled, so the
        // saved details must remain.
        Ui.Run(() => Ui.Control<Button>(form, "SQLLogonBtn").PerformClick(), () => shown != null && !shown.Visible, "OK", dialog =>
        {
            shown = dialog;
            Assert.Equal("sa", Ui.Control<TextBox>(dialog, "username").Text);
            Ui.Control<TextBox>(dialog, "username").Text = "other";
            Ui.Control<Button>(dialog, "CancelBtn").PerformClick();
        });

        Assert.Equal("sa", form.saDetails.username);
        Assert.Equal("secret", form.saDetails.password);
        ChooseTable();
        Assert.Equal(new object[] { "Staff" }, Ui.Control<ListBox>(form, "sqlTableList").Items.Cast<object>());
    }

    [Fact]
    public void CsvToSqlInsertsEveryRowWithItsPhotosUnderTheNextFreeSerials()
    {
        string first = Path.Combine(Ui.Sample, "in");
        string second = Path.Combine(Ui.Sample, "in2");
        Ui.Image(Path.Combine(first, "hal.jpg"), Color.Red, ImageFormat.Jpeg);
        Ui.Image(Path.Combine(first, "ivy.jpg"), Color.Green, ImageFormat.Jpeg);
        Ui.Image(Path.Combine(second, "hal2.jpg"), Color.Blue, ImageFormat.Jpeg);
        // Hal's photos are named without an extension and Ivy's with one; Ivy has no second photo,
        // which is why three photos are copied, and her quoted department keeps its comma.
        ChooseCsv("First,Last,Dept,Photo,Photo2", "Hal,Hill,Legal,hal,hal2", "Ivy,Stone,\"R&D, Labs\",ivy.jpg,");
        ChooseTable();
        Match("First", "FirstName");
        Match("Last", "LastName");
        Match("Dept", "Department");
        ChoosePhotos("Photo", first, "Photo2", second, null, "");
        Ui.Control<TextBox>(form, "photoDirectory").Text = output;

        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        // Staff holds serials up to 4, so the new rows take 5 and 6.
        Assert.Equal(new[] { "5|Hal|Hill|Legal", "6|Ivy|Stone|R&D, Labs" }, Rows("SELECT PSYS_SERIAL, FirstName, LastName, Department FROM Staff WHERE PSYS_SERIAL > 4"));
        // a.jpg holds the first photo and b.jpg the second, both named by the serial.
        Assert.True(File.Exists(Ui.SerialFile(output, 5, "a.jpg")));
        Assert.True(File.Exists(Ui.SerialFile(output, 5, "b.jpg")));
        Assert.True(File.Exists(Ui.SerialFile(output, 6, "a.jpg")));
        string[] lines = File.ReadAllLines(audit);
        Assert.StartsWith("Importing records from", lines[0]);
        Assert.Equal(2, lines.Count(l => l.StartsWith("Added: CSV values:")));
        Assert.Equal(3, lines.Count(l => l.Contains("Copied photo sucessfully")));
    }

    [Fact]
    public void CsvOverwriteUpdatesTheRecordOfAnExistingKeyAndInsertsTheRest()
    {
        string first = Path.Combine(Ui.Sample, "in");
        Ui.Image(Path.Combine(first, "hal.jpg"), Color.Red, ImageFormat.Jpeg);
        // The updated record's photo already there is replaced.
        string photo = Ui.SerialFile(output, 1, "a.jpg");
        Ui.Image(photo, Color.Blue, ImageFormat.Jpeg);
        ChooseCsv("First,Last,Dept,Photo", "Hal,Smith,,hal", "Jo,O'Neil,,");
        ChooseTable();
        Match("First", "FirstName");
        Match("Last", "LastName");
        // LastName is the key, compared against the CSV's Last column: Hal Smith matches Ann Smith
        // at serial 1, while O'Neil matches no row and is inserted as 5.
        Ui.Control<ComboBox>(form, "csvKeyField").SelectedItem = "LastName";
        Ui.Control<ComboBox>(form, "csvKeyColumnValue").SelectedItem = "Last";
        ChoosePhotos("Photo", first, null, "", null, "");
        Ui.Control<TextBox>(form, "photoDirectory").Text = output;

        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        // Row 1 keeps its department Sales, since Dept is not matched in this import.
        Assert.Equal(new[] { "1|Hal|Smith|Sales", "5|Jo|O'Neil|" }, Rows("SELECT PSYS_SERIAL, FirstName, LastName, Department FROM Staff WHERE PSYS_SERIAL = 1 OR PSYS_SERIAL > 4"));
        Assert.Equal(5, Rows("SELECT * FROM Staff").Length);
        Assert.Equal(File.ReadAllBytes(Path.Combine(first, "hal.jpg")), File.ReadAllBytes(photo));
    }

    [Fact]
    public void CsvToCardDesignInsertsFromTheNextFreeSerialWithPhotosAndSignature()
    {
        // Capitals in the folder and file names, and an unmatched column before the matched ones.
        string images = Path.Combine(Ui.Sample, "in", "Pics");
        Ui.Image(Path.Combine(images, "Kim.jpg"), Color.Red, ImageFormat.Jpeg);
        Ui.Image(Path.Combine(images, "Kim2.JPG"), Color.Blue, ImageFormat.Jpeg);
        File.WriteAllText(Path.Combine(images, "Kim.sig"), "signature");
        // "Kim" without an extension finds Kim.jpg, "Kim2.JPG" keeps its capitals, and Ref is left
        // unmatched.
        ChooseCsv("Ref,First,Last,Photo,Photo2,Sig", "R1,Kim,Reed,Kim,Kim2.JPG,Kim.sig");
        Ui.Control<RadioButton>(form, "cardSelectBtn").Checked = true;
        Ui.Control<ListBox>(form, "cardList").SelectedItem = "Visitor Card";
        Match("First", "Forename");
        Match("Last", "Surname");
        ChoosePhotos("Photo", images, "Photo2", images, "Sig", images);
        ClickFieldMatch();

        Assert.Equal("Added 1 records to database. Failed 0 record(s)", Import());
        // CONTENTS holds serials 1 and 2, so Kim takes 3.
        Assert.Equal(new[] { "3|Kim|Reed" }, Rows("SELECT SMM_SERIAL, USERINFO2, USERINFO3 FROM CONTENTS WHERE SMM_SERIAL > 2", "VisitorCard.mdb"));
        string photos = Path.Combine(Ui.Sample, "photos", "visitor");
        Assert.True(File.Exists(Ui.SerialFile(photos, 3, "a.jpg")));
        Assert.True(File.Exists(Ui.SerialFile(photos, 3, "b.jpg")));
        Assert.Equal("signature", File.ReadAllText(Ui.SerialFile(photos, 3, ".sig")));
    }

    [Fact]
    public void CsvImportsPadAShortLineAndEndAtTheEndOfTheFile()
    {
        ChooseCsv("First,Last", "Lee,Park", "Mo,Ray");
        ChooseTable();
        Match("First", "FirstName");
        Match("Last", "LastName");
        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        // No column is matched to PSYS_SERIAL, so the rows are inserted with a null serial.
        Assert.Equal(new[] { "Lee|Park", "Mo|Ray" }, Rows("SELECT FirstName, LastName FROM Staff WHERE PSYS_SERIAL IS NULL"));

        // Cleared so that Import returns this run's closing message and not the previous one.
        Ui.Messages.Clear();
        // "Oz,Fox" is shorter than the header, so its missing columns are padded empty; the last
        // line must still be read at the end of the file.
        ChooseCsv("First,Last,Company,Notes,Ref", "Ned,Cole,Acme,x,1", "Oz,Fox", "Pam,Gray,Initech,y,3");
        Ui.Control<RadioButton>(form, "cardSelectBtn").Checked = true;
        Ui.Control<ListBox>(form, "cardList").SelectedItem = "Visitor Card";
        Match("First", "Forename");
        Match("Last", "Surname");
        Match("Company", "Company");
        ClickFieldMatch();
        Assert.Equal("Added 3 records to database. Failed 0 record(s)", Import());
        Assert.Equal(new[] { "3|Ned|Cole|Acme", "4|Oz|Fox|", "5|Pam|Gray|Initech" }, Rows("SELECT SMM_SERIAL, USERINFO2, USERINFO3, USERINFO4 FROM CONTENTS WHERE SMM_SERIAL > 2", "VisitorCard.mdb"));
    }

    [Fact]
    public void PhotoChoicesKeepASecondPhotoFieldAloneAtIndexOne()
    {
        ChooseCsv("First,Ref,Dept");
        // Only a second photo field is chosen.
        ChoosePhotos(null, "", "Ref", "/photos2", null, "");

        // The first slot stays "", so the second photo keeps index 1 in both arrays.
        Assert.Equal(new[] { "", "Ref" }, form.photoImportFields);
        Assert.Equal(new[] { "", "/photos2" }, form.photoImportDirectory);
        Assert.Empty(form.signatureImportFields);
    }

    [Fact]
    public void MinimiseAndCancel()
    {
        Ui.Control<Button>(form, "mininise").PerformClick();
        Assert.Equal(FormWindowState.Minimized, form.WindowState);

        // The confirmation box is modal, so act returns only after the timer has answered it;
        // answering No keeps the form and Yes disposes of it.
        Ui.Run(() => Ui.Control<Button>(form, "CancelButton").PerformClick(), () => true, "No");
        Assert.False(form.IsDisposed);
        Ui.Run(() => Ui.Control<Button>(form, "CancelButton").PerformClick(), () => form.IsDisposed, "Yes");
    }

    /// <summary>Clicks a button whose handler opens a file dialog, and accepts file in Mono's dialog.</summary>
    private void WithFile(string button, FileDialog fileDialog, string file)
    {
        // FileName is set first so that the dialog opens on file and only its Save or Open button
        // needs clicking.
        fileDialog.FileName = file;
        Form dialog = null;
        Ui.Run(() => Ui.Control<Button>(form, button).PerformClick(), () => dialog != null && !dialog.Visible, "OK", shown =>
        {
            dialog = shown;
            shown.Controls.Cast<Control>().OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        });
    }

    [Fact]
    public void FieldMatchesAreSavedAndLoadedAgain()
    {
        ChooseCsv("First,Last,Dept");
        ChooseTable();
        Match("First", "FirstName");
        Match("Dept", "Department");
        string file = Path.Combine(Ui.Sample, "matches.csv");
        WithFile("saveMatches", Ui.Get<SaveFileDialog>(form, "saveMatchFileDialog"), file);
        // One "input,output," line per matched row, ending with CRLF; the unmatched Last row is
        // not written.
        Assert.Equal("First,FirstName,\r\nDept,Department,\r\n", File.ReadAllText(file));

        // Appends a match for Last whose output is not among Staff's fields.
        File.AppendAllText(file, "Last,Unknown,\r\n");
        Match("First", "");
        Match("Dept", "");
        WithFile("loadMatches", Ui.Get<OpenFileDialog>(form, "matchesFileDialog"), file);
        // After loading, First and Dept are restored, and the Last row stays empty although the
        // file pairs it with Unknown.
        Assert.Equal(new[] { "FirstName", "", "Department" }, Ui.Get<XPTable.Models.TableModel>(form, "tableModel").Rows.Select(r => r.Cells[1].Text));
    }
}
