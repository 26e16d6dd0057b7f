/*
 * Builds the E110 record with the period's tax totals. preencheDados sums the NFFAT notes, plus
 * the sale items of each fiscal printer with coupons in the period, and puts that one total into
 * the debit, balance and amount-due fields; every other value is fixed at zero. codificaLinha
 * formats the struct with template RE110.bin, and geraRegistro returns it as a one-item list.
 */
using System;
using System.Collections.Generic;
using System.Data;

using TextLayout;

using Draberix.Arquivos;
using Draberix.Database;
using Draberix.Class;

namespace Draberix.Arquivos
{
    public class Registro_E110 : Registro_EFD
    {
        private DateTime dtInicial;
        private DateTime dtFinal;

        StructsEFD.stcRE110 stcRegistro = new StructsEFD.stcRE110();
        bool dadosOk = true;
        
        public Registro_E110(DateTime dtInicial, DateTime dtFinal)
        {
            this.dtInicial = dtInicial;
            this.dtFinal = dtFinal;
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
                registro.Add("ERRO AO GERAR O REGISTRO E110");
                Global.log.Save("Ocorreu um falha com o Registro E110.\nSrc: " + ex.Source, ex);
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
                template.NomeArquivo = "EFD\\BLOCO_E\\RE110.bin";

                if (System.IO.File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = linha + "|" + template.getLinha(stcRegistro) + "|";
                    chk = true;
                }

                return chk;
            }
            catch (Exception exc)
            {
                Global.log.Save("Houve uma falha a codificar linhas no registro E110!\nSrc:" + exc.Source, exc);
                linha = "Erro ao codificar a linha do registro E110!";
                return false;
            }
        }

        private void preencheDados()
        {
            try
            {
                // getDbDateValue turns both dates into the database's text form, and every query
                // below uses them as inclusive BETWEEN bounds.
                string dtIni = Global.db.getDbDateValue(enmTypeDateField.YEAR, dtInicial);
                string dtFin = Global.db.getDbDateValue(enmTypeDateField.YEAR, dtFinal);

                // Starts the total with the notes issued in the period that have PED='S'.
                decimal vlrIcms = Global.db.SQL(string.Format(@" SELECT SUM(TOTVLRICMS) FROM NFFAT WHERE DTEMISSAO BETWEEN '{0}' AND '{1}' AND PED='S' ", dtIni, dtFin)).ToDecimal();

                // Distinct printers configured in PARAM_PDV that have at least one coupon dated in
                // the period; a printer without such a coupon adds nothing.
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

                        // Sums item values for this printer's coupons of type 'RV' in the period,
                        // joining coupon to sale items through IDREF.
                        string sql = " SELECT SUM(VLRICMS) AS VLRICMS "
                                   + " FROM ECFCUPOM EC "
                                   + "   INNER JOIN VDAPDVITEM  P ON EC.IDREF=P.IDVDAPDV "
                                   + "   INNER JOIN VDAPDV V ON V.IDVDAPDV=P.IDVDAPDV "
                                   + " WHERE EC.TIPO = 'RV' "
                                   + " AND V.CANCELADO<>'S' "
                                   + " AND EC.IDECF = {0} "
                                   + " AND EC.DTMOVTO BETWEEN '{1}' AND '{2}' ";

                        sql = string.Format(sql, IDECF, dtIni, dtFin);

                        // Example: notes 100.00, printer 1 items 40.00 and printer 2 items 10.50
                        // give 150.50.
                        vlrIcms += Global.db.SQL(sql).ToDecimal();
                    }
                }

                stcRegistro = new StructsEFD.stcRE110();
                stcRegistro.REG = "E110";
                // Formatted with the current culture's decimal separator and without the thousands
                // separator, while the fixed fields use the literal "0,00"; 1150.5 gives "1150,50"
                // under pt-BR.
                stcRegistro.VL_TOT_DEBITOS = vlrIcms.ToString("#,##0.00").Replace(".", "");
                stcRegistro.VL_AJ_DEBITOS = "0,00";
                stcRegistro.VL_TOT_AJ_DEBITOS = "0,00";
                stcRegistro.VL_ESTORNOS_CRED = "0,00";
                stcRegistro.VL_TOT_CREDITOS = "0,00";
                stcRegistro.VL_AJ_CREDITOS = "0,00";
                stcRegistro.VL_TOT_AJ_CREDITOS = "0,00";
                stcRegistro.VL_ESTORNOS_DEB = "0,00";
                stcRegistro.VL_SLD_CREDOR_ANT = "0,00";
                stcRegistro.VL_SLD_APURADO = vlrIcms.ToString("#,##0.00").Replace(".", "");
                stcRegistro.VL_TOT_DED = "0,00";
                // Same total as VL_TOT_DEBITOS and VL_SLD_APURADO, since no credits or deductions
                // are taken from it.
                stcRegistro.VL_ICMS_RECOLHER = vlrIcms.ToString("#,##0.00").Replace(".", "");
                stcRegistro.VL_SLD_CREDOR_TRANSPORTAR = "0,00";
                stcRegistro.DEB_ESP = "0,00";
            }
            catch (Exception exc)
            {
                // A failed query is logged before the struct is replaced, so stcRegistro keeps its
                // earlier content; the line is still built from it, and geraRegistro returns false.
                Global.log.Save("Ocorreu uma falha ao tentar preencher os dados do Registro E110!\nSrc: " + exc.Source, exc);
                dadosOk = false;
            }
        }
    }
}
