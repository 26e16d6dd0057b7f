/*
 * Copies cash-register operator rows from a DataTable into the AG1PDVOP table, replacing whatever
 * that table held. GravarDadosOperadoresCaixa first deletes AG1PDVOP on both the connection given
 * to the constructor and on Global.db. It then walks the rows, filling a bsOPERADORESCAIXA record
 * for each and inserting it, and optionally inserting a mirror copy first. Counts of saved and
 * failed rows go to the RMS progress display as it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;
using System.Xml.Serialization;
using System.Data;

namespace Draberix.Arquivos.RMS.DADOS
{    
    class DADOS_OPERADORES
    {
        DatabaseConnection db;
        SqlAssistant sqlAss;
        /// <summary>
        /// Built here with the constructor's connection, but the loop replaces it on every row with
        /// an instance bound to Global.db, so this first instance never saves anything.
        /// </summary>
        bsOPERADORESCAIXA bsOperadores;

        public DADOS_OPERADORES(DatabaseConnection rmsDatabase)
        {
            db = rmsDatabase;
            sqlAss = new SqlAssistant(db);
            bsOperadores = new bsOPERADORESCAIXA(db, sqlAss);
        }

        /// <summary>
        /// countErros is an output count of rows that failed to convert or insert; gravarEspelho
        /// adds a second insert of each row through a mirror record.
        /// </summary>
        public void GravarDadosOperadoresCaixa(DataTable dtOperadoresCaixa, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;

            try
            {                           
                // A null or empty table returns at once, so AG1PDVOP is only cleared when there is
                // something to write back.
                if (dtOperadoresCaixa != null
                    && dtOperadoresCaixa.Rows.Count > 0)
                {
                    StringBuilder sbErro = new StringBuilder();
                    
                    RMS.MostrarCabecalhoProcesso("     Operadores de caixa", dtOperadoresCaixa.Rows.Count);

                    // Both tables are emptied before any insert, so the export replaces their
                    // contents instead of appending to them.
                    db.ToModify("DELETE FROM AG1PDVOP");
                    Global.db.ToModify("DELETE FROM AG1PDVOP");

                    int c = 0;
                    int regSalvos = 0;

                    while (c < dtOperadoresCaixa.Rows.Count)
                    {
                        // The error text is cleared per row, so each progress update shows only
                        // the current row's messages.
                        sbErro.Remove(0, sbErro.Length);

                        // Fresh objects are made for every row, so no field value can carry over
                        // from the previous row.
                        bsOperadores = new bsOPERADORESCAIXA(Global.db, sqlAss);

                        bsOPERADORESCAIXA bsOperadoresEspelho = new bsOPERADORESCAIXA(Global.db, new SqlAssistant(Global.db));

                        bool preenchido = true;

                        #region preenche Objeto Bs

                        try
                        {
                            bsOperadores.Tab.PDVOP_CAIXA = ConvertValue.ToInt(dtOperadoresCaixa.Rows[c]["PDVOP_CAIXA"]);
                            bsOperadores.Tab.PDVOP_DATA = ConvertValue.ToString(dtOperadoresCaixa.Rows[c]["PDVOP_DATA"]);
                            bsOperadores.Tab.PDVOP_FILIAL = ConvertValue.ToInt(dtOperadoresCaixa.Rows[c]["PDVOP_FILIAL"]);
                            bsOperadores.Tab.PDVOP_FINAL_DIN = ConvertValue.ToInt(dtOperadoresCaixa.Rows[c]["PDVOP_FINAL_DIN"]);
                            bsOperadores.Tab.PDVOP_FINAL = ConvertValue.ToInt(dtOperadoresCaixa.Rows[c]["PDVOP_FINAL"]);
                            bsOperadores.Tab.PDVOP_OPERADOR = ConvertValue.ToInt(dtOperadoresCaixa.Rows[c]["PDVOP_OPERADOR"]);
                            bsOperadores.Tab.PDVOP_TIP_FINAL = ConvertValue.ToString(dtOperadoresCaixa.Rows[c]["PDVOP_TIP_FINAL"]);                            
                            bsOperadores.Tab.PDVOP_VENDA_LIQ = ConvertValue.ToDecimal(dtOperadoresCaixa.Rows[c]["PDVOP_VENDA_LIQ"]);

                            // The mirror copies the values only after every conversion has
                            // succeeded, so it never holds a half-filled row.
                            bsOperadoresEspelho.Tab.Assign(bsOperadores.Tab);
                        }
                        catch (Exception ex)
                        {
                            // Any conversion failure skips the row's inserts, logs the exception
                            // and counts one error.
                            sbErro.Append(ex.Message);
                            Global.log.Save(ex);
                            countErros++;
                            preenchido = false;
                        }

                        #endregion

                        if (preenchido)
                        {
                            //grava dados espelho
                            if (gravarEspelho)
                            {
                                // The mirror insert's result is not checked, so only the main
                                // insert affects regSalvos and countErros.
                                bsOperadoresEspelho.Save(enmCrud.Insert);
                            }

                            if (bsOperadores.Save(enmCrud.Insert))
                            {
                                #region count registros salvos
                                regSalvos++;
                                #endregion
                            }
                            else
                            {
                                countErros++;
                                sbErro.Append("Houve uma falha ao exportar 'Operadores de Caixa'");
                            }
                        }

                        // The index advances whether or not the row was saved, so a failing row
                        // cannot stall the loop.
                        c++;

                        //atualiza a contagem de registros / grid          
                        RMS.MostrarRegistroAtual(true, regSalvos, sbErro);

                    }//fim do loop

                    // By this point countErros holds the row failures from this run only, because
                    // it was reset at the start.
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // An exception outside the per-row handling ends the whole export; the -1
                // arguments pass the abort message to the progress display.
                string msg = "Processo de exportação de 'Operadores de Caixa' abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal.Invoke(-1, -1, true, "\n" + msg, -1);
            }
        }
    }//fim class
}//fim
