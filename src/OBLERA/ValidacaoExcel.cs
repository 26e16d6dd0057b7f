/*
 * Loads product rows from a spreadsheet and checks them against the database products linked to
 * the supplier in CodFornecedor. RecebeListaProdutos fills ProdutosImportados, and ValidarProdutos
 * then reads that list, so it must run after it. ValidarProdutos marks matched rows as existing
 * and sorts them into lists of existing, changed, first-seen and label products. lstInicial and
 * lstEtiqueta keep their contents across validations, while the existing and changed lists are
 * rebuilt on each run. The supplier code and the label name are stored in XML files beside the
 * running assembly.
 */
using Draberix.Framework.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
namespace Draberix.Arquivos.OBLERA {
    public class ValidacaoExcel {
        #region Variaveis
        /// <summary>
        /// Raw result of the last database query; VerificarSeProdutoExisteNoDBSOLUS reads its
        /// columns by position, so the column order of the SELECT must stay as it is.
        /// </summary>
        public DataSet dsProdutosDBSOLUS;
        private ArquivoExcel arquivoExcel;
        private List<Produtos> produtosDBSOLUS;
        public BindingList<ProdutoExcel> bind { get; set; }
        #endregion
        #region Propriedades
        public List<ProdutoExcel> ProdutosImportados { get; set; }
        /// <summary>
        /// lstProdUpdate and lstProdExistentes are cleared on every validation, while lstInicial
        /// and lstEtiqueta are never cleared in this class.
        /// </summary>
        public List<ProdutoExcel> lstProdUpdate = new List<ProdutoExcel>();
        public List<ProdutoExcel> lstProdExistentes = new List<ProdutoExcel>();
        public List<ProdutoExcel> lstInicial = new List<ProdutoExcel>();
        public List<ProdutoExcel> lstEtiqueta = new List<ProdutoExcel>();
        public DataSet dsPlanilha { get; set; }
        public int CodFornecedor { get; set; }
        public string NomeEtiqueta { get; set; }
        public string ArquivoCodFornecedor { get; set; }
        public string ArquivoNomeEtiqueta { get; set; }
        #endregion
        #region Construtor
        public ValidacaoExcel() {
            arquivoExcel = new ArquivoExcel(Global.db, Global.CodUser);
        }
        #endregion
        #region Metodos Públicos
        /// <summary>
        /// Retorna uma lista de Produtos a partir de XLS Global da Integração da Pasta de Vendas
        /// </summary>
        /// <param name="nomeArquivo">Nome do arquivo</param>
        /// <returns>Lista de Produtos</returns>
        public List<ProdutoExcel> RecebeListaProdutos(string nomeArquivo, enmTipoEmpresa tipoEmpresa, bool somenteFluxo, out string msgErro) {
            // Reseta a lista de produtos que irão ser salvos no banco
            ProdutosImportados = new List<ProdutoExcel>();
            // A null msgErro means the sheet was read; otherwise the method returns the empty list
            // created above, not null.
            dsPlanilha = arquivoExcel.RetornaDataSetDePastaVendas(nomeArquivo, tipoEmpresa, somenteFluxo, out msgErro);
            if (msgErro == null) {
                ProdutosImportados = arquivoExcel.RetornaListaProdutos(dsPlanilha);
            }
            return ProdutosImportados;
        }

        /// <summary>
        /// Always returns true, and CodFornecedor must be set first because the query filters on
        /// it.
        /// </summary>
        public bool ValidarProdutos() {
            produtosDBSOLUS = RecuperaListaProdutosDBSOLUS();
            VerificarSeProdutoExisteNoDBSOLUS();
            return true;
        }

        public Solus.Prod PreencherProd(ProdutoExcel pe) {
            Draberix.Solus.Prod produtoBanco = new Solus.Prod();

            Solus.ProdutoFornecedor pf = new Draberix.Solus.ProdutoFornecedor();
            pf.CodFornecedor = CodFornecedor;
            pf.CodProduto = pe.Artigo;
            produtoBanco.ProdForns.Add(pf);

            // For example, "Arroz", "X" and "1kg" give "Arroz X 1kg" (11 characters), which fits
            // both limits. A 50-character text fits Descricao but not DescricaoPDV, which then
            // gets pe.Nome untrimmed and uncut.
            string descricao = pe.Nome.Trim() + " " + pe.Marca.Trim() + " " + pe.Formato.Trim();

            if (descricao.Length < 60)
                produtoBanco.Descricao = descricao;
            else
                produtoBanco.Descricao = pe.Nome;

            if (descricao.Length < 40)
                produtoBanco.DescricaoPDV = descricao;
            else
                produtoBanco.DescricaoPDV = pe.Nome;

            produtoBanco.Custo = pe.VlrCustoUnidade;
            produtoBanco.VlrVenda = pe.VlrSeco;
            produtoBanco.CodBarra = pe.EAN;
            produtoBanco.TipoProduto = 1;
            produtoBanco.QtdeEmbalagem = 1;

            return produtoBanco;
        }

