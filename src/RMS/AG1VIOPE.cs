using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1VIOPE] (
		[IOPE_LOJA]            INTEGER             NULL ,
		[IOPE_DATA]            INTEGER             NULL ,
		[IOPE_CAIXA]           INTEGER             NULL ,
		[IOPE_OPERADOR]        INTEGER             NULL ,
		[IOPE_FINALIZADORA]    INTEGER             NULL ,
		[IOPE_VENDA]           NUMERIC(12,)        NULL ,
		[IOPE_TROCO]           NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG1VIOPE
    {
        public int IOPE_LOJA;
        public int IOPE_DATA;
        public int IOPE_CAIXA;
        public int IOPE_OPERADOR;
        public int IOPE_FINALIZADORA;
        public decimal IOPE_VENDA;
        public decimal IOPE_TROCO;
    }
}
