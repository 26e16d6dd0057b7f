using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG2VZBIN] (
		[ZBIN_LOJA]           INTEGER             NULL ,
		[ZBIN_FINALIZA]       INTEGER             NULL ,
		[ZBIN_ADM]            INTEGER             NULL ,
		[ZBIN_BIN]            INTEGER             NULL ,
		[ZBIN_PARCELA]        INTEGER             NULL ,
		[ZBIN_DOCUMENTO]      INTEGER             NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG2VZBIN
    {
        public int ZBIN_LOJA;
        public int ZBIN_FINALIZA;
        public int ZBIN_ADM;
        public int ZBIN_BIN;
        public int ZBIN_PARCELA;
        public int ZBIN_DOCUMENTO;
    }
}
