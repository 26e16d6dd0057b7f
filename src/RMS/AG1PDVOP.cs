using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVOP] (
		[PDVOP_FILIAL]       INTEGER             NULL ,
		[PDVOP_DATA]         VARCHAR(10)         NULL ,
		[PDVOP_CAIXA]        INTEGER             NULL ,
		[PDVOP_OPERADOR]     INTEGER             NULL ,
		[PDVOP_FINAL]        INTEGER             NULL ,
		[PDVOP_TIP_FINAL]    VARCHAR(30)         NULL ,
		[PDVOP_FINAL_DIN]    INTEGER             NULL ,
		[PDVOP_VENDA_LIQ]    NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG1PDVOP
    {
        public int PDVOP_FILIAL;
        public string PDVOP_DATA;
        public int PDVOP_CAIXA;
        public int PDVOP_OPERADOR;
        public int PDVOP_FINAL;
        public string PDVOP_TIP_FINAL;
        public int PDVOP_FINAL_DIN;
        public decimal PDVOP_VENDA_LIQ;
    }
}
