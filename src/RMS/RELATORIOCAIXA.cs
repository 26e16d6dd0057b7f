/*
 * Holds one daily cash-register report row as properties over private fields, with no database
 * access of its own. Values are stored exactly as set and nothing is derived: the net sales total
 * is not computed from gross sales, voids, cancellations or discounts, so the caller must supply
 * it. Assign copies another report into this one.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class RELATORIOCAIXA
    {
        private Int32 pdvrc_filial;
        private String pdvrc_data;
        private Int32 pdvrc_caixa;
        private Int32 pdvrc_reducoes;
        private Int32 pdvrc_coo_ini;
        private Int32 pdvrc_coo_fim; 
        private Int32 pdvrc_clientes; 
        private Decimal pdvrc_gt_ini;
        private Decimal pdvrc_gt_fim;
        private Decimal pdvrc_venda_bruta; 
        private Decimal pdvrc_anulados;
        private Decimal pdvrc_cancelados;
        private Decimal pdvrc_descontos;
        private Decimal pdvrc_venda_liq;

        /// <summary>
        /// Defaults go through the properties, so text starts as an empty string and every counter
        /// and amount as zero.
        /// </summary>
        public RELATORIOCAIXA()
        {
            PDVRC_FILIAL = 0;
            // The report date is a string, and no format is checked here.
            PDVRC_DATA = "";
            PDVRC_CAIXA = 0;
            PDVRC_REDUCOES = 0;
            PDVRC_COO_INI = 0;
            PDVRC_COO_FIM = 0; 
            PDVRC_CLIENTES = 0; 
            PDVRC_GT_INI = Decimal.Zero;
            PDVRC_GT_FIM = Decimal.Zero;
            PDVRC_VENDA_BRUTA = Decimal.Zero; 
            PDVRC_ANULADOS = Decimal.Zero;
            PDVRC_CANCELADOS = Decimal.Zero;
            PDVRC_DESCONTOS = Decimal.Zero;
            PDVRC_VENDA_LIQ = Decimal.Zero;
        }

        public Int32 PDVRC_FILIAL
        {
            get { return pdvrc_filial; }
            set { pdvrc_filial = value; }
        }

        public String PDVRC_DATA
        {
            get { return pdvrc_data; }
            set { pdvrc_data = value; }
        }

        public Int32 PDVRC_CAIXA
        {
            get { return pdvrc_caixa; }
            set { pdvrc_caixa = value; } 
        }

        public Int32 PDVRC_REDUCOES
        {
            get { return pdvrc_reducoes; }
            set { pdvrc_reducoes = value; }
        }

        /// <summary>
        /// The starting and ending counters are independent values; the class does not check that
        /// the end is at or above the start.
        /// </summary>
        public Int32 PDVRC_COO_INI
        {
            get { return pdvrc_coo_ini; }
            set { pdvrc_coo_ini = value; }
        }

        public Int32 PDVRC_COO_FIM
        {
            get { return pdvrc_coo_fim; }
            set { pdvrc_coo_fim = value; }
        }

        public Int32 PDVRC_CLIENTES
        {
            get { return pdvrc_clientes; }
            set { pdvrc_clientes = value; }
        }

        /// <summary>
        /// The start and end totals are stored separately with no check between them, and the class
        /// computes no difference.
        /// </summary>
        public Decimal PDVRC_GT_INI
        {
            get { return pdvrc_gt_ini; }
            set { pdvrc_gt_ini = value; }
        }

        public Decimal PDVRC_GT_FIM
        {
            get { return pdvrc_gt_fim; }
            set { pdvrc_gt_fim = value; }
        }

        public Decimal PDVRC_VENDA_BRUTA
        {
            get { return pdvrc_venda_bruta; }
            set { pdvrc_venda_bruta = value; }
        }

        public Decimal PDVRC_ANULADOS
        {
            get { return pdvrc_anulados; }
            set { pdvrc_anulados = value; }
        }

        public Decimal PDVRC_CANCELADOS
        {
            get { return pdvrc_cancelados; }
            set { pdvrc_cancelados = value; }
        }

        public Decimal PDVRC_DESCONTOS
        {
            get { return pdvrc_descontos; }
            set { pdvrc_descontos = value; }
        }

        public Decimal PDVRC_VENDA_LIQ    
        {
            get { return pdvrc_venda_liq; }
            set { pdvrc_venda_liq = value; }
        } 

        /// <summary>
        /// Copies every property from tb; a null tb throws NullReferenceException before any value
        /// changes.
        /// </summary>
        public void Assign(RELATORIOCAIXA tb)
        {
            PDVRC_FILIAL = tb.PDVRC_FILIAL;
            PDVRC_DATA = tb.PDVRC_DATA;
            PDVRC_CAIXA = tb.PDVRC_CAIXA;
            PDVRC_REDUCOES = tb.PDVRC_REDUCOES;
            PDVRC_COO_INI = tb.PDVRC_COO_INI;
            PDVRC_COO_FIM = tb.PDVRC_COO_FIM;
            PDVRC_CLIENTES = tb.PDVRC_CLIENTES;
            PDVRC_GT_INI = tb.PDVRC_GT_INI;
            PDVRC_GT_FIM = tb.PDVRC_GT_FIM;
            PDVRC_VENDA_BRUTA = tb.PDVRC_VENDA_BRUTA;
            PDVRC_ANULADOS = tb.PDVRC_ANULADOS;
            PDVRC_CANCELADOS = tb.PDVRC_CANCELADOS;
            PDVRC_DESCONTOS = tb.PDVRC_DESCONTOS;
            PDVRC_VENDA_LIQ = tb.PDVRC_VENDA_LIQ;
        }
    }
}
