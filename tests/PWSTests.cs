/*
 * Exportação para o PWS pelo botão do Form1 e as regras de PWS/FNC.cs que os passos dela usam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draberix.Arquivos;
using Draberix.Arquivos.PWS.Solus;
using Draberix.Sql_Assistant;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    /// <summary>
    /// Each test opens its own Form1. Tests that need source data rewrite the solus tables through
    /// Banco.Solus and the PWS tables through Pws, so results do not depend on rows left by earlier
    /// tests. The last three tests call PWS.FNC helpers directly instead of clicking the button.
    /// </summary>
    public class PWSTests
    {
        /// <summary>
        /// Runs each command on dbPWS in order. The test stops at the first command whose ToModify
        /// returns false, and the assertion message carries LastError and the failing command.
        /// </summary>
        private static void Pws(Form1 form, params string[] comandos)
        {
            foreach (string c in comandos)
                Assert.True(form.dbPWS.ToModify(c), form.dbPWS.LastError + " [" + c + "]");
        }

        /// <summary>
        /// Returns the query result as a string. The queries passed here fold every wanted column
        /// and row into one value with CONCAT_WS or GROUP_CONCAT, so a single Assert.Equal checks a
        /// whole table.
        /// </summary>
        private static string Valor(Form1 form, string sql)
        {
            return form.dbPWS.SQL(sql).ToString();
        }

        [Fact]
        public void BotaoExportaEmpresaClientesEGenerosEUmaSegundaVezAtualiza()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // Two municipalities share the name SAO PAULO (3550308 and 4399999), and the
                // assertions below expect 3550308 for the company and for client 2. Client 2 has a
                // NULL phone.
                Banco.Solus("DELETE FROM EMPRESA", "DELETE FROM CDMUNICIPIOS", "DELETE FROM CDCLIENTES", "DELETE FROM CDGENEROS",
                    "INSERT INTO CDMUNICIPIOS VALUES (3550308, 'SAO PAULO'), (3304557, 'RIO DE JANEIRO'), (4399999, 'SAO PAULO')",
                    "INSERT INTO EMPRESA (CODLOJA, RAZAOSOCIAL, FANTASIA, CNPJ, IE, IM, ENDERECO, NRCASA, BAIRRO, CEP, CIDADE, FONE, EMAIL) VALUES"
                    + " (7, 'MERCADO MODELO LTDA', 'MODELO', '12.345.678/0001-90', '110042490114', '123', 'RUA A', '10', 'CENTRO', '01001-000', 'SAO PAULO', '(11)3333-4444', 'loja@modelo.com')",
                    "INSERT INTO CDCLIENTES (CODCLI, RAZAOSOCIAL, FANTASIA, CNPJ, CIDADE, FONE) VALUES"
                    + " (1, 'CLIENTE UM LTDA', 'UM', '11.111.111/0001-11', 'RIO DE JANEIRO', '2199998888'), (2, 'CLIENTE DOIS SA', 'DOIS', '22.222.222/0001-22', 'SAO PAULO', NULL)",
                    "INSERT INTO CDGENEROS (CODGENERO, DESCRICAO) VALUES (1, 'BEBIDAS'), (2, 'LIMPEZA'), (3, 'MERCEARIA')");
                // Emptying the PWS tables first lets the id lookup by CNPJ and the row counts see
                // only what this export writes.
                Pws(form, "DELETE FROM empresa", "DELETE FROM favorecidos", "DELETE FROM categorias");

                // Button.PerformClick raises Click only when the button can be selected, so the
                // form has to be shown and the PWS tab made current before the click.
                form.Show();
                form.tabPartes.SelectedTab = form.tabPWS;
                // Store 7 matches the CODLOJA of the EMPRESA row inserted above.
                form.nudLoja.Value = 7;
                form.btnExportarPWS.PerformClick();

                // The company's PWS id scopes the favorecidos and categorias queries and later
                // proves that the second export reuses it.
                int idEmpresa = form.dbPWS.SQL("SELECT id FROM empresa WHERE cnpj = '12.345.678/0001-90'").ToInt();
                Assert.True(idEmpresa > 0);
                // The telephone keeps only the digits of '(11)3333-4444', giving 1133334444. The
                // cidade column holds the municipality code rather than the city name.
                Assert.Equal("MERCADO MODELO LTDA|3550308|1133334444", Valor(form, "SELECT CONCAT_WS('|', razao, cidade, telefone) FROM empresa"));
                // Ordering by id shows the clients written in CODCLI order, with RIO DE JANEIRO
                // turned into 3304557.
                Assert.Equal("CLIENTE UM LTDA|3304557;CLIENTE DOIS SA|3550308", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', razao, cidade) ORDER BY id SEPARATOR ';') FROM favorecidos WHERE id_empresa = " + idEmpresa));
                Assert.Equal("BEBIDAS;LIMPEZA;MERCEARIA", Valor(form,
                    "SELECT GROUP_CONCAT(descricao ORDER BY id SEPARATOR ';') FROM categorias WHERE id_empresa = " + idEmpresa));
                Assert.Contains("Favorecidos: 2 registro(s) gravado(s), 0 não processado(s)", form.txtLog.Text);

                // Changing source rows between the two clicks checks that the second export
                // updates existing PWS rows instead of adding new ones.
                Banco.Solus("UPDATE EMPRESA SET FANTASIA = 'MODELO NOVO'", "UPDATE CDCLIENTES SET RAZAOSOCIAL = 'CLIENTE UM SA' WHERE CODCLI = 1");
                form.btnExportarPWS.PerformClick();

                // There is still one company row, now with the new fantasy name, and the next
                // assertion shows it kept the same id.
                Assert.Equal("1|MODELO NOVO", Valor(form, "SELECT CONCAT(COUNT(*), '|', MAX(nomefantasia)) FROM empresa"));
                Assert.Equal(idEmpresa, form.dbPWS.SQL("SELECT id FROM empresa").ToInt());
                // Client 1's new name replaced the old one in place, leaving two rows in the same
                // order.
                Assert.Equal("CLIENTE UM SA;CLIENTE DOIS SA", Valor(form, "SELECT GROUP_CONCAT(razao ORDER BY id SEPARATOR ';') FROM favorecidos"));
                // Categories had no source change and stay at three, so rerunning does not
                // duplicate them.
                Assert.Equal(3, form.dbPWS.SQL("SELECT COUNT(*) FROM categorias").ToInt());
            }
        }

        [Fact]
        public void BotaoExportaProdutosEVendasDoPeriodoEUmaSegundaVezAtualiza()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // Sale 1 has two item rows with the same barcode and two CREDIARIO instalments in
                // LANC_FIN. Sale 2 has no client and no instalments, and it is paid with DINHEIRO.
                Banco.Solus("DELETE FROM EMPRESA", "DELETE FROM CDCLIENTES", "DELETE FROM CDGENEROS", "DELETE FROM CDNCM", "DELETE FROM CDPRODUTOS", "DELETE FROM VDAPDV",
                    "DELETE FROM VDAPDVITEM", "DELETE FROM VDAFORMAPGTO", "DELETE FROM CDFORMAPGTO", "DELETE FROM LANC_FIN",
                    "INSERT INTO EMPRESA (CODLOJA, RAZAOSOCIAL, CNPJ) VALUES (7, 'MERCADO MODELO LTDA', '12.345.678/0001-90')",
                    "INSERT INTO CDCLIENTES (CODCLI, RAZAOSOCIAL, CNPJ) VALUES (1, 'CLIENTE UM LTDA', '11.111.111/0001-11')",
                    "INSERT INTO CDGENEROS (CODGENERO, DESCRICAO) VALUES (1, 'BEBIDAS')",
                    "INSERT INTO CDNCM (IDNCM, CODNCM) VALUES (5, '22021000')",
                    "INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, DESCRICAO, CODGENERO, IDNCM, UNIDADE, PRECOCUSTO, PRECOVEND, ESTOATU) VALUES"
                    + " (1, '7891000100103', 'REFRIGERANTE 2L', 1, 5, 'UN', 4.5, 7.99, 120), (2, '7891000200200', 'AGUA 500ML', 1, 5, 'UN', 0.8, 2.5, 48)",
                    "INSERT INTO VDAPDV (IDVDAPDV, COO, CODPDV, DTMOVTO, CODCLI, VLRTOTAL, VLRDESC, CANCELADO, CODMOVIMENTO) VALUES"
                    + " (1, 101, 2, '2024-03-05', 1, 23.47, 0.5, 'N', 100), (2, 102, 2, '2024-03-06', NULL, 5, 0, 'N', 100)",
                    "INSERT INTO VDAPDVITEM (IDVDAPDV, CODBARRA, QTDE, TOTALITEM, VLRIPI, VLRDESC, CANCELADO) VALUES"
                    + " (1, '7891000100103', 2, 15.98, 0.5, 0, 'N'), (1, '7891000100103', 1, 7.49, 0.25, 0.5, 'N'), (2, '7891000200200', 2, 5, 0, 0, 'N')",
                    "INSERT INTO CDFORMAPGTO (CODFORMA, DESCRICAO) VALUES (1, 'DINHEIRO'), (3, 'CREDIARIO')",
                    "INSERT INTO VDAFORMAPGTO (IDVDAPDV, CODFORMA) VALUES (1, 3), (2, 1)",
                    "INSERT INTO LANC_FIN (IDLANCFIN, IDREF, NRSEQPARC, DTVENCTO, VLRPARCELA, IDLANCTELAS, TIPOTRANS, CODFORMA, STATUS) VALUES"
                    + " (1, 1, 1, '2024-04-04', 11.74, 'C', 'C', 3, 'BT'), (2, 1, 2, '2024-05-04', 11.73, 'C', 'C', 3, 'AB')");
                // Clears every PWS table the export writes, so the counts below see only the two
                // runs of this test.
                Pws(form, "DELETE FROM empresa", "DELETE FROM favorecidos", "DELETE FROM categorias", "DELETE FROM produtos", "DELETE FROM pedidos",
                    "DELETE FROM pedidos_produtos", "DELETE FROM pedidos_parcelas");

                form.Show();
                form.tabPartes.SelectedTab = form.tabPWS;
                form.nudLoja.Value = 7;
                // The period covers both sales, dated 2024-03-05 and 2024-03-06.
                form.dtpDataDe.Value = new DateTime(2024, 3, 1);
                form.dtpDataAte.Value = new DateTime(2024, 3, 31);
                form.btnExportarPWS.PerformClick();
                // Between the two clicks the price of product 1 changes and every LANC_FIN row
                // gets status BT. The assertions below check the state after the second export.
                Banco.Solus("UPDATE CDPRODUTOS SET PRECOVEND = 8.49 WHERE CODPROD = 1", "UPDATE LANC_FIN SET STATUS = 'BT'");
                form.btnExportarPWS.PerformClick();

                // Each table holds two rows after two exports, which shows that rerunning updates
                // rows rather than inserting them.
                Assert.Equal("2|2|2|2", Valor(form, "SELECT CONCAT_WS('|', (SELECT COUNT(*) FROM produtos), (SELECT COUNT(*) FROM pedidos),"
                    + " (SELECT COUNT(*) FROM pedidos_produtos), (SELECT COUNT(*) FROM pedidos_parcelas))"));
                // The category comes from CDGENEROS, and the ncm comes from CDNCM through IDNCM 5.
                // Product 1's valor shows the 8.49 set before the second click.
                Assert.Equal("7891000100103|REFRIGERANTE 2L|BEBIDAS|22021000|UN|4.50|8.49|120.000;7891000200200|AGUA 500ML|BEBIDAS|22021000|UN|0.80|2.50|48.000", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', p.codigo, p.descricao, c.descricao, p.ncm, p.unidade, p.valor_custo, p.valor, p.estoque_atual) ORDER BY p.id SEPARATOR ';')"
                    + " FROM produtos p LEFT JOIN categorias c ON c.id = p.id_categoria"));
                // Ordem is CODPDV 2. Data_prevista is the last instalment's due date, 2024-05-04,
                // for sale 101 and the sale date itself for 102, which has no instalments. Status
                // is B once both instalments are BT, and id_favorecido is 0 for the sale without a
                // client.
                Assert.Equal("101|2|2024-03-05|2024-05-04|23.47|0.50|CREDIARIO|B|CLIENTE UM LTDA;102|2|2024-03-06|2024-03-06|5.00|0.00|DINHEIRO|B|0", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', p.numero, p.ordem, p.data, p.data_prevista, p.valor_total, p.valor_desconto, TRIM(p.forma_pagto), p.status,"
                    + " IFNULL(f.razao, p.id_favorecido)) ORDER BY p.numero SEPARATOR ';') FROM pedidos p LEFT JOIN favorecidos f ON f.id = p.id_favorecido"));
                // Sale 101's two rows of barcode 7891000100103 merge into one. Quantity is 2+1=3,
                // IPI is 0.5+0.25=0.75, discount is 0+0.5=0.5, and the unit value is
                // (15.98+7.49)/3 = 23.47/3 ≈ 7.823.
                Assert.Equal("101|7891000100103|3.000|7.823|0.75|0.50;102|7891000200200|2.000|2.500|0.00|0.00", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', p.numero, r.codigo, i.quantidade, i.valor_unitario, i.valor_ipi, i.desconto) ORDER BY p.numero SEPARATOR ';')"
                    + " FROM pedidos_produtos i JOIN pedidos p ON p.id = i.id_pedido JOIN produtos r ON r.id = i.id_produto"));
                // Dias counts from the sale date 2024-03-05: 30 days to 2024-04-04 and 60 days to
                // 2024-05-04.
                Assert.Equal("101|30|2024-04-04|11.74;101|60|2024-05-04|11.73", Valor(form,
                    "SELECT GROUP_CONCAT(CONCAT_WS('|', p.numero, a.dias, a.data, a.valor_parcela) ORDER BY a.data SEPARATOR ';') FROM pedidos_parcelas a JOIN pedidos p ON p.id = a.id_pedido"));
                // The log reports both instalments of sale 101 as written, with none skipped.
                Assert.Contains("Parcelas dos pedidos: 2 registro(s) gravado(s), 0 não processado(s)", form.txtLog.Text);
            }
        }

        /// <summary>
        /// getIdFavorecido matches the client's CNPJ only against the favorecidos of the company
        /// passed in.
        /// </summary>
        [Fact]
        public void IdDoFavorecidoPeloClienteSoComCnpj()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // Client 12 holds only the punctuation and spaces of a CNPJ mask, with no digits.
                Banco.Solus("DELETE FROM CDCLIENTES",
                    "INSERT INTO CDCLIENTES (CODCLI, RAZAOSOCIAL, CNPJ) VALUES (10, 'COM CNPJ', '33.333.333/0001-33'), (11, 'SEM CNPJ', NULL), (12, 'SO MASCARA', '  .   .   /    -  ')");
                // Company 5 has one favorecido with an empty CNPJ and one matching client 10. The
                // company 6 row with the same CNPJ must not be picked.
                Pws(form, "DELETE FROM favorecidos",
                    "INSERT INTO favorecidos (id_empresa, razao, cnpj) VALUES (5, 'OUTRO SEM CNPJ', ''), (5, 'COM CNPJ', '33.333.333/0001-33'), (6, 'COM CNPJ EM OUTRA EMPRESA', '33.333.333/0001-33')");
                int idComCnpj = form.dbPWS.SQL("SELECT id FROM favorecidos WHERE razao = 'COM CNPJ'").ToInt();

                // Client 10 maps to company 5's row, not company 6's. Client 11 (NULL CNPJ) and
                // client 12 (mask only) return -1, even though company 5 has a favorecido with an
                // empty CNPJ.
                Assert.Equal(idComCnpj, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 10));
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 11));
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(form.dbPWS, 5, 12));
                // The list overload also returns -1 for an empty CNPJ, even when a list entry's
                // CNPJ is empty too.
                Assert.Equal(-1, PWS.FNC.getIdFavorecido(new List<PWS.dadosFAVORECIDO> { new PWS.dadosFAVORECIDO { id = 9, cnpj = "" } }, ""));
            }
        }

        [Fact]
        public void DescricaoEStatusDosPagamentosDaVenda()
        {
            using (Form1 form = Banco.AbreForm1())
            {
                // Sale 500 has payment form 1 twice and form 3 once. Its two form-3 instalments
                // have statuses BT and lowercase ab, while sale 501's instalment belongs to
                // another sale.
                Banco.Solus("DELETE FROM VDAFORMAPGTO", "DELETE FROM CDFORMAPGTO", "DELETE FROM LANC_FIN",
                    "INSERT INTO CDFORMAPGTO (CODFORMA, DESCRICAO) VALUES (1, 'CARTAO CREDITO'), (3, 'CREDIARIO')",
                    "INSERT INTO VDAFORMAPGTO (IDVDAPDV, CODFORMA) VALUES (500, 1), (500, 1), (500, 3), (501, 1)",
                    "INSERT INTO LANC_FIN (IDLANCFIN, IDREF, NRSEQPARC, IDLANCTELAS, TIPOTRANS, CODFORMA, STATUS) VALUES"
                    + " (1, 500, 1, 'C', 'C', 3, 'BT'), (2, 500, 2, 'C', 'C', 3, 'ab'), (3, 501, 1, 'C', 'C', 1, 'AB')");

                // getDescricaoPgto fills this list through ref, and the list starts as null.
                List<VDAFORMAPGTO> pagamentos = null;
                // Form 1's description appears once despite its two rows. The joined text 'CARTAO
                // CREDITO CREDIARIO', 24 characters, comes back cut to its first 20.
                Assert.Equal("CARTAO CREDITO CREDI", PWS.FNC.getDescricaoPgto(500, ref pagamentos));
                // The list still holds one entry per VDAFORMAPGTO row of sale 500, duplicates
                // included.
                Assert.Equal(3, pagamentos.Count);
                // With instalments BT and ab the status is 'A'. The next lines edit the second
                // CREDIARIO instalment in memory, showing that BP gives 'C' and two BT give 'B'.
                Assert.Equal('A', PWS.FNC.getStatusFinanceiro(pagamentos));

                pagamentos[2].PARCELAS[1].STATUS = "BP";
                Assert.Equal('C', PWS.FNC.getStatusFinanceiro(pagamentos));
                pagamentos[2].PARCELAS[1].STATUS = "BT";
                Assert.Equal('B', PWS.FNC.getStatusFinanceiro(pagamentos));
                // An empty payment list yields 'B'.
                Assert.Equal('B', PWS.FNC.getStatusFinanceiro(new List<VDAFORMAPGTO>()));
            }
        }

        [Fact]
        public void DiasDaParcelaEDataPrevistaDoPedido()
        {
            // From the leap day 2012-02-29 to 2012-03-30 is 30 days.
            Assert.Equal(30, PWS.FNC.getQtdeDias(new DateTime(2012, 2, 29), new DateTime(2012, 3, 30)));
            // Only 18 hours pass, yet the result is 1, so the method compares calendar dates
            // rather than elapsed time.
            Assert.Equal(1, PWS.FNC.getQtdeDias(new DateTime(2012, 1, 31, 15, 0, 0), new DateTime(2012, 2, 1, 9, 0, 0)));
            // A due date before the start date gives 0, not a negative count.
            Assert.Equal(0, PWS.FNC.getQtdeDias(new DateTime(2012, 3, 30), new DateTime(2012, 2, 29)));

            using (Form1 form = Banco.AbreForm1())
            {
                Pws(form, "DELETE FROM pedidos");
                // The pedido is built over dbPWS with the date format yyyy-MM-dd. Save with
                // enmCrud.ins must return true and store both dates unchanged.
                var pedido = new PWS.bsDadosPEDIDO(form.dbPWS, new SqlAssistant(form.dbPWS), "yyyy-MM-dd");
                pedido.Tab.data = new DateTime(2012, 2, 29);
                pedido.Tab.data_prevista = new DateTime(2012, 3, 30);
                Assert.True(pedido.Save(enmCrud.ins));
                Assert.Equal("2012-02-29|2012-03-30", Valor(form, "SELECT CONCAT(data, '|', data_prevista) FROM pedidos"));
            }
        }
    }
}
