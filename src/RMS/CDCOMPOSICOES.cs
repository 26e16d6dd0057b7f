/*
 * Holds one kit component row: a component code linked to a product code, with quantity, cost,
 * discount, subtotal and separate change date and time values. The constructor fills every field
 * with an empty or zero value, callers then set properties, and Assign copies all eight values
 * from another instance.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class CDCOMPOSICOES
    {
        private string codbarra_comp;
        private string codbarra_prod;
        private decimal qtde;
        private decimal preco_custo;
        private decimal perc_desc;
        private decimal subtotal;
        private DateTime dtalter;
        private DateTime hralter;

        /// <summary>
        /// Codes start as empty strings rather than null, so they can be read straight away; both
        /// DateTime values equal DateTime.MinValue.
        /// </summary>
        public CDCOMPOSICOES()
        {
            CODBARRA_COMP = "";
            CODBARRA_PROD = "";
            QTDE = 0;
            PRECOCUSTO = 0;
            PERC_DESC = 0;
            SUBTOTAL = 0;
            DTALTER = new DateTime();
            HRALTER = new DateTime();
        }

        public string CODBARRA_COMP
        {
            set { codbarra_comp = value; }
            get { return codbarra_comp; }
        }

        public string CODBARRA_PROD
        {
            set { codbarra_prod = value; }
            get { return codbarra_prod; }
        }

        public decimal QTDE
        {
            set { qtde = value; }
            get { return qtde; }
        }

        public decimal PRECOCUSTO
        {
            set { preco_custo = value; }
            get { return preco_custo; }
        }

        public decimal PERC_DESC
        {
            set { perc_desc = value; }
            get { return perc_desc; }
        }

        /// <summary>
        /// SUBTOTAL is stored exactly as assigned; nothing in this class derives it from QTDE,
        /// PRECOCUSTO or PERC_DESC.
        /// </summary>
        public decimal SUBTOTAL
        {
            set { subtotal = value; }
            get { return subtotal; }
        }

        public DateTime DTALTER
        {
            set { dtalter = value; }
            get { return dtalter; }
        }

        public DateTime HRALTER
        {
            set { hralter = value; }
            get { return hralter; }
        }

        /// <summary>
        /// Goes through the setters and overwrites every value; a null tb throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void Assign(CDCOMPOSICOES tb)
        {
            CODBARRA_COMP = tb.CODBARRA_COMP;
            CODBARRA_PROD = tb.CODBARRA_PROD;
            QTDE = tb.QTDE;
            PRECOCUSTO = tb.PRECOCUSTO;
            PERC_DESC = tb.PERC_DESC;
            SUBTOTAL = tb.SUBTOTAL;
            DTALTER = tb.DTALTER;
            HRALTER = tb.HRALTER;
        }
    }
}
