/*
 * Importação do RMS: o botão "Importar do RMS" do Form1 lê AG1PDVPD, AG1PDVRE e AG1PDVOC do banco
 * rms e grava os cadastros no solus; depois, as regras em que a importação se apoia (EAN vazio,
 * CPF e CNPJ, conversões de data do RMS).
 */
using System;
using Draberix.Arquivos;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    /// <summary>
    /// The tests drive btnImportarRMS with rows written straight into dbRMS and read the result
    /// from Global.db. The last two tests call helpers of RMS.DADOS.RMS built with a null argument,
    /// so they need no database.
    /// </summary>
    public class RMSImportacaoTests
    {
        /// <summary>
        /// These are the solus tables the import writes. Prepara clears them so that counts and
        /// GROUP_CONCAT results see only the current test's rows, and it reseeds CDTRIBUTACAO and
        /// CDALIQUOTA after clearing.
        /// </summary>
        private static readonly string[] tabelasSolus = { "CDGENEROS", "CDGRUPOS", "CDSUBGRUPOS", "CDFORNECEDOR", "CDPRODUTOS",
            "PRODFORN", "CDALTERNATIVO", "CDPROMOCAO", "CDPROMOCAOITEM", "CDEMBALAGEM", "CDCOMPOSICAO", "CDCOLABORADORES",
            "CDOPERADORES", "CDTRIBUTACAO", "CDALIQUOTA" };

        /// <summary>
        /// The AG1PDVPD column list is shared, so each test appends only VALUES tuples. Their
        /// values must follow this order.
        /// </summary>
        private const string colunasPD = "INSERT INTO AG1PDVPD (PDV_FILIAL, PDV_CODIGO_EAN13, PDV_ITEM, PDV_SECAO, PDV_GRUPO, PDV_SUBGRUPO, "
            + "PDV_COD_FOR, PDV_NOME_FOR, PDV_DESCRICAO, PDV_DESC_REDUZ, PDV_DESC_SECAO, PDV_DESC_GRUPO, PDV_DESC_SUBGRUPO, "
            + "PDV_TPO_EMB_VENDA, PDV_EMB_VENDA, PDV_CUSTO, PDV_PRECO_NORMAL, PDV_OFERTA_INI, PDV_OFERTA_FIM, PDV_OFERTA_PRECO, "
            + "PDV_SIT_TRIBUT, PDV_TRIBUT, PDV_REDUCAO, PDV_T_PDV, PDV_DTA_ALTERACAO, PDV_TIPO_PROD) VALUES ";

        /// <summary>Esvazia as tabelas da importação e grava as entradas do RMS dadas.</summary>
        private static void Prepara(Form1 form, params string[] entradasRMS)
        {
            // Solus tables are cleared before the RMS source, giving the import a known starting
            // state on both sides.
            foreach (string t in tabelasSolus)
                Banco.Solus("DELETE FROM " + t);
            // Tax situations '0' and '20' and rates 18.00 and 12.00 are the rows that products are
            // matched against. The first test's product ends on CODTRIB 2 with rates 1 and 2.
            Banco.Solus("INSERT INTO CDTRIBUTACAO (CODTRIB, SITTRIB) VALUES (1, '0'), (2, '20')",
                        "INSERT INTO CDALIQUOTA (CODALIQ, PERCENTUAL) VALUES (1, 18.00), (2, 12.00)");
            // Each RMS table is emptied under an assertion, so a failed delete stops the test with
            // LastError.
            foreach (string c in new[] { "DELETE FROM AG1PDVPD", "DELETE FROM AG1PDVRE", "DELETE FROM AG1PDVOC" })
                Assert.True(form.dbRMS.ToModify(c), form.dbRMS.LastError);
            foreach (string c in entradasRMS)
                Assert.True(form.dbRMS.ToModify(c), form.dbRMS.LastError + " [" + c + "]");
        }

        private static void Importa(Form1 form)
        {
            // The form is shown and tabRMS selected because PerformClick raises Click only on a
            // selectable button.
            form.Show();
            form.tabPartes.SelectedTab = form.tabRMS;
            form.btnImportarRMS.PerformClick();
        }

        private static string Valor(string sql)
        {
            // Reads from Global.db, which the startup test checks is the solus database.
            return Global.db.SQL(sql).ToString();
        }

        [Fact]
        public void BotaoImportaProdutoCadastrosPromocaoReceitaEOperadorParaOSolus()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // Item 20 is a CJ pack of 6 with PDV_TIPO_PROD 3, linked to item 10 by the
                // AG1PDVRE row with quantity 6. Only item 10 has offer dates, given in the AAAMMDD
                // form that the last test converts.
                Prepara(form,
                    colunasPD + "(1, '7891000100103', 10, 1, 2, 3, 300, 'DISTRIBUIDORA SUL', 'CERVEJA LATA 350ML', 'CERVEJA LATA', "
                              + "'BEBIDAS', 'ALCOOLICAS', 'CERVEJAS', 'UN', 1, 1.20, 2.00, '1240101', '1991231', 1.80, 20, 18, 33, 'T', '1240101', 1), "
                              + "(1, '7891000100110', 20, 1, 2, 3, 300, 'DISTRIBUIDORA SUL', 'CERVEJA LATA CX 6', 'CERVEJA CX6', "
                              + "'BEBIDAS', 'ALCOOLICAS', 'CERVEJAS', 'CJ', 6, 7.20, 10.00, NULL, NULL, NULL, 20, 18, 33, 'T', '1240101', 3)",
                    "INSERT INTO AG1PDVRE VALUES (1, 20, 10, 6, 2.00, 2.00)",
                    "INSERT INTO AG1PDVOC VALUES (1, 5, 5, 'MARIA', 'MARIA SILVA', 'S', 'O', 'F', '1234')");
                form.nudVarRedBcIcms.Value = 0.10m;

                Importa(form);

                Assert.Equal("BEBIDAS", Valor("SELECT DESCRICAO FROM CDGENEROS WHERE CODGENERO = 1"));
                Assert.Equal("ALCOOLICAS", Valor("SELECT GRUPO FROM CDGRUPOS WHERE CODGENERO = 1 AND CODGRUPO = 2"));
                Assert.Equal("CERVEJAS", Valor("SELECT DESCRICAO FROM CDSUBGRUPOS WHERE CODGENERO = 1 AND CODGRUPO = 2 AND CODSUBGRUPO = 3"));
                // Supplier 300 is named on both items, so PRODFORN gets two links.
                Assert.Equal("DISTRIBUIDORA SUL|2", Valor("SELECT CONCAT_WS('|', FANTASIA, (SELECT COUNT(*) FROM PRODFORN WHERE CODFORN = 300)) FROM CDFORNECEDOR WHERE CODFORN = 300"));
                // 18% com redução de 33% dá 12,06%: só a variação de 0,10 do controle acha a alíquota de 12% do ECF
                Assert.Equal("7891000100103|CERVEJA LATA 350ML|1|2|2|1|2|3|N",
                    Valor("SELECT CONCAT_WS('|', CODBARRA, DESCRICAO, CODGENERO, CODGRUPO, CODTRIB, CODALIQ, CODALIQECF, CODSUBGRUPO, EMBALAGEM) FROM CDPRODUTOS WHERE CODPROD = 10"));
                // The offer dates '1240101' and '1991231' become 2024-01-01 and 2099-12-31, with
                // the year taken as 1900 plus the first three digits.
                Assert.Equal("1.8000|2.0000|2024-01-01|2099-12-31|AB",
                    Valor("SELECT CONCAT_WS('|', PRECOPROMO, PRECOVEND, DATADE, DATAATE, STATUS) FROM CDPROMOCAOITEM WHERE CODBARRA = '7891000100103'"));
                // The AG1PDVRE row becomes a CDEMBALAGEM link, and the box holds 6 of the can's
                // barcode.
                Assert.Equal("7891000100103|6.000", Valor("SELECT CONCAT_WS('|', CODBARRA_PROD, QTDE) FROM CDEMBALAGEM WHERE CODBARRA_EMBAL = '7891000100110'"));
                // a caixa passa a custar as 6 latas (12,00) e o preço antigo fica como promoção
                Assert.Equal("S|12.0000|10.0000", Valor("SELECT CONCAT_WS('|', P.EMBALAGEM, P.PRECOVEND, I.PRECOPROMO) FROM CDPRODUTOS P "
                    + "JOIN CDPROMOCAOITEM I ON I.CODBARRA = P.CODBARRA WHERE P.CODPROD = 20"));
                // One AG1PDVOC row yields a collaborator with the full name and an active operator
                // with the short name.
                Assert.Equal("MARIA SILVA|MARIA|N", Valor("SELECT CONCAT_WS('|', C.NOME, O.NOME, O.INATIVO) FROM CDOPERADORES O "
                    + "JOIN CDCOLABORADORES C ON C.IDCDCOLABORADORES = O.IDCDCOLABORADORES WHERE O.CODOPER = 5"));

                Assert.Contains("Produtos: 2 registro(s)", form.txtLog.Text);
                Assert.Contains("Operadores: 1 registro(s)", form.txtLog.Text);
                Assert.Contains("Importação do RMS concluída: 0 erro(s).", form.txtLog.Text);
                // The progress bar ends at its maximum when the import finishes.
                Assert.Equal(form.pbProgresso.Maximum, form.pbProgresso.Value);
            }
        }

        /// <summary>
        /// Group 3 and subgroup 4 occur under both sections 5 and 6. Two imports must leave one row
        /// per section, so the section is part of each key.
        /// </summary>
        [Fact]
        public void SegundaImportacaoNaoDuplicaGrupoDeMesmoNumeroEmDuasSecoes()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Prepara(form, colunasPD + "(1, '7891000100103', 10, 5, 3, 4, 0, NULL, 'A', 'A', 'S5', 'G5', 'SG5', 'UN', 1, 1.00, 2.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 1), "
                                        + "(1, '7891000100110', 20, 6, 3, 4, 0, NULL, 'B', 'B', 'S6', 'G6', 'SG6', 'UN', 1, 1.00, 2.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 1)");

                Importa(form);
                // The second run finds the rows written by the first.
                Importa(form);

                Assert.Equal("5 G5,6 G6", Valor("SELECT GROUP_CONCAT(CONCAT_WS(' ', CODGENERO, GRUPO) ORDER BY CODGENERO) FROM CDGRUPOS WHERE CODGRUPO = 3"));
                Assert.Equal("5 SG5,6 SG6", Valor("SELECT GROUP_CONCAT(CONCAT_WS(' ', CODGENERO, DESCRICAO) ORDER BY CODGENERO) FROM CDSUBGRUPOS WHERE CODSUBGRUPO = 4"));
            }
        }

        /// <summary>
        /// When item 10's EAN changes in RMS, the product keeps CODPROD 10 and takes the new
        /// barcode and description, with no second row.
        /// </summary>
        [Fact]
        public void ProdutoComOutroEANNoRMSTrocaOCodigoDeBarrasNoSolus()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Prepara(form, colunasPD + "(1, '7891000100103', 10, 1, 2, 3, 0, NULL, 'A', 'A', 'S1', 'G1', 'SG1', 'UN', 1, 1.00, 2.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 1)");
                Importa(form);
                Assert.True(form.dbRMS.ToModify("UPDATE AG1PDVPD SET PDV_CODIGO_EAN13 = '7891000100202', PDV_DESCRICAO = 'B'"), form.dbRMS.LastError);

                Importa(form);

                Assert.Equal("10|7891000100202|B", Valor("SELECT GROUP_CONCAT(CONCAT_WS('|', CODPROD, CODBARRA, DESCRICAO)) FROM CDPRODUTOS"));
            }
        }

        [Fact]
        public void ReceitaComComponenteInexistenteNaoEntraNoSolus()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // The recipe's second component, item 99, is not among the imported products.
                Prepara(form,
                    colunasPD + "(1, '7891000100103', 10, 1, 2, 3, 0, NULL, 'LATA', 'LATA', 'S1', 'G1', 'SG1', 'UN', 1, 1.20, 2.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 1), "
                              + "(1, '7891000100110', 20, 1, 2, 3, 0, NULL, 'CX6', 'CX6', 'S1', 'G1', 'SG1', 'CJ', 6, 7.20, 10.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 3)",
                    "INSERT INTO AG1PDVRE VALUES (1, 20, 10, 6, 2.00, 2.00), (1, 20, 99, 1, 2.00, 2.00)");

                Importa(form);

                // Only component 10's barcode is linked to the box, and the line for 99 is dropped
                // and logged.
                Assert.Equal("7891000100103", Valor("SELECT GROUP_CONCAT(CODBARRA_PROD) FROM CDEMBALAGEM WHERE CODBARRA_EMBAL = '7891000100110'"));
                Assert.Contains("O valor de PDV_COMPONENTE do produto  não pode ser 99", form.txtLog.Text);
            }
        }

        [Fact]
        public void OperadorImportadoComASenhaDoPDVEGerenciaSoSeSupervisor()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // The two operators differ in code, names, password and the seventh value ('O' for
                // 5, 'S' for 6). Operator 6 gets all four permission flags, while operator 5 gets
                // only FECHAPDV.
                Prepara(form, "INSERT INTO AG1PDVOC VALUES (1, 5, 5, 'MARIA', 'MARIA SILVA', 'S', 'O', 'F', '1234'), (1, 6, 6, 'JOSE', 'JOSE SOUZA', 'S', 'S', 'F', '4321')");

                Importa(form);

                Assert.Equal("5 S N N N,6 S S S S", Valor("SELECT GROUP_CONCAT(CONCAT_WS(' ', CODOPER, FECHAPDV, GERENCIA, CANCELACUPOM, LIBERADESCONTO) ORDER BY CODOPER) FROM CDOPERADORES"));
                // The password is stored as Criptografy.Crypto of the PDV password, and the
                // assertion computes the expected value with the same function.
                Assert.Equal(Draberix.Class.Criptografy.Crypto("1234"), Valor("SELECT SENHA FROM CDOPERADORES WHERE CODOPER = 5"));
            }
        }

        /// <summary>
        /// An empty PDV_CODIGO_EAN13 keeps the product out of CDPRODUTOS, adds a log line and
        /// counts as one error in the closing summary.
        /// </summary>
        [Fact]
        public void ProdutoSemEANNaoEntraNoSolusEFicaNoLog()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                Prepara(form, colunasPD + "(1, '', 30, 1, 2, 3, 0, NULL, 'SEM CODIGO', 'SEM CODIGO', 'BEBIDAS', 'ALCOOLICAS', "
                                        + "'CERVEJAS', 'UN', 1, 1.00, 2.00, NULL, NULL, NULL, 20, 18, 0, 'T', '1240101', 1)");

                Importa(form);

                Assert.Equal("0", Valor("SELECT COUNT(*) FROM CDPRODUTOS"));
                Assert.Contains("O valor de PDV_CODIGO_EAN13 do produto  não pode ser vazio", form.txtLog.Text);
                Assert.Contains("Importação do RMS concluída: 1 erro(s).", form.txtLog.Text);
            }
        }

        [Fact]
        public void CPFECNPJConferemOsDigitosVerificadores()
        {
            var rms = new Draberix.Arquivos.RMS.DADOS.RMS(null);
            Assert.True(rms.IsValidCPF("529.982.247-25"));
            Assert.False(rms.IsValidCPF("529.982.247-24"));
            // 111.111.111-11 passes the check-digit arithmetic: the weighted sums 54 and 65 both
            // leave remainder 10, giving digits 1 and 1. Rejecting it therefore takes a rule
            // beyond the check digits.
            Assert.False(rms.IsValidCPF("111.111.111-11"));
            Assert.True(rms.IsValidCNPJ("11.222.333/0001-81"));
            // Swapping the two check digits fails the CNPJ, and an 11-digit CPF is not accepted as
            // a CNPJ.
            Assert.False(rms.IsValidCNPJ("11.222.333/0001-18"));
            Assert.False(rms.IsValidCNPJ("52998224725"));
        }

        [Fact]
        public void DatasDoRMSEmAAAMMDDEHHMMSS()
        {
            var rms = new Draberix.Arquivos.RMS.DADOS.RMS(null);
            // AAAMMDD writes the year minus 1900, so 2013 becomes 113. HHMMSS pads each part to
            // two digits, giving 080509.
            Assert.Equal("1130123", rms.converteDataAAAMMDD(new DateTime(2013, 1, 23, 8, 5, 9)));
            Assert.Equal("080509", rms.converteDataHHMMSS(new DateTime(2013, 1, 23, 8, 5, 9)));
            // Parsing drops the time part. Month 13 and an empty string both give
            // DateTime.MinValue instead of throwing.
            Assert.Equal(new DateTime(2013, 1, 23), rms.converteDataAAAMMDD("1130123"));
            Assert.Equal(DateTime.MinValue, rms.converteDataAAAMMDD("1131323"));
            Assert.Equal(DateTime.MinValue, rms.converteDataAAAMMDD(""));
        }
    }
}