        public List<Produtos> RecuperaListaProdutosDBSOLUS() {
            List<Produtos> produtosDBSOLUS = new List<Produtos>();

            // The WHERE test on PF.CODBARRA drops products with no supplier link, so the first
            // join works as an inner join. The CDALTERNATIVO join gives one row per alternative
            // barcode, so a product can appear in several rows; DISTINCT removes only rows that
            // are fully identical.
            dsProdutosDBSOLUS = Global.db.AsDataset("SELECT DISTINCT " +
                "P.CODBARRA, " +
                "P.DESCRICAO, " +
                "P.UNIDADE, " +
                "PF.CODFORN, " +
                "PF.CODPRODFORN, " +
                "A.BARRA, " +
                "P.PRECOVEND, " +
                "P.INATIVO FROM CDPRODUTOS P " +
                "LEFT JOIN PRODFORN PF ON P.CODBARRA = PF.CODBARRA  " +
                "LEFT JOIN CDALTERNATIVO A ON A.CODBARRA = P.CODBARRA  " +
                "WHERE " +
                "P.CODBARRA = PF.CODBARRA AND " +
                "PF.CODFORN = " + CodFornecedor + " AND " +
                "PF.CODPRODFORN IS NOT NULL AND " +
                "PF.CODPRODFORN != '' ORDER BY P.CODBARRA");

            foreach (DataRow dr in this.dsProdutosDBSOLUS.Tables[0].Rows) {
                Produtos prodDbSolus = new Produtos();
                prodDbSolus.DataRowToObject(dr);
                produtosDBSOLUS.Add(prodDbSolus);
            }
            return produtosDBSOLUS;
        }

        public void SalvarFornecedorXML(int codFornecedor) {
            // The save and load methods build the same path, so both use one file in the
            // assembly's folder.
            ArquivoCodFornecedor = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ArquivoCodFornecedor += "\\CodForn.xml";
            XmlFileHelper.TrySerialize(ArquivoCodFornecedor, typeof(int), codFornecedor);
        }

        public int RecuperarFornecedorXML() {
            ArquivoCodFornecedor = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ArquivoCodFornecedor += "\\CodForn.xml";
            // If TryDeserialize yields null, Convert.ToInt32 returns 0.
            return System.Convert.ToInt32(XmlFileHelper.TryDeserialize(ArquivoCodFornecedor, typeof(int)));
        }

        public void SalvarEtiquetaXML(string nomeEtiqueta) {
            ArquivoNomeEtiqueta = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ArquivoNomeEtiqueta += "\\Etiqueta_Dia.xml";
            XmlFileHelper.TrySerialize(ArquivoNomeEtiqueta, typeof(string), nomeEtiqueta);
        }

        public string RecuperarEtiquetaXML() {
            ArquivoNomeEtiqueta = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ArquivoNomeEtiqueta += "\\Etiqueta_Dia.xml";
            return System.Convert.ToString(XmlFileHelper.TryDeserialize(ArquivoNomeEtiqueta, typeof(string)));
        }
        #endregion
        #region Métodos Privados

        private void VerificarSeProdutoExisteNoDBSOLUS() {
            var qtdInicial = 0;
            ProdutoExcel pe;

            #region Produtos Inexistentes
            // Only rows still marked Inexistente are searched. When the database has several rows
            // for one supplier code, the later rows match a second spreadsheet row with that
            // Artigo, if there is one, and not the row already matched.
            foreach (var p in produtosDBSOLUS) {
                pe = ProdutosImportados.Find(x => x.Artigo == p.CodProdForn && x.Stats == ProdutoExcelStats.Inexistente);

                if (pe != null)
                    DefineExistente(pe, p);
            }
            #endregion

            // The count is taken before the loop, so the first run fills lstInicial with no
            // labels. For example, if the first run finds A and B, lstInicial holds {A, B} and
            // lstEtiqueta stays empty. If a later run finds A, B and C, only C is added to both
            // lists.
            qtdInicial = lstInicial.Count;
            lstProdExistentes.Clear();
            lstProdUpdate.Clear();

            #region Produtos Existentes
            foreach (ProdutoExcel produto in ProdutosImportados) {
                if (produto.Stats == ProdutoExcelStats.Existente) {
                    lstProdExistentes.Add(produto);

                    // On the first run the Artigo is not checked, so a spreadsheet that repeats an
                    // Artigo adds it twice.
                    if (qtdInicial == 0) {
                        lstInicial.Add(produto);
                    } else {
                        if (lstInicial.FindIndex(delegate (ProdutoExcel p) { return p.Artigo == produto.Artigo; }) == -1) {
                            lstInicial.Add(produto);
                            lstEtiqueta.Add(produto);
                        }
                    }
                }
            }
            #endregion

            #region DataBase
            foreach (DataRow dr in dsProdutosDBSOLUS.Tables[0].Rows) {
                // Column 4 is CODPRODFORN, 6 is PRECOVEND, 0 is CODBARRA and 5 is the alternative
                // BARRA. Because && binds tighter than ||, a row counts as changed when the price
                // differs, or when the EAN matches neither barcode. For example, a VlrSeco of 5.00
                // against a PRECOVEND of 4.50 marks the product as changed.
                var produtoAlterado = lstProdExistentes.Find(x => x.Artigo == dr.ItemArray[4].ToString() && (x.VlrSeco != Draberix.Class.ConvertValue.ToDecimal(dr.ItemArray[6]) || x.EAN != dr.ItemArray[0].ToString() && x.EAN != dr.ItemArray[5].ToString()));
                if (produtoAlterado != null) {
                    // One product can be added here once for each of its database rows, but the
                    // check below keeps it once in lstEtiqueta.
                    lstProdUpdate.Add(produtoAlterado);
                    if (lstEtiqueta.FindIndex(delegate (ProdutoExcel p) { return p.Artigo == produtoAlterado.Artigo; }) == -1) lstEtiqueta.Add(produtoAlterado);
                }
            }
            #endregion
        }

        /// <summary>
        /// Both branches set the status to Existente, and Inativo is only ever set to true here,
        /// never reset to false.
        /// </summary>
        private void DefineExistente(ProdutoExcel p, Produtos prodBd) {
            if (prodBd.Inativo) {
                p.Stats = ProdutoExcelStats.Existente;
                p.Inativo = true;
            } else
                p.Stats = ProdutoExcelStats.Existente;
        }

        #endregion
    }
}
