/*
 * Imports a supplier's Excel product sheet for a chosen store size, shows how its rows match the
 * product catalogue, and lets the user register missing products, push supplier data onto existing
 * ones, and print price labels through a chosen report module. The flow has to start with a
 * supplier: either one restored from the saved XML setting or one picked through the lookup, since
 * only then is the file button enabled. Choosing a file starts a worker thread that loads the
 * sheet through the shared ValidacaoExcel instance blo and validates it, then marshals grid
 * refreshes back to the UI thread with BeginInvoke. blo holds all shared state (supplier code,
 * imported, update and label product lists, label module name), and every grid is rebuilt from its
 * lists through ToDataTable. The isExecuting flag guards the file and report dialogs against
 * re-entry while a load runs, and drives which controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Draberix.Class.FileIO;
using System.Drawing;
using System.Collections;
using Draberix.Database;
using Draberix.Dialog;
using Draberix.Solus.Historico;
using Draberix.Solus;
using System.Data.OleDb;
using Draberix.Class;
using Draberix.Log_Events;
using Draberix.Func;
using Draberix.Models;
using Draberix.Security;
using Draberix.Solus.Param;
using Draberix.Solus.Hist;
using Draberix.Solus.FindProd;
using Draberix.Solus.Vistorias;
using Draberix.Forms;
using Draberix.Sql_Assistant.Table;
using Draberix.Sql_Assistant.Business;
using Draberix.Controls;
using Draberix.Enumerators;
using System.Xml.Serialization;
using Draberix.Class.Excel;
using Draberix.Report;
using Draberix.Collections;

namespace Draberix.Arquivos.OBLERA.Formularios
{
    /// <summary>
    /// Form that hosts the whole import workflow; all business rules and product lists live in the
    /// ValidacaoExcel field blo, while this class handles threading, grid binding and user prompts.
    /// </summary>
    public class frmImportarExcel : mdlBase
    {
        /// <summary>
        /// Full path of the chosen spreadsheet, written on the UI thread before the worker thread
        /// starts and read by CarregarArquivo on that thread.
        /// </summary>
        string fileName;
        /// <summary>
        /// True while a load or the report dialog is running; read by the file and report selectors
        /// to ignore clicks, by HabilitarDesabilitarControles to toggle controls, and by
        /// FormClosing to offer aborting the load.
        /// </summary>
        bool isExecuting = false;
        /// <summary>
        /// Result of the last CarregarArquivo call; ImportarArquivo reads it to decide between
        /// validation and the reload message.
        /// </summary>
        bool loadedFile = false;
        /// <summary>
        /// List returned by blo.RecebeListaProdutos; only its count is used here, while the grids
        /// bind to blo.ProdutosImportados.
        /// </summary>
        System.Collections.Generic.List<ProdutoExcel> produtosImportados;
        /// <summary>
        /// Worker thread of the current load, kept so FormClosing can abort it.
        /// </summary>
        System.Threading.Thread ThreadCarregamento;
        // produtos que contém erro de validação vindo do arquivo excel
        System.Collections.Generic.List<ProdutoExcel> produtosValidadosComErro = new List<ProdutoExcel>();
        /// <summary>
        /// Shared holder of supplier code, product lists and label name; it outlives each import,
        /// so a new file reuses the same instance.
        /// </summary>
        ValidacaoExcel blo = new ValidacaoExcel();
        Log_Events.LogEvents log = new Log_Events.LogEvents();
        /// <summary>
        /// Data set handed to the label report; ExibirEtiqueta replaces it on each call so the
        /// report gets exactly one table.
        /// </summary>
        DataSet dsEtiqueta = new DataSet("dsEtiqueta");

        /// <summary>
        /// The supplier and label restores at the end need Global.db and Global.param set first,
        /// because the supplier restore runs a database lookup. An already set Global.db is kept;
        /// the passed connection is used only when none exists.
        /// </summary>
        public frmImportarExcel(int codUsuario, DatabaseConnection db)
        {
            // Columns are defined in the designer with DataPropertyName, so automatic column
            // generation is turned off for every grid to keep ToDataTable's extra columns hidden.
            InitializeComponent();
            lblProgressInfo.Text = "";
            dtgTodos.AutoGenerateColumns = false;
            dtgCadastro.AutoGenerateColumns = false;
            dtgProdutosEtiqueta.AutoGenerateColumns = false;
            dtgImportacao.AutoGenerateColumns = false;
            txtFornecedor.ReadOnly = true;
            txtFornecedor.Visible = true;
            // Both supplier and file buttons start disabled; CarregarFornecedor then enables
            // exactly one of them depending on whether a saved supplier exists.
            btnSelecionarArquivo.Enabled = false;
            btnPesqFornecedor.Enabled = false;
            Global.CodUser = codUsuario;
            if (Global.db == null)
                Global.db = db;
            Global.param = new Parametros(db);
            CarregarFornecedor();
            CarregarEtiqueta();
        }
        /// <summary>
        /// Shows the open dialog and, on a path with a spreadsheet extension, stores it in fileName
        /// and the path box and returns true. A cancelled dialog leaves FileName empty and returns
        /// false with no message, while any other extension shows a warning. The dialog result
        /// itself is not checked, only the file name.
        /// </summary>
        private bool EscolherArquivoExcel()
        {
            try
            {
                OpenFileDialog open = new OpenFileDialog();
                open.CheckFileExists = true;
                open.CheckPathExists = true;
                open.Filter = "Excel files (*.xls, *.xlsx, *.xlsm)|*.xls; *.xlsx; *.xlsm";
                open.ShowDialog();
                if (!string.IsNullOrEmpty(open.FileName))
                {
                    fileName = open.FileName;
                    //valida arquivo se é .xls, .xlsx ou .xlsm
                    if (fileName.EndsWith(".xls") || fileName.EndsWith(".xlsx") || fileName.EndsWith(".xlsm"))
                    {
                        //seta text da tela com o nome do arquivo selecionado
                        txtCaminhoArquivo.Text = fileName;
                        return true;
                    }
                    else
                    {
                        Msg.Warning("Selecione um arquivo válido para importar.");
                        return false;
                    }
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
                return false;
            }
        }
        /// <summary>
        /// Lets the user pick the label report module and stores only its file name, without the
        /// folder, in txtNomeEtiqueta; that bare name is what ExibirEtiqueta passes to
        /// Reports.Exibir and saves. isExecuting is raised during the dialog and lowered on every
        /// exit path, including the catch.
        /// </summary>
        private bool EscolherArquivoReport()
        {
            try
            {
                isExecuting = true;
                OpenFileDialog open = new OpenFileDialog();
                open.CheckFileExists = true;
                open.CheckPathExists = true;
                open.Filter = "Report files (*.dll)|*.dll";
                open.ShowDialog();
                if (!string.IsNullOrEmpty(open.FileName))
                {
                    if (open.FileName.EndsWith(".dll"))
                    {
                        txtNomeEtiqueta.Text = open.SafeFileName;
                        isExecuting = false;
                        return true;
                    }
                    else
                    {
                        Msg.Warning("Selecione um arquivo válido para o relatório de etiqueta.");
                        isExecuting = false;
                        return false;
                    }
                }
                isExecuting = false;
                return false;
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
                isExecuting = false;
                return false;
            }
        }
        /// <summary>
        /// Starts the load on a new thread and returns at once; the UI stays responsive, and every
        /// control update from the thread goes through BeginInvoke.
        /// </summary>
        private void ImportarArquivo()
        {
            try
            {
                enmTipoEmpresa tipoEmpresa = rbPequena.Checked ? enmTipoEmpresa.Pequena : rbMedia.Checked ? enmTipoEmpresa.Media : rbGrande.Checked ? enmTipoEmpresa.Grande : enmTipoEmpresa.Indefinido;

                ThreadCarregamento = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        // isExecuting is raised before the controls are toggled so the queued
                        // toggle sees the running state.
                        isExecuting = true;
                        HabilitarDesabilitarControles();

                        lblProgressInfo.BeginInvoke(new Action(() =>
                        {
                            lblProgressInfo.Text = "Carregando arquivo...";
                            prgProcess.Style = ProgressBarStyle.Marquee;
                        }));
                        // Loads the sheet synchronously on this worker thread; the queued label
                        // update may still be pending while it runs.
                        CarregarArquivo(tipoEmpresa, cbSomenteFluxo.Checked);

                        if (loadedFile)
                        {
                            lblProgressInfo.BeginInvoke(new Action(() =>
                            {
                                // Grids are cleared before validation starts so rows from a
                                // previous file are not shown while blo's lists are rebuilt.
                                ResetarDataSources();
                                lblProgressInfo.Text = "Validando dados importados...";
                                prgProcess.Style = ProgressBarStyle.Marquee;
                            }));

                            ValidarProdutos();
                        }
                        else
                        {
                            Msg.Information("O arquivo não pode ser carregado. Selecione novamente.");
                            lblProgressInfo.BeginInvoke(new Action(() =>
                            {
                                lblProgressInfo.Text = "Pronto...";
                                prgProcess.Style = ProgressBarStyle.Blocks;
                            }));
                        }

                        // Lowering the flag and re-toggling re-enables the file, update and label
                        // controls whether or not the file loaded.
                        isExecuting = false;
                        HabilitarDesabilitarControles();
                    }
                    catch (Exception ex)
                    {
                        // Aborting from FormClosing raises ThreadAbortException here; it is
                        // filtered so closing during a load shows no error dialog.
                        if (!(ex is ThreadAbortException))
                        {
                            Msg.Error(ex.Message);
                            log.Save(ex);
                        }
                    }
                }));
                ThreadCarregamento.Start();
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke, so isExecuting is read when the delegate
        /// runs, not when it is queued. It also rebuilds the label grid by calling
        /// tbProdutos_Selected, so that grid reflects the newest lists after each load.
        /// </summary>
        private void HabilitarDesabilitarControles()
        {
            btnSelecionarArquivo.BeginInvoke(new Action(() =>
            {
                btnAtualizar.Enabled = !isExecuting;
                grbTipoImpressao.Enabled = !isExecuting;
                tbProdutos_Selected(null, null);
                btnSelecionarArquivo.Enabled = !isExecuting;
            }));
        }

        /// <summary>
        /// Asks blo to read the sheet, filtered by store size and the only-flow flag; an error text
        /// from blo is shown as a warning.
        /// </summary>
        private void CarregarArquivo(enmTipoEmpresa tipoEmpresa, bool somenteFluxo)
        {
            try
            {
                string error;
                produtosImportados = blo.RecebeListaProdutos(fileName, tipoEmpresa, somenteFluxo, out error);
                if (error != null)
                {
                    Msg.Warning(error);
                    loadedFile = false;
                }

                // loadedFile follows the product count, so ImportarArquivo goes on to validation
                // whenever at least one product came back.
                loadedFile = produtosImportados.Count > 0;
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                {
                    Msg.Error(ex.Message);
                    log.Save(ex);
                }
            }
        }

        /// <summary>
        /// Worker-thread step after a successful load: when blo.ValidarProdutos returns true, the
        /// grids are rebound and the progress bar stops on the UI thread. The supplier check
        /// follows in either case: code 0 gives the mandatory-supplier warning, otherwise the code
        /// is written to the supplier box.
        /// </summary>
        private void ValidarProdutos()
        {
            try
            {
                if (blo.ValidarProdutos())
                {
                    lblProgressInfo.BeginInvoke(new Action(() =>
                    {
                        lblProgressInfo.Text = "Pronto...";
                        ResetarDataSources();
                        PreencherDataSources();
                        prgProcess.Style = ProgressBarStyle.Blocks;
                    }));

                }
                if (blo.CodFornecedor == 0)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        Msg.Warning("É obrigatório especificar o fornecedor para a importação.");
                    }));
                }
                else
                {
                    txtFornecedor.BeginInvoke(new Action(() =>
                    {
                        txtFornecedor.AsInt = blo.CodFornecedor;
                    }));
                }
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException))
                {
                    Msg.Error(ex.Message);
                    log.Save(ex);
                }
            }
        }
        /// <summary>
        /// Re-runs validation after a product is registered, an update is attempted or the supplier
        /// changes, and rebinds all three grids including the error results. It is called from the
        /// UI thread, yet BeginInvoke still defers the rebinding until the current event handler
        /// returns.
        /// </summary>
        private void RevalidarProdutos()
        {
            try
            {
                if (blo.ValidarProdutos())
                {
                    lblProgressInfo.BeginInvoke(new Action(() =>
                    {
                        ResetarDataSources();
                        PreencherDataSources();
                        PreencherResultados();
                    }));
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        /// <summary>
        /// Setting DataSource to null first drops the old binding so the next assignment triggers a
        /// fresh DataBindingComplete and recolouring.
        /// </summary>
        private void ResetarDataSources()
        {
            dtgTodos.DataSource = null;
            dtgCadastro.DataSource = null;
            dtgImportacao.DataSource = null;
        }

        /// <summary>
        /// Converts a list into a DataTable named Table so grids and reports can bind to it. A
        /// value type or string list gets one Value column, so a list of 3 and 7 becomes two rows
        /// under Value. Any other type gets one column per public property, with Nullable unwrapped
        /// so an int? property becomes an int column. A null property value, or a getter that
        /// throws, is stored as DBNull instead of failing the row.
        /// </summary>
        private static DataTable ToDataTable<T>(IList<T> data)
        {
            DataTable table = new DataTable();
            table.TableName = "Table";

            if (typeof(T).IsValueType || typeof(T).Equals(typeof(string)))
            {
                DataColumn column = new DataColumn("Value");
                table.Columns.Add(column);
                foreach (T t in data)
                {
                    DataRow row = table.NewRow();
                    row[0] = t;
                    table.Rows.Add(row);
                }
            }
            else
            {
                System.ComponentModel.PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
                foreach (PropertyDescriptor prop in props)
                {
                    table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
                }
                foreach (T item in data)
                {
                    DataRow row = table.NewRow();
                    foreach (PropertyDescriptor prop in props)
                    {
                        try
                        {
                            row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                        }
                        catch (Exception)
                        {
                            row[prop.Name] = DBNull.Value;
                        }
                    }
                    table.Rows.Add(row);
                }
            }

            return table;
        }

        private void PreencherDataSources()
        {
            // All grid shows every imported row; its colouring in DataGrid_DataBindingComplete
            // separates missing products from known ones.
            dtgTodos.DataSource = ToDataTable(blo.ProdutosImportados);
            // Only rows matching an existing product or an association appear here, and these are
            // the same statuses AtualizarProdutos sends to the database.
            dtgCadastro.DataSource = ToDataTable(blo.ProdutosImportados.FindAll(c => c.Stats.Equals(ProdutoExcelStats.Existente) || c.Stats.Equals(ProdutoExcelStats.Associacao)));
        }
        private void PreencherResultados()
        {
            dtgImportacao.DataSource = null;
            // Results grid lists only rows that collected update errors; the designer binds its
            // last column to Error to show them.
            dtgImportacao.DataSource = ToDataTable(blo.ProdutosImportados.FindAll(c => c.ErrorMessagesOnUpdate.Count > 0));
        }
        /// <summary>
        /// Opens the lookup over active suppliers and, after the user confirms the chosen one,
        /// locks it in. The code is saved to XML for the next session, the search button is
        /// disabled and the file button enabled, so changing supplier afterwards needs a fresh
        /// session or a failed lookup.
        /// </summary>
        private void PesquisarFornecedor()
        {
            try
            {
                lblFornecedor.Text = "";

                AdvancedQuery qry = new AdvancedQuery(Global.db, this.Name, "PesquisaFornecedor");
                qry.Table = "CDFORNECEDOR";

                qry.Sql = "SELECT CODFORN, RAZAOSOCIAL, CNPJ, FANTASIA FROM CDFORNECEDOR";
                qry.AditionalFilter = " INATIVO = 'N' ";

                qry.AddColumn("Código", "CODFORN", 40, HorizontalAlignment.Right);
                qry.AddColumn("Razão Social", "RAZAOSOCIAL", 300, HorizontalAlignment.Left);
                qry.AddColumn("CNPJ", "CNPJ", 100, HorizontalAlignment.Left);
                qry.AddColumn("Fantasia", "FANTASIA", 300, HorizontalAlignment.Left);

                if (qry.Confirmed())
                {
                    // A lookup closed without a row gives an ID of zero or less and changes
                    // nothing.
                    if (qry.ID.ToInt() > 0)
                    {
                        String strFornecedor = "";
                        // A second query on the chosen code fetches the company name for the
                        // confirmation message and label.
                        DataSet dsSql = Global.db.AsDataset("SELECT RAZAOSOCIAL, CODCOND, ID_FIS_DOC_ICMS, id_nf_agrupamento FROM CDFORNECEDOR WHERE CODFORN = " + qry.ID.ToInt());

                        if (dsSql != null && dsSql.Tables.Count > 0 && dsSql.Tables[0].Rows.Count > 0)
                        {
                            strFornecedor = ConvertValue.ToString("RAZAOSOCIAL", dsSql);

                            StringBuilder str = new StringBuilder();
                            str.Append("Confirma a utilização do fornecedor ").Append(strFornecedor).Append("?\n");
                            str.Append("Ao confirmar não será permitido a alteração de fornecedor.");
                            if (Msg.Question(str.ToString()))
                            {
                                blo.CodFornecedor = qry.ID.ToInt();
                                blo.SalvarFornecedorXML(blo.CodFornecedor);
                                txtFornecedor.AsInt = blo.CodFornecedor;
                                lblFornecedor.Text = strFornecedor;
                                btnPesqFornecedor.Enabled = false;
                                btnSelecionarArquivo.Enabled = true;
                            }
                        }
                        else
                        {
                            lblFornecedor.Text = "";
                            txtFornecedor.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        /// <summary>
        /// Looks up the code typed in the supplier box among active suppliers and shows its name.
        /// When none matches, the box and label are cleared, and with UsaFoco the user is warned,
        /// blo's supplier is reset to 0 and the search button is re-enabled so another supplier can
        /// be chosen.
        /// </summary>
        private void PesquisarFornecedor(bool UsaFoco)
        {
            try
            {
                // Code 0 means an empty box and triggers no query.
                if (txtFornecedor.AsInt != 0)
                {
                    DataSet dsSql = Global.db.AsDataset("SELECT RAZAOSOCIAL, CODCOND, ID_FIS_DOC_ICMS, id_nf_agrupamento FROM CDFORNECEDOR WHERE CODFORN = " + txtFornecedor.AsInt + " AND INATIVO = 'N'");

                    if (dsSql != null && dsSql.Tables.Count > 0 && dsSql.Tables[0].Rows.Count > 0)
                    {
                        lblFornecedor.Text = ConvertValue.ToString("RAZAOSOCIAL", dsSql);
                    }
                    else
                    {
                        lblFornecedor.Text = "";
                        txtFornecedor.Clear();
                        if (UsaFoco)
                        {
                            Msg.Warning("Fornecedor inexistente!");
                            blo.CodFornecedor = 0;
                            btnPesqFornecedor.Enabled = true;
                            txtFornecedor.Select();
                            txtFornecedor.SelectAll();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        /// <summary>
        /// Entry point for the file button: ignored while a load runs, and refused until a store
        /// size is chosen, because ImportarArquivo filters rows by that size.
        /// </summary>
        private void SelecionarArquivoExcel()
        {
            try
            {
                if (isExecuting)
                    return;

                if (!rbPequena.Checked && !rbMedia.Checked && !rbGrande.Checked)
                {
                    Msg.Warning("Determine o tipo de empresa.");
                    return;
                }

                if (EscolherArquivoExcel())
                {
                    // The label list is cleared before the new file is loaded so products changed
                    // under the previous file do not show up as altered.
                    blo.lstEtiqueta.Clear();
                    ImportarArquivo();
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        /// <summary>
        /// Entry point for the label button; the isExecuting guard keeps the report dialog from
        /// opening during a load.
        /// </summary>
        private void SelecionarArquivoReport()
        {
            try
            {
                if (isExecuting)
                    return;
                EscolherArquivoReport();
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }

        //cadastrar o produto na tela TABELAS_PRODUTOS
        private void IncluirProduto(ProdutoExcel pe)
        {
            try
            {
                Prod Produto = blo.PreencherProd(pe);
                if (pe.Stats.Equals(ProdutoExcelStats.Inexistente))
                {
                    int CodProd = 0;
                    CadProdutos.Incluir(out CodProd, Produto);
                    if (CodProd != 0)
                    {
                        pe.Stats = ProdutoExcelStats.Atualizado;
                        RevalidarProdutos();
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }

        /// <summary>
        /// Sends every product in blo.lstProdUpdate with status Existente or Associacao to the
        /// database update together with the supplier code. The code treats items still carrying
        /// those statuses afterwards as not updated. For example, with 10 sent and 2 still
        /// matching, the user is warned, the Resultados tab is opened and the grids are rebuilt
        /// with the errors; with 0 still matching, the user is offered to close the form.
        /// </summary>
        private void AtualizarProdutos()
        {
            try
            {
                if (blo.lstProdUpdate.FindAll(p => p.Stats == ProdutoExcelStats.Existente || p.Stats == ProdutoExcelStats.Associacao).Count > 0)
                {
                    ArquivoExcel ae = new ArquivoExcel(Global.db, Global.CodUser);
                    ae.AtualizarListaProdutosNoDBSOLUS(blo.lstProdUpdate.FindAll(c => c.Stats == ProdutoExcelStats.Existente || c.Stats == ProdutoExcelStats.Associacao), blo.CodFornecedor);

                    List<ProdutoExcel> lstProd = blo.lstProdUpdate.FindAll(p => p.Stats == ProdutoExcelStats.Existente || p.Stats == ProdutoExcelStats.Associacao);
                    if (lstProd.Count > 0)
                    {
                        Msg.Warning("Alguns produtos não puderam ser atualizados. Verifique os erros.");
                        tbProdutos.SelectTab(tbpEncontrados);
                        RevalidarProdutos();
                    }
                    else
                    {
                        if (Msg.Question("Produtos importados com sucesso. Deseja fechar?"))
                        {
                            this.Close();
                        }
                    }
                }
                else
                {
                    // Reached when no row qualifies for update, for example when every product is
                    // missing from the catalogue.
                    Msg.Information("Não há registros para importar, verifique os dados.");
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }

        }

        /// <summary>
        /// Restores the supplier saved by PesquisarFornecedor. When a code is found, it fills the
        /// box and enables the file button, and the lookup with UsaFoco warns and re-enables the
        /// search if that supplier no longer exists or is inactive. Without a saved code, the user
        /// must search first.
        /// </summary>
        private void CarregarFornecedor()
        {
            blo.CodFornecedor = blo.RecuperarFornecedorXML();
            if (blo.CodFornecedor > 0)
            {
                txtFornecedor.AsInt = blo.CodFornecedor;
                btnSelecionarArquivo.Enabled = true;
                PesquisarFornecedor(true);
            }
            else
            {
                btnPesqFornecedor.Enabled = true;
                btnSelecionarArquivo.Enabled = false;
            }
        }

        /// <summary>
        /// Restores the label module name saved on the last ExibirEtiqueta call into both blo and
        /// the name box.
        /// </summary>
        private void CarregarEtiqueta()
        {
            blo.NomeEtiqueta = blo.RecuperarEtiquetaXML();
            txtNomeEtiqueta.Text = blo.NomeEtiqueta;
        }
        private void CarregarParam()
        {
            blo.NomeEtiqueta = blo.RecuperarEtiquetaXML();
            txtNomeEtiqueta.Text = blo.NomeEtiqueta;
        }

        /// <summary>
        /// Builds the label data from either every existing product or only the altered ones,
        /// optionally dropping inactive products, and opens the chosen report module with it. The
        /// descriptions and barcodes shown come from AlteraCodbarraDescricao, which rewrites
        /// _Descricao and _EAN on these same list objects. The report is skipped when no rows
        /// remain, but the module name is saved either way.
        /// </summary>
        public void ExibirEtiqueta()
        {
            if (!string.IsNullOrEmpty(txtNomeEtiqueta.Text))
            {
                List<ProdutoExcel> ListaCompleta = new List<ProdutoExcel>();

                if (rdoTodos.Checked)
                {
                    if (ckbAtivos.Checked)
                    {
                        ListaCompleta.AddRange(blo.lstProdExistentes.Where(produto => produto.Inativo == false));
                    }
                    else
                    {
                        // Without the active filter the list is taken as is, not copied, so it is
                        // blo's own list that gets converted below.
                        ListaCompleta = blo.lstProdExistentes;
                    }
                }
                else
                {
                    if (ckbAtivos.Checked)
                    {
                        ListaCompleta.AddRange(blo.lstEtiqueta.Where(produto => produto.Inativo == false));
                    }
                    else
                    {
                        ListaCompleta = blo.lstEtiqueta;
                    }
                }

                // A fresh data set is used whenever one already holds a table, so the report
                // always receives a single table at index 0.
                if (dsEtiqueta.Tables.Count == 0)
                {
                    dsEtiqueta.Tables.Add(ToDataTable(ListaCompleta));
                }
                else
                {
                    dsEtiqueta = new DataSet("dsEtiqueta");
                    dsEtiqueta.Tables.Add(ToDataTable(ListaCompleta));
                }

                if (dsEtiqueta.Tables[0].Rows.Count != 0)
                {
                    Reports.Exibir(txtNomeEtiqueta.Text, dsEtiqueta);
                }

                blo.SalvarEtiquetaXML(txtNomeEtiqueta.Text);
            }
            else
            {
                Msg.Warning("Determine o relatório da etiqueta!");
                txtNomeEtiqueta.Select();
            }
        }

        #region Events
        #region Controles

        #region btnSelecionarArquivo
        private void btnSelecionarArquivo_Click(object sender, EventArgs e)
        {
            SelecionarArquivoExcel();
        }

        #endregion
        #region DataGrids
        #region Eventos de Mouse
        /// <summary>
        /// Shared double-click handler for the three product grids; it rebuilds a ProdutoExcel from
        /// the selected row and hands it to IncluirProduto, which acts only on missing products. A
        /// supplier is required because registration and update depend on it.
        /// </summary>
        private void DataGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (blo.CodFornecedor > 0)
                {
                    DataGridView dgv = (DataGridView)sender;
                    if (dgv.Rows.Count > 0)
                    {
                        // The grids allow only one selected full row, so index 0 is the clicked
                        // row.
                        DataRowView drr = dgv.SelectedRows[0].DataBoundItem as DataRowView;
                        ProdutoExcel pe = new ProdutoExcel();
                        pe.DataRowToObject(drr.Row);
                        IncluirProduto(pe);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    Msg.Warning("Não foi selecionado um fornecedor.");
                    return;
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        /// <summary>
        /// Colours every bound row after each rebinding: OrangeRed for products missing from the
        /// catalogue and Green for all other statuses, matching the two legend boxes at the bottom
        /// of the form.
        /// </summary>
        private void DataGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                DataGridView dgv = (DataGridView)sender;
                foreach (DataGridViewRow dgvr in dgv.Rows)
                {
                    DataRowView drr = dgvr.DataBoundItem as DataRowView;
                    ProdutoExcel pe = new ProdutoExcel();
                    pe.DataRowToObject(drr.Row);
                    switch (pe.Stats)
                    {
                        case ProdutoExcelStats.Inexistente:
                            dgvr.DefaultCellStyle.BackColor = Color.OrangeRed;
                            break;
                        default:
                            dgvr.DefaultCellStyle.BackColor = Color.Green;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Error(ex.Message);
                log.Save(ex);
            }
        }
        #endregion
        #endregion
        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            AtualizarProdutos();
        }
        #region Fornecedor
        /// <summary>
        /// After a new supplier is chosen, an already imported list is revalidated against it;
        /// before the first import ProdutosImportados may be null, so the check avoids that case.
        /// </summary>
        private void btnPesqFornecedor_Click(object sender, EventArgs e)
        {
            PesquisarFornecedor();
            if (blo.ProdutosImportados != null)
            {
                if (blo.ProdutosImportados.Count > 0)
                    RevalidarProdutos();
            }
        }
        /// <summary>
        /// Typing or setting a non-zero supplier code runs the warning variant of the lookup;
        /// clearing the box gives 0 and does nothing.
        /// </summary>
        private void txtFornecedor_TextChanged(object sender, EventArgs e)
        {
            if (txtFornecedor.AsInt != 0)
            {
                PesquisarFornecedor(true);
            }
        }
        #endregion
        #region Eventos de Formulario

        /// <summary>
        /// While a load is running, closing asks first: Yes aborts the worker thread and lets the
        /// form close, No cancels the close. When no load is running, the form closes without
        /// asking.
        /// </summary>
        private void frmImportarExcel_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isExecuting)
            {
                switch (MessageBox.Show("O arquivo está sendo carregado. Deseja cancelar a operação e sair?", "Atenção",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        ThreadCarregamento.Abort();
                        break;
                    case DialogResult.No:
                        e.Cancel = true;
                        break;
                }
            }
        }
        #endregion

        #region Eventos ORDENACAO
        /// <summary>
        /// Toggles sorting on header click: the same column sorted ascending flips to descending,
        /// and any other case sorts ascending. Clicking Artigo three times gives ascending,
        /// descending, then ascending again. The previous column's arrow is cleared when the column
        /// changes.
        /// </summary>
        private void DataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            DataGridViewColumn newColumn = dgv.Columns[e.ColumnIndex];

            //Obtem a coluna atual na ordenação                    
            //Caso já exista uma coluna com ordenação titula-a como sem ordenação
            DataGridViewColumn oldColumn = dgv.SortedColumn;
            ListSortDirection direction;

            //Caso a o tipo de ordenação selecionado seja igual ao ultimo aplica ordenação descrescente
            if (oldColumn != null)
            {
                if (oldColumn == newColumn && dgv.SortOrder == SortOrder.Ascending)
                {
                    direction = ListSortDirection.Descending;
                }
                else
                {
                    // Se a ordenação da coluna anterior for diferente aplica ordenação ascendente, Sort sempre ascendente.
                    direction = ListSortDirection.Ascending;
                    oldColumn.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }
            else
            {
                //Sort sempre ascendente.
                direction = ListSortDirection.Ascending;
            }


            // Aplica o tipo de ordenação na coluna selecionada.                    
            dgv.Sort(newColumn, direction);
            newColumn.HeaderCell.SortGlyphDirection =
                direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
        }

        /// <summary>
        /// Compares cells as text, so numbers sort by characters: 10 comes before 9 because 1 is
        /// less than 9.
        /// </summary>
        private void dtgTodos_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            e.SortResult = e.CellValue1.ToString().CompareTo(e.CellValue2.ToString());
            e.Handled = true;
        }
        #endregion
        #endregion
        /// <summary>
        /// Rebuilds the label preview grid from scratch; besides tab changes it runs after every
        /// load and whenever the all/altered or active-only options change.
        /// </summary>
        private void tbProdutos_Selected(object sender, TabControlEventArgs e)
        {
            List<ProdutoExcel> lstProdutos = new List<ProdutoExcel>();
            AlteraCodbarraDescricao(ref lstProdutos);
            dtgProdutosEtiqueta.DataSource = ToDataTable(lstProdutos);
        }

        /// <summary>
        /// Shared by rdoTodos and ckbAtivos; since the two radio buttons are grouped, switching to
        /// altered also unchecks rdoTodos and fires this.
        /// </summary>
        private void rdoTodos_CheckedChanged(object sender, EventArgs e)
        {
            tbProdutos_Selected(null, null);
        }


        /// <summary>
        /// Walks blo.dsProdutosDBSOLUS's first table and, for each row, finds the first product
        /// whose Artigo equals column 4 in either the altered label list or the existing product
        /// list, skipping inactive ones when the checkbox is set. Each match gets its description
        /// from column 1 and barcode from column 0, and is added to lstProdutos. The found objects
        /// are changed in place, so the lists ExibirEtiqueta later uses carry the same values.
        /// Nothing is added unless blo.dsProdutosDBSOLUS is set.
        /// </summary>
        public void AlteraCodbarraDescricao(ref List<ProdutoExcel> lstProdutos)
        {
            if (blo.dsProdutosDBSOLUS != null)
            {
                foreach (DataRow dr in blo.dsProdutosDBSOLUS.Tables[0].Rows)
                {
                    ProdutoExcel prod;

                    if (rdoAlterados.Checked)
                    {
                        if (ckbAtivos.Checked)
                        {
                            //Filtra Codigo de barras e descrição da lista de etiqueta se exstir na selecionado que sirização para as etiquetas
                            prod = blo.lstEtiqueta.Find(x => x.Artigo == dr.ItemArray[4].ToString() && x.Inativo == false);
                        }
                        else
                        {
                            //Filtra Codigo de barras e descrição da lista de etiqueta se exstir na selecionado que sirização para as etiquetas
                            prod = blo.lstEtiqueta.Find(x => x.Artigo == dr.ItemArray[4].ToString());
                        }
                    }
                    else
                    {
                        if (ckbAtivos.Checked)
                        {
                            //Filtra Codigo de barras e descrição da tela produtos reais (cadastrados importados) que sirização para as etiquetas
                            prod = blo.lstProdExistentes.Find(x => x.Artigo == dr.ItemArray[4].ToString() && x.Inativo == false);
                        }
                        else
                        {
                            //Filtra Codigo de barras e descrição da tela produtos reais (cadastrados importados) que sirização para as etiquetas
                            prod = blo.lstProdExistentes.Find(x => x.Artigo == dr.ItemArray[4].ToString());
                        }
                    }

                    // A catalogue row with no matching product is skipped; two rows with the same
                    // Artigo add the same product twice.
                    if (prod != null)
                    {
                        prod._Descricao = dr.ItemArray[1].ToString();
                        prod._EAN = dr.ItemArray[0].ToString();

                        lstProdutos.Add(prod);
                    }
                }
            }
        }

        private void btnExibirEtiq_Click(object sender, EventArgs e)
        {

            ExibirEtiqueta();
        }

        private void btnPesqEtiq_Click(object sender, EventArgs e)
        {
            SelecionarArquivoReport();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container that owns the components created with it, such as the supplier text
        /// box, and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSelecionarArquivo;
        private System.Windows.Forms.TextBox txtCaminhoArquivo;
        private System.Windows.Forms.ProgressBar prgProcess;
        private System.Windows.Forms.Label lblProgressInfo;
        private System.Windows.Forms.DataGridView dtgTodos;
        private System.Windows.Forms.TabControl tbProdutos;
        private System.Windows.Forms.TabPage tbpTodos;
        private System.Windows.Forms.TabPage tbpEncontrados;
        private System.Windows.Forms.TabPage tbpCadastro;
        private System.Windows.Forms.Button btnAtualizar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnPesqFornecedor;
        private System.Windows.Forms.Label lblFornecedor;
        private Draberix.Controls.kcmTextBox txtFornecedor;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.DataGridView dtgCadastro;
        private System.Windows.Forms.DataGridView dtgImportacao;
        private System.Windows.Forms.DataGridViewTextBoxColumn Artigo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Descricao;
        private System.Windows.Forms.DataGridViewTextBoxColumn EAN;
        private System.Windows.Forms.DataGridViewTextBoxColumn VlrCustoUnidade;
        private System.Windows.Forms.DataGridViewTextBoxColumn VlrSeco;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.TabPage tabEtiqueta;
        /// <summary>
        /// Label group starts disabled in the designer and is enabled only by
        /// HabilitarDesabilitarControles after a load ends.
        /// </summary>
        private System.Windows.Forms.GroupBox grbTipoImpressao;
        private System.Windows.Forms.RadioButton rdoAlterados;
        private System.Windows.Forms.RadioButton rdoTodos;
        private System.Windows.Forms.Button btnExibirEtiq;
        private System.Windows.Forms.DataGridView dtgProdutosEtiqueta;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private System.Windows.Forms.CheckBox ckbAtivos;
        private System.Windows.Forms.Button btnPesqEtiq;
        private System.Windows.Forms.TextBox txtNomeEtiqueta;
        private System.Windows.Forms.GroupBox grbTipoLoja;
        /// <summary>
        /// None of the three store size buttons is checked by default, so SelecionarArquivoExcel
        /// asks for a choice before the first import.
        /// </summary>
        private System.Windows.Forms.RadioButton rbGrande;
        private System.Windows.Forms.RadioButton rbMedia;
        private System.Windows.Forms.RadioButton rbPequena;
        /// <summary>
        /// Passed to blo.RecebeListaProdutos as the somenteFluxo filter when the file is loaded.
        /// </summary>
        private System.Windows.Forms.CheckBox cbSomenteFluxo;

        /// <summary>
        /// Releases the designer components before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the shared sort, colouring and double-click handlers to the
        /// All, update and results grids, gives only the All grid the text SortCompare, sets the
        /// column sort mode to Programmatic so header clicks go through
        /// DataGrid_ColumnHeaderMouseClick, and starts the update button disabled until a load
        /// ends.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSelecionarArquivo = new System.Windows.Forms.Button();
            this.txtCaminhoArquivo = new System.Windows.Forms.TextBox();
            this.prgProcess = new System.Windows.Forms.ProgressBar();
            this.lblProgressInfo = new System.Windows.Forms.Label();
            this.dtgTodos = new System.Windows.Forms.DataGridView();
            this.Artigo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Descricao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EAN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VlrCustoUnidade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VlrSeco = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbProdutos = new System.Windows.Forms.TabControl();
            this.tbpTodos = new System.Windows.Forms.TabPage();
            this.tbpCadastro = new System.Windows.Forms.TabPage();
            this.dtgCadastro = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbpEncontrados = new System.Windows.Forms.TabPage();
            this.dtgImportacao = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabEtiqueta = new System.Windows.Forms.TabPage();
            this.grbTipoImpressao = new System.Windows.Forms.GroupBox();
            this.btnPesqEtiq = new System.Windows.Forms.Button();
            this.txtNomeEtiqueta = new System.Windows.Forms.TextBox();
            this.ckbAtivos = new System.Windows.Forms.CheckBox();
            this.dtgProdutosEtiqueta = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnExibirEtiq = new System.Windows.Forms.Button();
            this.rdoAlterados = new System.Windows.Forms.RadioButton();
            this.rdoTodos = new System.Windows.Forms.RadioButton();
            this.btnAtualizar = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblFornecedor = new System.Windows.Forms.Label();
            this.txtFornecedor = new Draberix.Controls.kcmTextBox(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnPesqFornecedor = new System.Windows.Forms.Button();
            this.grbTipoLoja = new System.Windows.Forms.GroupBox();
            this.rbGrande = new System.Windows.Forms.RadioButton();
            this.rbMedia = new System.Windows.Forms.RadioButton();
            this.rbPequena = new System.Windows.Forms.RadioButton();
            this.cbSomenteFluxo = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dtgTodos)).BeginInit();
            this.tbProdutos.SuspendLayout();
            this.tbpTodos.SuspendLayout();
            this.tbpCadastro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgCadastro)).BeginInit();
            this.tbpEncontrados.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgImportacao)).BeginInit();
            this.tabEtiqueta.SuspendLayout();
            this.grbTipoImpressao.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgProdutosEtiqueta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grbTipoLoja.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelecionarArquivo
            // 
            this.btnSelecionarArquivo.Location = new System.Drawing.Point(16, 71);
            this.btnSelecionarArquivo.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelecionarArquivo.Name = "btnSelecionarArquivo";
            this.btnSelecionarArquivo.Size = new System.Drawing.Size(133, 30);
            this.btnSelecionarArquivo.TabIndex = 0;
            this.btnSelecionarArquivo.Text = "Arquivo...";
            this.btnSelecionarArquivo.UseVisualStyleBackColor = true;
            this.btnSelecionarArquivo.Click += new System.EventHandler(this.btnSelecionarArquivo_Click);
            // 
            // txtCaminhoArquivo
            // 
            this.txtCaminhoArquivo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCaminhoArquivo.Enabled = false;
            this.txtCaminhoArquivo.Location = new System.Drawing.Point(157, 75);
            this.txtCaminhoArquivo.Margin = new System.Windows.Forms.Padding(4);
            this.txtCaminhoArquivo.Name = "txtCaminhoArquivo";
            this.txtCaminhoArquivo.Size = new System.Drawing.Size(693, 22);
            this.txtCaminhoArquivo.TabIndex = 1;
            // 
            // prgProcess
            // 
            this.prgProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.prgProcess.Location = new System.Drawing.Point(16, 647);
            this.prgProcess.Margin = new System.Windows.Forms.Padding(4);
            this.prgProcess.Name = "prgProcess";
            this.prgProcess.Size = new System.Drawing.Size(267, 30);
            this.prgProcess.TabIndex = 4;
            // 
            // lblProgressInfo
            // 
            this.lblProgressInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblProgressInfo.Location = new System.Drawing.Point(293, 647);
            this.lblProgressInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblProgressInfo.Name = "lblProgressInfo";
            this.lblProgressInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblProgressInfo.Size = new System.Drawing.Size(256, 30);
            this.lblProgressInfo.TabIndex = 5;
            this.lblProgressInfo.Text = "Estado do processamento";
            this.lblProgressInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtgTodos
            // 
            this.dtgTodos.AllowUserToAddRows = false;
            this.dtgTodos.AllowUserToDeleteRows = false;
            this.dtgTodos.AllowUserToResizeRows = false;
            this.dtgTodos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgTodos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Artigo,
            this.Descricao,
            this.EAN,
            this.VlrCustoUnidade,
            this.VlrSeco});
            this.dtgTodos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgTodos.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dtgTodos.Location = new System.Drawing.Point(4, 4);
            this.dtgTodos.Margin = new System.Windows.Forms.Padding(4);
            this.dtgTodos.MultiSelect = false;
            this.dtgTodos.Name = "dtgTodos";
            this.dtgTodos.ReadOnly = true;
            this.dtgTodos.RowHeadersVisible = false;
            this.dtgTodos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgTodos.ShowEditingIcon = false;
            this.dtgTodos.Size = new System.Drawing.Size(997, 485);
            this.dtgTodos.StandardTab = true;
            this.dtgTodos.TabIndex = 2;
            this.dtgTodos.VirtualMode = true;
            this.dtgTodos.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGrid_ColumnHeaderMouseClick);
            this.dtgTodos.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.DataGrid_DataBindingComplete);
            this.dtgTodos.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dtgTodos_SortCompare);
            this.dtgTodos.DoubleClick += new System.EventHandler(this.DataGrid_DoubleClick);
            // 
            // Artigo
            // 
            this.Artigo.DataPropertyName = "Artigo";
            this.Artigo.FillWeight = 50F;
            this.Artigo.HeaderText = "Artigo";
            this.Artigo.MinimumWidth = 50;
            this.Artigo.Name = "Artigo";
            this.Artigo.ReadOnly = true;
            this.Artigo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Descricao
            // 
            this.Descricao.DataPropertyName = "Descricao";
            this.Descricao.HeaderText = "Descrição";
            this.Descricao.MinimumWidth = 100;
            this.Descricao.Name = "Descricao";
            this.Descricao.ReadOnly = true;
            this.Descricao.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // EAN
            // 
            this.EAN.DataPropertyName = "EAN";
            this.EAN.FillWeight = 80F;
            this.EAN.HeaderText = "Cod. Barras";
            this.EAN.MinimumWidth = 80;
            this.EAN.Name = "EAN";
            this.EAN.ReadOnly = true;
            this.EAN.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // VlrCustoUnidade
            // 
            this.VlrCustoUnidade.DataPropertyName = "VlrCustoUnidade";
            this.VlrCustoUnidade.FillWeight = 50F;
            this.VlrCustoUnidade.HeaderText = "Preço Custo";
            this.VlrCustoUnidade.MinimumWidth = 50;
            this.VlrCustoUnidade.Name = "VlrCustoUnidade";
            this.VlrCustoUnidade.ReadOnly = true;
            this.VlrCustoUnidade.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // VlrSeco
            // 
            this.VlrSeco.DataPropertyName = "VlrSeco";
            this.VlrSeco.FillWeight = 50F;
            this.VlrSeco.HeaderText = "Preço Venda";
            this.VlrSeco.MinimumWidth = 50;
            this.VlrSeco.Name = "VlrSeco";
            this.VlrSeco.ReadOnly = true;
            this.VlrSeco.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tbProdutos
            // 
            this.tbProdutos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProdutos.Controls.Add(this.tbpTodos);
            this.tbProdutos.Controls.Add(this.tbpCadastro);
            this.tbProdutos.Controls.Add(this.tbpEncontrados);
            this.tbProdutos.Controls.Add(this.tabEtiqueta);
            this.tbProdutos.Location = new System.Drawing.Point(16, 121);
            this.tbProdutos.Margin = new System.Windows.Forms.Padding(4);
            this.tbProdutos.Name = "tbProdutos";
            this.tbProdutos.SelectedIndex = 0;
            this.tbProdutos.Size = new System.Drawing.Size(1013, 522);
            this.tbProdutos.TabIndex = 6;
            this.tbProdutos.Selected += new System.Windows.Forms.TabControlEventHandler(this.tbProdutos_Selected);
            // 
            // tbpTodos
            // 
            this.tbpTodos.Controls.Add(this.dtgTodos);
            this.tbpTodos.Location = new System.Drawing.Point(4, 25);
            this.tbpTodos.Margin = new System.Windows.Forms.Padding(4);
            this.tbpTodos.Name = "tbpTodos";
            this.tbpTodos.Padding = new System.Windows.Forms.Padding(4);
            this.tbpTodos.Size = new System.Drawing.Size(1005, 493);
            this.tbpTodos.TabIndex = 0;
            this.tbpTodos.Text = "Todos os cadastros";
            this.tbpTodos.UseVisualStyleBackColor = true;
            // 
            // tbpCadastro
            // 
            this.tbpCadastro.Controls.Add(this.dtgCadastro);
            this.tbpCadastro.Location = new System.Drawing.Point(4, 25);
            this.tbpCadastro.Margin = new System.Windows.Forms.Padding(4);
            this.tbpCadastro.Name = "tbpCadastro";
            this.tbpCadastro.Padding = new System.Windows.Forms.Padding(4);
            this.tbpCadastro.Size = new System.Drawing.Size(1005, 493);
            this.tbpCadastro.TabIndex = 3;
            this.tbpCadastro.Text = "Novas atualizações";
            this.tbpCadastro.UseVisualStyleBackColor = true;
            // 
            // dtgCadastro
            // 
            this.dtgCadastro.AllowUserToAddRows = false;
            this.dtgCadastro.AllowUserToDeleteRows = false;
            this.dtgCadastro.AllowUserToOrderColumns = true;
            this.dtgCadastro.AllowUserToResizeRows = false;
            this.dtgCadastro.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgCadastro.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10});
            this.dtgCadastro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgCadastro.Location = new System.Drawing.Point(4, 4);
            this.dtgCadastro.Margin = new System.Windows.Forms.Padding(4);
            this.dtgCadastro.MultiSelect = false;
            this.dtgCadastro.Name = "dtgCadastro";
            this.dtgCadastro.ReadOnly = true;
            this.dtgCadastro.RowHeadersVisible = false;
            this.dtgCadastro.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgCadastro.ShowEditingIcon = false;
            this.dtgCadastro.Size = new System.Drawing.Size(997, 485);
            this.dtgCadastro.TabIndex = 3;
            this.dtgCadastro.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGrid_ColumnHeaderMouseClick);
            this.dtgCadastro.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.DataGrid_DataBindingComplete);
            this.dtgCadastro.DoubleClick += new System.EventHandler(this.DataGrid_DoubleClick);
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Artigo";
            this.dataGridViewTextBoxColumn6.FillWeight = 50F;
            this.dataGridViewTextBoxColumn6.HeaderText = "Artigo";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "Descricao";
            this.dataGridViewTextBoxColumn7.HeaderText = "Descrição";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "EAN";
            this.dataGridViewTextBoxColumn8.FillWeight = 80F;
            this.dataGridViewTextBoxColumn8.HeaderText = "Cod. Barras";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "VlrCustoUnidade";
            this.dataGridViewTextBoxColumn9.FillWeight = 50F;
            this.dataGridViewTextBoxColumn9.HeaderText = "Preço Custo";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            this.dataGridViewTextBoxColumn9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "VlrSeco";
            this.dataGridViewTextBoxColumn10.FillWeight = 50F;
            this.dataGridViewTextBoxColumn10.HeaderText = "Preço Venda";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tbpEncontrados
            // 
            this.tbpEncontrados.Controls.Add(this.dtgImportacao);
            this.tbpEncontrados.Location = new System.Drawing.Point(4, 25);
            this.tbpEncontrados.Margin = new System.Windows.Forms.Padding(4);
            this.tbpEncontrados.Name = "tbpEncontrados";
            this.tbpEncontrados.Padding = new System.Windows.Forms.Padding(4);
            this.tbpEncontrados.Size = new System.Drawing.Size(1005, 493);
            this.tbpEncontrados.TabIndex = 1;
            this.tbpEncontrados.Text = "Resultados";
            this.tbpEncontrados.UseVisualStyleBackColor = true;
            // 
            // dtgImportacao
            // 
            this.dtgImportacao.AllowUserToAddRows = false;
            this.dtgImportacao.AllowUserToDeleteRows = false;
            this.dtgImportacao.AllowUserToOrderColumns = true;
            this.dtgImportacao.AllowUserToResizeRows = false;
            this.dtgImportacao.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgImportacao.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.Column1});
            this.dtgImportacao.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtgImportacao.Location = new System.Drawing.Point(4, 4);
            this.dtgImportacao.Margin = new System.Windows.Forms.Padding(4);
            this.dtgImportacao.MultiSelect = false;
            this.dtgImportacao.Name = "dtgImportacao";
            this.dtgImportacao.ReadOnly = true;
            this.dtgImportacao.RowHeadersVisible = false;
            this.dtgImportacao.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgImportacao.ShowEditingIcon = false;
            this.dtgImportacao.Size = new System.Drawing.Size(997, 485);
            this.dtgImportacao.TabIndex = 4;
            this.dtgImportacao.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGrid_ColumnHeaderMouseClick);
            this.dtgImportacao.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.DataGrid_DataBindingComplete);
            this.dtgImportacao.DoubleClick += new System.EventHandler(this.DataGrid_DoubleClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Artigo";
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Artigo";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Descricao";
            this.dataGridViewTextBoxColumn2.HeaderText = "Descrição";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "EAN";
            this.dataGridViewTextBoxColumn3.FillWeight = 80F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Cod. Barras";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Error";
            this.Column1.HeaderText = "Erros";
            this.Column1.MinimumWidth = 100;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // tabEtiqueta
            // 
            this.tabEtiqueta.Controls.Add(this.grbTipoImpressao);
            this.tabEtiqueta.Location = new System.Drawing.Point(4, 25);
            this.tabEtiqueta.Margin = new System.Windows.Forms.Padding(4);
            this.tabEtiqueta.Name = "tabEtiqueta";
            this.tabEtiqueta.Size = new System.Drawing.Size(1005, 493);
            this.tabEtiqueta.TabIndex = 4;
            this.tabEtiqueta.Text = "Etiqueta";
            this.tabEtiqueta.UseVisualStyleBackColor = true;
            // 
            // grbTipoImpressao
            // 
            this.grbTipoImpressao.Controls.Add(this.btnPesqEtiq);
            this.grbTipoImpressao.Controls.Add(this.txtNomeEtiqueta);
            this.grbTipoImpressao.Controls.Add(this.ckbAtivos);
            this.grbTipoImpressao.Controls.Add(this.dtgProdutosEtiqueta);
            this.grbTipoImpressao.Controls.Add(this.btnExibirEtiq);
            this.grbTipoImpressao.Controls.Add(this.rdoAlterados);
            this.grbTipoImpressao.Controls.Add(this.rdoTodos);
            this.grbTipoImpressao.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbTipoImpressao.Enabled = false;
            this.grbTipoImpressao.Location = new System.Drawing.Point(0, 0);
            this.grbTipoImpressao.Margin = new System.Windows.Forms.Padding(4);
            this.grbTipoImpressao.Name = "grbTipoImpressao";
            this.grbTipoImpressao.Padding = new System.Windows.Forms.Padding(4);
            this.grbTipoImpressao.Size = new System.Drawing.Size(1005, 493);
            this.grbTipoImpressao.TabIndex = 24;
            this.grbTipoImpressao.TabStop = false;
            this.grbTipoImpressao.Text = "Tipo de Impressão";
            // 
            // btnPesqEtiq
            // 
            this.btnPesqEtiq.Location = new System.Drawing.Point(429, 28);
            this.btnPesqEtiq.Margin = new System.Windows.Forms.Padding(4);
            this.btnPesqEtiq.Name = "btnPesqEtiq";
            this.btnPesqEtiq.Size = new System.Drawing.Size(133, 30);
            this.btnPesqEtiq.TabIndex = 22;
            this.btnPesqEtiq.Text = "Etiqueta...";
            this.btnPesqEtiq.UseVisualStyleBackColor = true;
            this.btnPesqEtiq.Click += new System.EventHandler(this.btnPesqEtiq_Click);
            // 
            // txtNomeEtiqueta
            // 
            this.txtNomeEtiqueta.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNomeEtiqueta.Enabled = false;
            this.txtNomeEtiqueta.Location = new System.Drawing.Point(568, 32);
            this.txtNomeEtiqueta.Margin = new System.Windows.Forms.Padding(4);
            this.txtNomeEtiqueta.Name = "txtNomeEtiqueta";
            this.txtNomeEtiqueta.Size = new System.Drawing.Size(426, 22);
            this.txtNomeEtiqueta.TabIndex = 11;
            // 
            // ckbAtivos
            // 
            this.ckbAtivos.AutoSize = true;
            this.ckbAtivos.Checked = true;
            this.ckbAtivos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbAtivos.Location = new System.Drawing.Point(429, 70);
            this.ckbAtivos.Margin = new System.Windows.Forms.Padding(4);
            this.ckbAtivos.Name = "ckbAtivos";
            this.ckbAtivos.Size = new System.Drawing.Size(128, 21);
            this.ckbAtivos.TabIndex = 10;
            this.ckbAtivos.Text = "Somente Ativos";
            this.ckbAtivos.UseVisualStyleBackColor = true;
            this.ckbAtivos.CheckedChanged += new System.EventHandler(this.rdoTodos_CheckedChanged);
            // 
            // dtgProdutosEtiqueta
            // 
            this.dtgProdutosEtiqueta.AllowUserToAddRows = false;
            this.dtgProdutosEtiqueta.AllowUserToDeleteRows = false;
            this.dtgProdutosEtiqueta.AllowUserToOrderColumns = true;
            this.dtgProdutosEtiqueta.AllowUserToResizeRows = false;
            this.dtgProdutosEtiqueta.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgProdutosEtiqueta.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgProdutosEtiqueta.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn13});
            this.dtgProdutosEtiqueta.Location = new System.Drawing.Point(0, 110);
            this.dtgProdutosEtiqueta.Margin = new System.Windows.Forms.Padding(4);
            this.dtgProdutosEtiqueta.MultiSelect = false;
            this.dtgProdutosEtiqueta.Name = "dtgProdutosEtiqueta";
            this.dtgProdutosEtiqueta.ReadOnly = true;
            this.dtgProdutosEtiqueta.RowHeadersVisible = false;
            this.dtgProdutosEtiqueta.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgProdutosEtiqueta.ShowEditingIcon = false;
            this.dtgProdutosEtiqueta.Size = new System.Drawing.Size(997, 370);
            this.dtgProdutosEtiqueta.TabIndex = 9;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Artigo";
            this.dataGridViewTextBoxColumn4.FillWeight = 50F;
            this.dataGridViewTextBoxColumn4.HeaderText = "Artigo";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "_Descricao";
            this.dataGridViewTextBoxColumn5.HeaderText = "Descrição";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.DataPropertyName = "_EAN";
            this.dataGridViewTextBoxColumn11.FillWeight = 80F;
            this.dataGridViewTextBoxColumn11.HeaderText = "Cod. Barras";
            this.dataGridViewTextBoxColumn11.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            this.dataGridViewTextBoxColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.DataPropertyName = "VlrCustoUnidade";
            this.dataGridViewTextBoxColumn12.FillWeight = 50F;
            this.dataGridViewTextBoxColumn12.HeaderText = "Preço Custo";
            this.dataGridViewTextBoxColumn12.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.DataPropertyName = "VlrSeco";
            this.dataGridViewTextBoxColumn13.FillWeight = 50F;
            this.dataGridViewTextBoxColumn13.HeaderText = "Preço Venda";
            this.dataGridViewTextBoxColumn13.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.ReadOnly = true;
            this.dataGridViewTextBoxColumn13.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // btnExibirEtiq
            // 
            this.btnExibirEtiq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExibirEtiq.Location = new System.Drawing.Point(861, 76);
            this.btnExibirEtiq.Margin = new System.Windows.Forms.Padding(4);
            this.btnExibirEtiq.Name = "btnExibirEtiq";
            this.btnExibirEtiq.Size = new System.Drawing.Size(133, 30);
            this.btnExibirEtiq.TabIndex = 8;
            this.btnExibirEtiq.Text = "Exibir Etiqueta";
            this.btnExibirEtiq.UseVisualStyleBackColor = true;
            this.btnExibirEtiq.Click += new System.EventHandler(this.btnExibirEtiq_Click);
            // 
            // rdoAlterados
            // 
            this.rdoAlterados.AutoSize = true;
            this.rdoAlterados.Location = new System.Drawing.Point(43, 70);
            this.rdoAlterados.Margin = new System.Windows.Forms.Padding(4);
            this.rdoAlterados.Name = "rdoAlterados";
            this.rdoAlterados.Size = new System.Drawing.Size(229, 21);
            this.rdoAlterados.TabIndex = 7;
            this.rdoAlterados.Text = "Somente os Produtos Alterados";
            this.rdoAlterados.UseVisualStyleBackColor = true;
            // 
            // rdoTodos
            // 
            this.rdoTodos.AutoSize = true;
            this.rdoTodos.Checked = true;
            this.rdoTodos.Location = new System.Drawing.Point(43, 33);
            this.rdoTodos.Margin = new System.Windows.Forms.Padding(4);
            this.rdoTodos.Name = "rdoTodos";
            this.rdoTodos.Size = new System.Drawing.Size(149, 21);
            this.rdoTodos.TabIndex = 6;
            this.rdoTodos.TabStop = true;
            this.rdoTodos.Text = "Todos os Produtos";
            this.rdoTodos.UseVisualStyleBackColor = true;
            this.rdoTodos.CheckedChanged += new System.EventHandler(this.rdoTodos_CheckedChanged);
            // 
            // btnAtualizar
            // 
            this.btnAtualizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAtualizar.Enabled = false;
            this.btnAtualizar.Location = new System.Drawing.Point(896, 647);
            this.btnAtualizar.Margin = new System.Windows.Forms.Padding(4);
            this.btnAtualizar.Name = "btnAtualizar";
            this.btnAtualizar.Size = new System.Drawing.Size(133, 30);
            this.btnAtualizar.TabIndex = 7;
            this.btnAtualizar.Text = "Atualizar Produtos";
            this.btnAtualizar.UseVisualStyleBackColor = true;
            this.btnAtualizar.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(17, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 17);
            this.label1.TabIndex = 12;
            this.label1.Text = "Fornecedor:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFornecedor
            // 
            this.lblFornecedor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFornecedor.BackColor = System.Drawing.Color.Transparent;
            this.lblFornecedor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFornecedor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFornecedor.Location = new System.Drawing.Point(157, 39);
            this.lblFornecedor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFornecedor.Name = "lblFornecedor";
            this.lblFornecedor.Size = new System.Drawing.Size(693, 25);
            this.lblFornecedor.TabIndex = 15;
            this.lblFornecedor.Text = "000";
            // 
            // txtFornecedor
            // 
            this.txtFornecedor.AsDateTime = new System.DateTime(2015, 12, 15, 14, 2, 40, 750);
            this.txtFornecedor.AsDecimal = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtFornecedor.AutoFormat = false;
            this.txtFornecedor.AutoSelectNextControl = false;
            this.txtFornecedor.AutoTypeValue = Draberix.Controls.enmAutoTypeValue.Integer;
            this.txtFornecedor.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtFornecedor.DestacaValorNegativo = false;
            this.txtFornecedor.Enabled = false;
            this.txtFornecedor.Location = new System.Drawing.Point(16, 39);
            this.txtFornecedor.Margin = new System.Windows.Forms.Padding(4);
            this.txtFornecedor.MaxLength = 5;
            this.txtFornecedor.Name = "txtFornecedor";
            this.txtFornecedor.SelectedColor = System.Drawing.SystemColors.Info;
            this.txtFornecedor.Size = new System.Drawing.Size(85, 22);
            this.txtFornecedor.TabIndex = 16;
            this.txtFornecedor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtFornecedor.UnSelectedColor = System.Drawing.SystemColors.Window;
            this.txtFornecedor.TextChanged += new System.EventHandler(this.txtFornecedor_TextChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(585, 647);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 32);
            this.label2.TabIndex = 18;
            this.label2.Text = "Novos cadastros de produtos";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(749, 647);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 32);
            this.label3.TabIndex = 21;
            this.label3.Text = "Novas atualizações de produtos";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox2.BackColor = System.Drawing.Color.Green;
            this.pictureBox2.Location = new System.Drawing.Point(727, 654);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 18);
            this.pictureBox2.TabIndex = 20;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.OrangeRed;
            this.pictureBox1.Location = new System.Drawing.Point(557, 654);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 18);
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // btnPesqFornecedor
            // 
            this.btnPesqFornecedor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPesqFornecedor.Image = global::Draberix.Arquivos.Properties.Resources.BUSCAPEQ;
            this.btnPesqFornecedor.Location = new System.Drawing.Point(111, 34);
            this.btnPesqFornecedor.Margin = new System.Windows.Forms.Padding(4);
            this.btnPesqFornecedor.Name = "btnPesqFornecedor";
            this.btnPesqFornecedor.Size = new System.Drawing.Size(39, 30);
            this.btnPesqFornecedor.TabIndex = 14;
            this.btnPesqFornecedor.Click += new System.EventHandler(this.btnPesqFornecedor_Click);
            // 
            // grbTipoLoja
            // 
            this.grbTipoLoja.Controls.Add(this.rbGrande);
            this.grbTipoLoja.Controls.Add(this.rbMedia);
            this.grbTipoLoja.Controls.Add(this.rbPequena);
            this.grbTipoLoja.Location = new System.Drawing.Point(869, 15);
            this.grbTipoLoja.Name = "grbTipoLoja";
            this.grbTipoLoja.Size = new System.Drawing.Size(156, 124);
            this.grbTipoLoja.TabIndex = 22;
            this.grbTipoLoja.TabStop = false;
            this.grbTipoLoja.Text = "Tipo de Loja";
            // 
            // rbGrande
            // 
            this.rbGrande.AutoSize = true;
            this.rbGrande.Location = new System.Drawing.Point(45, 84);
            this.rbGrande.Name = "rbGrande";
            this.rbGrande.Size = new System.Drawing.Size(77, 21);
            this.rbGrande.TabIndex = 2;
            this.rbGrande.TabStop = true;
            this.rbGrande.Text = "Grande";
            this.rbGrande.UseVisualStyleBackColor = true;
            // 
            // rbMedia
            // 
            this.rbMedia.AutoSize = true;
            this.rbMedia.Location = new System.Drawing.Point(45, 57);
            this.rbMedia.Name = "rbMedia";
            this.rbMedia.Size = new System.Drawing.Size(67, 21);
            this.rbMedia.TabIndex = 1;
            this.rbMedia.TabStop = true;
            this.rbMedia.Text = "Média";
            this.rbMedia.UseVisualStyleBackColor = true;
            // 
            // rbPequena
            // 
            this.rbPequena.AutoSize = true;
            this.rbPequena.Location = new System.Drawing.Point(45, 30);
            this.rbPequena.Name = "rbPequena";
            this.rbPequena.Size = new System.Drawing.Size(86, 21);
            this.rbPequena.TabIndex = 0;
            this.rbPequena.TabStop = true;
            this.rbPequena.Text = "Pequena";
            this.rbPequena.UseVisualStyleBackColor = true;
            // 
            // cbSomenteFluxo
            // 
            this.cbSomenteFluxo.AutoSize = true;
            this.cbSomenteFluxo.Location = new System.Drawing.Point(740, 113);
            this.cbSomenteFluxo.Name = "cbSomenteFluxo";
            this.cbSomenteFluxo.Size = new System.Drawing.Size(123, 21);
            this.cbSomenteFluxo.TabIndex = 23;
            this.cbSomenteFluxo.Text = "Somente Fluxo";
            this.cbSomenteFluxo.UseVisualStyleBackColor = true;
            // 
            // frmImportarExcel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1045, 692);
            this.Controls.Add(this.cbSomenteFluxo);
            this.Controls.Add(this.grbTipoLoja);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.txtFornecedor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPesqFornecedor);
            this.Controls.Add(this.lblFornecedor);
            this.Controls.Add(this.btnAtualizar);
            this.Controls.Add(this.tbProdutos);
            this.Controls.Add(this.lblProgressInfo);
            this.Controls.Add(this.prgProcess);
            this.Controls.Add(this.txtCaminhoArquivo);
            this.Controls.Add(this.btnSelecionarArquivo);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimumSize = new System.Drawing.Size(1061, 728);
            this.Name = "frmImportarExcel";
            this.ShowIcon = false;
            this.Text = "Importar Arquivo Excel (*.xls | *.xlsx)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmImportarExcel_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dtgTodos)).EndInit();
            this.tbProdutos.ResumeLayout(false);
            this.tbpTodos.ResumeLayout(false);
            this.tbpCadastro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgCadastro)).EndInit();
            this.tbpEncontrados.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgImportacao)).EndInit();
            this.tabEtiqueta.ResumeLayout(false);
            this.grbTipoImpressao.ResumeLayout(false);
            this.grbTipoImpressao.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgProdutosEtiqueta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grbTipoLoja.ResumeLayout(false);
            this.grbTipoLoja.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
