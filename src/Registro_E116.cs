/*
 * Builds the E116 record for the tax amount due. preencheDados computes the same period total as
 * E110, from NFFAT notes plus the sale items of each fiscal printer with coupons in the period,
 * and stores it as VL_OR with fixed codes and the period's last day as due date. codificaLinha
 * formats it with template RE116.bin, and geraRegistro returns the line as a one-item list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Draberix.Arquivos;
using Draberix.Database;
using Draberix.Class;
using TextLayout;

namespace Draberix.Arquivos
{
    public class Registro_E116 : Registro_EFD
    {
        private DateTime dtInicial;
        private DateTime dtFinal;

        StructsEFD.stcRE116 stcRegistro = new StructsEFD.stcRE116();
        bool dadosOk = true;

        public Registro_E116(DateTime dtInicial, DateTime dtFinal)
        {
            this.dtFinal = dtFinal;
            this.dtInicial = dtInicial;
        }

        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool chkCodLinha = false;
                string linha = "";

                preencheDados();
                chkCodLinha = codificaLinha(out linha);

                registro.Add(linha);

                return chkCodLinha && dadosOk;
            }
            catch (Exception ex)
            {
                registro.Add("ERRO AO GERAR O REGISTRO E116");
                Global.log.Save("Ocorreu um falha com o Registro E116.\nSrc: " + ex.Source, ex);
                return false;
            }
        }

        private bool codificaLinha(out string linha)
        {
            linha = "";

            try
            {
                bool chk = false;

                Template template = new Template();
                // Relative path, looked up from the current directory of the process.
                template.NomeArquivo = "EFD\\BLOCO_E\\RE116.bin";

                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = linha + "|" + template.getLinha(stcRegistro) + "|";
                    chk = true;
                }

                return chk;
            }
            catch (Exception exc)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro E116!\nSrc:" + exc.Source, exc);
                linha = "Erro ao codificar a linha do registro E116!";
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                // Dates converted by getDbDateValue serve as inclusive BETWEEN bounds in all three
                // queries.
                string dtIni = Global.db.getDbDateValue(enmTypeDateField.YEAR, dtInicial);
                string dtFin = Global.db.getDbDateValue(enmTypeDateField.YEAR, dtFinal);

                // Notes issued in the period with PED='S' start the total.
                decimal vlrIcms = Global.db.SQL(string.Format(@" SELECT SUM(TOTVLRICMS) FROM NFFAT WHERE DTEMISSAO BETWEEN '{0}' AND '{1}' AND PED='S' ", dtIni, dtFin)).ToDecimal();

                // Printers with PARAM_PDV settings and at least one coupon in the period; each
                // adds its own item sum below.
                DataSet dsECF = Global.db.AsDataset(string.Format(@" SELECT DISTINCT E.IDECF "
                                                              + " FROM CDECFS E "
                                                              + " INNER JOIN PARAM_PDV P ON E.IDECF = P.IDECF "
                                                              + " INNER JOIN ECFCUPOM C ON E.IDECF=C.IDECF "
                                                              + " WHERE C.DTMOVTO BETWEEN '{0}' AND '{1}' ", dtIni, dtFin));

                if (dsECF.Tables.Count > 0 && dsECF.Tables[0].Rows.Count > 0)
                {
                    for (int indice = 0; indice < dsECF.Tables[0].Rows.Count; indice++)
                    {
                        int IDECF = ConvertValue.ToInt("IDECF", indice, dsECF);

                        string sql = " SELECT SUM(VLRICMS) AS VLRICMS "
                                   + " FROM ECFCUPOM EC "
                                   + "   INNER JOIN VDAPDVITEM  P ON EC.IDREF=P.IDVDAPDV "
                                   + "   INNER JOIN VDAPDV V ON V.IDVDAPDV=P.IDVDAPDV "
                                   + " WHERE EC.TIPO = 'RV' "
                                   + " AND V.CANCELADO<>'S' "
                                   + " AND EC.IDECF = {0} "
                                   + " AND EC.DTMOVTO BETWEEN '{1}' AND '{2}' ";

                        sql = string.Format(sql, IDECF, dtIni, dtFin);

                        // Example: notes 100.00 plus printer items of 40.00 and 10.50 give 150.50.
                        vlrIcms += Global.db.SQL(sql).ToDecimal();
                    }
                }

                stcRegistro = new StructsEFD.stcRE116();
                stcRegistro.REG = "E116";
                stcRegistro.COD_OR = "000";
                // Should equal VL_ICMS_RECOLHER of E110 for the same period; both come from
                // identical queries in separate classes, so a change to one calculation has to be
                // repeated in the other.
                stcRegistro.VL_OR = vlrIcms.ToString("#,##0.00").Replace(".", "");
                // The due date is the period's final date itself.
                stcRegistro.DT_VCTO = dtFinal;
                // Fixed code; the NUM_PROC, PROC and TXT_COMPL text fields stay empty, and
                // IND_PROC is 0.
                stcRegistro.COD_REC = "1660";
                stcRegistro.NUM_PROC = "";
                stcRegistro.IND_PROC = 0;
                stcRegistro.PROC = "";
                stcRegistro.TXT_COMPL = "";
            }
            catch (Exception exc)
            {
                // A failed query is logged before the struct is replaced, so the line is built
                // from the previous content, and geraRegistro returns false.
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro E116!\nSrc: " + exc.Source, exc);
                dadosOk = false;
            }
        }
    }
}
