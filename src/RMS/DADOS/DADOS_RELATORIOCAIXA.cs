/*
 * Exports cash report rows from a DataTable into AG1PDVRC. GravarDadosRelatorioCaixa empties that
 * table on both the connection given to the constructor and Global.db. It then maps each row into
 * a fresh bsRELATORIOCAIXA, copies it into a second object, and inserts the main one. When
 * gravarEspelho is set, it also inserts the copy. Per-row progress and the final count of
 * unprocessed rows go through the RMS helpers, and the error count returns through the ref
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Draberix.Database;
using Draberix.Class;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.RMS.DADOS
{
    class DADOS_RELATORIOCAIXA
    {
        /// <summary>
        /// Connection passed to the constructor; it is used only for the initial delete and for
        /// building sqlAss.
        /// </summary>
        private DatabaseConnection db;
        private SqlAssistant sqlAss;
        /// <summary>
        /// Replaced on every row by an object bound to Global.db, so the constructor's instance is
        /// never used for saving.
        /// </summary>
        private bsRELATORIOCAIXA bsRelatorioCaixa;

        public DADOS_RELATORIOCAIXA(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsRelatorioCaixa = new bsRELATORIOCAIXA(db, sqlAss);
        }

        /// <summary>
        /// countErros is reset to 0. A null or empty table does nothing, which also means the
        /// existing table contents are left alone.
        /// </summary>
        public void GravarDadosRelatorioCaixa(DataTable dtRelatorioCaixa, ref Int32 countErros, Boolean gravarEspelho)
        {
            countErros = 0;

            try
            {
                if (dtRelatorioCaixa != null && dtRelatorioCaixa.Rows.Count > 0)
                {
                    StringBuilder registro = new StringBuilder();

                    //Show a header
                    RMS.MostrarCabecalhoProcesso("     Relatório de caixa", dtRelatorioCaixa.Rows.Count);

                    // The whole table is emptied on both connections before any insert, so each
                    // export replaces the previous contents rather than adding to them.
                    db.ToModify("DELETE FROM AG1PDVRC");
                    Global.db.ToModify("DELETE FROM AG1PDVRC");

                    Int32 linhasLidas = 0;
                    Int32 countSucess = 0;

                    // linhasLidas must advance on both the error path and the normal path, or the
                    // loop would never end.
                    while (linhasLidas < dtRelatorioCaixa.Rows.Count)
                    {
                        //Reset para cada linha lida
                        registro.Remove(0, registro.Length);

                        // Fresh objects per row keep earlier values from leaking. The mirror gets
                        // its own SqlAssistant, so building its command does not clear the main
                        // object's fields.
                        bsRelatorioCaixa = new bsRELATORIOCAIXA(Global.db, sqlAss);
                        bsRELATORIOCAIXA bsRELATORIOCAIXAEspelho = new bsRELATORIOCAIXA(Global.db, new SqlAssistant(Global.db));

                        try
                        {
                            bsRelatorioCaixa.Tab.PDVRC_ANULADOS = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_ANULADOS"]);
                            bsRelatorioCaixa.Tab.PDVRC_CAIXA = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_CAIXA"]);
                            bsRelatorioCaixa.Tab.PDVRC_CANCELADOS = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_CANCELADOS"]);
                            bsRelatorioCaixa.Tab.PDVRC_CLIENTES = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_CLIENTES"]);
                            bsRelatorioCaixa.Tab.PDVRC_COO_FIM = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_COO_FIM"]);
                            bsRelatorioCaixa.Tab.PDVRC_COO_INI = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_COO_INI"]);
                            bsRelatorioCaixa.Tab.PDVRC_DATA = ConvertValue.ToString(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_DATA"]);
                            bsRelatorioCaixa.Tab.PDVRC_DESCONTOS = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_DESCONTOS"]);
                            bsRelatorioCaixa.Tab.PDVRC_FILIAL = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_FILIAL"]);
                            bsRelatorioCaixa.Tab.PDVRC_GT_FIM = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_GT_FIM"]);
                            bsRelatorioCaixa.Tab.PDVRC_GT_INI = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_GT_INI"]);
                            bsRelatorioCaixa.Tab.PDVRC_REDUCOES = ConvertValue.ToInt(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_REDUCOES"]);
                            bsRelatorioCaixa.Tab.PDVRC_VENDA_BRUTA = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_VENDA_BRUTA"]);
                            bsRelatorioCaixa.Tab.PDVRC_VENDA_LIQ = ConvertValue.ToDecimal(dtRelatorioCaixa.Rows[linhasLidas]["PDVRC_VENDA_LIQ"]);

                            // The copy is taken only after every field has converted, so the
                            // mirror always matches the main record.
                            bsRELATORIOCAIXAEspelho.Tab.Assign(bsRelatorioCaixa.Tab);
                        }
                        catch (Exception ex)
                        {
                            registro.Append(ex.Message);
                            Global.log.Save(ex);
                            countErros++;
                            linhasLidas++;
                            RMS.MostrarRegistroAtual(true, countSucess, registro);
                            continue;
                        }

                        // The mirror insert's result is ignored; only the main insert affects the
                        // success and error counts.
                        if (gravarEspelho)
                        {
                            bsRELATORIOCAIXAEspelho.Save(enmCrud.Inserter);
                        }

                        if (bsRelatorioCaixa.Save(enmCrud.Inserter))
                        {
                            #region SUCESSO!

                            countSucess++;

                            #endregion SUCESSO!
                        }
                        else
                        {
                            #region FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!

                            countErros++;
                            registro.Append("Houve uma falha ao exportar 'Relatório de Caixa'");

                            #endregion FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!
                        }

                        linhasLidas++;
                        RMS.MostrarRegistroAtual(true, countSucess, registro);
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                    return;
                }
            }
            catch (Exception ex)
            {
                var msg = "Processo de exportação de 'Relatório de Caixa' abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msg);
            }
        }

    }
}
