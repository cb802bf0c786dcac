/*
 * Checks which designs of CardInfo.ini each form lists at start, and the parsing rules of IniFile
 * and csv. Update reads CardInfo.ini at a fixed system path and lists the SQL designs. Import
 * reads Ini/CardInfo.ini under the current directory and lists the Access designs. Both files are
 * written from the same Designs text and removed in finally blocks, so later tests do not read
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using quateNia.Tools;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The driver values differ in case and spacing, sql against SQL and " Driver = Access97 ", and
    /// the section "[five.INFO]" differs in case from the card name Five.
    /// </summary>
    private const string Designs = "[Cards]\r\nNumCards=5\r\nCard1=One\r\nCard2=Two\r\nCard3=Three\r\nCard4=Four\r\nCard5=Five\r\n" +
        "[One.info]\r\nDriver=sql\r\n[Two.info]\r\nDriver=SQL\r\n[Three.info]\r\nDriver=access\r\n[Four.info]\r\nDriver=access95\r\n" +
        "[five.INFO]\r\n Driver = Access97 \r\n";

    private static List<string> Items(ListControl list)
    {
        // ListBox and ComboBox keep their items in different collection types, so each is cast on
        // its own.
        IEnumerable<object> items = list is ListBox ? ((ListBox)list).Items.Cast<object>() : ((ComboBox)list).Items.Cast<object>();
        return items.Select(i => i.ToString()).ToList();
    }

    [Fact]
    public void UpdateListsTheSqlDesignsOfCardInfo()
    {
        string ini = "/usr/share/quateNia/Ini/CardInfo.ini";
        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        File.WriteAllText(ini, Designs);
        try
        {
            using (Update form = new Update())
            {
                Assert.Equal(new[] { "One", "Two" }, Items(Ui.Control<ListBox>(form, "cardDesigns")));
            }
        }
        finally
        {
            File.Delete(ini);
        }
    }

    [Fact]
    public void ImportListsTheAccessDesignsOfTheCurrentDirectory()
    {
        string dir = Path.Combine(Path.GetTempPath(), "quateNia-start");
        Directory.CreateDirectory(Path.Combine(dir, "Ini"));
        File.WriteAllText(Path.Combine(dir, "Ini", "CardInfo.ini"), Designs);
        string current = Environment.CurrentDirectory;
        // The current directory is switched to the temporary folder and restored in finally,
        // because the sample tests rely on it.
        Environment.CurrentDirectory = dir;
        try
        {
            using (Import form = new Import())
            {
                // Sorted before comparing, so the listing order does not matter; access, access95
                // and Access97 all count as Access designs.
                Assert.Equal(new[] { "Five", "Four", "Three" }, Items(Ui.Control<ComboBox>(form, "cardDesignList")).OrderBy(n => n));
                Assert.Equal(new[] { "Five", "Four", "Three" }, Items(Ui.Control<ListBox>(form, "cardList")).OrderBy(n => n));
            }
        }
        finally
        {
            Environment.CurrentDirectory = current;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void IniAndCsvRules()
    {
        string file = Path.GetTempFileName();
        try
        {
            // A line starting with ';' is a comment; the section name has padding and differs in
            // case from the query, and the key and value carry spaces.
            File.WriteAllText(file, "[Cards]\r\nNumCards=2\r\n; Card1=commented\r\n[ Staff Card.Info ]\r\n  driver =  SQL  \r\nDBQ=\r\n");
            IniFile ini = new IniFile(file);
            // The lookup ignores case and trims, so "staff card.info"/"DRIVER" gives "SQL"; a
            // commented key, a key from another section, a missing section and a missing file all
            // give "".
            Assert.Equal("SQL", ini.IniReadValue("staff card.info", "DRIVER"));
            Assert.Equal("", ini.IniReadValue("Cards", "Card1"));
            Assert.Equal("", ini.IniReadValue("Staff Card.info", "NumCards"));
            Assert.Equal("", ini.IniReadValue("Missing", "Driver"));
            Assert.Equal("", new IniFile(file + ".missing").IniReadValue("Cards", "NumCards"));

            // The quoted field keeps its comma, doubled quotes become one, and the trailing comma
            // adds an empty field.
            File.WriteAllText(file, "Name,\"Smith, Ann\",\"say \"\"hi\"\"\",\r\n\r\nlast");
            csv reader = new csv(file);
            reader.Open();
            Assert.Equal(new[] { "Name", "Smith, Ann", "say \"hi\"", "" }, reader.ReadLine());
            // A blank line reads as one empty field, the last line is read without a line break
            // after it, and past the end ReadLine returns an empty array.
            Assert.Equal(new[] { "" }, reader.ReadLine());
            Assert.Equal(new[] { "last" }, reader.ReadLine());
            Assert.Empty(reader.ReadLine());
            reader.Close();
        }
        finally
        {
            File.Delete(file);
        }
    }
}
