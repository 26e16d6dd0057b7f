/*
 * Tela de importação da planilha do fornecedor (OBLERA), aberta pelo botão da aba Excel do Form1:
 * escolha do fornecedor, carga e validação da planilha, cadastro de produto novo, atualização de
 * preço e código de barras e etiquetas. As planilhas são .xlsx mínimos escritos aqui; as caixas
 * de mensagem, a pesquisa e o relatório respondem pelos ganchos dos stand-ins.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Draberix.Arquivos.OBLERA.Formularios;
using Draberix.Dialog;
using Draberix.Framework.IO;
using Draberix.Report;
using Draberix.Solus.FindProd;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test and calls Dispose after it, so the constructor
    /// reseeds the database and installs the hooks for that test alone. Dispose removes them again.
    /// Tests run one at a time, as set in Banco, because the static hooks, Global.db and the files
    /// next to the assembly are shared.
    /// </summary>
    public class ExcelTests : IDisposable
    {
        /// <summary>
        /// This is the folder of the assembly that holds OBLERA.ValidacaoExcel. CodForn.xml and
        /// every generated planilha.xlsx or ilegivel.xlsx are written here, so each test overwrites
        /// the previous test's file.
        /// </summary>
        private static readonly string pasta = Path.GetDirectoryName(typeof(OBLERA.ValidacaoExcel).Assembly.Location);
        /// <summary>
        /// These are the row-2 titles. The null at index 0 leaves column A empty, so "Artigo" lands
        /// in B. produto() fills the same 15 positions: 6 is SECO, 10 is Custo, 11 to 13 are the
        /// Pequena, Média and Grande columns, and 14 is Fluxo.
        /// </summary>
        private static readonly object[] cabecalho = { null, "Artigo", "Nome", "Marca", "Formato", "EAN", "SECO", "CMMD", "FLV", "LÍQUIDOS", "Custo", "Pequena", "Média", "Grande", "Fluxo" };

        /// <summary>
        /// Holds each message-box text in the order it was raised. Additions go through a lock
        /// because the handler at 78 can be called from a thread other than the test's.
        /// </summary>
        private readonly List<string> mensagens = new List<string>();
        /// <summary>
        /// Exceptions that reach Application.ThreadException while the tests pump messages. espera
        /// asserts that this list is still empty.
        /// </summary>
        private readonly List<Exception> erros = new List<Exception>();
        private readonly Form1 form1;

        public ExcelTests()
        {
            // The form is opened before anything else so its log handler is attached. Dispose
            // later disposes it, which detaches escreveLog from LogEvents.Gravado.
            form1 = Banco.AbreForm1();
            // Empties every table the screen reads or changes, then leaves only two suppliers: 7
            // active and 8 inactive. Tests that need products or links insert them themselves.
            Banco.Solus("DELETE FROM CDFORNECEDOR", "DELETE FROM CDPRODUTOS", "DELETE FROM PRODFORN", "DELETE FROM CDALTERNATIVO", "DELETE FROM HISTORICO",
                "DELETE FROM CDCOMPOSICAO", "DELETE FROM CDEMBALAGEM", "DELETE FROM CDPRODUTOSACES",
                "INSERT INTO CDFORNECEDOR (CODFORN, RAZAOSOCIAL, INATIVO) VALUES (7, 'ATACADO SETE', 'N'), (8, 'FORNECEDOR INATIVO', 'S')");
            // Writes supplier 7 to CodForn.xml. The first test deletes this file and expects the
            // search to write 7 back. The other tests never choose a supplier, yet their rows
            // match PRODFORN links of supplier 7.
            XmlFileHelper.TrySerialize(pasta + "\\CodForn.xml", typeof(int), 7);
            // Every message box answers true and records its text. Confirmations therefore go
            // ahead without a click, and the tests assert on the texts.
            Msg.Resposta = texto => { lock (mensagens) mensagens.Add(texto); return true; };
            // Exceptions thrown by event handlers during PerformClick or DoEvents are collected
            // here instead of ending the run.
            Application.ThreadException += guardaErro;
        }

        public void Dispose()
        {
            Application.ThreadException -= guardaErro;
            // Msg.Resposta, AdvancedQuery.Escolha and Reports.Exibicao are static. Left set, they
            // would answer the next test with closures over this instance's lists.
            Msg.Resposta = null;
            AdvancedQuery.Escolha = null;
            Reports.Exibicao = null;
            // As arranged in Banco.AbreForm1, disposing the form also removes its escreveLog
            // subscription.
            form1.Dispose();
        }

        private void guardaErro(object sender, ThreadExceptionEventArgs e)
        {
            erros.Add(e.Exception);
        }

        [Fact]
        public void BotaoDaAbaExcelAbreATelaEEscolheOFornecedorAtivoNaPesquisa()
        {
            // With no remembered supplier, the screen has to go through the supplier search.
            File.Delete(pasta + "\\CodForn.xml");
            List<int> listados = new List<int>();
            AdvancedQuery.Escolha = linhas =>
            {
                listados.AddRange(linhas.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["CODFORN"])));
                return listados.IndexOf(7);
            };
            string fornecedor = null;
            bool arquivoLiberado = false;
            System.Windows.Forms.Timer relogio = new System.Windows.Forms.Timer { Interval = 200 };
            relogio.Tick += (s, e) =>
            {
                relogio.Stop();
                frmImportarExcel tela = Application.OpenForms.OfType<frmImportarExcel>().First();
                try
                {
                    campo<Button>(tela, "btnPesqFornecedor").PerformClick();
                    fornecedor = campo<Label>(tela, "lblFornecedor").Text;
                    arquivoLiberado = campo<Button>(tela, "btnSelecionarArquivo").Enabled;
                }
                finally
                {
                    tela.Close();
                }
            };
            // The form is shown and tabExcel is selected before the click, as a user would do. The
            // timer starts before the click because the click blocks.
            form1.Show();
            form1.tabPartes.SelectedTab = form1.tabExcel;
            relogio.Start();
            form1.btnImportarExcel.PerformClick();

            Assert.Equal(new[] { 7 }, listados);
            Assert.Equal("ATACADO SETE", fornecedor);
            Assert.True(arquivoLiberado);
            // After the search, supplier 7 has been written back to CodForn.xml.
            Assert.Equal(7, XmlFileHelper.TryDeserialize(pasta + "\\CodForn.xml", typeof(int)));
            Assert.Contains("Excel: importação fechada", form1.txtLog.Text);
        }

        [Fact]
        public void CarregaAPlanilhaDoPorteEscolhidoENoFluxoEPintaNovosEExistentes()
        {
            // Product 12345 already exists for supplier 7, so its sheet row counts as existing.
            Banco.Solus("INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, DESCRICAO, PRECOVEND) VALUES (1, '7891000000017', 'ARROZ TIO 1KG', 5.99)",
                "INSERT INTO PRODFORN (CODBARRA, CODFORN, CODPRODFORN) VALUES ('7891000000017', 7, '12345')");
            using (frmImportarExcel tela = abreTela())
            {
                // With Média chosen and "Somente Fluxo" on, 12345 shows up as existing (Green) and
                // 22222 as new (OrangeRed). 33333 drops out because its size column says "NAO
                // PODE", and 44444 drops out because its flow column is "OUTRO".
                carrega(tela, "rbMedia", true, planilha(
                    produto("12345", "ARROZ", "TIO", "1KG", "7891000000017", 5.99, 3.5, "PODE PEDIR", "FLUXO"),
                    produto("22222", "SUCO", "XYZ", "1L", "7890000000001", 7.49, 4.1, "PODE PEDIR", "FLUXO"),
                    produto("33333", "SAL", "XYZ", "1KG", "7890000000002", 2.5, 1, "NAO PODE", "FLUXO"),
                    produto("44444", "CAFE", "XYZ", "500G", "7890000000003", 9.9, 6, "PODE PEDIR", "OUTRO")));

                // linhas sorts its entries, so the order of the grid rows does not matter.
                Assert.Equal(new[] { "12345:Green", "22222:OrangeRed" }, linhas(campo<DataGridView>(tela, "dtgTodos")));
                Assert.Empty(mensagens);
            }
        }

        [Fact]
        public void LinhasEmBrancoEntreOsGruposNaoEncerramALeitura()
        {
            using (frmImportarExcel tela = abreTela())
            {
                // Each null becomes an empty sheet row, giving three blank rows between products.
                // The products sit on rows 3, 7 and 11 and all three must still be read.
                carrega(tela, "rbPequena", false, planilha(
                    produto("11111", "ARROZ", "TIO", "1KG", "7890000000001", 5.99, 3.5, "PODE PEDIR", "FLUXO"), null, null, null,
                    produto("22222", "SUCO", "XYZ", "1L", "7890000000002", 7.49, 4.1, "PODE PEDIR", "FLUXO"), null, null, null,
                    produto("33333", "SAL", "XYZ", "1KG", "7890000000003", 2.5, 1, "PODE PEDIR", "FLUXO")));

                Assert.Equal(new[] { "11111:OrangeRed", "22222:OrangeRed", "33333:OrangeRed" }, linhas(campo<DataGridView>(tela, "dtgTodos")));
            }
        }

        [Fact]
        public void DuploCliqueNaLinhaVermelhaCadastraOProdutoEOVinculoComOFornecedor()
        {
            using (frmImportarExcel tela = abreTela())
            {
                carrega(tela, "rbPequena", false, planilha(produto("22222", "SUCO", "XYZ", "1L", "7890000000001", 7.49, 4.1, "PODE PEDIR", "FLUXO")));
                DataGridView todos = campo<DataGridView>(tela, "dtgTodos");
                // The row is selected first, as a double click would leave it. The handler is then
                // invoked through reflection with the grid as sender.
                todos.Rows[0].Selected = true;
                chama(tela, "DataGrid_DoubleClick", todos, EventArgs.Empty);
                espera(tela);

                // The join proves that both the product and its supplier link were created.
                // DESCRICAO joins Nome, Marca and Formato with spaces, PRECOVEND comes from SECO
                // (7.49) and PRECOCUSTO from Custo (4.1). After registration the row is repainted
                // green.
                DataRow p = Global.db.AsDataset("SELECT P.DESCRICAO, P.PRECOVEND, P.PRECOCUSTO, PF.CODFORN FROM CDPRODUTOS P JOIN PRODFORN PF ON PF.CODBARRA = P.CODBARRA"
                    + " WHERE P.CODBARRA = '7890000000001' AND PF.CODPRODFORN = '22222'").Tables[0].Rows[0];
                Assert.Equal("SUCO XYZ 1L", p["DESCRICAO"]);
                Assert.Equal(7.49m, p["PRECOVEND"]);
                Assert.Equal(4.10m, p["PRECOCUSTO"]);
                Assert.Equal(7, p["CODFORN"]);
                Assert.Equal(new[] { "22222:Green" }, linhas(todos));
            }
        }

        [Fact]
        public void AtualizaPrecoETrocaOCodigoDeBarrasEMostraOsErrosEmResultados()
        {
            // Product 1 gets a stock row and appears once on each side of the composition,
            // packaging and accessory tables. Product 2 keeps its prices because its sheet row
            // carries a cost of 0.
            Banco.Solus("INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, DESCRICAO, PRECOVEND, PRECOCUSTO) VALUES"
                    + " (1, '7891000000017', 'ARROZ TIO 1KG', 5.00, 3.00), (2, '7891000000031', 'FEIJAO XYZ 1KG', 8.00, 6.00)",
                "INSERT INTO PRODFORN (CODBARRA, CODFORN, CODPRODFORN) VALUES ('7891000000017', 7, '12345'), ('7891000000031', 7, '55555')",
                "INSERT INTO CDESTOQUE (CODBARRA) VALUES ('7891000000017')",
                "INSERT INTO CDCOMPOSICAO (CODCOMPOSICAO, CODBARRA_COMP, CODBARRA_PROD) VALUES (1, '7891000000017', '7891000000048'), (2, '7891000000055', '7891000000017')",
                "INSERT INTO CDEMBALAGEM (CODEMBAL, CODBARRA_EMBAL, CODBARRA_PROD) VALUES (1, '7891000000017', '7891000000048'), (2, '7891000000055', '7891000000017')",
                "INSERT INTO CDPRODUTOSACES (CODBARRA_PRIN, CODBARRA_ACES) VALUES ('7891000000017', '7891000000048'), ('7891000000055', '7891000000017')");
            using (frmImportarExcel tela = abreTela())
            {
                // 12345 arrives with EAN 7891000000024 in place of the registered 7891000000017.
                // 55555 has Custo 0, which makes it fail.
                carrega(tela, "rbGrande", false, planilha(
                    produto("12345", "ARROZ", "TIO", "1KG", "7891000000024", 5.99, 3.5, "PODE PEDIR", "FLUXO"),
                    produto("55555", "FEIJAO", "XYZ", "1KG", "7891000000031", 8.5, 0, "PODE PEDIR", "FLUXO")));
                campo<Button>(tela, "btnAtualizar").PerformClick();
                espera(tela);

                DataRow p = Global.db.AsDataset("SELECT CODBARRA, PRECOVEND, PRECOCUSTO FROM CDPRODUTOS WHERE CODPROD = 1").Tables[0].Rows[0];
                Assert.Equal("7891000000024", p["CODBARRA"]);
                Assert.Equal(5.99m, p["PRECOVEND"]);
                Assert.Equal(3.50m, p["PRECOCUSTO"]);
                Assert.Equal("7891000000024", Global.db.SQL("SELECT CODBARRA FROM PRODFORN WHERE CODPRODFORN = '12345'").ToString());
                Assert.Equal("7891000000024", Global.db.SQL("SELECT CODBARRA FROM CDESTOQUE").ToString());
                // In each link table the old barcode was once first and once second. Both sides
                // must now hold the new barcode, in the same row order.
                const string pares = "7891000000024>7891000000048 7891000000055>7891000000024";
                Assert.Equal(pares, Global.db.SQL("SELECT GROUP_CONCAT(CODBARRA_COMP, '>', CODBARRA_PROD ORDER BY CODCOMPOSICAO SEPARATOR ' ') FROM CDCOMPOSICAO").ToString());
                Assert.Equal(pares, Global.db.SQL("SELECT GROUP_CONCAT(CODBARRA_EMBAL, '>', CODBARRA_PROD ORDER BY CODEMBAL SEPARATOR ' ') FROM CDEMBALAGEM").ToString());
                Assert.Equal(pares, Global.db.SQL("SELECT GROUP_CONCAT(CODBARRA_PRIN, '>', CODBARRA_ACES ORDER BY CODBARRA_PRIN SEPARATOR ' ') FROM CDPRODUTOSACES").ToString());
                // The old barcode is kept as an alternative that points to the new one. Exactly
                // one history entry records the change.
                Assert.Equal("7891000000024", Global.db.SQL("SELECT CODBARRA FROM CDALTERNATIVO WHERE BARRA = '7891000000017'").ToString());
                Assert.Equal(1, Global.db.SQL("SELECT COUNT(*) FROM HISTORICO WHERE DESCRICAO LIKE '%Código Novo: 7891000000024%'").ToInt());
                // 55555 is not updated: its sale price stays 8.00 and not 8.5.
                Assert.Equal(8.00m, Global.db.SQL("SELECT PRECOVEND FROM CDPRODUTOS WHERE CODPROD = 2").ToDecimal());

                Assert.Contains("Alguns produtos não puderam ser atualizados. Verifique os erros.", mensagens);
                Assert.Equal("tbpEncontrados", campo<TabControl>(tela, "tbProdutos").SelectedTab.Name);
                // The result grid holds only the failed row. Its Error text uses the "- reason;\n"
                // format shown below.
                DataTable resultados = (DataTable)campo<DataGridView>(tela, "dtgImportacao").DataSource;
                Assert.Equal("55555", resultados.Rows.Cast<DataRow>().Single()["Artigo"]);
                Assert.Equal("- Preço de custo e/ou venda igual a 0;\n", resultados.Rows[0]["Error"]);
            }
        }

        [Fact]
        public void EanDaPlanilhaQueEAlternativoDoProdutoNaoTrocaOCodigoDeBarras()
        {
            // The sheet's EAN 7891000000024 is already an alternative of product 1, and the prices
            // equal the sheet's 5.99 and 3.5. The update therefore finds nothing to import and
            // leaves CODBARRA unchanged.
            Banco.Solus("INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, DESCRICAO, PRECOVEND, PRECOCUSTO) VALUES (1, '7891000000017', 'ARROZ TIO 1KG', 5.99, 3.50)",
                "INSERT INTO PRODFORN (CODBARRA, CODFORN, CODPRODFORN) VALUES ('7891000000017', 7, '12345')",
                "INSERT INTO CDALTERNATIVO (CODALTERNATIVO, BARRA, CODBARRA) VALUES (1, '7891000000024', '7891000000017')");
            using (frmImportarExcel tela = abreTela())
            {
                carrega(tela, "rbGrande", false, planilha(produto("12345", "ARROZ", "TIO", "1KG", "7891000000024", 5.99, 3.5, "PODE PEDIR", "FLUXO")));
                campo<Button>(tela, "btnAtualizar").PerformClick();
                espera(tela);
            }

            Assert.Equal("7891000000017", Global.db.SQL("SELECT CODBARRA FROM CDPRODUTOS WHERE CODPROD = 1").ToString());
            Assert.Contains("Não há registros para importar, verifique os dados.", mensagens);
        }

        [Fact]
        public void EtiquetasDosProdutosAtivosLevamCodigoEDescricaoDoCadastro()
        {
            // Product 2 is inactive ('S'), so it must not get a label.
            Banco.Solus("INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, DESCRICAO, PRECOVEND, INATIVO) VALUES"
                    + " (1, '7891000000017', 'ARROZ TIO TIPO 1', 5.99, 'N'), (2, '7891000000031', 'FEIJAO XYZ', 8.50, 'S')",
                "INSERT INTO PRODFORN (CODBARRA, CODFORN, CODPRODFORN) VALUES ('7891000000017', 7, '12345'), ('7891000000031', 7, '55555')");
            DataSet etiquetas = null;
            string modulo = null;
            // Captures the report module name and the DataSet instead of showing the report.
            Reports.Exibicao = (m, d) => { modulo = m; etiquetas = d; };
            using (frmImportarExcel tela = abreTela())
            {
                carrega(tela, "rbPequena", false, planilha(
                    produto("12345", "ARROZ", "TIO", "1KG", "7891000000017", 5.99, 3.5, "PODE PEDIR", "FLUXO"),
                    produto("55555", "FEIJAO", "XYZ", "1KG", "7891000000031", 8.5, 6, "PODE PEDIR", "FLUXO")));
                campo<TabControl>(tela, "tbProdutos").SelectedTab = campo<TabPage>(tela, "tabEtiqueta");
                campo<TextBox>(tela, "txtNomeEtiqueta").Text = "Etiquetas.dll";
                campo<Button>(tela, "btnExibirEtiq").PerformClick();
            }

            Assert.Equal("Etiquetas.dll", modulo);
            // Single() proves the inactive product was left out. _EAN and _Descricao come from
            // CDPRODUTOS ("ARROZ TIO TIPO 1" is not the sheet's name), while VlrSeco is the
            // sheet's 5.99.
            DataRow etiqueta = etiquetas.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("12345", etiqueta["Artigo"]);
            Assert.Equal("7891000000017", etiqueta["_EAN"]);
            Assert.Equal("ARROZ TIO TIPO 1", etiqueta["_Descricao"]);
            Assert.Equal(5.99m, etiqueta["VlrSeco"]);
            using (frmImportarExcel tela = abreTela())
                Assert.Equal("Etiquetas.dll", campo<TextBox>(tela, "txtNomeEtiqueta").Text);
        }

        [Fact]
        public void PlanilhaSemCabecalhoArtigoDaAMensagemEAAbaEtiquetaAbreVazia()
        {
            using (frmImportarExcel tela = abreTela())
            {
                // The header is cloned so the shared static one stays intact for the other tests.
                // Column B becomes "Código", so no "Artigo" title exists.
                object[] semArtigo = (object[])cabecalho.Clone();
                semArtigo[1] = "Código";
                carrega(tela, "rbPequena", false, escreve(semArtigo, produto("12345", "ARROZ", "TIO", "1KG", "7891000000017", 5.99, 3.5, "PODE PEDIR", "FLUXO")));
                campo<TabControl>(tela, "tbProdutos").SelectedTab = campo<TabPage>(tela, "tabEtiqueta");

                Assert.Contains("Erro ao localizar o cabeçalho \"Artigo\" no arquivo", mensagens);
                // After the failed load, the label grid is still bound to a table that has no
                // rows.
                Assert.Empty(((DataTable)campo<DataGridView>(tela, "dtgProdutosEtiqueta").DataSource).Rows);
            }
        }

        [Fact]
        public void ArquivoQueNaoEPlanilhaDaErroEOLogChegaPelaThreadDaTela()
        {
            string arquivo = Path.Combine(pasta, "ilegivel.xlsx");
            // Plain text is saved under an .xlsx name, so opening it as a workbook fails.
            File.WriteAllText(arquivo, "não é planilha");
            List<int> threads = new List<int>();
            form1.Show();
            // Records the id of the thread that runs each change of the log box. The form is shown
            // first, as in the program.
            form1.txtLog.TextChanged += (s, e) => threads.Add(Thread.CurrentThread.ManagedThreadId);
            using (frmImportarExcel tela = abreTela())
                carrega(tela, "rbPequena", false, arquivo);

            Assert.Contains("Erro ao abrir o arquivo.", mensagens);
            Assert.NotEmpty(threads);
            // Every log change ran on the test thread, the one that created the screen, even
            // though the load may fail on ThreadCarregamento.
            Assert.All(threads, t => Assert.Equal(Thread.CurrentThread.ManagedThreadId, t));
        }

        // ---------------------------------------------------------------- apoio

        /// <summary>Abre a tela como o botão do Form1, sem ShowDialog.</summary>
        private static frmImportarExcel abreTela()
        {
            // Built with the global user and database like the Form1 button, but shown non-modally
            // so the test keeps control. DoEvents lets the Load work finish before fields are
            // read.
            frmImportarExcel tela = new frmImportarExcel(Global.CodUser, Global.db);
            tela.Show();
            Application.DoEvents();
            return tela;
        }

        /// <summary>Escolhe o porte e "Somente Fluxo" e carrega o arquivo como o botão "Arquivo...".</summary>
        private void carrega(frmImportarExcel tela, string porte, bool somenteFluxo, string arquivo)
        {
            campo<RadioButton>(tela, porte).Checked = true;
            campo<CheckBox>(tela, "cbSomenteFluxo").Checked = somenteFluxo;
            // Setting the private fileName field skips the file dialog. ImportarArquivo then reads
            // whatever path was set.
            tela.GetType().GetField("fileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tela, arquivo);
            chama(tela, "ImportarArquivo");
            espera(tela);
        }

        /// <summary>Espera a carga terminar e as atualizações da tela que ela deixou na fila.</summary>
        private void espera(frmImportarExcel tela)
        {
            // ThreadCarregamento can be null when no load thread was started. Join is capped at 30
            // s and asserted, so a hung load fails instead of blocking the run.
            Thread carga = campo<Thread>(tela, "ThreadCarregamento");
            if (carga != null) Assert.True(carga.Join(30000));
            // Ten rounds of DoEvents with a 20 ms sleep give about 200 ms for invokes posted by
            // the load thread to run.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checked after pumping, so exceptions from those posted updates are counted too.
            Assert.Empty(erros);
        }

        private static T campo<T>(object o, string nome)
        {
            // Reads a private instance field by name. GetField returns null for a missing name, so
            // a typo ends in a NullReferenceException.
            return (T)o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static void chama(object o, string metodo, params object[] args)
        {
            // Invokes a private instance method. Exceptions from the method arrive wrapped in
            // TargetInvocationException.
            o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>Artigo e cor de cada linha da grade.</summary>
        private static string[] linhas(DataGridView grade)
        {
            // Cell 0 holds the Artigo and BackColor.Name gives values such as "Green", which
            // yields "12345:Green".
            return grade.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + ":" + r.DefaultCellStyle.BackColor.Name).OrderBy(s => s).ToArray();
        }

        private static object[] produto(string artigo, string nome, string marca, string formato, string ean, double seco, double custo, string porte, string fluxo)
        {
            // SECO goes in position 6 while CMMD, FLV and LÍQUIDOS stay empty. The same porte text
            // goes in all three size columns, so whichever size radio is checked reads it.
            return new object[] { null, artigo, nome, marca, formato, ean, seco, null, null, null, custo, porte, porte, porte, fluxo };
        }

        /// <summary>Planilha com a linha 1 vazia, o cabeçalho na 2 a partir da coluna B e os produtos.</summary>
        private static string planilha(params object[][] produtos)
        {
            return escreve(cabecalho, produtos);
        }

        private static string escreve(object[] titulos, params object[][] produtos)
        {
            // The leading null makes row 1 empty and puts the titles on row 2.
            List<object[]> linhas = new List<object[]> { null, titulos };
            linhas.AddRange(produtos);
            return EscreveXlsx(Path.Combine(pasta, "planilha.xlsx"), linhas);
        }

        /// <summary>Grava um .xlsx mínimo de uma planilha; linhas[0] é a linha 1, null é vazio.</summary>
        public static string EscreveXlsx(string arquivo, List<object[]> linhas)
        {
            StringBuilder dados = new StringBuilder();
            for (int l = 0; l < linhas.Count; l++)
            {
                // A null entry writes no row element at all. The following rows keep their numbers
                // because "r" comes from the list index.
                if (linhas[l] == null) continue;
                dados.Append("<row r=\"" + (l + 1) + "\">");
                for (int c = 0; c < linhas[l].Length; c++)
                {
                    object v = linhas[l][c];
                    // The column letter is 'A' plus the index, so only 26 columns can be written.
                    // The header uses 15 (A to O).
                    string celula = (char)('A' + c) + (l + 1).ToString();
                    // Strings go inline, escaped with SecurityElement.Escape, so no shared-strings
                    // part is needed. Numbers use the invariant culture: under pt-BR, 5.99 would
                    // otherwise be written as "5,99".
                    if (v is string)
                        dados.Append("<c r=\"" + celula + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape((string)v) + "</t></is></c>");
                    else if (v != null)
                        dados.Append("<c r=\"" + celula + "\"><v>" + Convert.ToString(v, CultureInfo.InvariantCulture) + "</v></c>");
                }
                dados.Append("</row>");
            }
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            // Any previous file is deleted first. The archive is only complete once it is disposed
            // at the end of the using block.
            File.Delete(arquivo);
            using (ZipArchive zip = new ZipArchive(File.Create(arquivo), ZipArchiveMode.Create))
            {
                // These five parts are all this workbook contains: content types, package
                // relations, the workbook with one sheet, the workbook's relations and the sheet
                // data.
                parte(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                parte(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"" + rel + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                parte(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel + "\">"
                    + "<sheets><sheet name=\"Pasta de Vendas\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                parte(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"" + rel + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                parte(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                    + dados + "</sheetData></worksheet>");
            }
            return arquivo;
        }

        private static void parte(ZipArchive zip, string nome, string xml)
        {
            // UTF8Encoding(false) writes no byte-order mark ahead of the XML declaration.
            using (StreamWriter w = new StreamWriter(zip.CreateEntry(nome).Open(), new UTF8Encoding(false)))
                w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
        }
    }
}
