using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Draberix.Framework.Core;

namespace Draberix.Arquivos.OBLERA
{
    public class ProdutoExcel
    {
        /// <summary>
        /// Artigo do produto.
        /// </summary>
        public string Artigo { get; set; }
        /// <summary>
        /// Nome do produto.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Marca do produto.
        /// </summary>
        public string Marca { get; set; }
        /// <summary>
        /// Formato do produto.
        /// </summary>
        public string Formato { get; set; }
        /// <summary>
        /// Descrição do produto no cadastro, usada na etiqueta.
        /// </summary>
        public string _Descricao { get; set; }
        /// <summary>
        /// Descrição do produto.
        /// </summary>
        public string Descricao
        {
            get
            {
                return Nome.Trim() + " " + Marca.Trim() + " " + Formato.Trim();
            }
        }
        /// <summary>
        /// Preço seco do produto.
        /// </summary>
        public decimal VlrSeco { get; set; }
        /// <summary>
        /// Preço de custo unitário
        /// </summary>
        public decimal VlrCustoUnidade { get; set; }
        /// <summary>
        /// EAN.
        /// </summary>
        public string EAN { get; set; }
        /// <summary>
        /// Status de insert desta linha.
        /// </summary>
        public ProdutoExcelStats Stats { get; set; }
        /// <summary>
        /// Mensagens de erro do insert deste produto.
        /// </summary>
        public List<string> ErrorMessagesOnUpdate { get; set; }
        /// <summary>
        /// Código de barras do produto no cadastro, usado na etiqueta.
        /// </summary>
        public string _EAN { get; set; }
        /// <summary>
        /// Produto inativo no cadastro.
        /// </summary>
        public bool Inativo { get; set; }

        ///<summary>
        /// Construtor padrão.
        /// </summary>
        public ProdutoExcel()
        {
            this.ErrorMessagesOnUpdate = new List<string>();
        }

        /// <summary>
        /// String com as mensagens de erro.
        /// </summary>
        public string Error
        {
            get
            {
                var errorMessage = new StringBuilder();

                if (this.ErrorMessagesOnUpdate != null)
                    foreach (var m in this.ErrorMessagesOnUpdate)
                        errorMessage.Append("- ").Append(m).Append(";\n");

                return errorMessage.ToString();
            }
        }

        /// <summary>
        /// Converte um DataRow em uma entidade.
        /// </summary>
        /// <param name="data">Informações do BD.</param>
        public void DataRowToObject(DataRow data)
        {
            this.Artigo = ConvertType.ToString(data[enmColunas.Artigo.ToString()]);
            this.Nome = ConvertType.ToString(data[enmColunas.Nome.ToString()]);
            this.Marca = ConvertType.ToString(data[enmColunas.Marca.ToString()]);
            this.Formato = ConvertType.ToString(data[enmColunas.Formato.ToString()]);
            this.VlrSeco = ConvertType.ToDecimal(data["VlrSeco"], 4, RoundingRule.AwayFromZero);
            this.VlrCustoUnidade = ConvertType.ToDecimal(data["VlrCustoUnidade"], 4, RoundingRule.AwayFromZero);
            this.EAN = ConvertType.ToString(data[enmColunas.EAN.ToString()]);
            this.Stats = (ProdutoExcelStats)Convert.ToInt32(data["Stats"]);
        }
    }
}
