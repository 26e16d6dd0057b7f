using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVRC] (
		[PDVRC_FILIAL]        INTEGER             NULL ,
		[PDVRC_DATA]          VARCHAR(10)         NULL ,
		[PDVRC_CAIXA]         INTEGER             NULL ,
		[PDVRC_REDUCOES]      INTEGER             NULL ,
		[PDVRC_COO_INI]       INTEGER             NULL ,
		[PDVRC_COO_FIM]       INTEGER             NULL ,
		[PDVRC_CLIENTES]      INTEGER             NULL ,
		[PDVRC_GT_INI]        NUMERIC(12,)        NULL ,
		[PDVRC_GT_FIM]        NUMERIC(12,)        NULL ,
		[PDVRC_VENDA_BRUTA]   NUMERIC(12,)        NULL ,
		[PDVRC_ANULADOS]      NUMERIC(12,)        NULL ,
		[PDVRC_CANCELADOS]    NUMERIC(12,)        NULL ,
		[PDVRC_DESCONTOS]     NUMERIC(12,)        NULL ,
		[PDVRC_VENDA_LIQ]     NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG1PDVRC
    {
        public int PDVRC_FILIAL;
        public string PDVRC_DATA;
        public int PDVRC_CAIXA;
        public int PDVRC_REDUCOES;
        public int PDVRC_COO_INI;
        public int PDVRC_COO_FIM;
        public int PDVRC_CLIENTES;
        public decimal PDVRC_GT_INI;
        public decimal PDVRC_GT_FIM;
        public decimal PDVRC_VENDA_BRUTA;
        public decimal PDVRC_ANULADOS;
        public decimal PDVRC_CANCELADOS;
        public decimal PDVRC_DESCONTOS;
        public decimal PDVRC_VENDA_LIQ;
    }
}
