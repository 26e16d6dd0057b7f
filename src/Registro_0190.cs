/*
 * Builds one 0190 line per unit of measure that appears in sales items of the period and has a
 * description in CDUNIDADES. getDataSet runs one query on NFFATITEM joined to NFFAT and one on
 * VDAPDVITEM. minerarDados merges the units, removes duplicates and looks up each description,
 * then preencheTabela copies the result into the inherited tabelaDados. geraRegistro walks that
 * table, loads each row into stcRegistro with preencheDados and encodes it with codificaLinha.
 * Helper failures are logged and recorded in dadosOk instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Draberix.Arquivos;
using Draberix.Class;
using Draberix.Database;
using Draberix.Log_Events;
using Draberix.Sql_Assistant;
using TextLayout;

namespace Draberix.Arquivos
{
    public class Registro_0190 : Registro_EFD
    {
        private StructsEFD.stcR0190 stcRegistro;

        /// <summary>
        /// Together with dataFinal, these are the inclusive BETWEEN bounds in getDataSet, formatted
        /// by Global.db.getDbDateValue.
        /// </summary>
        private DateTime dataInicial;
        private DateTime dataFinal;
        /// <summary>
        /// Cleared by minerarDados, getDataSet or preencheTabela on failure; geraRegistro combines
        /// it with its result using AND.
        /// </summary>
        private bool dadosOk = true;

        public Registro_0190(DateTime aDataInicial ,DateTime aDataFinal)
        {
            dataInicial = aDataInicial;
            dataFinal = aDataFinal;
        }
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                // The public instance fields of stcR0190 are passed with the name R0190 to
                // criaTabelaDados; mining and encoding happen only when that call returns true.
                FieldInfo[] fields = typeof(StructsEFD.stcR0190).GetFields(BindingFlags.Public | BindingFlags.Instance);

                if (criaTabelaDados(fields, "R0190"))
                {
                  minerarDados();
                  // Success starts as "at least one unit row exists", so a period with no
                  // described units returns false with an empty list.
                  funcaoOk = tabelaDados.Rows.Count > 0;

                   
                  for (int i = 0; i < tabelaDados.Rows.Count; i++)
                  {
                      DataRow linha =  tabelaDados.Rows[i];
                      if (preencheDados(linha))
                      {
                          string linhaCodificada;

                          // Using &= keeps any single encoding failure in the result while the
                          // loop still adds every remaining line.
                          funcaoOk &= codificaLinha(out linhaCodificada);
                          registro.Add(linhaCodificada);
                      }
                      else
                      {
                          // The failure text takes the row's place, so the list keeps one entry
                          // per table row.
                          registro.Add("Houve uma falha ao gerar o Registro 0190!");
                          funcaoOk = false;
                      }
                  }
                }

                return funcaoOk && dadosOk;
            }
            catch (Exception e)
            {
                Global.log.Save("Ocorreu uma falha ao gerar o registro EFD 0190!\nSrc: " + e.Source, e);
                registro.Add("Erro ao gerar o registro 0190!");
                return false;
            }
        }

        /// Mineiram os dados necessários
        private void minerarDados()
        {
            try
            {
                // Units from both sources are collected with repeats; the Distinct below keeps one
                // of each, so UN, KG, UN becomes UN, KG.
                List<string> listaUnidade = new List<string>();
                DataSet dsEcf = getDataSet(enmTipoVenda.ECF);
                DataSet dsNFiscal = getDataSet(enmTipoVenda.NOTAFISCAL);
                if (dsEcf.Tables.Count > 0 && dsEcf.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsEcf.Tables[0].Rows.Count; i++)
                    {
                        listaUnidade.Add(ConvertValue.ToString("UNID", i, dsEcf));
                    }
                }

                if (dsNFiscal.Tables.Count > 0 && dsNFiscal.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsNFiscal.Tables[0].Rows.Count; i++)
                    {
                        listaUnidade.Add(ConvertValue.ToString("UNID", i, dsNFiscal));
                    }
                }

                //Elimino duplicadas
                IEnumerable<string> unidades = listaUnidade.Distinct();

                // dsAux is the same object as dsEcf. Clear empties its rows but keeps the UNID
                // column, and DESCR is added beside it. If dsEcf has no table, as happens after a
                // failed query, Tables[0] throws and the catch clears dadosOk.
                DataSet dsAux = dsEcf;
                dsAux.Clear();
                dsAux.Tables[0].Columns.Add("DESCR");
                // unidades is a lazy Distinct query, so Count and ElementAt enumerate listaUnidade
                // again on each pass; listaUnidade does not change inside the loop.
                for (int i = 0; i < unidades.Count(); i++)
                {
                    // Single quotes are doubled, so a unit like M'2 stays inside the literal as
                    // 'M''2'; a null unit is queried as an empty string.
                    string descricao = Global.db.SQL(" SELECT DESCRICAO FROM CDUNIDADES " + 
                                                         " WHERE UNIDADE = '" + (unidades.ElementAt(i) ?? "").Replace("'", "''") + "'").ToString();

                    // Units whose description comes back empty are left out and produce no 0190
                    // line.
                    if (descricao != "")
                    {
                        DataRow dr = dsAux.Tables[0].NewRow();
                        dr["UNID"] = unidades.ElementAt(i);
                        dr["DESCR"] = descricao;
                        dsAux.Tables[0].Rows.Add(dr);
                    }
                }

                preencheTabela(dsAux);
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do Registro 0190!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }

        /// Recupera os datasets das vendas ECF
        private DataSet getDataSet(enmTipoVenda oTipoVenda)
        {
            try
            {
                DataSet ds = new DataSet();
                // Only the two enmTipoVenda values handled here run a query; any other value
                // returns an empty DataSet with no tables.
                if (oTipoVenda == enmTipoVenda.ECF)
                {
                    ds = Global.db.AsDataset(" SELECT  DISTINCT(NFI.UNIDADE) as UNID FROM NFFATITEM NFI " + 
                                                    " INNER JOIN NFFAT FAT ON(NFI.IDNFFAT = FAT.IDNFFAT)" +
                                                    " WHERE FAT.DTEMISSAO BETWEEN '" + Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataInicial) + "' AND '" +
                                                    Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataFinal) + "'");
                }
                else if (oTipoVenda == enmTipoVenda.NOTAFISCAL)
                {
                    ds = Global.db.AsDataset(" SELECT  DISTINCT(VDAI.UNIDADE) as UNID FROM VDAPDVITEM VDAI " + 
                                                             " WHERE VDAI.DTEMISSAO BETWEEN '" +
                                                             Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataInicial) + "' AND '" +
                                                             Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataFinal) + "'");
                }

                return ds;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar preencher um dataset no registro 0190!\nSrc: " + e.Source, e);
                dadosOk = false;
                // Returning an empty DataSet lets minerarDados go on, and its Tables.Count checks
                // skip the result.
                return new DataSet();
            }
        }

        /// Preenche a tabela com o dataset
        private void preencheTabela(DataSet oDs)
        {
            try
            {
                //Percorro as linhas
                if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    // Each source column is copied by name into a new tabelaDados row, so every
                    // source column name must also exist in tabelaDados, or the indexer throws and
                    // the catch clears dadosOk.
                    for (int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = tabelaDados.NewRow();

                        //Percorro as colunas para adicionar no datatable
                        for (int j = 0; j < oDs.Tables[0].Columns.Count; j++)
                        {
                            string coluna = oDs.Tables[0].Columns[j].ColumnName;

                            dr[coluna] = ConvertValue.ToString(coluna, i, oDs);
                        }

                        tabelaDados.Rows.Add(dr);
                    }
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher a tabela do registro 0190!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }

        /// Preenche a codificação da linha toda com os dados preechidos pela rotina
        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool funcaoOk = false;
                Template tplBloco0 = new Template();
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0190.bin";
                
                // A missing template returns false with an empty line, which geraRegistro still
                // adds.
                if (File.Exists(tplBloco0.NomeArquivo))
                {
                    tplBloco0.Open();
                    linha = tplBloco0.getLinha(stcRegistro);
                    funcaoOk = true;
                }
                
                return funcaoOk;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao codificar a linha do registro 0190!\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// Preeche os dados caso funcao seja executada com sucesso
        private bool preencheDados(DataRow linha)
        {
            try
            {
                // stcRegistro is reused for every row; REG, DESCR and UNID are overwritten each
                // time.
                stcRegistro.REG = "0190";
                stcRegistro.DESCR = ConvertValue.ToString(linha["DESCR"]);
                stcRegistro.UNID = ConvertValue.ToString(linha["UNID"]);
                return true;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falhas ao preencher os dados do registro 0190!\nSrc: " + e.Source, e);
                return false;
            }
        }
    }
}
