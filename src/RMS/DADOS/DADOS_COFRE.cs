/*
 * Loads card-paid sale documents for one movement date and writes them, one row at a time, into
 * table AG2VZBIN. bsCOFRE.carregarCofre runs the read query and returns a DataSet whose column
 * names match the fields that DADOS_COFRE.GravarDadosCofre reads from each DataTable row.
 * GravarDadosCofre empties AG2VZBIN on its own connection and on Global.db. It then fills a fresh
 * bsCOFRE for each row and calls Save, optionally saving a mirror copy of the record first. Errors
 * are counted per row and reported through the static RMS progress methods, so one bad row does
 * not stop the others.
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
    class DADOS_COFRE
    {
        /// <summary>
        /// Connection given to the constructor; the writer uses it only to clear AG2VZBIN before
        /// inserting.
        /// </summary>
        private DatabaseConnection db;
        /// <summary>
        /// Shared by every row's record. Reuse works because bsCOFRE.Save clears the assistant
        /// before adding fields.
        /// </summary>
        private SqlAssistant sqlAss;
        /// <summary>
        /// Set in the constructor, but GravarDadosCofre replaces it with a new instance for every
        /// row before anything is saved.
        /// </summary>
        private bsCOFRE bsDadoCofre;

        public DADOS_COFRE(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsDadoCofre = new bsCOFRE(db, sqlAss);
        }

        /// <summary>
        /// Resets countErros to 0, then adds one for each row that fails to convert or to insert. A
        /// null or empty table leaves both tables untouched and countErros at 0. Example: with 10
        /// rows, where row 3 throws during conversion and row 7's Save returns false, the method
        /// ends with countErros 2 and 8 rows processed.
        /// </summary>
        public void GravarDadosCofre(DataTable dtCofre, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;
            try
            {
                if (dtCofre != null && dtCofre.Rows.Count > 0)
                {
                    StringBuilder sErrosLinha = new StringBuilder();
                    RMS.MostrarCabecalhoProcesso("     DOCUMENTOS DO COFRE", dtCofre.Rows.Count);

                    // Both tables are emptied before the first insert, so each run replaces
                    // earlier contents instead of appending. This happens only when there is at
                    // least one row.
                    db.ToModify("DELETE FROM AG2VZBIN");
                    Global.db.ToModify("DELETE FROM AG2VZBIN");

                    int i = 0;
                    int countProcessados = 0;
                    while (i < dtCofre.Rows.Count)
                    {
                        // Clears the previous row's message so the progress display shows only
                        // this row's errors.
                        sErrosLinha.Remove(0, sErrosLinha.Length);

                        // Registro para ser inserido no BD RMS ---------------------------
                        bsDadoCofre = new bsCOFRE(Global.db, sqlAss);

                        // Registro espelho para ser gravado no BD ESPELHO  ---------------
                        bsCOFRE bsDadoCofreEspelho = new bsCOFRE(Global.db, new SqlAssistant(Global.db));

                        // A conversion failure skips the row. It is logged and counted, the index
                        // is advanced, and the loop continues without saving either record.
                        try
                        {
                            bsDadoCofre.Tab.ZBIN_LOJA = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_LOJA"]);
                            bsDadoCofre.Tab.ZBIN_FINALIZA = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_FINALIZA"]);
                            bsDadoCofre.Tab.ZBIN_ADM = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_ADM"]);
                            bsDadoCofre.Tab.ZBIN_BIN = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_BIN"]);
                            bsDadoCofre.Tab.ZBIN_PARCELA = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_PARCELA"]);
                            bsDadoCofre.Tab.ZBIN_DOCUMENTO = ConvertValue.ToInt(dtCofre.Rows[i]["ZBIN_DOCUMENTO"]);

                            //Copiando os dados para o Objeto do ESPELHO ------------------
                            bsDadoCofreEspelho.Tab.Assign(bsDadoCofre.Tab);

                        }
                        catch (Exception ex)
                        {
                            sErrosLinha.Append(ex.Message);
                            Global.log.Save(ex);

                            countErros += 1;
                            // The index must be advanced before continue, or the while loop would
                            // retry the same row.
                            i += 1;
                            RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                            continue;
                        }

                        // Gravar Backup das informações no Banco Espelho
                        if (gravarEspelho)
                        {
                            // The mirror's Save result is not checked, so it never changes
                            // countErros or countProcessados.
                            bsDadoCofreEspelho.Save(enmCrud.INS);
                        }

                        //Gravar no BD RMS
                        if (bsDadoCofre.Save(enmCrud.INS))
                        {
                            countProcessados += 1;
                        }
                        else
                        {
                            countErros += 1;
                            sErrosLinha.Append("Houve uma falha ao exportar 'DOCUMENTOS DO COFRE' idx " + i);
                        }

                        i += 1;

                        RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                    }

                    // Reports the final error count once, after all rows.
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the loop, including one from the DELETE statements,
                // stops the remaining rows. countErros keeps whatever value it had reached.
                String sErr = "Processo de exportação de 'DOCUMENTOS DO COFRE' abortado pelo sistema!";
                Global.log.Save(sErr, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + sErr, -1);
            }
        }


    }

    /// <summary>
    /// CRUD record for table AG2VZBIN that holds one BINCOFRE row in Tab. It supports only insert
    /// and the load query; Open is empty.
    /// </summary>
    class bsCOFRE : mdlCrud
    {
        public bsCOFRE(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new BINCOFRE();
        }

        public BINCOFRE Tab { get; set; }

        public override void Open(int id)
        {
        }

        /// <summary>
        /// Rebuilds the field list from Tab on each call, so the same SqlAssistant can be reused
        /// across records. Only enmCrud.INS writes; any other value returns true without touching
        /// the database.
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "AG2VZBIN";
            sa.AddField("ZBIN_LOJA", Tab.ZBIN_LOJA);
            sa.AddField("ZBIN_FINALIZA", Tab.ZBIN_FINALIZA);
            sa.AddField("ZBIN_ADM", Tab.ZBIN_ADM);
            sa.AddField("ZBIN_BIN", Tab.ZBIN_BIN);
            sa.AddField("ZBIN_PARCELA", Tab.ZBIN_PARCELA);
            sa.AddField("ZBIN_DOCUMENTO", Tab.ZBIN_DOCUMENTO);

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

        /// <summary>
        /// Copies the field values of another record's Tab into this record's Tab through
        /// BINCOFRE.Assign.
        /// </summary>
        public void Assign(bsCOFRE bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Returns payment rows for sales on dataRefExportacao whose payment form has CARTAO = 'S'
        /// and whose movement code is 100, shaped as AG2VZBIN columns. The quoted codLoja becomes
        /// the store, the payment form code becomes ZBIN_FINALIZA and the sale's COO becomes
        /// ZBIN_DOCUMENTO. ZBIN_ADM, ZBIN_BIN and ZBIN_PARCELA are the constants 0, 0 and 1. On
        /// error the method logs and returns an empty DataSet with no tables.
        /// </summary>
        public DataSet carregarCofre(DateTime dataRefExportacao, String codLoja, String dataYYYMMDD)
        {
            DataSet dsDados = new DataSet();
            try
            {
                // The date is rendered in the database's year-month-day format and quoted, so it
                // can be compared with VDA.DTMOVTO as a literal.
                String dataDocDbDateTimeValue = Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.year_month_day, dataRefExportacao));
                string sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS ZBIN_LOJA, PGTO.CODFORMA AS ZBIN_FINALIZA, 0 AS ZBIN_ADM, 0 AS ZBIN_BIN, " +
                                    " 1 AS ZBIN_PARCELA, VDA.COO AS ZBIN_DOCUMENTO " +
                                    " FROM VDAFORMAPGTO PGTO " +
                                    " INNER JOIN VDAPDV VDA " +
                                    " ON PGTO.IDVDAPDV = VDA.IDVDAPDV " +
                                    " INNER JOIN CDFORMAPGTO FORMA " +
                                    " ON PGTO.CODFORMA = FORMA.CODFORMA " +
                                    " WHERE " +
                                    " VDA.DTMOVTO = " + dataDocDbDateTimeValue + " AND " +
                                    " VDA.CODMOVIMENTO = 100 AND " +
                                    " FORMA.CARTAO = 'S' ";
                dsDados = Global.db.AsDataset(sql);
            }
            catch (Exception ex)
            {
                String sErr = "Erro ao carregar o dataset de documentos do cofre!";
                Global.log.Save(sErr, ex);
            }
            return dsDados;
        }
    }
}
