using System;
using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVRE] (
		[PDV_FILIAL]           INTEGER             NULL ,
		[PDV_RECEITA]          INTEGER             NULL ,
		[PDV_COMPONENTE]       INTEGER             NULL ,
		[PDV_QUANTIDADE]       NUMERIC(10,3)       NULL ,
		[PDV_PRC_VIG_UN_ME]    NUMERIC(12,)        NULL ,
		[PDV_PRC_OFT_UN_ME]    NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct AG1PDVRE
    {
        public static Int32 PDV_FILIAL;
        public static Int32 PDV_RECEITA;
        public static Int32 PDV_COMPONENTE;
        public static Decimal PDV_QUANTIDADE;
        public static Decimal PDV_PRC_VIG_UN_ME;
        public static Decimal PDV_PRC_OFT_UN_ME;
    };
}
