/*
 * RMS exportação: o botão "Exportar para o RMS" do Form1 leva um dia semeado no solus (uma venda
 * com dois itens, dois pagamentos e troco, outra venda em dinheiro, uma sangria, abertura e
 * fechamento do caixa, a redução Z e o fechamento do operador) para as tabelas do RMS.
 */
using System;
using System.Linq;
using Draberix.Arquivos;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    public class RmsExportacaoTests
    {
        /// <summary>
        /// These are the RMS tables whose row counts `linhas` reports; their order fixes the order
        /// of the pairs in each expected string.
        /// </summary>
        private static readonly string[] tabelasRMS = { "AG1PDVRC", "AG1PDVTB", "CAPCUPOM", "DETCUPOM", "DETCUPOMP1", "DETCUPOMT1", "AG2VSANG", "AG1VIOPE", "AG2VZBIN", "AG1PDVOP" };

        /// <summary>Abre o Form1 com o dia 15/03/2024 da loja 3 semeado no solus.</summary>
        private static Form1 abreComODia()
        {
            Form1 form = Banco.AbreForm1();
            // The statements run in this order: every table is emptied before the inserts, so no
            // test sees rows from an earlier one. Of the five VDAPDV rows, only IDs 2 and 5 have
            // CODMOVIMENTO 100, and those are the two sales with payments.
            Banco.Solus("DELETE FROM VDAPDV", "DELETE FROM VDAPDVITEM", "DELETE FROM VDAFORMAPGTO", "DELETE FROM CDFORMAPGTO",
                "DELETE FROM CDMAPARESUMO", "DELETE FROM CDCLIENTES", "DELETE FROM CDPRODUTOS", "DELETE FROM FECHAMENTOCAIXA",
                "DELETE FROM FORMASFECHAMENTOCAIXA",
                "INSERT INTO CDFORMAPGTO (CODFORMA, DESCRICAO, CARTAO) VALUES (1, 'DINHEIRO', 'N'), (3, 'CARTAO CREDITO', 'S')",
                "INSERT INTO CDCLIENTES (CODCLI, NRCARTAO) VALUES (5, NULL)",
                "INSERT INTO CDPRODUTOS (CODPROD, CODBARRA, AG1PDVPD_PDV_T_PDV) VALUES (10, '7891000100103', 'T1')",
                "INSERT INTO VDAPDV (IDVDAPDV, CODPDV, COO, CODCLI, DTEMISSAO, HREMISSAO, CODOPER, VLRTOTAL, CLI_DOC, CANCELADO, CODMOVIMENTO, DTMOVTO, VLRTROCO) VALUES"
                + " (1, 2, 99, NULL, '2024-03-15', '08:00:00', 7, 0, NULL, 'N', 101, '2024-03-15', 0),"
                + " (2, 2, 100, 5, '2024-03-15', '09:30:15', 7, 25.00, '529.982.247-25', 'N', 100, '2024-03-15', 5.00),"
                + " (3, 2, 101, NULL, '2024-03-15', '10:00:00', 7, 50.00, NULL, 'N', 102, '2024-03-15', 0),"
                + " (5, 2, 103, NULL, '2024-03-15', '11:00:00', 7, 15.00, NULL, 'N', 100, '2024-03-15', 0),"
                + " (4, 2, 102, NULL, '2024-03-15', '18:00:00', 7, 0, NULL, 'N', 104, '2024-03-15', 0)",
                "INSERT INTO VDAPDVITEM (IDVDAPDV, CODBARRA, QTDE, PRECOVENDA, TOTALITEM, CANCELADO, PERCICMS, CODPROD, DESCRALIQ, DTMOVTO) VALUES"
                + " (2, '7891000100103', 2, 10.00, 20.00, 'N', 18.00, 10, 'T1', '2024-03-15'),"
                + " (2, '7891000200201', 1, 5.00, 5.00, 'N', 18.00, 11, 'T1', '2024-03-15')",
                "INSERT INTO VDAFORMAPGTO (IDVDAPDV, CODFORMA, VLRFORMAPGTO) VALUES (2, 1, 20.00), (5, 1, 15.00), (2, 3, 10.00), (3, 1, 50.00)",
                "INSERT INTO CDMAPARESUMO (PDV, DTMAPA, NRREDUC, COOINICIAL, COOFINAL, GTINICIAL, GTTOTAL, TOTBRUTO, TOTCANCEL, TOTDESC, TOTLIQ)"
                + " VALUES (2, '2024-03-15', 12, 99, 102, 1000.00, 1025.00, 25.00, 0, 0, 25.00)",
                "INSERT INTO FECHAMENTOCAIXA (IDFECHAMENTO, PDV, CODOPER, DTMOVTO) VALUES (1, 2, 7, '2024-03-15')",
                "INSERT INTO FORMASFECHAMENTOCAIXA (IDFECHAMENTO, IDCONDFORMA, VLRFORMA) VALUES (1, 1, 15.00), (1, 3, 10.00)");
            // The export takes the day and the store from these two controls, not from the seeded
            // rows, which do not contain store 3.
            form.dtpDataDe.Value = new DateTime(2024, 3, 15);
            form.nudLoja.Value = 3;
            form.Show();
            form.tabPartes.SelectedTab = form.tabRMS;
            return form;
        }

        private static string linhas(Draberix.Database.DatabaseConnection db)
        {
            // Builds a string such as "AG1PDVRC=1 AG1PDVTB=1 …" from one COUNT(*) per table, so a
            // single equality checks every table at once.
            return string.Join(" ", tabelasRMS.Select(t => t + "=" + db.SQL("SELECT COUNT(*) FROM " + t).ToInt()));
        }

        [Fact]
        public void ExportarParaORMSGravaODiaEmCadaTabelaUmaVezSo()
        {
            // Each test gets a freshly seeded form, and `using` disposes it when the test ends,
            // whether it passes or fails.
            using (Form1 form = abreComODia())
            {
                // CAPCUPOM=2 counts the two sales (COO 100 and 103). DETCUPOMP1=3 counts the two
                // payments of sale 2 plus the one payment of sale 5. DETCUPOMT1=2 and AG1VIOPE=2
                // show one row per sale and one row per payment form.
                const string esperado = "AG1PDVRC=1 AG1PDVTB=1 CAPCUPOM=2 DETCUPOM=2 DETCUPOMP1=3 DETCUPOMT1=2 AG2VSANG=1 AG1VIOPE=2 AG2VZBIN=1 AG1PDVOP=2";
                form.btnExportarRMS.PerformClick();
                Assert.Equal(esperado, linhas(form.dbRMS));

                // With the mirror switched on, two more clicks leave the counts unchanged, so a
                // repeated export replaces the day's rows instead of adding to them, in both the
                // RMS database and Global.db.
                form.chkGravarEspelho.Checked = true;
                form.btnExportarRMS.PerformClick();
                form.btnExportarRMS.PerformClick();
                Assert.Equal(esperado, linhas(form.dbRMS));
                Assert.Equal(esperado, linhas(Global.db));
                // The one cofre document is the card payment of sale 2, the single row in
                // AG2VZBIN.
                Assert.Contains("DOCUMENTOS DO COFRE: 1 registro(s)", form.txtLog.Text);
                Assert.Contains("Exportação para o RMS concluída no banco rms (espelho no solus): 0 registro(s) não exportado(s)", form.txtLog.Text);
            }
        }

        [Fact]
        public void ExportacaoGravaLojaEDataAAAMMDDDoFormularioComEanCpfETrocoInteiros()
        {
            using (Form1 form = abreComODia())
            {
                form.btnExportarRMS.PerformClick();
                var rms = form.dbRMS;
                // 2024-03-15 becomes 1240315, that is 2024−1900=124 followed by 0315. The time
                // 09:30:15 becomes the integer 93015, with no leading zero. The CPF loses its dots
                // and dash, and the row records "F" alongside it.
                Assert.Equal("1240315 1240315 93015 52998224725 F", rms.SQL("SELECT CONCAT_WS(' ', CAP_DATA, CAP_DATA_TRANSACAO, CAP_HORA_TRANSACAO, CAP_CNPJ_CPF, CAP_FIS_JUR) FROM CAPCUPOM WHERE CAP_NR_CUPOM = 100").ToString());
                Assert.Equal("7891000100103,7891000200201", rms.SQL("SELECT GROUP_CONCAT(DET_EAN ORDER BY DET_EAN) FROM DETCUPOM").ToString());
                // Sale 2 records its 5.00 change. Both rows have DETT_SEQ 1, so the sequence
                // restarts for each receipt.
                Assert.Equal("2 1 5.00", rms.SQL("SELECT CONCAT_WS(' ', COUNT(*), MAX(DETT_SEQ), SUM(DETT_VLR_TROCO)) FROM DETCUPOMT1").ToString());
                // For payment form 1, the sale total is 35.00 = 20.00 from sale 2 + 15.00 from
                // sale 5, and it carries sale 2's 5.00 change. The 50.00 of ID 3 is not counted,
                // because that row is the withdrawal.
                Assert.Equal("3 1240315 2 7 1 35.00 5.00|3 1240315 2 7 3 10.00 0.00", rms.SQL("SELECT GROUP_CONCAT(CONCAT_WS(' ', IOPE_LOJA, IOPE_DATA, IOPE_CAIXA, IOPE_OPERADOR, IOPE_FINALIZADORA, IOPE_VENDA, IOPE_TROCO) ORDER BY IOPE_FINALIZADORA SEPARATOR '|') FROM AG1VIOPE").ToString());
                Assert.Equal("1,2", rms.SQL("SELECT GROUP_CONCAT(DETP_SEQ ORDER BY DETP_SEQ) FROM DETCUPOMP1 WHERE DETP_NR_CUPOM = 100").ToString());
                // Store 3, payment form 3 (card), instalment 1, and document 100, the COO of the
                // sale that paid by card.
                Assert.Equal("3 3 1 100", rms.SQL("SELECT CONCAT_WS(' ', ZBIN_LOJA, ZBIN_FINALIZA, ZBIN_PARCELA, ZBIN_DOCUMENTO) FROM AG2VZBIN").ToString());
                // 100000 is the 10:00:00 time of ID 3, which is the only seeded row at that hour.
                Assert.Equal("1240315 100000", rms.SQL("SELECT CONCAT_WS(' ', SANG_DATA, SANG_HORA) FROM AG2VSANG").ToString());
                Assert.Equal("1240315", rms.SQL("SELECT GROUP_CONCAT(DISTINCT PDVRC_DATA) FROM AG1PDVRC").ToString());
            }
        }

        [Fact]
        public void ChequeDaVendaVaiParaOPagamentoEmChequeENaoParaODinheiro()
        {
            using (Form1 form = abreComODia())
            {
                // Sale 5 keeps its 15.00 total but splits it into 5.00 cash and 10.00 by cheque.
                // The LANC_FIN row points to it through IDREF 5, and the cheque itself sits in
                // LANC_CHEQUES under IDLANCFIN 1.
                Banco.Solus("DELETE FROM LANC_FIN", "DELETE FROM LANC_CHEQUES",
                    "INSERT INTO CDFORMAPGTO (CODFORMA, DESCRICAO, CARTAO) VALUES (2, 'CHEQUE', 'N')",
                    "UPDATE VDAFORMAPGTO SET VLRFORMAPGTO = 5.00 WHERE IDVDAPDV = 5",
                    "INSERT INTO VDAFORMAPGTO (IDVDAPDV, CODFORMA, VLRFORMAPGTO) VALUES (5, 2, 10.00)",
                    "INSERT INTO LANC_FIN (IDLANCFIN, IDREF, NRSEQPARC, IDLANCTELAS, TIPOTRANS, CODFORMA) VALUES (1, 5, 1, 'C', 'C', 2)",
                    "INSERT INTO LANC_CHEQUES (IDLANCFIN, CODBANCO, AGENCIA, CTACORRENTE, NRCHEQUE) VALUES (1, 341, '1234', '56789', 1001)");

                form.btnExportarRMS.PerformClick();

                // The cash payment of receipt 103 has zero bank and cheque number. Bank 341 and
                // cheque 1001 appear only on the row for payment form 2.
                Assert.Equal("1 0 0|2 341 1001", form.dbRMS.SQL("SELECT GROUP_CONCAT(CONCAT_WS(' ', DETP_COD_PGTO, DETP_CHQ_BANCO, DETP_CHQ_NUMERO) ORDER BY DETP_COD_PGTO SEPARATOR '|') FROM DETCUPOMP1 WHERE DETP_NR_CUPOM = 103").ToString());
            }
        }
    }
}
