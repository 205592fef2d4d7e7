using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using PalSQLSeach;
using Xunit;

/// <summary>
/// Drives the real Form1 as a user does, against the SQL Server stand-in started on a free port.
/// Every form runs on one thread with its own message loop: Mono's WinForms keeps posting
/// background work completions to the first thread that ran one.
/// </summary>
public sealed class FormTests : IDisposable
{
    /// <summary>
    /// Set up once by the static initializer; its handle is created on the UI thread, so Invoke on
    /// it runs work on that thread.
    /// </summary>
    private static readonly Control Loop = StartLoop();
    private readonly Process server;
    private readonly int port;
    private readonly Form1 form;

    private static Control StartLoop()
    {
        Control loop = new Control();
        ManualResetEventSlim ready = new ManualResetEventSlim();
        Thread ui = new Thread(() =>
        {
            // Creating the handle here ties Loop's Invoke to this thread; ready is set only after
            // that, so StartLoop never returns a control without a handle.
            loop.CreateControl();
            ready.Set();
            // Run with no form keeps the message loop going for the life of the process; the
            // thread is a background one, so it does not keep the test run alive.
            Application.Run();
        }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ready.Wait();
        return loop;
    }

    public FormTests()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = Process.Start(new ProcessStartInfo("mono", "SqlServer.exe " + port + " usuariolectura PASSWORD")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
        });
        server.StandardOutput.ReadLine();
        // The form is created and shown on the UI thread, so its handle, and every later Invoke on
        // it, belong to that thread.
        form = (Form1)Loop.Invoke(new Func<Form1>(() =>
        {
            Form1 shown = new Form1();
            shown.Show();
            return shown;
        }));
    }

    public void Dispose()
    {
        form.Invoke(new Action(form.Close));
        server.Kill();
    }

    private T On<T>(Func<T> read) => (T)form.Invoke(read);

    private void Do(Action action) => form.Invoke(action);

    /// <summary>
    /// Searches nested controls too; Single throws when the name matches no control or more than
    /// one.
    /// </summary>
    private T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

    private string Status => On(() => Find<StatusStrip>("statusStrip1").Items["Lestado"].Text);

    private void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 300 && !On(done); i++) Thread.Sleep(100);
        Assert.True(On(done));
    }

    /// <summary>Waits for a message box, closes it and returns its caption.</summary>
    private string CloseMessageBox()
    {
        Form box = null;
        // Any open form other than the test's form is taken to be the message box; the lambda
        // stores it in box.
        WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form)) != null);
        string caption = box.Text;
        box.Invoke(new Action(box.Close));
        return caption;
    }

    private void SignIn(string password)
    {
        Do(() =>
        {
            // The server is given as host,port, the form SqlClient uses for an explicit port.
            Find<TextBox>("Tservidor").Text = "127.0.0.1," + port;
            Find<TextBox>("Tbase").Text = "ContosoRetailDW";
            Find<TextBox>("Tusuario").Text = "usuariolectura";
            Find<TextBox>("Tpassword").Text = password;
        });
    }

    private void Create() => Do(() => Find<Button>("button1").PerformClick());

    /// <summary>
    /// The new-row placeholder is skipped and the rows are sorted, so the grid's order does not
    /// matter; a row reads like "[dbo].[DimCustomer].[City] = Madrid".
    /// </summary>
    private string[] GridRows() => On(() => Find<DataGridView>("sfDataGrid1").Rows.Cast<DataGridViewRow>()
        .Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value + " = " + r.Cells[1].Value).OrderBy(r => r).ToArray());

    private void Search(string text)
    {
        Do(() => Find<TextBox>("TTexto").Text = text);
        Do(() => Find<Button>("button2").PerformClick());
        WaitFor(() => Status.Contains("Total de líneas encontradas"));
    }

    [Fact]
    public void Start_ShowsTitleImagesAndInitialStatus()
    {
        Assert.Equal(":: Pal SQL Search v1.1 -  by syvania.es - @nordarex - Free Edition ::", On(() => form.Text));
        Assert.All(new[] { "pictureBox1", "Espera", "pictureBox2" }, name => Assert.NotNull(On(() => Find<PictureBox>(name).Image)));
        Assert.Equal("Estado > Pal SQL Search cargado correctamente.", Status);
    }

    [Fact]
    public void IntegratedSignIn_DisablesLoginFieldsAndClearsServer_UncheckRestores()
    {
        Do(() => Find<CheckBox>("Cautenticacion").Checked = true);
        Assert.False(On(() => Find<TextBox>("Tusuario").Enabled || Find<TextBox>("Tpassword").Enabled));
        Assert.Equal("", On(() => Find<TextBox>("Tservidor").Text + Find<TextBox>("Tbase").Text));
        Assert.Equal("Estado > Usando la autenticación del usuario activo en Windows (dominio, equipo)", Status);

        Do(() => Find<CheckBox>("Cautenticacion").Checked = false);
        Assert.True(On(() => Find<TextBox>("Tusuario").Enabled && Find<TextBox>("Tpassword").Enabled));
        Assert.Equal("Estado > Usando la autenticación de SQL Server (ej: sa)", Status);
    }

    [Fact]
    public void Cancel_StopsSearchBeforeItRuns_KeepsEarlierRowsAndStatus()
    {
        SignIn("PASSWORD");
        Create();
        Search("madrid");
        Do(() => Find<TextBox>("TTexto").Text = "contoso");
        // Clicking search and then cancel inside one Invoke lets no message run between them, so
        // the cancel lands before the worker completes, and the status is read before its
        // completion can change it.
        string status = On(() =>
        {
            Find<Button>("button2").PerformClick();
            Find<Button>("bcancelar").PerformClick();
            return Status;
        });
        Assert.Equal("Estado > Se ha cancelado la búsqueda", status);
        Assert.False(On(() => Find<PictureBox>("Espera").Visible));
        // The worker has ended once it hides the cancel button; the cancel still stands.
        WaitFor(() => !Find<Button>("bcancelar").Visible);
        Assert.Equal("Estado > Se ha cancelado la búsqueda", Status);
        // The grid still holds the three rows of the earlier "madrid" search.
        Assert.Equal(3, GridRows().Length);
    }

    [Fact]
    public void Create_SucceedsOnce_SecondTimeReportsError()
    {
        SignIn("PASSWORD");
        Create();
        Assert.Equal("Estado > Procedimiento almacenado creado exitosamente. Ya puede buscar texto.", Status);
        Create();
        Assert.Equal("Estado > Se ha producido un error al crear el procedimiento o ya existe en la base de datos", Status);
    }

    [Fact]
    public void Create_WithWrongPassword_ReportsError()
    {
        SignIn("otra");
        Create();
        Assert.Equal("Estado > Se ha producido un error al crear el procedimiento o ya existe en la base de datos", Status);
    }

    [Fact]
    public void Search_FillsGridWithMatchesOfEveryTable_EnterSearchesToo()
    {
        SignIn("PASSWORD");
        Create();
        Search("madrid");
        // Three rows: two DimCustomer cities and one DimStore name, because the lowercase "madrid"
        // matches "Madrid" regardless of case.
        Assert.Equal("Estado > Se ha terminado la búsqueda. - Total de líneas encontradas: 3", Status);
        Assert.Equal(new[]
        {
            "[dbo].[DimCustomer].[City] = Madrid",
            "[dbo].[DimCustomer].[City] = Madrid",
            "[dbo].[DimStore].[StoreName] = Contoso Madrid Centro",
        }, GridRows());
        Assert.True(On(() => Find<DataGridView>("sfDataGrid1").Visible && Find<Button>("sfButton1").Visible));

        Do(() =>
        {
            Find<TextBox>("TTexto").Text = "RATÓN";
            Find<TextBox>("TTexto").Focus();
        });
        // xdotool sends a real Return key to the focused text box, so the form's own key handling
        // starts this search rather than PerformClick; this needs an X display.
        Process.Start("xdotool", "key Return").WaitForExit();
        // Waiting for the count 2 tells this search apart from the earlier status ending in 3.
        WaitFor(() => Status.EndsWith("Total de líneas encontradas: 2"));
        Assert.Equal(new[]
        {
            "[dbo].[DimProduct].[Description] = Ratón óptico sin cables",
            "[dbo].[DimProduct].[ProductName] = Ratón inalámbrico",
        }, GridRows());
        Assert.Equal("RATÓN", On(() => Find<TextBox>("TTexto").Text));
    }

    [Fact]
    public void Export_WritesGridRowsToXlsxInHome_ReportsFileInUse()
    {
        // The test command points HOME at a new temporary folder; Mono reads it at start.
        string file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "ConsultaPalSQLSearch.xlsx");
        // Deleting the file first ensures the workbook read below comes from this export.
        File.Delete(file);
        SignIn("PASSWORD");
        Create();
        Search("contoso");
        // BeginInvoke, not Invoke: the click shows a modal message box that blocks until it is
        // closed, so Invoke would wait on CloseMessageBox forever.
        form.BeginInvoke(new Action(() => Find<Button>("sfButton1").PerformClick()));
        Assert.Equal("Exportar a Excel", CloseMessageBox());
        Assert.Equal("Estado > Exportación realizada de forma correcta.", Status);

        using (XLWorkbook book = new XLWorkbook(file))
        {
            string[] rows = book.Worksheet(1).RowsUsed().Select(r => r.Cell(1).GetString() + " = " + r.Cell(2).GetString()).ToArray();
            Assert.Equal("NombreColumna = ValorColumna", rows[0]);
            // After the header row, the sheet holds the same rows as the grid, compared without
            // regard to order.
            Assert.Equal(GridRows(), rows.Skip(1).OrderBy(r => r));
            Assert.Equal(3, rows.Length - 1);
        }

        // A spreadsheet program holding the file open makes the export fail, and the form says so.
        using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
        {
            form.BeginInvoke(new Action(() => Find<Button>("sfButton1").PerformClick()));
            Assert.Equal("Error", CloseMessageBox());
            // Polled, because the status may be set only after the error box has closed.
            WaitFor(() => Status == "Estado > Se ha producido un error al exportar los datos.");
        }
    }
}
