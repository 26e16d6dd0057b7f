/*
 * SINTEGRA e EFD: os dois trabalhos pelo caminho do Form1 (período, loja, pasta, botão), sobre um
 * movimento de janeiro/2024 no solus, e as regras que os registros corrigidos seguem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draberix.Arquivos;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    /// <summary>
    /// No fixture is shared. Each test seeds the database itself inside a Form1 opened with
    /// Banco.AbreForm1 and, after disposing it, keeps using Global.db and Global.log.
    /// </summary>
    public class FiscalTests
    {
        /// <summary>
        /// These are the tables semeia empties before inserting, so a run sees only the seeded
        /// movement.
        /// </summary>
        static readonly string[] tabelas = { "EMPRESA", "CDMUNICIPIOS", "CDCONTABILISTAS", "CDPRODUTOS", "CDALIQUOTA", "CDNCM", "CDUNIDADES",
            "CDCLASSIFICACAO", "CDTRIBUTACAO", "NFENTRADA", "NFENTRADAITEM", "NFFAT", "NFFATITEM", "CDECFS", "PARAM_PDV", "ECFCUPOM",
            "ECFREDUCAOZ", "ECFTOTALIZADOR", "VDAPDV", "VDAPDVITEM" };

        /// <summary>
        /// Movimento de janeiro/2024 de uma loja de CEP 01234-567: uma nota de entrada (10 × 50,
        /// frete 10), uma de saída com 2 itens (despesas 2+3+1), duas de consumidor com o arroz nos
        /// dias 12 (2 itens iguais) e 20, e um ECF com reduções Z nos dias 15 e 16; no dia 15 o
        /// cupom 102 não tem itens e vem entre os cupons 101 e 103; no dia 16 o cupom 107 é cancelado.
        /// </summary>
        static void semeia()
        {
            // Each DELETE is a separate command. Banco.Solus stops at the first one that fails.
            Banco.Solus(tabelas.Select(t => "DELETE FROM " + t).ToArray());
            // Cupon 102 (sale 1002, total 0) has no item rows. Day 15's reduction value of 1508
            // equals the 1500 of cupon 101 plus the 8 of cupon 103. Sale 1005 is cancelled, and
            // its item is the only one at 12 %.
            Banco.Solus(
                "INSERT INTO EMPRESA (CODLOJA, CNPJ, IE, IM, RAZAOSOCIAL, FANTASIA, CIDADE, ESTADO, FONE, FAX, ENDERECO, NRCASA, COMPLEMENTO, BAIRRO, CEP, NOME_CONTATO) VALUES (1, '11.222.333/0001-81', '110.042.490.114', '9876', 'EMPRESA EXEMPLO LTDA', 'EXEMPLO', 'SAO PAULO', 'SP', '(11) 3333-4444', '(11) 3333-4445', 'RUA A', '100', 'SALA 1', 'CENTRO', '01234-567', 'JOSE')",
                "INSERT INTO CDMUNICIPIOS (COD_IBGE, DESCRICAO) VALUES (3550308, 'SAO PAULO')",
                "INSERT INTO CDCONTABILISTAS (IDCONTABILISTAS, DESCRICAO, CPF, CRC, CNPJ, CEP, ENDERECO, NUM, COMPLEMENTO, BAIRRO, FONE, FAX, EMAIL, MUNICIPIO) VALUES (7, 'MARIA CONTADORA', '123.456.789-09', 'SP123456', '', '01234-567', 'RUA B', '20', '', 'CENTRO', '1133335555', '', 'maria@exemplo.com', 'SAO PAULO')",
                "INSERT INTO CDPRODUTOS (CODBARRA, DESCRICAO, UNIDADE, CODALIQ, IDNCM, ESTOATU, PRECOCUSTO, PRECOVEND, CODCLASIPI, COMPOSICAO, EMBALAGEM, INATIVO) VALUES ('7891000000011', 'ARROZ 5KG', 'UN', 1, 1, 100, 12.5, 50, '1006', 'N', 'N', 'N'), ('7891000000028', 'FEIJAO 1KG', 'UN', 1, 1, 20, 5, 8, '1006', 'N', 'N', 'N')",
                "INSERT INTO CDALIQUOTA (CODALIQ, PERCENTUAL) VALUES (1, 18)", "INSERT INTO CDNCM (IDNCM, CODNCM) VALUES (1, '10063021')", "INSERT INTO CDUNIDADES (UNIDADE, DESCRICAO) VALUES ('UN', 'UNIDADE')",
                "INSERT INTO CDCLASSIFICACAO (CODCLASIPI, PERCIPI) VALUES ('1006', 0)", "INSERT INTO CDTRIBUTACAO (SITTRIB, PERCREDUC) VALUES ('000', 0)",
                "INSERT INTO NFENTRADA (IDENF, CODNOTA, DTENTRADA, CNPJFORN, IEFORN, UFFORN, NFMODELO, SERIE, VLRFRETE, VLRDESPACES, VLRSEGURO) VALUES (1, 101, '2024-01-05', '44.555.666/0001-77', '111222333444', 'SP', '01', '1', 10, 0, 0)",
                "INSERT INTO NFENTRADAITEM (IDENF, CFOP, ALIQICMS, BASEICMS, VLRTOTICMS, VLRTOTAL, VLRTOTIPI, BASESUBS, VLRTOTSUBS, VLRDESPACES, VLRSEGUR, VLRFRETE, SITTRIB, CODBARRA, QTDE, PRECOVENDA, VLRDESC, CODNCM, DESCRNF, UNIDADE) VALUES (1, 1102, 18, 500, 90, 500, 0, 0, 0, 0, 0, 0, '000', '7891000000011', 10, 50, 0, '10063021', 'ARROZ 5KG', 'UN')",
                "INSERT INTO NFFAT (IDNFFAT, CODNOTA, DTEMISSAO, DHEMISSAO, CLI_CNPJ, CLI_CPF, CLI_IE, CLI_RG, NFFATUF, NFMODELO, SERIE, SUBSERIE, PED, TOTVLROUTRASDESP, TOTVLRFRETE, TOTVLRSEGURO, TOTVLRDESC, TOTVLRNOTA, TOTVLRMERCADORIAS, TOTVLRICMS) VALUES (1, 201, '2024-01-10', '2024-01-10 10:00', '55.666.777/0001-88', '', '222333444555', '', 'SP', '01', '1', '', 'N', 2, 3, 1, 0, 58, 58, 10.44)," +
                " (2, 301, '2024-01-12', '2024-01-12 11:00', '', '123.456.789-09', '', '', 'SP', '02', '1', '', 'S', 0, 0, 0, 0, 1200, 1200, 900)," +
                " (3, 302, '2024-01-20', '2024-01-20 09:00', '', '123.456.789-09', '', '', 'SP', '02', '1', '', 'S', 0, 0, 0, 0, 100, 100, 18)",
                "INSERT INTO NFFATITEM (IDNFFAT, CODCFOP, ALIQICMS, BASEICMS, VLRICMS, VLRTOTAL, VLRIPI, BASESUBST, VLRSUBST, SITTRIB, CODBARRA, QTDE, PRECOVEND, VLRDESCUNIT, ALIQIPI, CODNCM, DESCRICAO, UNIDADE) VALUES (1, 5102, 18, 50, 9, 50, 0, 0, 0, '000', '7891000000011', 1, 50, 0, 0, '10063021', 'ARROZ 5KG', 'UN')," +
                " (1, 5102, 18, 8, 1.44, 8, 0, 0, 0, '000', '7891000000028', 1, 8, 0, 0, '07133399', 'FEIJAO 1KG', 'UN')," +
                " (2, 5102, 18, 600, 108, 600, 0, 0, 0, '000', '7891000000011', 12, 50, 0, 0, '10063021', 'ARROZ 5KG', 'UN')," +
                " (2, 5102, 18, 600, 108, 600, 0, 0, 0, '000', '7891000000011', 12, 50, 0, 0, '10063021', 'ARROZ 5KG', 'UN')," +
                " (3, 5102, 18, 100, 18, 100, 0, 0, 0, '000', '7891000000011', 2, 50, 0, 0, '10063021', 'ARROZ 5KG', 'UN')",
                "INSERT INTO CDECFS (IDECF, NUMECF, NUMSERIE, MODELO) VALUES (1, 1, 'BE0101', 'MP-4000')", "INSERT INTO PARAM_PDV (IDECF, PDV) VALUES (1, 1)",
                "INSERT INTO ECFCUPOM (IDECFCUPOM, IDECF, IDREF, DTEMISSAO, DTMOVTO, TIPO, COO, CONTADOR) VALUES (10, 1, NULL, '2024-01-15', '2024-01-15', 'RZ', 105, 15), (11, 1, NULL, '2024-01-16', '2024-01-16', 'RZ', 110, 16)," +
                " (20, 1, 1001, '2024-01-15', '2024-01-15', 'RV', 101, 0), (21, 1, 1002, '2024-01-15', '2024-01-15', 'RV', 102, 0)," +
                " (22, 1, 1003, '2024-01-15', '2024-01-15', 'RV', 103, 0), (23, 1, 1004, '2024-01-16', '2024-01-16', 'RV', 106, 0), (24, 1, 1005, '2024-01-16', '2024-01-16', 'RV', 107, 0)",
                "INSERT INTO ECFREDUCAOZ (IDECFREDUCAOZ, IDECFCUPOM, CRO, VLRBD, VLRGT) VALUES (1, 10, 1, 1508, 123456.78), (2, 11, 1, 8, 123464.78)",
                "INSERT INTO ECFTOTALIZADOR (IDECFREDUCAOZ, CODIGO, TIPO, VALOR, NUMERO, DESCRICAO) VALUES (1, '01T1800', 'T', 1508, 1, 'ICMS 18'), (2, '01T1800', 'T', 8, 1, 'ICMS 18')",
                "INSERT INTO VDAPDV (IDVDAPDV, CANCELADO, VLRTOTAL, CLI_NOME, CLI_DOC) VALUES (1001, 'N', 1500, '', ''), (1002, 'N', 0, '', ''), (1003, 'N', 8, '', ''), (1004, 'N', 8, '', ''), (1005, 'S', 20, '', '')",
                "INSERT INTO VDAPDVITEM (IDVDAPDV, NUMITEM, CODBARRA, DESCRICAO, UNIDADE, QTDE, TOTALITEM, BASEICMS, PERCICMS, VLRICMS, DESCRALIQ, CANCELADO, PERCIPI, CODNCM, SITTRIB, DTEMISSAO) VALUES (1001, 1, '7891000000011', 'ARROZ 5KG', 'UN', 30, 1500, 1500, 18, 270, 'T', 'N', 0, '10063021', '000', '2024-01-15')," +
                " (1003, 1, '7891000000028', 'FEIJAO 1KG', 'UN', 1, 8, 8, 18, 1.44, 'T', 'N', 0, '07133399', '000', '2024-01-15')," +
                " (1004, 1, '7891000000028', 'FEIJAO 1KG', 'UN', 1, 8, 8, 18, 1.44, 'T', 'N', 0, '07133399', '000', '2024-01-16')," +
                " (1005, 1, '7891000000028', 'FEIJAO 1KG', 'UN', 2, 20, 20, 12, 2.40, 'T', 'N', 0, '07133399', '000', '2024-01-16')");
        }

        /// <summary>
        /// Abre o Form1, dá o período (de 1º de janeiro até o dia dado), a loja e uma pasta nova, clica
        /// o botão da aba e devolve as linhas do arquivo que o log diz ter sido gravado.
        /// </summary>
        static string[] geraPeloForm1(bool efd, int ateDia = 31)
        {
            using (Form1 form = Banco.AbreForm1())
            {
                semeia();
                // A new folder per call ensures that the only file inside it is the one just
                // generated.
                string pasta = Path.Combine(Path.GetTempPath(), "fiscal-" + Guid.NewGuid().ToString("N"));
                form.dtpDataDe.Value = new DateTime(2024, 1, 1);
                form.dtpDataAte.Value = new DateTime(2024, 1, ateDia);
                form.nudLoja.Value = 1;
                form.txtPasta.Text = pasta;
                form.nudContabilista.Value = 7;
                form.chkInventario.Checked = true;
                form.tabPartes.SelectedTab = efd ? form.tabEFD : form.tabSintegra;
                form.Show();
                (efd ? form.btnGerarEFD : form.btnGerarSintegra).PerformClick();

                // Single() fails if the button wrote no file or more than one.
                string arquivo = Directory.GetFiles(pasta).Single();
                Assert.Contains((efd ? "EFD" : "SINTEGRA") + " gerado sem falhas; arquivo gravado: " + arquivo, form.txtLog.Text);
                // The file is read back as ISO-8859-1.
                return File.ReadAllLines(arquivo, Encoding.GetEncoding("ISO-8859-1"));
            }
        }

        static string[] linhas(string[] arquivo, string inicio)
        {
            // Filters lines by prefix. Some prefixes are longer, such as a type plus a CNPJ, to
            // isolate one note.
            return arquivo.Where(l => l.StartsWith(inicio)).ToArray();
        }

        [Fact]
        public void SintegraPeloForm1TemRegistros10A90DeLargura126ETotaisCertos()
        {
            string[] arquivo = geraPeloForm1(false);

            // The first line is type 10 followed by the company CNPJ without punctuation. The last
            // line is a type 90.
            Assert.StartsWith("1011222333000181", arquivo.First());
            Assert.StartsWith("90", arquivo.Last());
            Assert.All(arquivo, l => Assert.Equal(126, l.Length));
            // The totals of each type-90 line sit in columns 31 to 125, as pairs of a two-digit
            // type and an eight-digit count. For example, five 54 lines would appear as
            // "5400000005".
            string totais = string.Concat(linhas(arquivo, "90").Select(l => l.Substring(30, 95)));
            foreach (string tipo in new[] { "50", "51", "53", "54", "60", "61", "75" })
                Assert.Contains(tipo + linhas(arquivo, tipo).Length.ToString("00000000"), totais);
            // Type 99 counts every line of the file, the type-90 lines included.
            Assert.Contains("99" + arquivo.Length.ToString("00000000"), totais);
            // Column 126 of the last line holds the number of type-90 lines.
            Assert.Equal(linhas(arquivo, "90").Length.ToString(), arquivo.Last().Substring(125));
        }

        [Fact]
        public void EfdPeloForm1ComecaEm0000ETerminaNo9999ComOTotalDeLinhas()
        {
            string[] arquivo = geraPeloForm1(true);

            // The 0000 line carries layout 004, purpose 0, the period in ddMMyyyy, the name and
            // the CNPJ digits.
            Assert.StartsWith("|0000|004|0|01012024|31012024|EMPRESA EXEMPLO LTDA|11222333000181|", arquivo.First());
            // The 9999 count includes the 9999 line itself.
            Assert.Equal("|9999|" + arquivo.Length + "|", arquivo.Last());
            // 0005: o CEP 01234-567 com os oito dígitos.
            Assert.Equal("01234567", linhas(arquivo, "|0005|").Single().Split('|')[3]);
        }

        [Fact]
        public void SintegraR75R54R53ER61RSaemCertos()
        {
            string[] arquivo = geraPeloForm1(false);

            // R75: base da ST = preço 50 + 18 % = 59,00.
            Assert.EndsWith("0000000005900", linhas(arquivo, "75").Single(l => l.Substring(18, 13) == "7891000000011"));
            // R54: a primeira nota do conjunto (entrada 101) também tem a linha 991 do frete.
            Assert.Single(linhas(arquivo, "5444555666000177011  000101"), l => l.Substring(34, 3) == "991");
            // R54: valor do item de entrada = 10 × 50,00.
            Assert.Equal("000000050000", linhas(arquivo, "5444555666000177011  000101").Single(l => l.Substring(34, 3) == "001").Substring(62, 12));
            // R61R: o arroz vendido nos dias 12 e 20 numa linha do mês, 26 unidades e 1300,00.
            Assert.StartsWith("61R0120247891000000011 00000000260000000000000130000", linhas(arquivo, "61R").Single());
            // R53: despesas da nota de saída de 2 itens = 2 + 3 + 1, uma vez só.
            Assert.Equal("0000000000600", linhas(arquivo, "5355666777000188").Single().Substring(82, 13));
        }

        [Fact]
        public void SintegraLevaOErroDoR60AoArquivo()
        {
            using (Banco.AbreForm1())
                semeia();
            // Renaming the table makes every read of reductions fail. The finally block restores
            // the name even if an assertion throws, because later tests need the table.
            Banco.Solus("RENAME TABLE ECFREDUCAOZ TO ECFREDUCAOZ_FORA");
            try
            {
                var registros = new stcRegSintegra { R60M = true };
                var sintegra = new SINTEGRA(Global.db, Global.log);
                Assert.False(sintegra.gerarArquivo(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), registros));
                // The failure text is written into the generated lines themselves.
                Assert.Contains("Houve uma falha ao gerar o registro 60.", sintegra.getArquivo());
            }
            finally
            {
                Banco.Solus("RENAME TABLE ECFREDUCAOZ_FORA TO ECFREDUCAOZ");
            }
        }

        /// <summary>Gera o SINTEGRA do período com os registros dados e devolve as linhas (e se gerou sem falhas).</summary>
        static string[] geraSintegra(DateTime de, DateTime ate, stcRegSintegra registros, out bool gerou)
        {
            var sintegra = new SINTEGRA(Global.db, Global.log);
            gerou = sintegra.gerarArquivo(de, ate, registros);
            // getArquivo returns the lines even when generation failed.
            return sintegra.getArquivo().ToArray();
        }

        [Fact]
        public void SintegraSemEmpresaNaoDaSucessoNos10_11E90()
        {
            using (Banco.AbreForm1())
                semeia();
            // Without a company row, the whole generation fails, and so do the 11 and 90 records
            // built on their own.
            Banco.Solus("DELETE FROM EMPRESA");
            bool gerou;
            geraSintegra(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new stcRegSintegra(), out gerou);
            List<string> linhas;

            Assert.False(gerou);
            Assert.False(new REGISTRO_11().geraRegistros(out linhas));
            var r90 = new REGISTRO_90();
            r90.totalizaRegistro(enmTipoRegistro.GERAL, 2);
            Assert.False(r90.geraRegistros(out linhas));
        }

        [Fact]
        public void SintegraGeradoDuasVezesPeloMesmoObjetoNaoRepeteLinhasNemTotais()
        {
            using (Banco.AbreForm1())
                semeia();
            // The same object is used twice. The second run, with no optional records, must keep
            // only its own type-10 line and a 99 total equal to its own line count.
            var sintegra = new SINTEGRA(Global.db, Global.log);
            sintegra.gerarArquivo(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new stcRegSintegra { R50 = true });
            Assert.True(sintegra.gerarArquivo(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new stcRegSintegra()));

            string[] arquivo = sintegra.getArquivo().ToArray();
            Assert.Single(linhas(arquivo, "10"));
            // The total field is padded with spaces, hence the Trim.
            Assert.Equal("99" + arquivo.Length.ToString("00000000"), linhas(arquivo, "90").Single().Substring(30, 95).Trim());
        }

        [Fact]
        public void SintegraR54SeparaNotasDeMesmoNumeroDeFornecedoresDiferentes()
        {
            using (Banco.AbreForm1())
                semeia();
            // A second note 101 from another supplier, with freight 20.00 and 5 units of rice.
            Banco.Solus("INSERT INTO NFENTRADA (IDENF, CODNOTA, DTENTRADA, CNPJFORN, IEFORN, UFFORN, NFMODELO, SERIE, VLRFRETE, VLRDESPACES, VLRSEGURO) VALUES (2, 101, '2024-01-06', '77.888.999/0001-00', '555666777888', 'SP', '01', '1', 20, 0, 0)",
                "INSERT INTO NFENTRADAITEM (IDENF, CFOP, ALIQICMS, BASEICMS, VLRTOTICMS, VLRTOTAL, VLRTOTIPI, BASESUBS, VLRTOTSUBS, VLRDESPACES, VLRSEGUR, VLRFRETE, SITTRIB, CODBARRA, QTDE, PRECOVENDA, VLRDESC, CODNCM, DESCRNF, UNIDADE) VALUES (2, 1102, 18, 250, 45, 250, 0, 0, 0, 0, 0, 0, '000', '7891000000011', 5, 50, 0, '10063021', 'ARROZ 5KG', 'UN')");
            bool gerou;
            string[] arquivo = geraSintegra(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new stcRegSintegra { R54 = true }, out gerou);

            Assert.True(gerou);
            // Cada nota 101 com o seu arroz no item 001 e a sua linha 991 do frete (10,00 e 20,00).
            foreach (var nota in new[] { new { cnpj = "44555666000177", frete = "000000001000" }, new { cnpj = "77888999000100", frete = "000000002000" } })
            {
                string[] itens = linhas(arquivo, "54" + nota.cnpj + "011  000101");
                Assert.Equal(new[] { "0017891000000011", "991" }, itens.Select(l => (l.Substring(34, 3) + l.Substring(37, 13)).Trim()));
                // Freight sits at column 75 in 12 digits: 10.00 is 000000001000 and 20.00 is
                // 000000002000.
                Assert.Equal(nota.frete, itens[1].Substring(74, 12));
            }
        }

        [Fact]
        public void SintegraR60AER60MDeUmPeriodoTemCadaReducaoZComOsSeusValores()
        {
            using (Banco.AbreForm1())
                semeia();
            new SINTEGRA(Global.db, Global.log);
            List<string> r60A, r60M;

            // Reduções Z dos dias 15 (1508,00, cupons 101 a 105) e 16 (8,00, cupons 106 a 110) do ECF 1.
            Assert.True(new REGISTRO_60A(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), 1).geraRegistros(out r60A));
            // 60A takes the date from columns 4 to 11 and the value from columns 36 to 47, for
            // example 1508.00 as 000000150800.
            Assert.Equal(new[] { "20240115000000150800", "20240116000000000800" }, r60A.Select(l => l.Substring(3, 8) + l.Substring(35, 12)));
            Assert.True(new REGISTRO_60M(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), 1).geraRegistros(out r60M));
            // 60M takes the first and last COO of each reduction from columns 37 to 48. Day 15
            // runs from cupon 101 to 105, the reduction's own COO.
            Assert.Equal(new[] { "20240115000101000105", "20240116000106000110" }, r60M.Select(l => l.Substring(3, 8) + l.Substring(36, 12)));
        }

        [Fact]
        public void SintegraR60RER61RDeUmPeriodoQueComecaEAcabaNoMeioDoMes()
        {
            using (Banco.AbreForm1())
                semeia();
            bool gerou;
            // The period starts in the middle of the month before and ends on day 15.
            string[] arquivo = geraSintegra(new DateTime(2023, 12, 15), new DateTime(2024, 1, 15), new stcRegSintegra { R60R = true, R61R = true }, out gerou);

            Assert.True(gerou);
            // 60R de 1º a 15 de janeiro: o arroz e um feijão do dia 15, sem o feijão do dia 16.
            Assert.Equal(new[] { "7891000000011 00000000300000000000000150000", "7891000000028 00000000010000000000000000800" }, linhas(arquivo, "60R012024").Select(l => l.Substring(9, 43)));
            // 61R: as 24 unidades da nota do dia 12, sem a nota do dia 20.
            Assert.StartsWith("61R0120247891000000011 00000000240000000000000120000", linhas(arquivo, "61R").Single());
            // Período de um dia só: o 60R do dia 16.
            arquivo = geraSintegra(new DateTime(2024, 1, 16), new DateTime(2024, 1, 16), new stcRegSintegra { R60R = true }, out gerou);
            // On day 16, cupon 106 sold one feijão for 8.00. Cancelled cupon 107, with its two
            // units and 20.00, is left out.
            Assert.Equal("7891000000028 00000000010000000000000000800", linhas(arquivo, "60R").Single().Substring(9, 43));
        }

        [Fact]
        public void SintegraR75ComFalhaAoOrdenarOsProdutosNaoDaSucesso()
        {
            using (Banco.AbreForm1())
                semeia();
            // Item de cupom sem código de produto, que a ordenação do 75 não consegue tratar.
            Banco.Solus("INSERT INTO VDAPDVITEM (IDVDAPDV, NUMITEM, CODBARRA, DESCRICAO, UNIDADE, QTDE, TOTALITEM, BASEICMS, PERCICMS, VLRICMS, DESCRALIQ, CANCELADO, PERCIPI, CODNCM, SITTRIB, DTEMISSAO) VALUES (1003, 2, '', 'AVULSO', 'UN', 1, 5, 5, 18, 0.9, 'T', 'N', 0, '', '000', '2024-01-15')");
            bool gerou;
            string[] arquivo = geraSintegra(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), new stcRegSintegra { R60R = true }, out gerou);

            // Only 60R was requested, yet the failure is reported for record 75, and the message
            // goes into the lines.
            Assert.False(gerou);
            Assert.Contains("Houve uma falha ao gerar o registro 75.", arquivo);
        }

        [Fact]
        public void EfdCuponsItensEResumosSaemUmaVezSemSeparadorDeMilhar()
        {
            string[] arquivo = geraPeloForm1(true);

            // C460/C470: uma vez cada cupom, sob a redução Z do seu dia, cada um com os seus itens.
            string cupons = string.Join("\n", arquivo.Where(l => l.StartsWith("|C460|") || l.StartsWith("|C470|")).Select(l => l.Split('|')[l.StartsWith("|C460|") ? 4 : 2]));
            // Each C460 gives the cupon's COO, followed by the product code of each of its C470
            // lines. Cupon 102 has none, and cancelled 107 still lists its item.
            Assert.Equal("101\n7891000000011\n102\n103\n7891000000028\n106\n7891000000028\n107", cupons);
            // C490/E110/E116 sem o cupom cancelado 107 (item a 12 %): ICMS 900 + 18 das notas + 272,88 dos cupons.
            Assert.Equal(2, linhas(arquivo, "|C490|").Length);
            // 272.88 = 270 + 1.44 + 1.44 from cupons 101, 103 and 106.
            Assert.Equal("1190,88", linhas(arquivo, "|E110|").Single().Split('|')[2]);
            Assert.Equal("1190,88", linhas(arquivo, "|E116|").Single().Split('|')[3]);
            // C390: os dois itens iguais da nota de consumidor somados numa linha.
            Assert.Contains("|C390|000|5102|18,00|1200,00|1200,00|216,00|0,00||", arquivo);
            // Nenhum valor com separador de milhar (C405 GT 123456,78, C460 1500,00 ...).
            Assert.Contains("|C405|15012024|1|15|105|123456,78|1508,00|", arquivo);
            // The pattern catches any field with a thousands dot, such as "1.500,00".
            Assert.DoesNotContain(arquivo, l => Regex.IsMatch(l, @"\|[\d.]*\d\.\d{3}(,\d*)?\|"));
        }

        [Fact]
        public void EfdDeUmPeriodoSemMovimentoDeECFNaoTemLinhaVazia()
        {
            // The period ends on day 14, before the first reduction Z on day 15, so there is no
            // ECF movement.
            string[] arquivo = geraPeloForm1(true, 14);

            Assert.DoesNotContain("", arquivo);
            Assert.Equal("|9999|" + arquivo.Length + "|", arquivo.Last());
        }

        [Fact]
        public void EfdC490JuntaSituacaoEmBrancoE0ComA000DaMesmaAliquota()
        {
            using (Banco.AbreForm1())
                semeia();
            // No cupom 103 do dia 15, mais dois itens a 18 %: um de situação em branco e um de situação "0".
            Banco.Solus("INSERT INTO VDAPDVITEM (IDVDAPDV, NUMITEM, CODBARRA, DESCRICAO, UNIDADE, QTDE, TOTALITEM, BASEICMS, PERCICMS, VLRICMS, DESCRALIQ, CANCELADO, PERCIPI, CODNCM, SITTRIB, DTEMISSAO) VALUES" +
                " (1003, 2, '7891000000028', 'FEIJAO 1KG', 'UN', 1, 8, 8, 18, 1.44, 'T', 'N', 0, '07133399', '', '2024-01-15'), (1003, 3, '7891000000028', 'FEIJAO 1KG', 'UN', 1, 8, 8, 18, 1.44, 'T', 'N', 0, '07133399', '0', '2024-01-15')");
            var efd = new EFD(Global.db, Global.log);
            // The EFD is built directly for day 15 only, with store 1 and contabilista 7, and is
            // then written to a temporary file.
            Assert.True(efd.geraArquivoEFD(new StructsEFD.stcRegEFD { dataInicial = new DateTime(2024, 1, 15), dataFinal = new DateTime(2024, 1, 15) }, 1, 7, enmVersaoEFD.VRS103));
            string arquivo = Path.GetTempFileName();
            Assert.True(efd.gravarArquivoEFD(arquivo));

            // 1500 + 8 + 8 + 8 = 1524.00 and 270 + 3 × 1.44 = 274.32. Blank and "0" are added into
            // the "000" line.
            Assert.Equal("|C490|000|5102|18,00|1524,00|1524,00|274,32|2D|", linhas(File.ReadAllLines(arquivo), "|C490|").Single());
        }

        [Fact]
        public void EfdInformaFalhaAoLerAsReducoesZ()
        {
            using (Banco.AbreForm1())
                semeia();
            Banco.Solus("RENAME TABLE ECFREDUCAOZ TO ECFREDUCAOZ_FORA");
            try
            {
                var efd = new EFD(Global.db, Global.log);
                // The failed read of reductions makes geraArquivoEFD return false. The finally
                // block restores the table.
                Assert.False(efd.geraArquivoEFD(new StructsEFD.stcRegEFD { dataInicial = new DateTime(2024, 1, 1), dataFinal = new DateTime(2024, 1, 31) }, 1, 7, enmVersaoEFD.VRS103));
            }
            finally
            {
                Banco.Solus("RENAME TABLE ECFREDUCAOZ_FORA TO ECFREDUCAOZ");
            }
        }

        [Fact]
        public void ProgressoGuardaOsPassosDadosAntesDoOuvinte()
        {
            // Two steps are taken before anyone listens. The third call reports 3, which shows the
            // earlier steps were kept.
            var progresso = new bsProgress { Max = 3 };
            progresso.setProgress();
            progresso.setProgress();
            int visto = 0;
            progresso.reportProgress += (min, max, valor) => visto = valor;
            progresso.setProgress();
            Assert.Equal(3, visto);
        }
    }
}
