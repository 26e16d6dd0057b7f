/*
 * Builds one 0200 line per distinct product code that was sold in the period and is found in
 * CDPRODUTOS, and gathers product data exposed through produtos. getDataSet reads item codes from
 * VDAPDVITEM and from NFFATITEM joined to NFFAT. minerarDados removes duplicate codes, looks up
 * each one with its rate and NCM, fills dsFinal, and calls preencheListaProdutos for each product
 * it finds. preencheTabela copies dsFinal into tabelaDados, and geraRegistro maps and encodes each
 * row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Draberix.Sql_Assistant;
using System.Data;
using Draberix.Log_Events;
using System.Reflection;
using TextLayout;
using Draberix.Class;
using Draberix.Database;
using System.IO;
using Draberix.Functions;

namespace Draberix.Arquivos
{
    public class Registro_0200 : Registro_EFD
    {
        /// Struct que preenche o registro 0200
        private StructsEFD.stcR0200 stcRegistro;

        /// Período atual das listas.
        private DateTime dataInicial;
        /// <summary>
        /// Together with dataInicial, this is the inclusive range used by the BETWEEN filters in
        /// getDataSet.
        /// </summary>
        private DateTime dataFinal;


        /// Produtos 
        public List<StructsEFD.stcProdutos> produtos = new List<StructsEFD.stcProdutos>();
        /// <summary>
        /// Cleared by any helper that catches an error; geraRegistro combines it with the result
        /// using AND.
        /// </summary>
        private bool dadosOk = true;

        public Registro_0200(DateTime aDataInicial ,DateTime aDataFinal)
        {
            dataInicial  = aDataInicial;
            dataFinal    = aDataFinal;
        }
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool funcaoOk = false;
                FieldInfo[] fields = typeof(StructsEFD.stcR0200).GetFields(BindingFlags.Public | BindingFlags.Instance);

                if (criaTabelaDados(fields, "R0200"))
                {
                    // Success starts true here, so a period with no products returns true with an
                    // empty list as long as dadosOk is still set.
                    funcaoOk = true;
                    minerarDados();

                   
                    for (int i = 0; i < tabelaDados.Rows.Count; i++)
                    {
                        DataRow linha = tabelaDados.Rows[i];
                        if (preencheDados(linha))
                        {
                            string linhaCodificada;

                            // Using &= keeps one failed encoding in the result while every later
                            // row is still encoded and added.
                            funcaoOk &= codificaLinha(out linhaCodificada);
                            registro.Add(linhaCodificada);
                        }
                        else
                        {
                            registro.Add("Houve uma falha ao gerar o Registro 0200!");
                            funcaoOk = false;
                        }
                    }
                }
                // This also runs when criaTabelaDados returns false, so produtos is refreshed from
                // listaProdutos on every normal return.
                this.produtos = listaProdutos;
                return funcaoOk && dadosOk;
            }
            catch (Exception ex)
            {
                // After an exception, the product list is emptied rather than left partly filled.
                produtos = new List<StructsEFD.stcProdutos>();
                registro.Add("Houve uma falha ao tentar gerar o Registro 0200!");
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0200!\nSrc: " + ex.Source, ex);
                return false;
            }
        }

        private void minerarDados()
        {
            try
            {
                List<string> listaItem = new List<string>();
                DataSet dsEcf = getDataSet(enmTipoVenda.ECF);
                DataSet dsNFiscal = getDataSet(enmTipoVenda.NOTAFISCAL);

                if(dsEcf.Tables.Count>0 && dsEcf.Tables[0].Rows.Count> 0)
                {
                    for (int i = 0; i < dsEcf.Tables[0].Rows.Count; i++)
                    {
                        // Both sources can list the same code; Distinct below keeps one, so a
                        // product sold through both produces a single line.
                        listaItem.Add(ConvertValue.ToString("CODITEM", i, dsEcf));
                    }
                }

                if (dsNFiscal.Tables.Count > 0 && dsNFiscal.Tables[0].Rows.Count > 0)
                { 
                    for (int i = 0; i < dsNFiscal.Tables[0].Rows.Count; i++)
                    {
                        listaItem.Add(ConvertValue.ToString("CODITEM", i, dsNFiscal));
                    }
                }

                //Vetor que será preenchido com produtos.
                DataSet dsProd = new DataSet();
                // These column names are the ones preencheDados reads back, and they must also
                // exist in tabelaDados for preencheTabela to copy them.
                DataSet dsFinal = new DataSet();
                dsFinal.Tables.Add("Produtos");
                dsFinal.Tables[0].Columns.Add("COD_ITEM");
                dsFinal.Tables[0].Columns.Add("DESCR_ITEM");
                dsFinal.Tables[0].Columns.Add("UNID_INV");
                dsFinal.Tables[0].Columns.Add("COD_NCM");
                dsFinal.Tables[0].Columns.Add("ALIQ_ICMS");

                //Eliminando duplicados.
                IEnumerable<string> itens = listaItem.Distinct();

                // The count is taken once, but ElementAt(i) still enumerates the Distinct query
                // again on each pass; listaItem is not changed inside the loop.
                int numeroItens = itens.Count();
                for (int i = 0; i < numeroItens; i++)
                {
                    DataRow dr = dsFinal.Tables[0].NewRow();
                    // Single quotes in the code are doubled to keep it inside the literal. The
                    // left joins keep products that have no rate or NCM, with PERCENTUAL or CODNCM
                    // null.
                    dsProd = Global.db.AsDataset(" SELECT PROD.CODBARRA, PROD.DESCRICAO, PROD.UNIDADE, ALQ.PERCENTUAL, NCM.CODNCM, " + 
                                                 " PROD.ESTOATU, PROD.PRECOCUSTO FROM CDPRODUTOS PROD " + 
                                                 " LEFT OUTER JOIN CDALIQUOTA ALQ ON(PROD.CODALIQ = ALQ.CODALIQ) " + 
                                                 " LEFT OUTER JOIN CDNCM NCM ON(PROD.IDNCM = NCM.IDNCM) " + 
                                                 " WHERE PROD.CODBARRA = '" + (itens.ElementAt(i) ?? "").Replace("'", "''") + "'");

                    // Codes not found in CDPRODUTOS are skipped: dr is discarded and the product
                    // is not listed, so it gets no 0200 line.
                    if (dsProd.Tables.Count > 0 && dsProd.Tables[0].Rows.Count > 0)
                    {
                        dr["COD_ITEM"] = ConvertValue.ToString("CODBARRA", dsProd);
                        dr["DESCR_ITEM"] = ConvertValue.ToString("DESCRICAO", dsProd);
                        dr["UNID_INV"] = ConvertValue.ToString("UNIDADE", dsProd);
                        dr["COD_NCM"] = ConvertValue.ToString("CODNCM", dsProd);
                        dr["ALIQ_ICMS"] = ConvertValue.ToString("PERCENTUAL", dsProd);
                        dsFinal.Tables[0].Rows.Add(dr);
                        // Each product found is also added to the inherited list in this same
                        // pass, from the same query result.
                        preencheListaProdutos(dsProd);
                    }
                }

               preencheTabela(dsFinal);
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar minerar os dados do registro 0200!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }

        /// Preenche os dados do registro 0200
        private void preencheTabela(DataSet oDs)
        {
            try
            {
                //Percorro as linhas
                if (oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = tabelaDados.NewRow();

                        //Percorro as colunas para adicionar no datatable
                        for (int j = 0; j < oDs.Tables[0].Columns.Count; j++)
                        {
                            string coluna = oDs.Tables[0].Columns[j].ColumnName;

                            // Each column is copied by name into a new tabelaDados row; a name
                            // missing from tabelaDados throws and the catch clears dadosOk.
                            dr[coluna] = ConvertValue.ToString(coluna, i, oDs);
                        }
                        tabelaDados.Rows.Add(dr);
                    }
                }
            }catch(Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher a tabela do registro 0200!\nSrc: " + e.Source, e);
                dadosOk = false;
            }
        }

        /// Preenche a lista que conterá os dados do prododtos para ser usado no registro 0205 e demias futuros.
        public void preencheListaProdutos(DataSet ds)
        {
            try
            {
                // Values come from the product query result; a dataset with no rows adds nothing
                // to the list.
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    StructsEFD.stcProdutos produto;
                    produto = new StructsEFD.stcProdutos();
                    produto.CodBarra = ConvertValue.ToString("CODBARRA", ds);
                    produto.Descricao = ConvertValue.ToString("DESCRICAO", ds);
                    produto.Unidade = ConvertValue.ToString("UNIDADE", ds);
                    produto.CodNCM = ConvertValue.ToString("CODNCM", ds);
                    produto.AliqICMS = ConvertValue.ToDecimal("PERCENTUAL", ds);
                    produto.EstoqueAtual = ConvertValue.ToDecimal("ESTOATU", ds);
                    produto.PrecoCusto = ConvertValue.ToDecimal("PRECOCUSTO", ds);
                    // ValorItem is stock times cost; for example, 10 units at 2.50 give 25.00.
                    produto.ValorItem = produto.EstoqueAtual * produto.PrecoCusto;
                    listaProdutos.Add(produto);
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher a lista de produtos!\nSrc: " + e.Source, e);
                dadosOk = false;
                
            }
        }

        /// Preenche os dados caso funcao seja executada com sucesso
        private bool preencheDados(DataRow linha)
        {
            try
            {
                // A fresh struct per row resets every field, so nothing from the previous product
                // carries over.
                stcRegistro = new StructsEFD.stcR0200();
                stcRegistro.REG = "0200";
                stcRegistro.COD_ITEM = ConvertValue.ToString(linha["COD_ITEM"]);
                stcRegistro.DESCR_ITEM = ConvertValue.ToString(linha["DESCR_ITEM"]);
                stcRegistro.UNID_INV = ConvertValue.ToString(linha["UNID_INV"]);
                string codNcm = ConvertValue.ToString(linha["COD_NCM"]);
                // An NCM shorter than two characters becomes an empty string without going through
                // removeMascara.
                if (codNcm != null && codNcm.Length >= 2)
                {
                    stcRegistro.COD_NCM = FNC.removeMascara(codNcm);
                }
                else
                {
                    stcRegistro.COD_NCM = "";
                }

                // COD_GEN is the first two characters of the unmasked NCM; if removeMascara yields
                // 22030000, COD_GEN is 22.
                if (stcRegistro.COD_NCM != "" && stcRegistro.COD_NCM.Length >= 2)
                {
                    stcRegistro.COD_GEN = stcRegistro.COD_NCM.Substring(0, 2);
                }
                else
                {
                    stcRegistro.COD_GEN = "";
                }
                // The rate is formatted with two decimals and the current culture's separators, so
                // 18 becomes 18.00 under a culture that uses a point as the decimal separator.
                stcRegistro.ALIQ_ICMS = ConvertValue.ToDecimal(linha["ALIQ_ICMS"]).ToString("#,##0.00");
                // TIPO_ITEM is fixed at 00, and the code, list and IPI fields below are written as
                // empty strings for every product.
                stcRegistro.TIPO_ITEM = "00";
                stcRegistro.COD_BARRA = "";
                stcRegistro.COD_ANT_ITEM = "";
                stcRegistro.COD_LST = "";
                stcRegistro.EX_IPI = "";

                return true;
            }
            catch(Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher os dados do registro EFD 0100!\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// Recupera o dataset que será usado na preencher
        /// Origem para poder montar a query
        private DataSet getDataSet(enmTipoVenda oTipoVenda)
        {
            DataSet ds = new DataSet();
            try
            {
                // ECF reads VDAPDVITEM by its own DTEMISSAO, and NOTAFISCAL reads NFFATITEM
                // filtered by the invoice header's DTEMISSAO; any other value returns an empty
                // DataSet.
                if (oTipoVenda == enmTipoVenda.ECF)
                {
                    ds = Global.db.AsDataset(" SELECT DISTINCT(CODBARRA) AS CODITEM " + 
                                              " FROM VDAPDVITEM " + 
                                              " WHERE DTEMISSAO BETWEEN '" + Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataInicial) +  "' AND '" + 
                                              Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataFinal) + "'");
                }
                else if (oTipoVenda == enmTipoVenda.NOTAFISCAL)
                {
                    ds = Global.db.AsDataset(" SELECT DISTINCT(NFI.CODBARRA) AS CODITEM " +
                                              " FROM NFFATITEM NFI " + 
                                              " INNER JOIN NFFAT FAT " + 
                                              " ON NFI.IDNFFAT = FAT.IDNFFAT " +
                                              " WHERE FAT.DTEMISSAO BETWEEN '" + Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataInicial) + "' AND '" +
                                              Global.db.getDbDateValue(enmTypeDateField.DBTYPEDATE, dataFinal) + "'");
                }

                return ds;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar preencher os datasets do registro 0200!\nSrc: " + e.Source, e);
                dadosOk = false;
                // The empty DataSet has no tables, which the Tables.Count checks in minerarDados
                // skip.
                return new DataSet();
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
                tplBloco0.NomeArquivo = "EFD\\BLOCO_0\\R0200.bin";
                
                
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
                Global.log.Save("Houve uma falha ao codificar a linha do registro 0200!\nSrc: " + e.Source, e);
                return false;
            }
        }
    }
}
