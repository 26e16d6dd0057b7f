using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVOC] (
		[PDVOC_FILIAL]         INTEGER             NULL ,
		[PDVOC_CODIGO]         INTEGER             NULL ,
		[PDVOC_MATRICULA]      INTEGER             NULL ,
		[PDVOC_LOGIN_PDV]      VARCHAR(20)         NULL ,
		[PDVOC_NOME]           VARCHAR(30)         NULL ,
		[PDVOC_ATIVO]          CHAR(1)             NULL ,
		[PDVOC_TIPO]           CHAR(1)             NULL ,
		[PDVOC_ADM]            CHAR(1)             NULL ,
		[PDVOC_SENHA_PDV]      VARCHAR(20)         NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct AG1PDVOC
    {
        public int PDVOC_FILIAL;
        public int PDVOC_CODIGO;
        public int PDVOC_MATRICULA;
        public string PDVOC_LOGIN_PDV;
        public string PDVOC_NOME;
        public string PDVOC_ATIVO;
        public string PDVOC_TIPO;
        public string PDVOC_ADM;
        public string PDVOC_SENHA_PDV;
    }
}
