using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVTB] (
		[PDVTB_FILIAL]        INTEGER             NULL ,
		[PDVTB_DATA]          VARCHAR(10)         NULL ,
		[PDVTB_CAIXA]         INTEGER             NULL ,
		[PDVTB_COD_TRB]       VARCHAR(3)          NULL ,
		[PDVTB_COD_INT]       VARCHAR(2)          NULL ,
		[PDVTB_ALIQUOTA]      NUMERIC(12,)        NULL ,
		[PDVTB_BASE_CALC]     NUMERIC(12,)        NULL ,
		[PDVTB_IMPOSTO]       NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG1PDVTB
    {
        public int PDVTB_FILIAL;
        public string PDVTB_DATA;
        public int PDVTB_CAIXA;
        public string PDVTB_COD_TRB;
        public string PDVTB_COD_INT;
        public decimal PDVTB_ALIQUOTA;
        public decimal PDVTB_BASE_CALC;
        public decimal PDVTB_IMPOSTO;
    }
}
