namespace Draberix.Arquivos.OBLERA
{
        using System;
        using Microsoft.Office.Interop.Excel;

        public partial class ArquivoExcel
        {
            /// <summary>
            /// Abre a pasta de trabalho no Excel e devolve a sua primeira planilha; null quando o
            /// arquivo não abre. Quem chama fecha o Excel com Application.Quit().
            /// </summary>
            private Worksheet GetWorksheet(string caminhoArquivo, bool somenteLeitura)
            {
                Application excel = new Application();
                try
                {
                    Workbook pasta = excel.Workbooks.Open(caminhoArquivo, Type.Missing, somenteLeitura);
                    return (Worksheet)pasta.Worksheets[1];
                }
                catch (Exception ex)
                {
                    excel.Quit();
                    Global.log.Save(ex);
                    return null;
                }
            }
        }
}
