/*
 * Holds one package row linking a package barcode to a product barcode and the unit count it
 * contains, plus change date and time. The constructor sets empty or zero values, and Assign
 * overwrites all five values from another instance.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class CDEMBALAGENS
    {
        private string codbarra_embal;
        private string codbarra_prod;
        private decimal qtde;
        private DateTime dtalter;
        private DateTime hralter;

        /// <summary>
        /// Strings start empty rather than null; both DateTime values equal DateTime.MinValue.
        /// </summary>
        public CDEMBALAGENS()
        {
            CODBARRA_EMBAL = "";
            CODBARRA_PROD = "";
            QTDE = 0;
            DTALTER = new DateTime();
            HRALTER = new DateTime();
        }

        public string CODBARRA_EMBAL
        {
            set { codbarra_embal = value; }
            get { return codbarra_embal; }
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
        /// Replaces every property of this instance with tb's values; passing null throws
        /// NullReferenceException.
        /// </summary>
        public void Assign(CDEMBALAGENS tb)
        {
            CODBARRA_EMBAL = tb.CODBARRA_EMBAL;
            CODBARRA_PROD = tb.CODBARRA_PROD;
            QTDE = tb.QTDE;
            DTALTER = tb.DTALTER;
            HRALTER = tb.HRALTER;
        }
    }
}
