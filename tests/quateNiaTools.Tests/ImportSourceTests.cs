/*
 * Tests the Import form with an InstantID database as input, read from an Access file or through
 * an ODBC data source, or with a card design as input. Output goes either to the Staff table of
 * the quateNia SQL source or to the CONTENTS table of the Visitor Card design. Each test sets the
 * form's controls in the order a user would: source, read fields, output table, field matches,
 * then image fields and folder. It then clicks Import through the Import helper and checks the
 * closing message, the rows read back with Rows, the image files laid out by serial, and the audit
 * file. The form, audit and output fields come from the constructor in ImportTests.cs, which
 * resets the sample before every test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>The Import form's InstantID and card design sources.</summary>
public partial class ImportTests
{
    /// <summary>
    /// The sample's InstantID Access file, used to choose the source and to check that the audit's
    /// first line names this path.
    /// </summary>
    private string InstantIDFile
    {
        get { return Path.Combine(Ui.Sample, "InstantID.mdb"); }
    }

    /// <summary>Chooses the InstantID Access file, as instantIDSelect_Click does after its dialog, and reads its fields.</summary>
    private void ChooseInstantIDFile()
    {
        // The source, the path and then the read are set in that order, as a user would set them;
        // the read fills the field-match grid with InstantID field names such as First Name.
        Ui.Control<RadioButton>(form, "instantIDRadioBtn").Checked = true;
        Ui.Control<TextBox>(form, "instantIDFile").Text = InstantIDFile;
        Ui.Control<Button>(form, "readFieldsBtn").PerformClick();
    }

    /// <summary>
    /// Matches four InstantID fields to Staff columns; the tests below read back exactly these
    /// columns.
    /// </summary>
    private void MatchInstantID()
    {
        Match("First Name", "FirstName");
        Match("Last Name", "LastName");
        Match("Date Of Birth", "DOB");
        Match("Telephone", "TelNo");
    }

    [Fact]
    public void InstantIDFileToSqlInsertsNewSerialsUpdatesTakenOnesAndSavesImages()
    {
        // Gus gets key 4, a serial Staff already holds, so his record becomes an update of row 4
        // while Fay's lands on the new row 5.
        Ui.Sql("InstantID", "UPDATE ID_Pro SET IS_KEY = '0000004' WHERE Text_1_25 = 'Gus'");
        ChooseInstantIDFile();
        ChooseTable();
        MatchInstantID();
        Ui.Control<ComboBox>(form, "photoFieldBox").SelectedItem = "Blob_1";
        Ui.Control<ComboBox>(form, "signatureField").SelectedItem = "Blob_2";
        Ui.Control<TextBox>(form, "photoDirectory").Text = output;

        // Record 4's photo is not written and the audit logs it as failed, yet the closing message
        // counts two added and none failed.
        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        // From the file source, DOB comes back as month,day,year text and TelNo keeps the whole
        // number, extension included.
        Assert.Equal(new[] { "4|Gus|Lake|06,15,1975|07700 900123", "5|Fay|Hill|01,31,1980|01234 567890 ext 12" },
            Rows("SELECT PSYS_SERIAL, FirstName, LastName, DOB, TelNo FROM Staff WHERE PSYS_SERIAL > 3 ORDER BY PSYS_SERIAL"));
        // The photo decoded from Blob_1 is saved under serial 5 at the sample image's width of 2
        // pixels.
        using (Bitmap photo = new Bitmap(Ui.SerialFile(output, 5, "a.jpg")))
        {
            Assert.Equal(2, photo.Width);
        }
        Assert.True(File.Exists(Ui.SerialFile(output, 5, "sig.jpg")));
        // No photo for serial 4, matching the failure line that the audit is checked for below.
        Assert.False(File.Exists(Ui.SerialFile(output, 4, "a.jpg")));
        string[] lines = File.ReadAllLines(audit);
        Assert.Contains("Failed: Record number '4'. Reason: 'Cannot read photo from database'", lines);
        Assert.StartsWith("Importing records from 'InstantID database " + InstantIDFile + "'", lines[0]);
    }

    [Fact]
    public void InstantIDFileToCardDesignInsertsOrUpdatesContents()
    {
        // Key 2 is already a CONTENTS serial, so Gus updates row 2 in place of Eve, while Fay goes
        // in as the new serial 5.
        Ui.Sql("InstantID", "UPDATE ID_Pro SET IS_KEY = '0000002' WHERE Text_1_25 = 'Gus'");
        ChooseInstantIDFile();
        // cardSelectBtn picks a card design as the output, and cardList names that design.
        Ui.Control<RadioButton>(form, "cardSelectBtn").Checked = true;
        Ui.Control<ListBox>(form, "cardList").SelectedItem = "Visitor Card";
        Match("First Name", "Forename");
        Match("Last Name", "Surname");
        Ui.Control<ComboBox>(form, "photoFieldBox").SelectedItem = "Blob_1";
        // Import is only enabled for a card design output after a click on the field-match grid.
        ClickFieldMatch();

        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        Assert.Equal(new[] { "1|Dan|Green", "2|Gus|Lake", "5|Fay|Hill" }, Rows("SELECT SMM_SERIAL, USERINFO2, USERINFO3 FROM CONTENTS ORDER BY SMM_SERIAL", "VisitorCard.mdb"));
        // The photo is copied to the design's own photo folder, since this test never sets
        // photoDirectory.
        Assert.True(File.Exists(Ui.SerialFile(Path.Combine(Ui.Sample, "photos", "visitor"), 5, "a.jpg")));
    }

    [Fact]
    public void InstantIDDsnToSqlWithLanladexKeepsTheLeadingTelephoneNumber()
    {
        Ui.Sql("InstantID", "UPDATE ID_Pro SET IS_KEY = '0000004' WHERE Text_1_25 = 'Fay'");
        // Through the DSN the text box holds the data source name, and the audit names the source
        // as "DSN=InstantID".
        Ui.Control<RadioButton>(form, "instantIDSQLRadioBtn").Checked = true;
        Ui.Control<TextBox>(form, "instantIDSQL").Text = "InstantID";
        Ui.Control<Button>(form, "readFieldsBtn").PerformClick();
        ChooseTable();
        MatchInstantID();
        // With LANLADEX, Fay's number is split at the extension; Gus, whose number has none, keeps
        // it whole with empty Notes.
        Ui.Control<ComboBox>(form, "customOptionsBox").SelectedItem = "LANLADEX";

        // Through the DSN, DOB reads back as yyyy-mm-dd, unlike the comma-separated text of the
        // file source.
        Assert.Equal("Added 2 records to database. Failed 0 record(s)", Import());
        // Fay's serial is taken: an update, where the rest of the number goes to Notes.
        Assert.Equal(new[] { "4|Fay|1980-01-31|01234 567890 |ext 12", "6|Gus|1975-06-15|07700 900123|" },
            Rows("SELECT PSYS_SERIAL, FirstName, DOB, TelNo, Notes FROM Staff WHERE PSYS_SERIAL > 3 ORDER BY PSYS_SERIAL"));
        string[] lines = File.ReadAllLines(audit);
        Assert.StartsWith("Importing records from 'InstantID database DSN=InstantID'", lines[0]);
        Assert.Contains("Finished importing '2' records from 'InstantID database DSN=InstantID'.", lines);
    }

    [Fact]
    public void InstantIDKeysMapToTheirFields()
    {
        // IDConfig is rewritten so the key-to-field mapping is checked on known rows, for example
        // key 52 to Date_2, 61 to Number_1, 46 to Text_46_255 and 76 to Memo_1.
        Ui.Sql("InstantID", "DELETE FROM IDConfig");
        Ui.Sql("InstantID", "INSERT INTO IDConfig VALUES ('1','1','T1',''), ('20','1','T20',''), ('21','1','T21',''), ('46','1','Acc',''), " +
            "('47','1','Sort',''), ('48','1','No48',''), ('52','1','D2',''), ('53','1','D3',''), ('54','1','D4',''), ('55','1','D5',''), " +
            "('61','1','N1',''), ('62','1','N2',''), ('71','1','No71',''), ('76','1','Memo',''), ('5','0','Off','0'), ('6','0','Extra','x')");
        ChooseInstantIDFile();

        IEnumerable fields = Ui.Get<IEnumerable>(form, "instantIDFieldValues");
        // Keys 21, 48, 71 and 5 give no field; key 6 is listed although its second value is '0',
        // and its row differs from key 5's only in the last value.
        Assert.Equal(new[] { "T1=Text_1_25", "T20=Text_20_25", "Acc=Text_46_255", "Sort=Text_47_255", "D2=Date_2", "D3=Date_3", "D4=Date_4",
            "D5=Date_5", "N1=Number_1", "N2=Number_2", "Memo=Memo_1", "Extra=Text_6_25" },
            fields.Cast<object>().Select(f => Ui.Get<string>(f, "name") + "=" + Ui.Get<string>(f, "fieldName")));
    }

    /// <summary>
    /// Chooses the Visitor Card design as the input and Staff as the output, with three matched
    /// fields.
    /// </summary>
    private void ChooseCardSource()
    {
        Ui.Control<RadioButton>(form, "cardDesignRadioBtn").Checked = true;
        Ui.Control<ComboBox>(form, "cardDesignList").SelectedItem = "Visitor Card";
        Ui.Control<Button>(form, "ReadCardDesignField").PerformClick();
        ChooseTable();
        Match("Forename", "FirstName");
        Match("Surname", "LastName");
        Match("Company", "Department");
        string photos = Path.Combine(Ui.Sample, "photos", "visitor");
        // A red photo and a signature file for design record 1 give the import images to copy.
        Ui.Image(Ui.SerialFile(photos, 1, "a.jpg"), Color.Red, ImageFormat.Jpeg);
        File.WriteAllText(Ui.SerialFile(photos, 1, ".sig"), "signature");
    }

    [Fact]
    public void CardDesignToSqlRenumbersTakenSerialsAndCopiesTheirImages()
    {
        ChooseCardSource();
        // With overwrite off, taken serials are renumbered: Ann keeps serial 1, and design records
        // 1 and 2 go to 5 and 6.
        Ui.Control<CheckBox>(form, "sqlOverwrite").Checked = false;
        Ui.Control<TextBox>(form, "photoDirectory").Text = output;

        Assert.Equal("Added 2 records to SQL database. Failed 0 record(s)", Import());
        Assert.Equal(new[] { "1|Ann|Smith|Sales", "5|Dan|Green|Acme", "6|Eve|Black|Initech" },
            Rows("SELECT PSYS_SERIAL, FirstName, LastName, Department FROM Staff WHERE PSYS_SERIAL = 1 OR PSYS_SERIAL > 4 ORDER BY PSYS_SERIAL"));
        // Design record 1's images, written under serial 1, are copied under its new serial 5.
        Assert.True(File.Exists(Ui.SerialFile(output, 5, "a.jpg")));
        Assert.Equal("signature", File.ReadAllText(Ui.SerialFile(output, 5, ".sig")));
        Assert.Contains("Added record '2' to SQL as record '6',", File.ReadAllLines(audit));
    }

    [Fact]
    public void CardDesignToSqlOverwritesTheSameSerial()
    {
        // sqlOverwrite keeps the form's default here, so design records 1 and 2 replace Staff rows
        // 1 and 2 and the row count stays 4.
        ChooseCardSource();
        Ui.Control<TextBox>(form, "photoDirectory").Text = output;
        // The photo already there is replaced.
        string photo = Ui.SerialFile(output, 1, "a.jpg");
        Ui.Image(photo, Color.Blue, ImageFormat.Jpeg);

        Assert.Equal("Added 2 records to SQL database. Failed 0 record(s)", Import());
        Assert.Equal(new[] { "1|Dan|Green|Acme", "2|Eve|Black|Initech" }, Rows("SELECT PSYS_SERIAL, FirstName, LastName, Department FROM Staff WHERE PSYS_SERIAL < 3 ORDER BY PSYS_SERIAL"));
        Assert.Equal(4, Rows("SELECT * FROM Staff").Length);
        // The blue photo is now byte for byte the design's red one.
        Assert.Equal(File.ReadAllBytes(Ui.SerialFile(Path.Combine(Ui.Sample, "photos", "visitor"), 1, "a.jpg")), File.ReadAllBytes(photo));
    }

    [Fact]
    public void CardDesignWithImagesNeedsAPhotoDirectory()
    {
        ChooseCardSource();

        Assert.Equal("Added 0 records to SQL database. Failed 0 record(s)", Import());
        // The warning is second to last, because the closing "Added 0" message follows it.
        Assert.Contains("You must supply a directory to copy these images to.", Ui.Messages[Ui.Messages.Count - 2]);
        Assert.Equal(4, Rows("SELECT * FROM Staff").Length);
    }

    [Fact]
    public void TestShowsTheFirstPhotoAndSignatureAndRemovesTheTemporaryFile()
    {
        ChooseInstantIDFile();
        ChooseTable();
        Match("First Name", "FirstName");
        // Each choice names the image field box, its test button and the blob field to select.
        foreach (string[] choice in new[] { new[] { "photoFieldBox", "testPhoto", "Blob_1" }, new[] { "signatureField", "signatureTest", "Blob_2" } })
        {
            Ui.Control<ComboBox>(form, choice[0]).SelectedItem = choice[2];
            Form shown = null;
            int width = 0;
            // Done once the picture dialog has been seen and has closed; the handler reads the
            // picture's width and then clicks the dialog's single button.
            Ui.Run(() => Ui.Control<Button>(form, choice[1]).PerformClick(), () => shown != null && !shown.Visible, "OK", dialog =>
            {
                shown = dialog;
                width = Ui.Control<PictureBox>(dialog, "pictureBox").Image.Width;
                dialog.Controls.OfType<Button>().Single().PerformClick();
            });
            Assert.Equal(2, width);
            // The temporary bitmap the test wrote into the sample folder is gone after the dialog
            // closes.
            Assert.False(File.Exists(Path.Combine(Ui.Sample, "deleteme.bmp")));
        }
        // The field matches stay as chosen.
        Assert.Equal("FirstName", Ui.Get<XPTable.Models.TableModel>(form, "tableModel").Rows[0].Cells[1].Text);
    }
}
