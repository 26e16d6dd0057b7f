/*
 * Builds and writes the rows of table AG2VSANG. bsSANGRIA.carregarSangriaCaixa reads
 * movement-code-102 sales for a date, giving one row per payment entry, and shapes them as
 * AG2VSANG columns. It then fills in a per-sale sequence number and a time string.
 * DADOS_SANGRIA.GravarDadosSangriaCaixa empties AG2VSANG on both connections and inserts each row
 * through a fresh bsSANGRIA, optionally saving a mirror copy first. Failures are counted and
 * progress is reported through the static RMS methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draberix.Sql_Assistant;
using Draberix.Database;
using System.Data;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
    class DADOS_SANGRIA
    {
        private DatabaseConnection db;
        private SqlAssistant sqlAss;
        /// <summary>
        /// Replaced by a new instance on each row before anything is saved.
        /// </summary>
        private bsSANGRIA bsSangriaCaixa;

        public DADOS_SANGRIA(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsSangriaCaixa = new bsSANGRIA(db, sqlAss);
        }

        /// <summary>
        /// Zeroes countErros, then counts rows that fail to convert or to insert. Nothing is
        /// deleted or written when the table is null or empty.
        /// </summary>
        public void GravarDadosSangriaCaixa(DataTable dtSangriaCaixa, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;
            try
            {
                if (dtSangriaCaixa != null && dtSangriaCaixa.Rows.Count > 0)
                {
                    StringBuilder sErrosLinha = new StringBuilder();
                    RMS.MostrarCabecalhoProcesso("     SANGRIAS", dtSangriaCaixa.Rows.Count);

                    // Clearing both copies of AG2VSANG first means the run replaces earlier data
                    // instead of adding to it.
                    db.ToModify("DELETE FROM AG2VSANG");
                    Global.db.ToModify("DELETE FROM AG2VSANG");

                    int i = 0;
                    int countProcessados = 0;
                    while (i < dtSangriaCaixa.Rows.Count)
                    {
                        sErrosLinha.Remove(0, sErrosLinha.Length);

                        // Registro para ser inserido no BD RMS ---------------------------
                        bsSangriaCaixa = new bsSANGRIA(Global.db, sqlAss);

                        // Registro espelho para ser gravado no BD ESPELHO  ---------------
                        bsSANGRIA bsSangriaCaixaEspelho = new bsSANGRIA(Global.db, new SqlAssistant(Global.db));

                        // Fourteen columns are read: SANG_VALORI and SANG_VALATU as decimals,
                        // SANG_USUA_ALT as a string and the rest as ints. Extra DataTable columns
                        // such as SANG_HORA1 or IDVDAPDV are ignored.
                        try
                        {
                            bsSangriaCaixa.Tab.SANG_LOJA = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_LOJA"]);
                            bsSangriaCaixa.Tab.SANG_DATA = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_DATA"]);
                            bsSangriaCaixa.Tab.SANG_ECF = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_ECF"]);
                            bsSangriaCaixa.Tab.SANG_TIPO = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_TIPO"]);
                            bsSangriaCaixa.Tab.SANG_SEQUENCIA = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_SEQUENCIA"]);
                            bsSangriaCaixa.Tab.SANG_FINALIZA = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_FINALIZA"]);
                            bsSangriaCaixa.Tab.SANG_CUPOM = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_CUPOM"]);
                            bsSangriaCaixa.Tab.SANG_OPERADOR = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_OPERADOR"]);
                            bsSangriaCaixa.Tab.SANG_TURNO = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_TURNO"]);
                            bsSangriaCaixa.Tab.SANG_FISCAL = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_FISCAL"]);
                            bsSangriaCaixa.Tab.SANG_HORA = ConvertValue.ToInt(dtSangriaCaixa.Rows[i]["SANG_HORA"]);
                            bsSangriaCaixa.Tab.SANG_VALORI = ConvertValue.ToDecimal(dtSangriaCaixa.Rows[i]["SANG_VALORI"]);
                            bsSangriaCaixa.Tab.SANG_VALATU = ConvertValue.ToDecimal(dtSangriaCaixa.Rows[i]["SANG_VALATU"]);
                            bsSangriaCaixa.Tab.SANG_USUA_ALT = ConvertValue.ToString(dtSangriaCaixa.Rows[i]["SANG_USUA_ALT"]);

                            //Copiando os dados para o Objeto do ESPELHO ------------------
                            bsSangriaCaixaEspelho.Tab.Assign(bsSangriaCaixa.Tab);

                        }
                        catch (Exception ex)
                        {
                            sErrosLinha.Append(ex.Message);
                            Global.log.Save(ex);

                            countErros += 1;
                            // Without this increment, the continue would retry the same row.
                            i += 1;
                            RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                            continue;
                        }

                        // Gravar Backup das informações no Banco Espelho
                        if (gravarEspelho)
                        {
                            // The outcome of the mirror insert is not counted.
                            bsSangriaCaixaEspelho.Save(enmCrud.INS);
                        }

                        //Gravar no BD RMS
                        if (bsSangriaCaixa.Save(enmCrud.INS))
                        {
                            countProcessados += 1;
                        }
                        else
                        {
                            countErros += 1;
                            // i is the zero-based index of the failing row.
                            sErrosLinha.Append("Houve uma falha ao exportar 'Detalhe de SANGRIA' idx: " + i);
                        }

                        i += 1;

                        RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                    }

                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // An exception outside the per-row try, such as one from a DELETE, ends the export
                // for the remaining rows.
                String sErr = "Processo de exportação de 'Detalhe de SANGRIA' abortado pelo sistema!";
                Global.log.Save(sErr, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + sErr, -1);
            }
        }
    }

    /// <summary>
    /// CRUD record for AG2VSANG, backed by a SANGRIACAIXA in Tab. Open does nothing, and Save
    /// writes only on insert.
    /// </summary>
    class bsSANGRIA : mdlCrud
    {
        public bsSANGRIA(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new SANGRIACAIXA();
        }

        public SANGRIACAIXA Tab { get; set; }

        public override void Open(int id)
        {
        }

        /// <summary>
        /// Starts with sa.Clear, so a SqlAssistant shared between records holds only this record's
        /// fourteen fields. Any tp other than INS returns true without a database call.
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "AG2VSANG";
            sa.AddField("SANG_LOJA", Tab.SANG_LOJA);
            sa.AddField("SANG_DATA", Tab.SANG_DATA);
            sa.AddField("SANG_ECF", Tab.SANG_ECF);
            sa.AddField("SANG_TIPO", Tab.SANG_TIPO);
            sa.AddField("SANG_SEQUENCIA", Tab.SANG_SEQUENCIA);
            sa.AddField("SANG_FINALIZA", Tab.SANG_FINALIZA);
            sa.AddField("SANG_CUPOM", Tab.SANG_CUPOM);
            sa.AddField("SANG_OPERADOR", Tab.SANG_OPERADOR);
            sa.AddField("SANG_TURNO", Tab.SANG_TURNO);
            sa.AddField("SANG_FISCAL", Tab.SANG_FISCAL);
            sa.AddField("SANG_HORA", Tab.SANG_HORA);
            sa.AddField("SANG_VALORI", Tab.SANG_VALORI);
            sa.AddField("SANG_VALATU", Tab.SANG_VALATU);
            sa.AddField("SANG_USUA_ALT", Tab.SANG_USUA_ALT);

            bool bRetorno = false;
            if (tp == enmCrud.INS)
            {
                bRetorno = sa.Insert();
            }
            else
            {
                bRetorno = true;
            }
            return bRetorno;
        }

        public void Assign(bsSANGRIA bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Returns an empty DataSet with no tables if the query throws, after logging the error. A
        /// sale with several payment rows appears once per payment, and each of those rows carries
        /// the sale's VLRTOTAL in both value columns.
        /// </summary>
        public DataSet carregarSangriaCaixa(DateTime dataRefExportacao, String codLoja, String dataYYYMMDD)
        {
            DataSet dsDados = new DataSet();
            try
            {
                String dataDocDbDateTimeValue = Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.year_month_day, dataRefExportacao));
                // Constant columns and NULL columns fill out the AG2VSANG shape. SANG_SEQUENCIA
                // starts as 0 and SANG_HORA as the literal 'HHMMSS'; both are overwritten below.
                // SANG_HORA1 and IDVDAPDV are carried only for that later step.
                String sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS SANG_LOJA, " + ConvertValue.ToInt(dataYYYMMDD) + " AS SANG_DATA, VDA.CODPDV AS SANG_ECF, 1 AS SANG_TIPO, " +
                                    " 0 AS SANG_SEQUENCIA, FORMA.CODFORMA AS SANG_FINALIZA, VDA.COO AS SANG_CUPOM, VDA.CODOPER AS SANG_OPERADOR, " +
                                    " 1 AS SANG_TURNO, 0 AS SANG_FISCAL, VDA.HREMISSAO AS SANG_HORA1, 'HHMMSS' AS SANG_HORA,  " +
                                    " VDA.VLRTOTAL AS SANG_VALORI , VDA.VLRTOTAL AS SANG_VALATU, NULL AS SANG_USUA_ALT, " +
                                    " NULL AS SANG_DATA_ALT , NULL AS SANG_DT1, NULL AS SANG_DT2, NULL AS SANG_CH1, NULL AS SANG_CH2, " +
                                    " NULL AS SANG_NB1, NULL AS SANG_NB2, NULL AS SANG_NB3, NULL AS SANG_NB4, NULL AS SANG_NB5, VDA.IDVDAPDV  " +
                                    " FROM VDAPDV VDA  " +
                                    //Pegando as formas de pagamento
                                    " INNER JOIN VDAFORMAPGTO PGTO " +
                                    " ON PGTO.IDVDAPDV = VDA.IDVDAPDV " +
                                    " INNER JOIN CDFORMAPGTO FORMA " +
                                    " ON PGTO.CODFORMA = FORMA.CODFORMA " +
                                    " WHERE  " +
                                    " VDA.DTMOVTO =  " + dataDocDbDateTimeValue + " AND  " +
                                    " VDA.CODMOVIMENTO = 102 ";

                dsDados = Global.db.AsDataset(sql);
                if (dsDados.Tables.Count > 0 && dsDados.Tables[0].Rows.Count > 0)
                {
                    // This RMS instance on Global.db supplies converteDataHHMMSS for the time
                    // column.
                    RMS rms = new RMS(Global.db);

                    // iId tracks the sale id of the last numbered row, and iSeq holds the next
                    // sequence number to hand out.
                    int iId = 0, iSeq = 1;
                    for (int i = 0; i < dsDados.Tables[0].Rows.Count; i++)
                    {
                        // Numbering restarts at 1 whenever the id differs from the last numbered
                        // row's id, so it counts runs of adjacent rows with the same id. For
                        // example, ids 7, 7, 9, 7 get 1, 2, 1, 1. Rows with an id of 0 or less
                        // keep the query's 0 and do not break a run.
                        int iIdAtual = ConvertValue.ToInt("IDVDAPDV", i, dsDados);
                        if (iIdAtual > 0)
                        {
                            if (iId != iIdAtual)
                            {
                                iId = iIdAtual;
                                iSeq = 1;
                            }
                            dsDados.Tables[0].Rows[i]["SANG_SEQUENCIA"] = iSeq++;
                        }

                        // Every row's SANG_HORA is replaced with the text that converteDataHHMMSS
                        // produces from the sale's HREMISSAO, whether or not the id was positive.
                        DateTime horaEmissao = ConvertValue.ToDateTime("SANG_HORA1", i, dsDados);
                        String sHora = rms.converteDataHHMMSS(horaEmissao);
                        dsDados.Tables[0].Rows[i]["SANG_HORA"] = sHora;
                    }
                }
            }
            catch (Exception ex)
            {
                // If the loop fails partway through, the partly updated DataSet is still returned
                // after logging.
                String sErr = "Erro ao carregar o dataset de detalhes de SANGRIA!";
                Global.log.Save(sErr, ex);
            }
            return dsDados;
        }
    }
}
