/*
 * Exports sale headers into CAPCUPOM. GravarDadosCapaCupom first empties CAPCUPOM on both the
 * connection given to the constructor and Global.db. It then inserts one record per DataTable row
 * and, when asked, a mirror copy built over Global.db. bsCAPACUPOM builds the INSERT from its
 * CAPACUPOM record. Its carregarCapaCupom reads VDAPDV for one movement date and returns a DataSet
 * whose column names match those GravarDadosCapaCupom reads, after filling in the person type and
 * the formatted date and time on each row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
    /// <summary>
    /// Holds the connection passed in, plus a SqlAssistant over it, for the main insert of each
    /// exported row.
    /// </summary>
    internal class DADOS_CAPACUPOM
    {
        private SqlAssistant sqlAss;
        private DatabaseConnection db;
        private bsCAPACUPOM bsCapaCupom;

        public DADOS_CAPACUPOM(DatabaseConnection aDatabaseRMS)
        {
            this.db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsCapaCupom = new bsCAPACUPOM(db, sqlAss);
        }

        /// <summary>
        /// countErros is reset to 0. With gravarEspelho, each loaded row is also inserted through
        /// the mirror object, whose result is neither checked nor counted.
        /// </summary>
        public void GravarDadosCapaCupom(DataTable dtCapaCupom, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;

            try
            {
                if (dtCapaCupom != null && dtCapaCupom.Rows.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();

                    RMS.MostrarCabecalhoProcesso("     Capa das vendas", dtCapaCupom.Rows.Count);

                    // Runs only when there are rows to export. It runs before any row is read, so
                    // every run replaces the whole table rather than adding to it.
                    db.ToModify("DELETE FROM CAPCUPOM");
                    Global.db.ToModify("DELETE FROM CAPCUPOM");

                    int cont = 0, cont_gravados = 0;

                    while (cont < dtCapaCupom.Rows.Count)
                    {
                        // Unlike the operator import, messages are cleared per row, so each
                        // progress call shows only the current row's problems.
                        sb.Remove(0, sb.Length);
                        // The main record uses sqlAss, which wraps the constructor's connection,
                        // while the mirror gets a new SqlAssistant over Global.db.
                        bsCapaCupom = new bsCAPACUPOM(Global.db, sqlAss);
                        bsCAPACUPOM bsCapaCupomEspelho = new bsCAPACUPOM(Global.db, new SqlAssistant(Global.db));
                        bool dadosCarregados = true;
                        try
                        {
                            bsCapaCupom.Tab.CAP_FILIAL = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_FILIAL"]);
                            bsCapaCupom.Tab.CAP_DATA = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_DATA"]);
                            bsCapaCupom.Tab.CAP_NR_PDV = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_NR_PDV"]);
                            bsCapaCupom.Tab.CAP_NR_CUPOM = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_NR_CUPOM"]);
                            bsCapaCupom.Tab.CAP_IDENT_CLIENTE = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_IDENT_CLIENTE"]);
                            bsCapaCupom.Tab.CAP_COD_CLIENTE = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_COD_CLIENTE"]);
                            bsCapaCupom.Tab.CAP_DATA_TRANSACAO = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_DATA_TRANSACAO"]);
                            bsCapaCupom.Tab.CAP_HORA_TRANSACAO = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_HORA_TRANSACAO"]);
                            bsCapaCupom.Tab.CAP_COD_OPERADOR = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_COD_OPERADOR"]);
                            bsCapaCupom.Tab.CAP_TIPO_TRANSACAO = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_TIPO_TRANSACAO"]);
                            bsCapaCupom.Tab.CAP_VLR_CUPOM = ConvertValue.ToDecimal(dtCapaCupom.Rows[cont]["CAP_VLR_CUPOM"]);
                            bsCapaCupom.Tab.CAP_NRO_DOC = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_NRO_DOC"]);
                            // Removes ".", "/", "\" and "-", so "1.234/5-6" becomes "123456".
                            bsCapaCupom.Tab.CAP_ID_FISCAL = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_ID_FISCAL"]).Replace(".", "").Replace("/", "").Replace(@"\", "").Replace("-", "");
                            bsCapaCupom.Tab.CAP_CANCELADO = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_CANCELADO"]);
                            bsCapaCupom.Tab.CAP_PROCESSADO = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_PROCESSADO"]);
                            bsCapaCupom.Tab.CAP_ORG_DOC = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_ORG_DOC"]);
                            bsCapaCupom.Tab.CAP_TURNO = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_TURNO"]);
                            bsCapaCupom.Tab.CAP_VLR_CUPOM_ALT = ConvertValue.ToDecimal(dtCapaCupom.Rows[cont]["CAP_VLR_CUPOM_ALT"]);
                            bsCapaCupom.Tab.CAP_USUA_ALT = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_USUA_ALT"]);
                            bsCapaCupom.Tab.CAP_GT_INICIAL = ConvertValue.ToDecimal(dtCapaCupom.Rows[cont]["CAP_GT_INICIAL"]);
                            bsCapaCupom.Tab.CAP_GT_FINAL = ConvertValue.ToDecimal(dtCapaCupom.Rows[cont]["CAP_GT_FINAL"]);
                            bsCapaCupom.Tab.CAP_NR_COO = ConvertValue.ToInt(dtCapaCupom.Rows[cont]["CAP_NR_COO"]);
                            bsCapaCupom.Tab.CAP_NF_CONJUGADA = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_NF_CONJUGADA"]);
                            bsCapaCupom.Tab.CAP_FIS_JUR = ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_FIS_JUR"]);
                            // After the same stripping, the text is parsed as a decimal and cast
                            // to long, so leading zeros are lost: "012.345" becomes 12345.
                            bsCapaCupom.Tab.CAP_CNPJ_CPF = (long)ConvertValue.ToDecimal(ConvertValue.ToString(dtCapaCupom.Rows[cont]["CAP_CNPJ_CPF"]).Replace(".", "").Replace("/", "").Replace(@"\", "").Replace("-", ""));

                            // Copied only after every field has converted. A conversion exception
                            // skips this line, and the row is not saved at all.
                            bsCapaCupomEspelho.Tab.Assign(bsCapaCupom.Tab);
                        }
                        catch (Exception ex)
                        {
                            sb.Append(ex.Message);
                            Global.log.Save(ex);

                            countErros++;
                            dadosCarregados = false;
                        }

                        // A row that failed to load has already been counted as an error and
                        // writes nothing.
                        if (dadosCarregados)
                        {
                            if (gravarEspelho)
                                bsCapaCupomEspelho.Save(enmCrud.Inserting);

                            // Only the main insert decides whether the row counts as written or as
                            // an error.
                            if (!bsCapaCupom.Save(enmCrud.Inserting)) //Insert
                            {
                                countErros++;
                                sb.Append("Houve uma falha ao exportar 'Capa de venda' COO: " + bsCapaCupom.Tab.CAP_NR_COO);
                            }
                            else
                            {
                                cont_gravados++;
                            }
                        }

                        cont++;

                        RMS.MostrarRegistroAtual(true, cont_gravados, sb);
                    }

                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                string msg = "Processo de exportação de 'Capa de venda' abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
            }
        }
    }

    #region BS
    /// <summary>
    /// Builds the CAPCUPOM insert from its Tab and also loads the source data for export.
    /// </summary>
    internal class bsCAPACUPOM : mdlCrud
    {
        public bsCAPACUPOM(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new CAPACUPOM();
        }

        public CAPACUPOM Tab { get; set; }

        override public void Open(int id)
        {

        }

        /// <summary>
        /// Only Inserting writes. Any other enmCrud value returns true without touching the
        /// database.
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "CAPCUPOM";

            sa.AddField("CAP_FILIAL", Tab.CAP_FILIAL);
            sa.AddField("CAP_DATA", Tab.CAP_DATA);
            sa.AddField("CAP_NR_PDV", Tab.CAP_NR_PDV);
            sa.AddField("CAP_NR_CUPOM", Tab.CAP_NR_CUPOM);
            sa.AddField("CAP_IDENT_CLIENTE", Tab.CAP_IDENT_CLIENTE);
            sa.AddField("CAP_COD_CLIENTE", Tab.CAP_COD_CLIENTE);
            sa.AddField("CAP_DATA_TRANSACAO", Tab.CAP_DATA_TRANSACAO);
            sa.AddField("CAP_HORA_TRANSACAO", Tab.CAP_HORA_TRANSACAO);
            sa.AddField("CAP_COD_OPERADOR", Tab.CAP_COD_OPERADOR);
            sa.AddField("CAP_TIPO_TRANSACAO", Tab.CAP_TIPO_TRANSACAO);
            sa.AddField("CAP_VLR_CUPOM", Tab.CAP_VLR_CUPOM);
            sa.AddField("CAP_NRO_DOC", Tab.CAP_NRO_DOC);
            sa.AddField("CAP_ID_FISCAL", Tab.CAP_ID_FISCAL);
            sa.AddField("CAP_CANCELADO", Tab.CAP_CANCELADO);
            sa.AddField("CAP_PROCESSADO", Tab.CAP_PROCESSADO);
            sa.AddField("CAP_ORG_DOC", Tab.CAP_ORG_DOC);
            sa.AddField("CAP_TURNO", Tab.CAP_TURNO);
            sa.AddField("CAP_VLR_CUPOM_ALT", Tab.CAP_VLR_CUPOM_ALT);
            sa.AddField("CAP_USUA_ALT", Tab.CAP_USUA_ALT);
            sa.AddField("CAP_GT_INICIAL", Tab.CAP_GT_INICIAL);
            sa.AddField("CAP_GT_FINAL", Tab.CAP_GT_FINAL);
            sa.AddField("CAP_NR_COO", Tab.CAP_NR_COO);
            sa.AddField("CAP_NF_CONJUGADA", Tab.CAP_NF_CONJUGADA);
            sa.AddField("CAP_FIS_JUR", Tab.CAP_FIS_JUR);
            sa.AddField("CAP_CNPJ_CPF", Tab.CAP_CNPJ_CPF);

            bool rtn = false;
            if (tp == enmCrud.Inserting)
                rtn = sa.Insert();
            else
                rtn = true;
            return rtn;
        }

        public void Assign(bsCAPACUPOM bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Reads the sales for the day in dataRefExportacao. If the query throws, the error is
        /// logged and an empty DataSet is returned; if the row loop throws, rows already processed
        /// keep their filled values.
        /// </summary>
        public System.Data.DataSet carregarCapaCupom(DateTime dataRefExportacao, string codLoja, string dataYYYMMDD)
        {
            DataSet oDs = new DataSet();

            try
            {
                // The same quoted date limits both the map-summary join and the sale movement
                // date.
                string date = Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.Day, dataRefExportacao));
                // Keeps only digits, so separators are dropped, and null is treated as an empty
                // string. The result is placed in the SQL unquoted as CAP_DATA.
                string dataNum = new string((dataYYYMMDD ?? string.Empty).Where(char.IsDigit).ToArray());

                // The *1 columns carry the raw emission date and time. 'AAAMMDD', 'HHMMSS' and the
                // empty CAP_FIS_JUR are placeholders that the loop below overwrites. The left
                // joins keep sales that have no map summary or no registered client, and only
                // CODMOVIMENTO 100 is selected.
                string sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS CAP_FILIAL "
                           + ", " + dataNum + " AS CAP_DATA"
                           + ",  V.CODPDV AS CAP_NR_PDV"
                           + ", V.COO AS CAP_NR_CUPOM"
                           + ", C.NRCARTAO AS CAP_IDENT_CLIENTE"
                           + ",  V.CODCLI AS CAP_COD_CLIENTE"
                           + ", V.DTEMISSAO AS CAP_DATA_TRANSACAO1"
                           + ", V.HREMISSAO AS CAP_HORA_TRANSACAO1"
                           + ", 'AAAMMDD' AS CAP_DATA_TRANSACAO"
                           + ", 'HHMMSS' AS CAP_HORA_TRANSACAO"
                           + ", V.CODOPER AS CAP_COD_OPERADOR"
                           + ",  1 AS CAP_TIPO_TRANSACAO"
                           + ", V.VLRTOTAL AS CAP_VLR_CUPOM"
                           + ", V.IDVDAPDV AS CAP_NRO_DOC"
                           + ", V.CLI_DOC AS CAP_ID_FISCAL "
                           + ", V.CANCELADO AS CAP_CANCELADO"
                           + ",  'N' AS CAP_PROCESSADO ,"
                           + " NULL AS CAP_ORG_DOC , 1 AS CAP_TURNO,"
                           + " 0 AS CAP_VLR_CUPOM_ALT, "
                           + " NULL AS CAP_USUA_ALT, "
                           + " M.GTINICIAL AS CAP_GT_INICIAL "
                           + ",  M.GTTOTAL AS CAP_GT_FINAL,"
                           + " V.COO AS CAP_NR_COO,"
                           + " 'N' AS CAP_NF_CONJUGADA,"
                           + " '' AS CAP_FIS_JUR,"
                           + " V.CLI_DOC AS CAP_CNPJ_CPF "
                           + " FROM VDAPDV V "
                           + " LEFT OUTER JOIN CDMAPARESUMO M "
                           + " ON (V.CODPDV = M.PDV AND M.DTMAPA = " + date + ")"
                           + " LEFT OUTER JOIN CDCLIENTES C "
                           + " ON V.CODCLI = C.CODCLI "
                           + " WHERE V.CODMOVIMENTO = 100 "
                           + " AND V.DTMOVTO =  " + date;

                oDs = Global.db.AsDataset(sql);

                if(oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    RMS rms = new RMS(Global.db);

                    for(int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                    {
                        // CPF is tested first: a valid CPF gives "F", otherwise a valid CNPJ gives
                        // "J", and anything else, including an empty document, leaves "".
                        string doc = ConvertValue.ToString("CAP_CNPJ_CPF", i, oDs);
                        string fis_jur = string.Empty;
                        if(!string.IsNullOrEmpty(doc))
                        {
                            if(rms.IsValidCPF(doc))
                                fis_jur = "F";

                            else if(rms.IsValidCNPJ(doc))
                                fis_jur = "J";
                        }
                    
                        oDs.Tables[0].Rows[i]["CAP_FIS_JUR"] = fis_jur;

                        // Raw values from the *1 columns are converted here and the results
                        // replace the placeholder text.
                        DateTime dataTransacao = ConvertValue.ToDateTime("CAP_DATA_TRANSACAO1", i, oDs);
                        DateTime horaTransacao = ConvertValue.ToDateTime("CAP_HORA_TRANSACAO1", i, oDs);


                        string dataAAAMMDD = rms.converteDataAAAMMDD(dataTransacao);
                        string horaHHMMSS = rms.converteDataHHMMSS(horaTransacao);

                        oDs.Tables[0].Rows[i]["CAP_DATA_TRANSACAO"] = dataAAAMMDD;
                        oDs.Tables[0].Rows[i]["CAP_HORA_TRANSACAO"] = horaHHMMSS;
                    }
                }
            }
            catch (Exception exe)
            {
                // Any exception is logged here rather than rethrown, so callers only see an empty
                // or partly filled DataSet.
                string msg = "Erro ao carregar o dataset de capa de vendas!";
                Global.log.Save(msg, exe);
            }

            return oDs;
        }
    }
    #endregion
}
