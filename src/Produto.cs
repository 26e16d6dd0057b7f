/*
 * Produto holds one product's attributes as read from a sale or invoice row, and DataValidacao
 * holds the date range over which those attributes stay unchanged.
 */
using System;

namespace Draberix.Arquivos
{
    public class Produto
    {
        /// <summary>
        /// Validacao is created up front so callers can set its dates directly, without a null
        /// check.
        /// </summary>
        public Produto()
	    {
            Validacao = new DataValidacao();
	    }
        public string CodProduto { get; set; }
        public string CodNCM { get; set; }
        public string Descricao { get; set; }
        public string Unidade { get; set; }
        public decimal AliqIPI { get; set; }
        public decimal AliqICMS { get; set; }
        public decimal ReducaoBaseICMS { get; set; }
        public decimal BaseICMSST { get; set; }
        public DateTime DataEmissao { get; set; }
        public string CST { get; set; }

        public DataValidacao Validacao { get; set; }
    }

    public class DataValidacao
    {
        public DataValidacao()
        {
            
        }

        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        
    }
}
