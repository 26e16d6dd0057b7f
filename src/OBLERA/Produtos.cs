/*
 * Fills the inherited barcode, description and unit, plus supplier code, supplier product code,
 * alternative barcode and inactive flag, from a single DataRow. The row must contain all seven
 * columns it reads.
 */
using System.Data;
using Draberix.Class;
using Draberix.Solus;

namespace Draberix.Arquivos.OBLERA
{
    public class Produtos : Prod
    {
        public Produtos()
        {

        }

        public int CodForn { get; set; }

        public string CodProdForn { get; set; }

        public string CodAlternativo { get; set; }

        public bool Inativo { get; set; }

        /// <summary>
        /// Converte um DataRow em uma entidade.
        /// </summary>
        public void DataRowToObject(DataRow dr)
        {

            // Each property is set only when the column's text is non-empty. A DBNull or empty
            // column leaves the current value in place, since DBNull.ToString() gives an empty
            // string.
            if (!string.IsNullOrEmpty(dr["CODBARRA"].ToString()))
            {
                this.CodBarra = dr["CODBARRA"].ToString();
            }
            if (!string.IsNullOrEmpty(dr["DESCRICAO"].ToString()))
            {
                this.Descricao = dr["DESCRICAO"].ToString();
            }
            if (!string.IsNullOrEmpty(dr["UNIDADE"].ToString()))
            {
                this.Unidade = dr["UNIDADE"].ToString();
            }
            if (!string.IsNullOrEmpty(dr["CODFORN"].ToString()))
            {
                // Throws FormatException when the text is not an integer.
                this.CodForn = System.Convert.ToInt32(dr["CODFORN"].ToString());
            }
            if (!string.IsNullOrEmpty(dr["CODPRODFORN"].ToString()))
            {
                this.CodProdForn = dr["CODPRODFORN"].ToString();
            }
            if (!string.IsNullOrEmpty(dr["BARRA"].ToString()))
            {
                this.CodAlternativo = dr["BARRA"].ToString();
            }
            if (!string.IsNullOrEmpty(dr["INATIVO"].ToString()))
            {
                // Only an exact "S" marks the product inactive. Any other non-empty text sets
                // false.
                this.Inativo = dr["INATIVO"].ToString().Equals("S");
            }
        }
    }
}
