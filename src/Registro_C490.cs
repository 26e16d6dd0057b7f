/*
 * Summarises the receipt items of one fiscal printer over a date range, one line per combination
 * of tax situation and ICMS rate. preencheDados runs a grouped query over the 'RV' receipts joined
 * to their items, summing item totals, tax bases and tax values, and maps each group to a C490
 * struct. codificaLinha renders every struct through the RC490 template, each wrapped in pipes and
 * ending in CRLF. It reads the same receipts as Registro_C460 does for the same printer and dates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using TextLayout;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro C490 - Estatisticas.
    /// </summary>
    public class Registro_C490 : Registro_EFD
    {
        private int IDECF;
        private DateTime dtInicial;
        private DateTime dtFinal;

        /// <summary>
        /// One struct per group returned by the query, kept in query order.
        /// </summary>
        private List<StructsEFD.stcRC490> stcRegistro = new List<StructsEFD.stcRC490>();
        private bool dadosOk = true;

        public Registro_C490(int IDECF, DateTime dtInicial, DateTime dtFinal)
        {
            this.IDECF = IDECF;
            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
        }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                string linha = "";
                preencheDados();
                resultado = codificaLinha(out linha);
                registro.Add(linha);
                // False when the data or the template failed, so the caller reports the failure.
                return resultado && dadosOk;
            }
            catch (Exception e)
            {
                registro.Add("ERRO AO GERAR O REGISTRO C490");
                Global.log.Save("Ocorreu um falha com o Registro C490.\nSrc: " + e.Source, e);
                return false;
            }
        }

        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                Template template = new Template();
                template.NomeArquivo = "EFD\\BLOCO_C\\RC490.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    foreach (StructsEFD.stcRC490 stc in stcRegistro)
                    {
                        linha += "|" + template.getLinha(stc) + "|\r\n";
                    }
                    retorno = true;
                }
                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro C490!\nSrc:" + e.Source, e);
                linha = "Erro ao codificar a linha do registro C490!";
                return false;
            }

        }

        private void preencheDados()
        {
            try
            {
                string dt1 = Global.db.getDbDateValue(Database.enmTypeDateField.dfDate, dtInicial);
                String dt2 = Global.db.getDbDateValue(Database.enmTypeDateField.dfDate, dtFinal);
                // A blank, NULL or "0" SITTRIB is grouped as "000", so those rows and the "000" rows
                // of a rate give one line.
                string sql = " SELECT CASE WHEN TRIM(COALESCE(P.SITTRIB, '')) IN ('', '0') THEN '000' ELSE P.SITTRIB END AS SITTRIB, P.PERCICMS, SUM(P.TOTALITEM) AS TOTALITEM, SUM(BASEICMS) AS BASEICMS, SUM(VLRICMS) AS VLRICMS " +
                            " FROM ECFCUPOM EC  " +
                            "  INNER JOIN VDAPDVITEM  P ON EC.IDREF=P.IDVDAPDV " +
                            "  INNER JOIN VDAPDV V ON V.IDVDAPDV=P.IDVDAPDV " +
                            "  WHERE EC.TIPO = 'RV' " +
                            "  AND V.CANCELADO<>'S' " +
                            "  AND EC.IDECF = {0} " +
                            " AND EC.DTMOVTO BETWEEN '{1}' AND '{2}' " +
                            " GROUP BY CASE WHEN TRIM(COALESCE(P.SITTRIB, '')) IN ('', '0') THEN '000' ELSE P.SITTRIB END, P.PERCICMS ";
                // Fills in the placeholders: IDECF is an int and the dates are the database's date
                // literals.
                sql = string.Format(sql, IDECF, dt1, dt2);

                DataSet ds = Global.db.AsDataset(sql);
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {

                    //preenche os dados dos registros.....
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        StructsEFD.stcRC490 stc = new StructsEFD.stcRC490();
                        stc.REG = "C490";
                        String sittrib = Class.ConvertValue.ToString("SITTRIB", i, ds);
                        // A blank or "0" situation becomes "000"; for example, SITTRIB "" at rate
                        // 18 yields a "000" line with ALIQ_ICMS "18,00".
                        stc.CST_ICMS = ((sittrib.Trim() == "" || sittrib.Trim() == "0") ? "000" : sittrib);
                        stc.CFOP = 5102; //Valor Fixo....pois a venda é no PDV não tem CFOP. Vai prevalecer o CFOP padrão do Registro.
                        stc.ALIQ_ICMS = Class.ConvertValue.ToDecimal("PERCICMS", i, ds).ToString("#,##0.00");
                        // The group's summed item totals; items of 10.00 and 5.50 with the same
                        // situation and rate give "15,50" under a Brazilian culture.
                        stc.VL_OPR = Class.ConvertValue.ToDecimal("TOTALITEM", i, ds).ToString("#,##0.00").Replace(".", "");
                        // Base and tax value are the sums stored on the items, not recomputed from
                        // the rate.
                        stc.VL_BC_ICMS = Class.ConvertValue.ToDecimal("BASEICMS", i, ds).ToString("#,##0.00").Replace(".", "");
                        stc.VL_ICMS = Class.ConvertValue.ToDecimal("VLRICMS", i, ds).ToString("#,##0.00").Replace(".", "");
                        stc.COD_OBS = "2D"; // Também é um valor fixo.

                        stcRegistro.Add(stc);
                    }
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro C490!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }
    }
}
