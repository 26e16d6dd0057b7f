/*
 * Produces the type 75 record lines: it collects product rows from ECF coupons and from inbound,
 * outbound and consumer invoices dated between dataDe and dataAte, as enabled by the SINTEGRA
 * flags, merges them into one entry per product and attribute set with a validity range, and
 * encodes each entry through the R75.bin template. geraRegistros drives the flow: PreencherLista
 * fills the static listaProdutos, OrdenaProdutos rebuilds the static listaProdutosOrdenados, and
 * each entry is loaded into R75 with two database lookups before being encoded. Both lists are
 * static and so shared by all instances, and the dates must be set before geraRegistros runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draberix.Arquivos
{
    public class REGISTRO_75:REGISTRO
    {
        #region DEFINIÇÕES

        private enum enmTipoData
        {
            Inicial,
            Final
        }

        /// <summary>
        /// Selects which query getDataSet builds; each value has its own SQL branch.
        /// </summary>
        private enum enmTipoDataSet
        {
            ECF_ITEM,
            ECF_RESUMO,
            NOTA_ENTRADA,
            NOTA_SAIDA,
            NOTA_CONSUMIDOR
        }

        private enum enmOrdemRegistro
        {
            Unico,
            Primeiro,
            Demais,
            Ultimo
        }

        /// <summary>
        /// Field values for one encoded line, handed as a whole to the template's getLinha;
        /// preencheDados sets Tipo to 75 for every entry.
        /// </summary>
        public struct stcR75
        {
            public string Tipo;
            public DateTime DataInicial;
            public DateTime DataFinal;
            public string CodProduto;
            public string CodNCM;
            public string Descricao;
            public string Unidade;
            public decimal AliqIPI;
            public decimal AliqICMS;
            public decimal ReducaoBaseICMS;
            public decimal BaseICMSST;
        }

        #endregion

        #region PROPRIEDADES

        private DateTime dataDe;
        private DateTime dataAte;
        /// <summary>
        /// Holds the entry being encoded; preencheDados overwrites it and codificaLinha reads it,
        /// so for each product they must run in that order.
        /// </summary>
        private stcR75 R75 = new stcR75();
        private System.Data.DataSet dsItens = new System.Data.DataSet();

        /// <summary>
        /// Static, so all REGISTRO_75 instances share the raw rows; PreencherLista clears it before
        /// each run.
        /// </summary>
        private static List<Produto> listaProdutos = new List<Produto>();
        /// <summary>
        /// Output of OrdenaProdutos, replaced as a whole on each run and read by geraRegistros.
        /// </summary>
        private static List<Produto> listaProdutosOrdenados = new List<Produto>();

        /// <summary>
        /// Leaves both dates at DateTime's default, so DataDe and DataAte must be set before
        /// generating records.
        /// </summary>
        public REGISTRO_75()
        {

        }

        public REGISTRO_75(DateTime aDataDe, DateTime aDataAte)
        {
            this.dataDe = aDataDe;
            this.dataAte = aDataAte;
        }

        public DateTime DataDe
        {
            get { return this.dataDe; }
            set { dataDe = value; }
        }

        public DateTime DataAte
        {
            get { return this.dataAte; }
            set { dataAte = value; }
        }

        #endregion


        private decimal getBaseSubstICMS(string codBarra, decimal aliqICMS)
        {
            try
            {
                // Sale price from CDPRODUTOS for the code, raised by the ICMS rate: price 10.00 at
                // 18 percent gives 10.00 + 1.80 = 11.80.
                decimal precoVenda =
                    Global.db.
                        SQL(" SELECT PRECOVEND FROM CDPRODUTOS WHERE CODBARRA=" +
                        Global.dbu.QuotedStr(codBarra)).ToDecimal();

                decimal retorno = precoVenda + (precoVenda * aliqICMS / 100);

                return retorno;

            }
            catch
            {
                // Any failure yields 0 instead of aborting the line.
                return 0;
            }
        }

        private decimal getReducaoICMS(string codCST)
        {
            try
            {
                // The reduction percentage is looked up by the tax situation code in
                // CDTRIBUTACAO.SITTRIB; any failure gives a zero reduction.
                string sql = " SELECT PERCREDUC FROM CDTRIBUTACAO WHERE SITTRIB=" +
                        Global.dbu.QuotedStr(codCST);

                decimal retorno =
                    Global.db.
                        SQL(sql).ToDecimal();

                return retorno;

            }
            catch
            {
                return 0;
            }
        }

        private bool codificaLinha(out string linha)
        {
            try
            {
                bool retorno = false;
                TextLayout.Template template = new TextLayout.Template();

                // The template file sits in SINTEGRA.PathBIN; when it is missing the method
                // returns false and the message itself becomes the line.
                template.NomeArquivo = SINTEGRA.PathBIN + "R75.bin";

                if (System.IO.File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(R75);
                    retorno = true;
                }
                else
                {
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";
                }


                return retorno;
            }
            catch (Exception ex)
            {
                // On an exception the out line still carries a message, so callers always have
                // text to add.
                linha = "Houve uma falha ao codificar o registro 75!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        private bool preencheDados(Produto produto)
        {
            try
            {
                // A fresh struct keeps values from the previous product from carrying over.
                R75 = new stcR75();

                R75.Tipo = "75";
                R75.DataInicial = produto.Validacao.DataInicial;
                R75.DataFinal = produto.Validacao.DataFinal;
                R75.CodProduto = produto.CodProduto;
                R75.CodNCM = produto.CodNCM;
                R75.Descricao = produto.Descricao;
                R75.Unidade = produto.Unidade;
                R75.AliqICMS = produto.AliqICMS;
                R75.AliqIPI = produto.AliqIPI;
                // Two lookups per product: the reduction comes from the CST, and the substitution
                // base from the sale price of the product code, which the queries fill from
                // CODBARRA.
                R75.ReducaoBaseICMS = getReducaoICMS(produto.CST);
                R75.BaseICMSST = getBaseSubstICMS(produto.CodProduto, produto.AliqICMS);

                return true;
            }
            catch (Exception ex)
            {
                string strMsg = "Houve uma falha ao preencher o registro 75!";

                Global.log.Save(strMsg + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }
        
        public override bool geraRegistros(out List<string> registro)
        {
            // The list is created before the try, so the caller gets a list even when an exception
            // ends the run.
            registro = new List<string>();

            try
            {
                bool retorno = true;

                // Rebuilds both static lists from the database; an exception rethrown by
                // OrdenaProdutos lands in the catch below.
                PreencherLista();

                int regs = listaProdutosOrdenados.Count;
                
                // The progress bar is sized to the merged entry count and advanced once per entry.
                SINTEGRA.setProgress(SINTEGRA.progressRegistro, regs);
                
                for (int i = 0; i < regs; i++)
                {
                    Produto produto = listaProdutosOrdenados[i];

                    if (preencheDados(produto))
                    {
                        string linha = "";

                        // &= keeps the overall result false once any line fails, while the loop
                        // still yields one line per entry, either encoded text or an error
                        // message.
                        retorno &= codificaLinha(out linha);

                        registro.Add(linha);
                    }
                    else
                    {
                        registro.Add("Ocorreu uma falha ao gerar o registro 75!");
                        retorno = false;
                    }

                    SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                }

                return retorno;
            }
            catch (Exception ex)
            {
                string strMsg = "Houve uma falha ao gerar o registro 75.";
                Global.log.Save(strMsg + "\nSrc:" + ex.Source, ex);

                registro.Add(strMsg);

                return false;
            }
        }

        private void PreencherLista()
        {
            // Clears the shared raw list so rows from an earlier run are not counted again.
            listaProdutos.Clear();

            // Each source is added only when its SINTEGRA flag is on; source order does not change
            // the output, because OrdenaProdutos groups and sorts on every attribute, and
            // identical rows from two sources fold into one group.
            if (SINTEGRA.adicionaProdutosECFItem == true)
            {
                AdicionarProdutosECFItem();
            }
            if (SINTEGRA.adicionaProdutosECFResumo == true)
            {
                AdicionarProdutosECFResumo();
            }
            if (SINTEGRA.adicionaProdutosNF == true)
            {
                AdicionarProdutosNF();
            }
            if (SINTEGRA.adicionaProdutosNFVC == true)
            {
                AdicionarProdutosNFVC();
            }

            OrdenaProdutos();
        }


        private void OrdenaProdutos()
        {
            try
            {
                // Rows sharing code, NCM, description, unit, rates, CST and date collapse into one
                // group; groups come out by product code, then date, then the other fields, which
                // is the order the walk below depends on.
                var grupos = from p in listaProdutos
                          group p by new
                                         {
                                             p.CodProduto,
                                             p.CodNCM,
                                             p.Descricao,
                                             p.Unidade,
                                             p.AliqICMS,
                                             p.AliqIPI,
                                             p.CST,
                                             p.DataEmissao
                                         } into g
                          orderby
                          g.Key.CodProduto,
                          g.Key.DataEmissao,
                          g.Key.Descricao,
                          g.Key.Unidade,
                          g.Key.CodNCM,
                          g.Key.CST,
                          g.Key.AliqICMS,
                          g.Key.AliqIPI
                          select g;

               // The aux variables carry the previous group's values; starting empty makes the
               // first group with a non-empty code count as a new product.
               string auxCodProduto = "";
               string auxCodNCM = "";
               string auxDescricao = "";
               string auxUnidade = "";
               decimal auxAliqICMS = 0;
               decimal auxAliqIPI = 0;
               string auxCST = "";
               DateTime auxDataInicial = new DateTime();
               DateTime auxDataFinal = new DateTime();
               
               // Index of the entry currently being extended, which is the last one added.
               int i = 0;
               
               List<Produto> produtosOrdenados = new List<Produto>();

                // Example for a period from day 1 to 31: product A at 18 percent on days 3 and 10
                // and at 12 percent on day 15 gives A/18 from 1 to 10 and A/12 from 11 to 31,
                // since day 10 extends the first entry, the rate change opens the next range, and
                // the last range is closed at the period end.
                foreach (var item in grupos)
                {
                    var codProduto = item.Key.CodProduto;
                    var codNCM = item.Key.CodNCM;
                    var Descricao = item.Key.Descricao;
                    var Unidade = item.Key.Unidade;
                    var aliqICMS = item.Key.AliqICMS;
                    var aliqIPI = item.Key.AliqIPI;
                    var CST = item.Key.CST;

                    var dataInicial = item.Key.DataEmissao;
                    var dataFinal= item.Key.DataEmissao;

                    bool novoProduto = false;

                    #region TRATA DIFERENÇAS DE VALORES

                    // A new product code starts a new product; a change of any other attribute
                    // within the same product starts a new validity range.
                    if (codProduto != auxCodProduto)
                    {
                        novoProduto = true;
                    }

                    bool condicao = false;

                    condicao |= novoProduto;
                    condicao |= (codNCM != auxCodNCM);
                    condicao |= (Descricao != auxDescricao);
                    condicao |= (Unidade != auxUnidade);
                    condicao |= (aliqICMS != auxAliqICMS);
                    condicao |= (aliqIPI != auxAliqIPI);
                    condicao |= (CST != auxCST);

                    #endregion

                    if (condicao)
                    {
                        Produto novoItem = new Produto();

                        novoItem.CodProduto = codProduto;
                        novoItem.CodNCM = codNCM;
                        novoItem.Descricao = Descricao;
                        novoItem.Unidade = Unidade;
                        novoItem.AliqICMS = aliqICMS;
                        novoItem.AliqIPI = aliqIPI;
                        novoItem.CST = CST;

                        if (!novoProduto)
                        {
                           // Same product with changed attributes: the range starts the day after
                           // the previous group's end, capped at DataAte, so a previous end of day
                           // 10 gives a start on day 11.
                           dataInicial = auxDataFinal.AddDays(1);
                            dataInicial = dataInicial > DataAte ? DataAte : dataInicial;

                            // The entry is added only if the current entry ends before that start;
                            // otherwise this group is dropped and the current range stands.
                            DateTime vencimento = produtosOrdenados[i].Validacao.DataFinal;
                            // verifica se a data inicial e maior que o vencimento do ultimo produto existente
                            condicao = (vencimento < dataInicial);
                        }
                        else
                        {
                            // The first range of each new product begins at dataDe.
                            dataInicial = dataDe;
                            // atualiza a data final do produto atual com a data final da produção (evita que datas não cobertas, entrem incorretamente no ultimo item)
                            if (produtosOrdenados.Count > 0)
                            {
                                produtosOrdenados[i].Validacao.DataFinal = dataAte;
                            }
                        }

                        if (condicao)
                        {
                            novoItem.Validacao.DataInicial = dataInicial;

                            // The end is the group's emission date, never before the start and
                            // never after DataAte: start 11 with a date of 9 gives 11.
                            dataFinal = dataFinal < dataInicial ? dataInicial : dataFinal;
                            dataFinal = dataFinal > DataAte ? DataAte : dataFinal;
                            novoItem.Validacao.DataFinal = dataFinal;

                            produtosOrdenados.Add(novoItem);

                            i = produtosOrdenados.Count - 1;
                        }
                    }
                    else
                    {
                        // Busca o item da lista atualizada, compara a proxima data, se maior, atualiza a data
                        if (produtosOrdenados.Count > 0)
                        {
                            // A later date with unchanged attributes pushes the current entry's
                            // end out to that date.
                            DateTime maiorData = produtosOrdenados[i].Validacao.DataFinal;

                            dataFinal = dataFinal < maiorData ? maiorData : dataFinal;

                            produtosOrdenados[i].Validacao.DataFinal = dataFinal;
                        }
                    }

                    

                    auxCodProduto = codProduto;
                    auxCodNCM = codNCM;
                    auxDescricao = Descricao;
                    auxUnidade = Unidade;
                    auxAliqICMS = aliqICMS;
                    auxAliqIPI = aliqIPI;
                    auxCST = CST;

                    // The aux dates come from this group even when it was dropped, so the next
                    // change starts from this group's date.
                    auxDataInicial = dataInicial;
                    auxDataFinal = dataFinal;
                    
                }

                // The very last entry is closed at dataAte.
                if (produtosOrdenados.Count > 0)
                {
                    produtosOrdenados[i].Validacao.DataFinal = dataAte;
                }


                // The static list is replaced only after the walk, so an exception leaves the
                // previous run's list in place.
                listaProdutosOrdenados = produtosOrdenados;
                
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha ao ordenar o registro 75!\nSrc:" + ex.Source, ex);

                // Rethrown after logging, so geraRegistros reports the failure instead of encoding
                // a stale list.
                throw;
            }

        }


        /// <summary>
        /// Public, so callers may append rows outside PreencherLista; the next PreencherLista
        /// clears them.
        /// </summary>
        public void AdicionarProdutosECFItem()
        {
            System.Data.DataSet dsProduto =
                getDataSet(enmTipoDataSet.ECF_ITEM);

            adicionaProdutos(dsProduto);
        }


        public void AdicionarProdutosECFResumo()
        {
            System.Data.DataSet dsProduto =
                getDataSet(enmTipoDataSet.ECF_RESUMO);

            adicionaProdutos(dsProduto);
        }

        /// <summary>
        /// Inbound and outbound invoice items are both added under the same flag.
        /// </summary>
        private void AdicionarProdutosNF()
        {
            System.Data.DataSet dsProduto =
                getDataSet(enmTipoDataSet.NOTA_ENTRADA);

            adicionaProdutos(dsProduto);

            dsProduto = getDataSet(enmTipoDataSet.NOTA_SAIDA);

            adicionaProdutos(dsProduto);
        }

        private void AdicionarProdutosNFVC()
        {
            System.Data.DataSet dsProduto =
                getDataSet(enmTipoDataSet.NOTA_CONSUMIDOR);

            adicionaProdutos(dsProduto);
        }


        private System.Data.DataSet getDataSet(enmTipoDataSet tipoDataSet)
        {
            return getDataSet(tipoDataSet, true);
        }

        private System.Data.DataSet getDataSet(enmTipoDataSet tipoDataSet, bool cancelados)
        {
            string sql = "";

            // Every branch aliases its columns to the names adicionaProdutos reads, so the sources
            // are interchangeable.
            switch (tipoDataSet)
            {
                case enmTipoDataSet.ECF_ITEM:

                    #region ECF COM ITENS

                    // Coupons dated in the range, one row per distinct item attribute set per day,
                    // with cancelled items included.
                    sql =
                                        " SELECT C.DTEMISSAO AS DataEmissao, " +

            " I.CODBARRA AS CodProduto, I.DESCRICAO AS Descricao, I.UNIDADE AS Unidade, " +

            " I.PERCICMS AS AliqICMS, I.PERCIPI AS AliqIPI, I.CODNCM AS CodNCM, I.SITTRIB AS CST" +

            " FROM ECFCUPOM C " +
            " INNER JOIN CDECFS E ON (E.IDECF=C.IDECF) " +
            " INNER JOIN VDAPDV V ON (C.IDREF=v.IDVDAPDV) " +
            " INNER JOIN VDAPDVITEM I ON (V.IDVDAPDV=I.IDVDAPDV) " +

            " WHERE C.DTEMISSAO " +
            " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataDe)) +
            " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataAte)) +

            " GROUP BY I.CODBARRA, I.DESCRICAO, I.UNIDADE, I.PERCICMS, I.PERCIPI, I.CODNCM, I.SITTRIB, C.DTEMISSAO " +
            " ORDER BY I.CODBARRA, C.DTEMISSAO ";
                    #endregion

                    break;

                case enmTipoDataSet.ECF_RESUMO:

                    #region ECF COM RESUMO DE ITENS NÃO CANCELADOS

                    // Same as the ECF item query, except that items and sales marked cancelled
                    // with S are left out.
                    sql =
                        " SELECT C.DTEMISSAO AS DataEmissao, " +

            " I.CODBARRA AS CodProduto, I.DESCRICAO AS Descricao, I.UNIDADE AS Unidade, " +

            " I.PERCICMS AS AliqICMS, I.PERCIPI AS AliqIPI, I.CODNCM AS CodNCM, I.SITTRIB AS CST" +

            " FROM ECFCUPOM C " +
            " INNER JOIN CDECFS E ON (E.IDECF=C.IDECF) " +
            " INNER JOIN VDAPDV V ON (C.IDREF=v.IDVDAPDV) " +
            " INNER JOIN VDAPDVITEM I ON (V.IDVDAPDV=I.IDVDAPDV) " +

            " WHERE C.DTEMISSAO " +
            " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataDe)) +
            " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataAte)) +

            " AND I.CANCELADO<>'S' AND V.CANCELADO<>'S' " +

            " GROUP BY I.CODBARRA, I.DESCRICAO, I.UNIDADE, I.PERCICMS, I.PERCIPI, I.CODNCM, I.SITTRIB, C.DTEMISSAO " +
            " ORDER BY I.CODBARRA, C.DTEMISSAO ";
                    #endregion

                    break;

                case enmTipoDataSet.NOTA_ENTRADA:

                    #region NF DE ENTRADA

                    // Inbound items are dated by entry date; items whose code is not in CDPRODUTOS
                    // are left out, while IPI comes through a LEFT JOIN, so items without a
                    // classification still appear.
                    sql =
                        " SELECT IT.ALIQICMS AS AliqICMS, A.PERCIPI AS AliqIPI, " +
                        " IT.CODNCM AS CodNCM, IT.CODBARRA AS CodProduto, " +
                        " IT.SITTRIB AS CST, ENT.DTENTRADA AS DataEmissao, " +
                        " IT.DESCRNF AS Descricao, IT.UNIDADE AS Unidade " +
                        " FROM NFENTRADAITEM IT " +
                        " INNER JOIN NFENTRADA ENT ON (IT.IDENF=ENT.IDENF) " +
                        " INNER JOIN CDPRODUTOS P ON (IT.CODBARRA=P.CODBARRA) " +
                        " LEFT JOIN CDCLASSIFICACAO A ON (A.CODCLASIPI=P.CODCLASIPI) " +
                        " WHERE ENT.DTENTRADA " +
                        " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataDe)) +
                        " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataAte)) +
                        "";

                    #endregion

                    break;

                case enmTipoDataSet.NOTA_SAIDA:

                    #region NF DE SAIDA 

                    // Only invoices with PED other than S; the consumer branch takes PED equal to
                    // S, so together the two split NFFAT.
                    sql =
                        " SELECT IT.ALIQICMS AS AliqICMS, IT.ALIQIPI AS AliqIPI, " +
                        " IT.CODNCM AS CodNCM, IT.CODBARRA AS CodProduto, " +
                        " IT.SITTRIB AS CST, FAT.DTEMISSAO AS DataEmissao, " +
                        " IT.DESCRICAO AS Descricao, IT.UNIDADE AS Unidade " +
                        " FROM NFFATITEM IT " +
                        " INNER JOIN NFFAT FAT ON (IT.IDNFFAT=FAT.IDNFFAT) " +
                        " WHERE FAT.DTEMISSAO " +
                        " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataDe)) +
                        " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataAte)) +
                        " AND FAT.PED<>'S' ";
                    #endregion

                    break;

                case enmTipoDataSet.NOTA_CONSUMIDOR:

                    #region NF CONSUMIDOR 

                    sql =
                        " SELECT IT.ALIQICMS AS AliqICMS, IT.ALIQIPI AS AliqIPI, " +
                        " IT.CODNCM AS CodNCM, IT.CODBARRA AS CodProduto, " +
                        " IT.SITTRIB AS CST, FAT.DTEMISSAO AS DataEmissao, " +
                        " IT.DESCRICAO AS Descricao, IT.UNIDADE AS Unidade " +
                        " FROM NFFATITEM IT " +
                        " INNER JOIN NFFAT FAT ON (IT.IDNFFAT=FAT.IDNFFAT) " +
                        " WHERE FAT.DTEMISSAO " +
                        " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataDe)) +
                        " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Date, dataAte)) +
                        " AND FAT.PED='S' ";

                    #endregion

                    break;

            }


            return Global.db.AsDataset(sql);
        }

        private bool adicionaProdutos(System.Data.DataSet dsProduto)
        {
            try
            {
                // Only the first table is read; an empty result adds nothing and still returns
                // true.
                if (dsProduto.Tables.Count > 0 && dsProduto.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsProduto.Tables[0].Rows.Count; i++)
                    {
                        Produto produto = new Produto();

                        produto.CodProduto = Draberix.Class.ConvertValue.ToString("CodProduto", i, dsProduto);
                        produto.CodNCM = Draberix.Class.ConvertValue.ToString("CodNCM", i, dsProduto);
                        produto.Descricao = Draberix.Class.ConvertValue.ToString("Descricao", i, dsProduto);
                        produto.Unidade = Draberix.Class.ConvertValue.ToString("Unidade", i, dsProduto);
                        produto.AliqICMS = Draberix.Class.ConvertValue.ToDecimal("AliqICMS", i, dsProduto);
                        produto.AliqIPI = Draberix.Class.ConvertValue.ToDecimal("AliqIPI", i, dsProduto);
                        produto.CST = Draberix.Class.ConvertValue.ToString("CST", i, dsProduto);
                        // The emission date is kept per row so OrdenaProdutos can build validity
                        // ranges from it.
                        produto.DataEmissao = Draberix.Class.ConvertValue.ToDateTime("DataEmissao", i, dsProduto);
                        
                        listaProdutos.Add(produto);
                    }
                }
                return true;
            }
            catch
            {
                // On an exception, rows read so far stay in listaProdutos and false is returned.
                return false;
            }

        }

        private bool adicionaProduto(Produto produto)
        {
            listaProdutos.Add(produto);
            return true;
        }
    }
}
