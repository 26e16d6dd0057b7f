/*
 * Writes the rows of a DataTable into table DETCUPOMT1 using the clear-then-insert-each-row
 * pattern. GravarDadosDetalheCupomT1 empties the table on both connections and reads ten named
 * columns from each row into a new bsDETALHECUPOMT1. It can save a mirror copy first, then inserts
 * the record. Successes and failures are tracked through the static RMS progress methods.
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
    class DADOS_DETALHECUPOMT1
    {
        private DatabaseConnection db;
        private SqlAssistant sqlAss;
        /// <summary>
        /// Replaced by a new instance on every row before any save, so the constructor's instance
        /// is never written.
        /// </summary>
        private bsDETALHECUPOMT1 bsDetalheCupomT1;

        public DADOS_DETALHECUPOMT1(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsDetalheCupomT1 = new bsDETALHECUPOMT1(db, sqlAss);
        }

        /// <summary>
        /// Resets countErros to 0, then counts rows that throw during conversion plus rows whose
        /// insert returns false. The caller reads the total through the ref parameter. A null or
        /// empty table causes no other work.
        /// </summary>
        public void GravarDadosDetalheCupomT1(DataTable dtDetalheCupom, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;
            try
            {
                if (dtDetalheCupom != null && dtDetalheCupom.Rows.Count > 0)
                {
                    StringBuilder sErrosLinha = new StringBuilder();
                    RMS.MostrarCabecalhoProcesso("     Detalhe de troco das vendas", dtDetalheCupom.Rows.Count);

                    // Empties DETCUPOMT1 on both connections before inserting, so the run replaces
                    // earlier rows rather than appending to them.
                    db.ToModify("DELETE FROM DETCUPOMT1");
                    Global.db.ToModify("DELETE FROM DETCUPOMT1");

                    int i = 0;
                    int countProcessados = 0;
                    while (i < dtDetalheCupom.Rows.Count)
                    {
                        // Reset for each row so each progress line carries only that row's
                        // messages.
                        sErrosLinha.Remove(0, sErrosLinha.Length);

                        // Registro para ser inserido no BD RMS ---------------------------
                        bsDetalheCupomT1 = new bsDETALHECUPOMT1(Global.db, sqlAss);

                        // Registro espelho para ser gravado no BD ESPELHO  ---------------
                        bsDETALHECUPOMT1 bsDetalheCupomT1Espelho = new bsDETALHECUPOMT1(Global.db, new SqlAssistant(Global.db));

                        // DETT_DESCR_PGTO and DETT_CANCELADO are read as strings and
                        // DETT_VLR_TROCO as a decimal; the other seven columns become ints. A
                        // missing column throws and sends the row to the catch below.
                        try
                        {
                            bsDetalheCupomT1.Tab.DETT_FILIAL = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_FILIAL"]);
                            bsDetalheCupomT1.Tab.DETT_DATA = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_DATA"]);
                            bsDetalheCupomT1.Tab.DETT_NR_PDV = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_NR_PDV"]);
                            bsDetalheCupomT1.Tab.DETT_NR_CUPOM = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_NR_CUPOM"]);
                            bsDetalheCupomT1.Tab.DETT_SEQ = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_SEQ"]);
                            bsDetalheCupomT1.Tab.DETT_COD_PGTO = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_COD_PGTO"]);
                            bsDetalheCupomT1.Tab.DETT_DESCR_PGTO = ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETT_DESCR_PGTO"]);
                            bsDetalheCupomT1.Tab.DETT_VLR_TROCO = ConvertValue.ToDecimal(dtDetalheCupom.Rows[i]["DETT_VLR_TROCO"]);
                            bsDetalheCupomT1.Tab.DETT_CANCELADO = ConvertValue.ToString(dtDetalheCupom.Rows[i]["DETT_CANCELADO"]);
                            bsDetalheCupomT1.Tab.DETT_DOC_COFRE = ConvertValue.ToInt(dtDetalheCupom.Rows[i]["DETT_DOC_COFRE"]);

                            //Copiando os dados para o Objeto do ESPELHO ------------------
                            bsDetalheCupomT1Espelho.Tab.Assign(bsDetalheCupomT1.Tab);
                        }
                        catch (Exception ex)
                        {
                            sErrosLinha.Append(ex.Message);
                            Global.log.Save(ex);

                            countErros += 1;
                            // Moves past the failed row before continue, so the loop does not
                            // retry it.
                            i += 1;
                            RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                            continue;
                        }

                        // Gravar Backup das informações no Banco Espelho
                        if (gravarEspelho)
                        {
                            // The mirror insert's result is ignored; only the main insert affects
                            // the counters.
                            bsDetalheCupomT1Espelho.Save(enmCrud.INS);
                        }

                        //Gravar no BD RMS
                        if (bsDetalheCupomT1.Save(enmCrud.INS))
                        {
                            countProcessados += 1;
                        }
                        else
                        {
                            countErros += 1;
                            // The message carries i, the zero-based index of the failing row.
                            sErrosLinha.Append("Houve uma falha ao exportar 'Detalhe de troco de venda' idx: " + i);
                        }

                        i += 1;
                        RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                    }

                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // Reached when something outside the per-row try throws, such as a DELETE. The
                // remaining rows are not processed.
                String sErr = "Processo de exportação de 'Detalhe de troco de venda' abortado pelo sistema!";
                Global.log.Save(sErr, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + sErr, -1);
            }
        }
    }
}
