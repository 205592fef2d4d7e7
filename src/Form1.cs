/*
 * Runs a text search over a SQL Server database through a stored procedure and shows the matching
 * column names and values in a grid. The connection panel's text boxes are copied into static
 * fields at each button press and turned into a connection string, using either integrated
 * security or a SQL login. The first button runs a script file from the program folder against the
 * database. The search button hands the procedure call to a BackgroundWorker, and its completion
 * handler then reads the PalSQLSearchTabla table into the grid. The static abortado flag and the
 * shared cmd tie the cancel button, the worker and the completion handler together, and the grid
 * can be exported to a spreadsheet in the user's Documents folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Data.Common;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.WinForms.DataGrid.Enums;

namespace PalSQLSeach
{
    public class Form1 : Form
    {
        private int CuentaFilas = 0;
        private DataRow Fila = null;
        private DataTable dt = null;
        /// <summary>
        /// Set for each search before the command runs, so bcancelar_Click on the UI thread can
        /// cancel the query in flight; it is null until the first search, which is why the cancel
        /// handler uses ?. on it.
        /// </summary>
        private static SqlCommand cmd;
        private SqlConnection cnn;
        /// <summary>
        /// Static flag read across threads. A search start clears it; cancel, a failed search and
        /// the end of every pass through RunWorkerCompleted set it. The completion handler uses it
        /// to decide whether to load the grid.
        /// </summary>
        private static bool abortado = false;
        private Button button1;
        private BackgroundWorker backgroundWorker1;
        private Syncfusion.WinForms.DataGrid.SfDataGrid sfDataGrid1;
        private Label label1;
        private Syncfusion.WinForms.Controls.SfButton sfButton1;
        private TextBoxExt TTexto;
        private Syncfusion.WinForms.Controls.SfScrollFrame sfScrollFrame1;
        private PictureBox Espera;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel Lestado;
        private Button button2;
        private Panel panel1;
        private Button bcancelar;
        private TextBoxExt Tusuario;
        private Label label4;
        private TextBoxExt Tbase;
        private Label label3;
        private Label label2;
        private TextBoxExt Tservidor;
        private TextBoxExt Tpassword;
        private Label label5;
        private Label label7;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private CheckBox Cautenticacion;
        private CheckBox checkBox1;
        private Panel panel2;
        private Button button3;
        private string pathToSqlFile = @"C:\Contoso DB\Proyecto\PalSQLSeach\procedimiento.sql";
        /// <summary>
        /// The four connection parts are static so the worker code can read them; button1_Click and
        /// button2_Click copy them from the text boxes.
        /// </summary>
        private static string Servidor = "";
        private static string database = "";
        private static string userId = "";
        private static string password = "";
        /// <summary>
        /// Built while all four parts are still empty, so it starts as "Server=; Database=; User
        /// Id=; Password=;". Each button handler rebuilds it before connecting.
        /// </summary>
        private static string connectionString = "Server=" + Servidor + "; Database=" + database + "; User Id=" + userId + "; Password=" + password + ";";
        private System.ComponentModel.IContainer components = null;

        public static string TextoABuscar = "";

        /// <summary>
        /// Created once when the type initialises; button2_Click will not start a search while this
        /// thread is alive.
        /// </summary>
        private static System.Threading.Thread hilo1 = new System.Threading.Thread(new System.Threading.ThreadStart(Elhilo));

        private delegate void Thread1AssistDelegate();

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the connection string from the panel, reads procedimiento.sql from the
        /// program's base folder and sends the whole text as one command. File.ReadAllText runs
        /// before the try block, so an exception from a missing or unreadable file is not handled
        /// here.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Servidor = Tservidor.Text;
            database = Tbase.Text;
            userId = Tusuario.Text;
            password = Tpassword.Text;

            if (Cautenticacion.Checked)
            {
                // Integrated Security logs in with the Windows account of the running process, so
                // the user and password boxes are ignored.
                connectionString = "Server=" + Servidor + "; Database=" + database + "; Integrated Security=True;";
            }
            else
            {
                connectionString = "Server=" + Servidor + "; Database=" + database + "; User Id=" + userId + "; Password=" + password + ";";
            }

            //STRING PAL SQL SEARCH
            string archivoPalSQLSearch = AppDomain.CurrentDomain.BaseDirectory;
            string nombreArchivoPalSQLSearch = "procedimiento.sql";
            string rutaCompletaPalSQLSearch = Path.Combine(archivoPalSQLSearch, nombreArchivoPalSQLSearch);
            string sqlScript = File.ReadAllText(rutaCompletaPalSQLSearch);

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(sqlScript, connection);
                try
                {
                    connection.Open();
                    // The script goes as a single batch. Any server error, including one for an
                    // object that already exists, lands in the catch and only changes the status
                    // text.
                    command.ExecuteNonQuery();
                    Console.WriteLine("Procedimiento almacenado creado exitosamente.");
                    Lestado.Text = "Estado > Procedimiento almacenado creado exitosamente. Ya puede buscar texto.";
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error al crear el procedimiento almacenado: " + ex.Message);
                    Lestado.Text = "Estado > Se ha producido un error al crear el procedimiento o ya existe en la base de datos";
                    Espera.Visible = false;
                }
            }
        }



        /// <summary>
        /// Starts a search. It rebuilds the connection string, shows the cancel button, copies the
        /// search text and queues the work on backgroundWorker1. The results arrive later through
        /// RunWorkerCompleted.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {

                Servidor = Tservidor.Text;
                database = Tbase.Text;
                userId = Tusuario.Text;
                password = Tpassword.Text;

                if (Cautenticacion.Checked)
                {
                    connectionString = "Server=" + Servidor + "; Database=" + database + "; Integrated Security=True;";
                }
                else
                {
                    connectionString = "Server=" + Servidor + "; Database=" + database + "; User Id=" + userId + "; Password=" + password + ";";
                }


                // panel2 covers the same area as the grid and sits in front of it, so it is hidden
                // before any results can show.
                panel2.Visible = false;
                // Cleared here so that an earlier cancel or finished run does not stop this search
                // or its grid load.
                abortado = false;
                bcancelar.Visible = true;
                TextoABuscar = TTexto.Text;
                Lestado.Text = "Estado > Por favor espere. Esta acción puede tardar bastante ya que se está realizando la búsqueda por toda la BBDD ...";

                dt = null;

                // A search that the worker is still running is reported, not started again.
                if (hilo1.IsAlive == true || backgroundWorker1.IsBusy)
                {
                    backgroundWorker1.CancelAsync();
                    MessageBox.Show("El hilo del procedimiento almacenado todavía está en ejecución.", "AVISO REMOTO", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    Espera.Visible = true;
                    // RunWorkerAsync throws if the worker is already busy; the IsBusy check above
                    // keeps that case out of this branch.
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
                // A failure before the worker starts hides the spinner and the cancel button, but
                // the status line keeps the waiting message.
                Espera.Visible = false;
                bcancelar.Visible = false;
            }
        }


        /// <summary>
        /// Body for hilo1. It runs Users.[PalSQLSearch] and binds the procedure's own result set
        /// straight to the grid. Any exception only sets abortado.
        /// </summary>
        static void Elhilo()
        {
            try
            {
                Application.DoEvents();

                if (abortado)
                {
                    hilo1.Abort(); // Interrumpir el hilo si se ha abortado
                    return;
                }

                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    cmd = new SqlCommand("Users.[PalSQLSearch]", connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@StrValorBusqueda", TextoABuscar);
                    cmd.CommandTimeout = 3000000;
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    // Finds the form by its Name among the open forms. Invoke then runs the
                    // binding on the form's thread, which owns the grid.
                    Form1 form = (Form1)Application.OpenForms["Form1"];
                    form.Invoke(new Action(() =>
                    {
                        form.sfDataGrid1.DataSource = dt;
                    }));
                }
            }
            catch (Exception)
            {
                abortado = true; // Establecer el indicador para abortar el hilo
            }
        }

        /// <summary>
        /// Runs on a pool thread and executes the search procedure under the schema
        /// [BUILTIN\Users]. ExecuteNonQuery reads only the affected-row count, so no rows are
        /// returned from here; RunWorkerCompleted reads the results from a table afterwards.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Invoke(new Action(() =>
                {
                }));
                Application.DoEvents();

                // button2_Click clears abortado just before RunWorkerAsync, so this stops the
                // search only if cancel is pressed before the worker reaches this point. Once the
                // query runs, bcancelar cancels the command itself.
                if (abortado)
                {
                    backgroundWorker1.CancelAsync(); // Interrumpir el hilo si se ha abortado
                    return;
                }

                // A new connection is opened for each search, and the using block closes it even
                // when the command is cancelled or fails.
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    // Stored in the static cmd before it executes so the cancel button can reach
                    // it.
                    cmd = new SqlCommand("[BUILTIN\\Users].[PalSQLSearch]", connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@StrValorBusqueda", TextoABuscar);
                    // CommandTimeout is in seconds: 3,000,000 s is about 34.7 days, so in practice
                    // only a cancel or a server error ends a long search.
                    cmd.CommandTimeout = 3000000;
                    // Ejecutar el procedimiento almacenado
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A cancelled query needs no message. Any other error is shown and rethrown, so
                // RunWorkerCompleted gets it in e.Error and does not load the results table.
                if (abortado) return;
                MessageBox.Show(ex.Message);
                throw;
            }
        }


        private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Application.DoEvents();
        }

        /// <summary>
        /// This runs whether DoWork succeeded, failed or returned early. Only a search that ran to
        /// its end without a cancel reloads the grid from the results table; every run ends with
        /// abortado set.
        /// </summary>
        void BackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Code changes done in here, so they show up in the main UI thread thanks to  Invoke.
            this.Invoke(new Action(() =>
            {
                // The spinner and the cancel button are hidden on every outcome, before the error
                // and cancel checks below.
                Espera.Visible = false;
                bcancelar.Visible = false;
                // A failed search says so. Neither it nor a cancelled one reloads the grid, and a
                // cancelled one keeps its status text.
                if (e.Error != null)
                {
                    Lestado.Text = "Estado > Se ha producido un error en la búsqueda.";
                    abortado = true;
                }
                if (abortado) return;
                Lestado.Text = "Estado > Se ha terminado la búsqueda.";

                // Assign the data to the DataGridView
                try
                {
                    // Closing brackets in the database name are doubled so the name stays one
                    // quoted identifier. For example, "My]Db" becomes
                    // "[My]]Db].[dbo].[PalSQLSearchTabla]".
                    string sql = "SELECT [NombreColumna], [ValorColumna] FROM [" + Tbase.Text.Replace("]", "]]") + "].[dbo].[PalSQLSearchTabla];";

                    sfDataGrid1.AllowFiltering = true;
                    sfDataGrid1.AutoGenerateColumns = true;
                    sfDataGrid1.AutoSizeColumnsMode = AutoSizeColumnsMode.AllCells;
                    sfDataGrid1.AllowGrouping = true;
                    sfDataGrid1.AllowDraggingColumns = true;

                    // The grid and the export button are shown, and the logo hidden, before the
                    // query runs, so an error below still leaves an empty grid on screen.
                    sfDataGrid1.Visible = true;
                    sfButton1.Visible = true;
                    pictureBox2.Visible = false;
                    using (SqlConnection connection = new SqlConnection(connectionString))
                    {
                        // The connection is passed in closed, so the adapter opens it for Fill and
                        // closes it again.
                        SqlDataAdapter adapter = new SqlDataAdapter(sql, connection);
                        DataTable dataTable = new DataTable();
                        adapter.Fill(dataTable);

                        // Aquí ya puedes rellenar el DataGrid con los datos de la tabla
                        sfDataGrid1.DataSource = dataTable;
                        // Appends the row count to the finished message, for example "Estado > Se
                        // ha terminado la búsqueda. - Total de líneas encontradas: 12".
                        Lestado.Text = Lestado.Text + " - Total de líneas encontradas: " + dataTable.Rows.Count.ToString();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error al llenar el DataTable: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Espera.Visible = false;
                    Lestado.Text = "Estado > Se ha producido un error al llenar los datos.";
                }

                // Leaves the flag set, as every other path through this handler does;
                // button2_Click clears it at the next search.
                abortado = true; // Establecer el indicador para abortar el hilo


            }));
        }


        private void button3_Click(object sender, EventArgs e)
        {
            try
            {
                // Only copies the search text; no search is started.
                TextoABuscar = TTexto.Text;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes whatever DataTable the grid is bound to into a one-sheet Excel 2016 workbook,
        /// with headers in row 1 starting at column 1.
        /// </summary>
        private void sfButton1_Click(object sender, EventArgs e)
        {
            using (Syncfusion.XlsIO.ExcelEngine excelEngine = new Syncfusion.XlsIO.ExcelEngine())
            {
                Syncfusion.XlsIO.IApplication application = excelEngine.Excel;
                application.DefaultVersion = Syncfusion.XlsIO.ExcelVersion.Excel2016;
                Syncfusion.XlsIO.IWorkbook workbook = application.Workbooks.Create(1);
                Syncfusion.XlsIO.IWorksheet worksheet = workbook.Worksheets[0];
                // The as cast gives null when the grid has no source or a source of another type;
                // the import is then skipped and an empty workbook is saved.
                DataTable dataTable = sfDataGrid1.DataSource as DataTable;

                if (dataTable != null)
                {
                    //Importar los datos del DataTable al Excel
                    worksheet.ImportDataTable(dataTable, true, 1, 1);
                }

                //Ruta de guardado
                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The fixed file name goes in the user's Documents folder. FileMode.Create
                // replaces the file from an earlier export.
                string filePath = Path.Combine(documentsPath, "ConsultaPalSQLSearch.xlsx");

                try
                {
                    using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        workbook.SaveAs(stream);
                    }
                }
                catch (Exception ex)
                {
                    // For example, the file is open in a spreadsheet program.
                    MessageBox.Show("Error al exportar a Excel: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Lestado.Text = "Estado > Se ha producido un error al exportar los datos.";
                    return;
                }

                Lestado.Text = "Estado > Exportación realizada de forma correcta.";
                MessageBox.Show("Datos exportados exitosamente a " + filePath, "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }



        private void button2_Click_1(object sender, EventArgs e)
        {

        }

        private void button3_Click_1(object sender, EventArgs e)
        {

        }

        private void TTexto_TextChanged(object sender, EventArgs e)
        {

        }

        private void button3_Click_2(object sender, EventArgs e)
        {
            panel1.Visible = true;

        }

        private void TTexto_KeyDown(object sender, KeyEventArgs e)
        {
            // TTexto is multiline, so Enter would insert a line break. Instead the key press is
            // swallowed and the search button is clicked.
            if (e.KeyCode == Keys.Enter)
            {
                // Evita que se realice el salto de línea en el TextBoxExt
                e.SuppressKeyPress = true;
                // Ejecuta la función del botón2
                button2.PerformClick();
            }
        }

        private void bcancelar_Click(object sender, EventArgs e)
        {
            // With the flag set, RunWorkerCompleted leaves the grid and this status text as they
            // are. Cancel stops a query that is already executing.
            abortado = true;
            cmd?.Cancel();
            // Only the spinner is hidden here; the cancel button stays visible until
            // RunWorkerCompleted runs.
            Espera.Visible = false;
            Lestado.Text = "Estado > Se ha cancelado la búsqueda";
        }

        /// <summary>
        /// Switches between integrated security and a SQL login. Checking the box clears the server
        /// and database boxes and disables user and password. The string built here comes from the
        /// static values copied at the last button press, not from the boxes, and it is rebuilt
        /// before each connection anyway.
        /// </summary>
        private void Cautenticacion_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (Cautenticacion.Checked)
                {
                    Tusuario.Enabled = false;
                    Tpassword.Enabled = false;

                    Tservidor.BorderColor = Color.Green;
                    Tbase.BorderColor = Color.Green;

                    Tservidor.Text = "";
                    Tbase.Text = "";
                    Lestado.Text = "Estado > Usando la autenticación del usuario activo en Windows (dominio, equipo)";

                    connectionString = "Server=" + Servidor + "; Database=" + database + "; Integrated Security=True;";
                }
                else
                {
                    Tservidor.BorderColor = Color.Black;
                    Tbase.BorderColor = Color.Black;


                    Tusuario.Enabled = true;
                    Tpassword.Enabled = true;
                    Lestado.Text = "Estado > Usando la autenticación de SQL Server (ej: sa)";
                    connectionString = "Server=" + Servidor + "; Database=" + database + "; User Id=" + userId + "; Password=" + password + ";";
                }
            }
            catch
            {

            }


        }

        private void Tservidor_TextChanged(object sender, EventArgs e)
        {
            Lestado.Text = "Estado > Dirección o IP del servidor (remoto, local, nube)";
        }

        private void Tservidor_MouseDown(object sender, MouseEventArgs e)
        {
            // Every mouse press in the box clears its text, including a press meant only to place
            // the cursor.
            Tservidor.Text = "";
        }

        private void Tusuario_TextChanged(object sender, EventArgs e)
        {

        }

        private void Tusuario_MouseDown(object sender, MouseEventArgs e)
        {
            // Like the server box, any mouse press here empties the user name.
            Tusuario.Text = "";
        }

        private void Tpassword_TextChanged(object sender, EventArgs e)
        {

        }

        private void Tpassword_MouseDown(object sender, MouseEventArgs e)
        {
            // Unlike the other boxes, a press here keeps the typed password and only updates the
            // status line.
            Lestado.Text = "Estado > La password no se almacena en ningún sitio.";
        }

        private void TTexto_MouseDown(object sender, MouseEventArgs e)
        {
            // Clears the search box on every mouse press, which also removes the placeholder text
            // set in the designer.
            TTexto.Text = "";
        }

        /// <summary>
        /// Opens a fixed donation web page in the default browser.
        /// </summary>
        private void button3_Click_3(object sender, EventArgs e)
        {
            string url = "https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=PAYPAL_BUSINESS_ID&lc=ES&item_name=Mejora%20de%20RememberME&currency_code=EUR&bn=PP-DonationsBF%3abtn_donateCC_LG%2egif%3aNonHosted";
            // Código para abrir la URL en el navegador predeterminado
            OpenUrl(url);
        }

        private void OpenUrl(string url)
        {
            // Código para abrir la URL en el navegador predeterminado
            try
            {
                // UseShellExecute lets the shell hand the URL to the default browser; without it,
                // Process.Start would try to run the string as a program file.
                System.Diagnostics.Process.Start(new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                // A failure, for example when no browser is registered, is shown in a message box
                // and does not close the form.
                MessageBox.Show($"No se pudo abrir la URL: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        ///  Limpiar los recursos que se estén usando.
        ///  <param name="disposing">disposing true si los recursos se tienen que liberar; false en caso contrario.</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only when one was created; base.Dispose releases the form
            // and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Método necesario para admitir el Diseñador. No se puede modificar
        ///  el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            button1 = new Button();
            backgroundWorker1 = new BackgroundWorker();
            sfDataGrid1 = new Syncfusion.WinForms.DataGrid.SfDataGrid();
            label1 = new Label();
            sfButton1 = new Syncfusion.WinForms.Controls.SfButton();
            TTexto = new TextBoxExt();
            sfScrollFrame1 = new Syncfusion.WinForms.Controls.SfScrollFrame();
            statusStrip1 = new StatusStrip();
            Lestado = new ToolStripStatusLabel();
            button2 = new Button();
            panel1 = new Panel();
            label7 = new Label();
            Tpassword = new TextBoxExt();
            label5 = new Label();
            Tusuario = new TextBoxExt();
            label4 = new Label();
            Tbase = new TextBoxExt();
            label3 = new Label();
            label2 = new Label();
            Tservidor = new TextBoxExt();
            bcancelar = new Button();
            pictureBox1 = new PictureBox();
            Espera = new PictureBox();
            pictureBox2 = new PictureBox();
            Cautenticacion = new CheckBox();
            checkBox1 = new CheckBox();
            panel2 = new Panel();
            button3 = new Button();
            ((System.ComponentModel.ISupportInitialize)(sfDataGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(TTexto)).BeginInit();
            statusStrip1.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(Tpassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Tusuario)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Tbase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Tservidor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Espera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            SuspendLayout();
            // 
            // button1
            // 
            button1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            button1.Location = new Point(715, 44);
            button1.Name = "button1";
            button1.Size = new Size(289, 35);
            button1.TabIndex = 0;
            button1.Text = "1º Crear procedimiento almacenado";
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += BackgroundWorker1_DoWork;
            backgroundWorker1.ProgressChanged += BackgroundWorker1_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted += BackgroundWorker1_RunWorkerCompleted;
            // 
            // sfDataGrid1
            // 
            sfDataGrid1.AccessibleName = "Table";
            sfDataGrid1.AllowDraggingColumns = true;
            sfDataGrid1.AllowFiltering = true;
            sfDataGrid1.AllowResizingColumns = true;
            sfDataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            sfDataGrid1.AutoFitGroupDropAreaItem = true;
            sfDataGrid1.Location = new Point(15, 274);
            sfDataGrid1.Name = "sfDataGrid1";
            sfDataGrid1.ShowErrorIcon = false;
            sfDataGrid1.ShowGroupDropArea = true;
            sfDataGrid1.ShowRowHeader = true;
            sfDataGrid1.ShowSortNumbers = true;
            sfDataGrid1.Size = new Size(1026, 372);
            sfDataGrid1.TabIndex = 2;
            sfDataGrid1.Text = "sfDataGrid1";
            sfDataGrid1.Visible = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label1.Location = new Point(83, 24);
            label1.Name = "label1";
            label1.Size = new Size(201, 20);
            label1.TabIndex = 5;
            label1.Text = "Introduce el texto a buscar:";
            // 
            // sfButton1
            // 
            sfButton1.AccessibleName = "Button";
            sfButton1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            sfButton1.FlatStyle = FlatStyle.System;
            sfButton1.Font = new Font("Segoe UI Semibold", 9F);
            sfButton1.Location = new Point(732, 681);
            sfButton1.Name = "sfButton1";
            sfButton1.Size = new Size(309, 21);
            sfButton1.TabIndex = 7;
            sfButton1.Text = "Exportar a Excel (xslx)";
            sfButton1.Visible = false;
            sfButton1.Click += sfButton1_Click;
            // 
            // TTexto
            // 
            TTexto.BackColor = Color.FromArgb(255, 255, 255);
            TTexto.BeforeTouchSize = new Size(344, 29);
            TTexto.Border3DStyle = Border3DStyle.RaisedOuter;
            TTexto.BorderColor = Color.FromArgb(197, 197, 197);
            TTexto.BorderStyle = BorderStyle.FixedSingle;
            TTexto.CanOverrideStyle = true;
            TTexto.EnableTouchMode = true;
            TTexto.Font = new Font("Microsoft Sans Serif", 12.375F, FontStyle.Regular, GraphicsUnit.Point);
            TTexto.ForeColor = Color.FromArgb(68, 68, 68);
            TTexto.Location = new Point(290, 24);
            TTexto.Multiline = true;
            TTexto.Name = "TTexto";
            TTexto.ScrollBars = ScrollBars.Vertical;
            TTexto.Size = new Size(417, 71);
            TTexto.Style = TextBoxExt.theme.Office2016Colorful;
            TTexto.TabIndex = 8;
            TTexto.Text = "Inserta el texto a buscar ...";
            TTexto.ThemeName = "Office2016Colorful";
            TTexto.ThemeStyle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            TTexto.UseBorderColorOnFocus = true;
            TTexto.TextChanged += TTexto_TextChanged;
            TTexto.KeyDown += TTexto_KeyDown;
            TTexto.MouseDown += TTexto_MouseDown;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { Lestado });
            statusStrip1.Location = new Point(0, 705);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(1053, 26);
            statusStrip1.TabIndex = 10;
            statusStrip1.Text = "statusStrip1";
            // 
            // Lestado
            // 
            Lestado.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point);
            Lestado.Name = "Lestado";
            Lestado.Size = new Size(346, 21);
            Lestado.Text = "Estado > Pal SQL Search cargado correctamente.";
            // 
            // button2
            // 
            button2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point);
            button2.ForeColor = Color.Navy;
            button2.Location = new Point(713, 25);
            button2.Name = "button2";
            button2.Size = new Size(326, 35);
            button2.TabIndex = 11;
            button2.Text = "Buscar en el servidor";
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(224, 224, 224);
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.Controls.Add(button3);
            panel1.Controls.Add(checkBox1);
            panel1.Controls.Add(Cautenticacion);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(Tpassword);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(Tusuario);
            panel1.Controls.Add(label4);
            panel1.Controls.Add(Tbase);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(Tservidor);
            panel1.Controls.Add(button1);
            panel1.Location = new Point(16, 125);
            panel1.Name = "panel1";
            panel1.Size = new Size(1023, 143);
            panel1.TabIndex = 13;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label7.Location = new Point(6, 12);
            label7.Name = "label7";
            label7.Size = new Size(209, 20);
            label7.TabIndex = 24;
            label7.Text = "Autenticación SQL Server ó ";
            // 
            // Tpassword
            // 
            Tpassword.BackColor = Color.FromArgb(255, 255, 255);
            Tpassword.BeforeTouchSize = new Size(344, 29);
            Tpassword.Border3DStyle = Border3DStyle.RaisedOuter;
            Tpassword.BorderColor = Color.FromArgb(197, 197, 197);
            Tpassword.BorderStyle = BorderStyle.FixedSingle;
            Tpassword.CanOverrideStyle = true;
            Tpassword.EnableTouchMode = true;
            Tpassword.Font = new Font("Microsoft Sans Serif", 12.375F, FontStyle.Regular, GraphicsUnit.Point);
            Tpassword.ForeColor = Color.FromArgb(68, 68, 68);
            Tpassword.Location = new Point(496, 97);
            Tpassword.Name = "Tpassword";
            Tpassword.PasswordChar = '*';
            Tpassword.Size = new Size(169, 26);
            Tpassword.Style = TextBoxExt.theme.Office2016Colorful;
            Tpassword.TabIndex = 22;
            Tpassword.Text = "PASSWORD";
            Tpassword.ThemeName = "Office2016Colorful";
            Tpassword.ThemeStyle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            Tpassword.UseBorderColorOnFocus = true;
            Tpassword.TextChanged += Tpassword_TextChanged;
            Tpassword.MouseDown += Tpassword_MouseDown;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label5.ForeColor = Color.Maroon;
            label5.Location = new Point(407, 97);
            label5.Name = "label5";
            label5.Size = new Size(82, 20);
            label5.TabIndex = 21;
            label5.Text = "Password:";
            // 
            // Tusuario
            // 
            Tusuario.BackColor = Color.FromArgb(255, 255, 255);
            Tusuario.BeforeTouchSize = new Size(344, 29);
            Tusuario.Border3DStyle = Border3DStyle.RaisedOuter;
            Tusuario.BorderColor = Color.FromArgb(197, 197, 197);
            Tusuario.BorderStyle = BorderStyle.FixedSingle;
            Tusuario.CanOverrideStyle = true;
            Tusuario.EnableTouchMode = true;
            Tusuario.Font = new Font("Microsoft Sans Serif", 12.375F, FontStyle.Regular, GraphicsUnit.Point);
            Tusuario.ForeColor = Color.FromArgb(68, 68, 68);
            Tusuario.Location = new Point(109, 97);
            Tusuario.Name = "Tusuario";
            Tusuario.Size = new Size(249, 26);
            Tusuario.Style = TextBoxExt.theme.Office2016Colorful;
            Tusuario.TabIndex = 20;
            Tusuario.Text = "usuariolectura";
            Tusuario.ThemeName = "Office2016Colorful";
            Tusuario.ThemeStyle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            Tusuario.UseBorderColorOnFocus = true;
            Tusuario.TextChanged += Tusuario_TextChanged;
            Tusuario.MouseDown += Tusuario_MouseDown;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label4.ForeColor = Color.Maroon;
            label4.Location = new Point(35, 97);
            label4.Name = "label4";
            label4.Size = new Size(68, 20);
            label4.TabIndex = 19;
            label4.Text = "Usuario:";
            // 
            // Tbase
            // 
            Tbase.BackColor = Color.FromArgb(255, 255, 255);
            Tbase.BeforeTouchSize = new Size(344, 29);
            Tbase.Border3DStyle = Border3DStyle.RaisedOuter;
            Tbase.BorderColor = Color.FromArgb(197, 197, 197);
            Tbase.BorderStyle = BorderStyle.FixedSingle;
            Tbase.CanOverrideStyle = true;
            Tbase.EnableTouchMode = true;
            Tbase.Font = new Font("Microsoft Sans Serif", 12.375F, FontStyle.Regular, GraphicsUnit.Point);
            Tbase.ForeColor = Color.FromArgb(68, 68, 68);
            Tbase.Location = new Point(496, 51);
            Tbase.Name = "Tbase";
            Tbase.Size = new Size(169, 26);
            Tbase.Style = TextBoxExt.theme.Office2016Colorful;
            Tbase.TabIndex = 18;
            Tbase.Text = "ContosoRetailDW";
            Tbase.ThemeName = "Office2016Colorful";
            Tbase.ThemeStyle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            Tbase.UseBorderColorOnFocus = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label3.Location = new Point(373, 51);
            label3.Name = "label3";
            label3.Size = new Size(116, 20);
            label3.TabIndex = 17;
            label3.Text = "Base de datos:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point);
            label2.Location = new Point(32, 51);
            label2.Name = "label2";
            label2.Size = new Size(71, 20);
            label2.TabIndex = 16;
            label2.Text = "Servidor:";
            // 
            // Tservidor
            // 
            Tservidor.BackColor = Color.FromArgb(255, 255, 255);
            Tservidor.BeforeTouchSize = new Size(344, 29);
            Tservidor.Border3DStyle = Border3DStyle.RaisedOuter;
            Tservidor.BorderColor = Color.FromArgb(197, 197, 197);
            Tservidor.BorderStyle = BorderStyle.FixedSingle;
            Tservidor.CanOverrideStyle = true;
            Tservidor.EnableTouchMode = true;
            Tservidor.Font = new Font("Microsoft Sans Serif", 12.375F, FontStyle.Regular, GraphicsUnit.Point);
            Tservidor.ForeColor = Color.FromArgb(68, 68, 68);
            Tservidor.Location = new Point(109, 51);
            Tservidor.Name = "Tservidor";
            Tservidor.Size = new Size(249, 26);
            Tservidor.Style = TextBoxExt.theme.Office2016Colorful;
            Tservidor.TabIndex = 15;
            Tservidor.Text = "203.0.113.79";
            Tservidor.ThemeName = "Office2016Colorful";
            Tservidor.ThemeStyle.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point);
            Tservidor.UseBorderColorOnFocus = true;
            Tservidor.TextChanged += Tservidor_TextChanged;
            Tservidor.MouseDown += Tservidor_MouseDown;
            // 
            // bcancelar
            // 
            bcancelar.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            bcancelar.ForeColor = Color.FromArgb(192, 0, 0);
            bcancelar.Location = new Point(713, 66);
            bcancelar.Name = "bcancelar";
            bcancelar.Size = new Size(326, 29);
            bcancelar.TabIndex = 14;
            bcancelar.Text = "X - cancelar";
            bcancelar.UseVisualStyleBackColor = true;
            bcancelar.Visible = false;
            bcancelar.Click += bcancelar_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = PalSQLSeach.Properties.Resources.peque;
            pictureBox1.Location = new Point(19, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(65, 56);
            pictureBox1.TabIndex = 25;
            pictureBox1.TabStop = false;
            // 
            // Espera
            // 
            Espera.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Espera.Image = PalSQLSeach.Properties.Resources.espera;
            Espera.Location = new Point(14, 661);
            Espera.Name = "Espera";
            Espera.Size = new Size(1025, 38);
            Espera.SizeMode = PictureBoxSizeMode.StretchImage;
            Espera.TabIndex = 9;
            Espera.TabStop = false;
            Espera.Visible = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox2.Image = PalSQLSeach.Properties.Resources.Logo;
            pictureBox2.Location = new Point(413, 337);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(284, 287);
            pictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox2.TabIndex = 26;
            pictureBox2.TabStop = false;
            // 
            // Cautenticacion
            // 
            Cautenticacion.AutoSize = true;
            Cautenticacion.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point);
            Cautenticacion.Location = new Point(221, 12);
            Cautenticacion.Name = "Cautenticacion";
            Cautenticacion.Size = new Size(242, 22);
            Cautenticacion.TabIndex = 25;
            Cautenticacion.Text = "Usar autenticación integrada";
            Cautenticacion.UseVisualStyleBackColor = true;
            Cautenticacion.CheckedChanged += Cautenticacion_CheckedChanged;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Enabled = false;
            checkBox1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point);
            checkBox1.Location = new Point(715, 12);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(120, 22);
            checkBox1.TabIndex = 26;
            checkBox1.Text = "Usar cifrado";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Location = new Point(15, 274);
            panel2.Name = "panel2";
            panel2.Size = new Size(1026, 381);
            panel2.TabIndex = 27;
            // 
            // button3
            // 
            button3.Location = new Point(846, 9);
            button3.Name = "button3";
            button3.Size = new Size(158, 23);
            button3.TabIndex = 28;
            button3.Text = ":: colabora para mejoras ::";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click_3;
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1053, 731);
            Controls.Add(sfButton1);
            Controls.Add(pictureBox1);
            Controls.Add(bcancelar);
            Controls.Add(panel1);
            Controls.Add(button2);
            Controls.Add(statusStrip1);
            Controls.Add(TTexto);
            Controls.Add(label1);
            Controls.Add(Espera);
            Controls.Add(pictureBox2);
            Controls.Add(panel2);
            Controls.Add(sfDataGrid1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Form1";
            Text = ":: Pal SQL Search v1.1 -  by syvania.es - @nordarex - Free Edition ::";
            Load += Form1_Load;
            ((System.ComponentModel.ISupportInitialize)(sfDataGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(TTexto)).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(Tpassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Tusuario)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Tbase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Tservidor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Espera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
