/*
 * Stand-in para o cadastro de produtos do ERP (Draberix.Solus, assembly ausente): o produto (Prod)
 * e o seu vínculo com o fornecedor (ProdutoFornecedor), e CadProdutos.Incluir, que grava o produto
 * em CDPRODUTOS e os vínculos em PRODFORN no banco solus do App.config e devolve o código novo.
 */
using System.Collections.Generic;
using System.Configuration;
using Draberix.Database;
using Draberix.Sql_Assistant;

namespace Draberix.Solus
{
    public class Prod
    {
        public Prod()
        {
            ProdForns = new List<ProdutoFornecedor>();
        }

        public string CodBarra { get; set; }
        public string Descricao { get; set; }
        public string DescricaoPDV { get; set; }
        public string Unidade { get; set; }
        public decimal Custo { get; set; }
        public decimal VlrVenda { get; set; }
        public int TipoProduto { get; set; }
        public decimal QtdeEmbalagem { get; set; }
        public List<ProdutoFornecedor> ProdForns { get; private set; }
    }

    public class ProdutoFornecedor
    {
        public int CodFornecedor { get; set; }

        /// <summary>Código do produto no fornecedor.</summary>
        public string CodProduto { get; set; }
    }

    public static class CadProdutos
    {
        /// <summary>Inclui o produto e os seus fornecedores; codProd fica 0 quando não grava.</summary>
        public static bool Incluir(out int codProd, Prod produto)
        {
            using (DatabaseConnection db = new DatabaseConnection(ConfigurationManager.ConnectionStrings["solus"].ConnectionString))
            {
                System.DateTime agora = db.DateTimeServer();
                SqlAssistant sa = new SqlAssistant(db, "CDPRODUTOS");
                sa.AddField("CODBARRA", produto.CodBarra);
                sa.AddField("DESCRICAO", produto.Descricao);
                sa.AddField("DESCRICAOPDV", produto.DescricaoPDV);
                sa.AddField("UNIDADE", produto.Unidade);
                sa.AddField("PRECOCUSTO", produto.Custo);
                sa.AddField("PRECOVEND", produto.VlrVenda);
                sa.AddField("TIPOPRODUTO", produto.TipoProduto);
                sa.AddField("QTDEEMBALAGEM", produto.QtdeEmbalagem);
                sa.AddField("INATIVO", "N");
                sa.AddField("DTCADAST", enmTypeDateField.Date, agora);
                sa.AddField("DTALTER", enmTypeDateField.Date, agora);
                if (!sa.Insert(out codProd, "CODPROD"))
                {
                    codProd = 0;
                    return false;
                }
                foreach (ProdutoFornecedor pf in produto.ProdForns)
                {
                    SqlAssistant vinculo = new SqlAssistant(db, "PRODFORN");
                    vinculo.AddField("CODBARRA", produto.CodBarra);
                    vinculo.AddField("CODFORN", pf.CodFornecedor);
                    vinculo.AddField("CODPRODFORN", pf.CodProduto);
                    vinculo.Insert();
                }
                return true;
            }
        }
    }
}
