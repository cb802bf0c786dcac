using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the forms as a user would: reaches their private members, answers the message boxes and
/// dialogs they open, and resets the sample data that stubs/sample/setup.sh lays out.
/// </summary>
static class Ui
{
    public static readonly string Root = FindRoot();

    /// <summary>The sample folder: the one holding the odbc.ini that ODBCINI names.</summary>
    public static readonly string Sample = Path.GetDirectoryName(Environment.GetEnvironmentVariable("ODBCINI"));

    /// <summary>The button that Run clicks on the message boxes; a dialog handler may change it.</summary>
    public static string Answer;

    /// <summary>The texts of the message boxes answered so far.</summary>
    public static readonly List<string> Messages = new List<string>();

    private static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "quateNiaTools.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }

    /// <summary>Lays the sample data out afresh, with CardInfo.ini where both forms read it.</summary>
    public static void ResetSample()
    {
        Process setup = Process.Start(new ProcessStartInfo("bash", string.Format("\"{0}/stubs/sample/setup.sh\" \"{1}\"", Root, Sample)) { UseShellExecute = false });
        setup.WaitForExit();
        Assert.Equal(0, setup.ExitCode);
        Environment.CurrentDirectory = Sample;
    }

    /// <summary>Runs SQL on an ODBC data source of the sample, or on one of its .mdb files, and returns what it selects.</summary>
    public static DataTable Sql(string source, string sql)
    {
        DataTable table = new DataTable();
        string connection = source.EndsWith(".mdb") ? "Driver=SQLite3;Database=" + Path.Combine(Sample, source) : "DSN=" + source;
        using (OdbcDataAdapter adapter = new OdbcDataAdapter(sql, connection))
        {
            adapter.Fill(table);
        }
        return table;
    }

    /// <summary>The file of a serial's image, as Utils.SerialNumberToPhotoFileName lays it out.</summary>
    public static string SerialFile(string dir, int serial, string ext)
    {
        string name = (string)typeof(quateNia.Tools.Update).Assembly.GetType("quateNia.Tools.Utils")
            .GetMethod("SerialNumberToPhotoFileName").Invoke(null, new object[] { serial });
        return Path.Combine(dir, name.Replace('\\', '/') + ext);
    }

    /// <summary>Writes a 4x4 image of one colour.</summary>
    public static void Image(string file, Color color, ImageFormat format)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (Bitmap bitmap = new Bitmap(4, 4))
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            bitmap.Save(file, format);
        }
    }

    public static T Get<T>(object target, string name)
    {
        Type type = target.GetType();
        FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            return (T)field.GetValue(target);
        }
        return (T)type.GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target, null);
    }

    public static object Call(object target, string name, params object[] args)
    {
        MethodInfo method = target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == name && m.GetParameters().Length == args.Length);
        try
        {
            return method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    public static T Control<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).First();
    }

    /// <summary>
    /// Runs act on the UI thread while each form it opens, or that a worker opens, goes to answer:
    /// message boxes by the text of the button to click, other dialogs by a handler. Then pumps
    /// messages until done() holds.
    /// </summary>
    public static void Run(Action act, Func<bool> done, string answer = "Yes", Action<Form> dialog = null)
    {
        Answer = answer;
        HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += delegate
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || !seen.Add(form))
                {
                    continue;
                }
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == Answer) ?? form.Controls.OfType<Button>().First();
                    // Clicked on the thread that shows the box: a worker's box runs its own message loop.
                    form.BeginInvoke((MethodInvoker)delegate { button.PerformClick(); });
                }
                else if (dialog != null)
                {
                    // Posted, so that a message box the handler opens is answered by a later tick.
                    Form shown = form;
                    form.BeginInvoke((MethodInvoker)delegate { dialog(shown); });
                }
            }
        };
        timer.Start();
        try
        {
            act();
            Pump(done);
        }
        finally
        {
            timer.Dispose();
        }
    }

    public static void Pump(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.ElapsedMilliseconds < 30000, "timed out after: " + string.Join(" | ", Messages));
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }
}
