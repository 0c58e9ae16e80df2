// Helpers for the tests: a fresh database for each test, the program's forms driven on a GUI
// thread of their own, and modal dialogs answered by timers.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

// Each test changes the working directory to its own database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh
{
    /// <summary>
    /// Makes FPAnalysisTool.mdb from the schema in a new folder and makes that folder the working
    /// directory, where the program looks for it.
    /// </summary>
    public static string Database()
    {
        string dir = Path.Combine(Path.GetTempPath(), "fpat-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FPAnalysisTool.sql"));
        using (var connection = new SqliteConnection("Data Source=" + Path.Combine(dir, "FPAnalysisTool.mdb")))
        {
            connection.Open();
            using (var command = new SqliteCommand(schema, connection))
                command.ExecuteNonQuery();
        }
        Environment.CurrentDirectory = dir;
        return dir;
    }
}

public static class Db
{
    public static DataTable Query(string sql, params object[] values)
    {
        using (var connection = new SqliteConnection("Data Source=FPAnalysisTool.mdb"))
        using (var command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            foreach (object value in values)
                command.Parameters.Add(new SqliteParameter { Value = value });
            var table = new DataTable();
            using (var adapter = new SqliteDataAdapter(command))
                adapter.Fill(table);
            return table;
        }
    }

    public static void Execute(string sql, params object[] values)
    {
        using (var connection = new SqliteConnection("Data Source=FPAnalysisTool.mdb"))
        using (var command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            foreach (object value in values)
                command.Parameters.Add(new SqliteParameter { Value = value });
            command.ExecuteNonQuery();
        }
    }

    public static object Value(string sql, params object[] values)
    {
        return Query(sql, values).Rows[0][0];
    }
}

public static class Gui
{
    /// <summary>
    /// Runs the body on a new STA thread, as the program's own thread runs the forms.
    /// </summary>
    public static void Run(Action body)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            try { body(); }
            catch (Exception e) { error = e; }
            finally
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    form.Dispose();
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        if (!thread.Join(TimeSpan.FromSeconds(60)))
            throw new TimeoutException("The forms did not finish; a dialog was left open.");
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    public static void Type(Control parent, string box, string text)
    {
        Find<TextBox>(parent, box).Text = text;
    }

    /// <summary>
    /// Clicks a button as the user does: a disabled or hidden button does nothing.
    /// </summary>
    public static void Click(Control parent, string button)
    {
        Find<Button>(parent, button).PerformClick();
        Application.DoEvents();
    }

    public static bool Enabled(Control parent, string button)
    {
        return Find<Button>(parent, button).Enabled;
    }

    /// <summary>
    /// The rows that a grid shows.
    /// </summary>
    public static DataTable Grid(Control parent, string grid)
    {
        var view = (DataView)Find<DataGrid>(parent, grid).DataSource;
        return view.ToTable();
    }

    public static string[] Column(Control parent, string grid, string column)
    {
        return Grid(parent, grid).Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
    }

    /// <summary>
    /// Makes a row of a grid the current one, as a click on it does.
    /// </summary>
    public static void Select(Control parent, string grid, int row)
    {
        Find<DataGrid>(parent, grid).CurrentCell = new DataGridCell(row, 0);
        Application.DoEvents();
    }

    /// <summary>
    /// Picks the item shown under this name in a list box.
    /// </summary>
    public static void Pick(Control parent, string list, string item)
    {
        var box = Find<ListBox>(parent, list);
        box.SelectedIndex = Enumerable.Range(0, box.Items.Count).First(i => box.GetItemText(box.Items[i]) == item);
    }

    /// <summary>
    /// Answers the next modal dialog of type T, once it is shown, with the script.
    /// </summary>
    public static void When<T>(Action<T> script) where T : Form
    {
        When(f => f is T, f => script((T)f));
    }

    /// <summary>
    /// How many message boxes WhenMessageBox has answered.
    /// </summary>
    public static int MessageBoxesAnswered;

    /// <summary>
    /// Answers the next message box by clicking the button with the given text.
    /// </summary>
    public static void WhenMessageBox(string answer)
    {
        When(f => f.GetType().Name == "MessageBoxForm", f =>
        {
            MessageBoxesAnswered++;
            var button = Descendants(f).OfType<Button>().First(b => b.Text.Replace("&", "") == answer);
            button.PerformClick();
        });
    }

    private static void When(Func<Form, bool> match, Action<Form> script)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
            if (form == null)
                return;
            timer.Stop();
            timer.Dispose();
            script(form);
        };
        timer.Start();
    }

    private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandchild in Descendants(child))
                yield return grandchild;
        }
    }
}
