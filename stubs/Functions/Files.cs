/*
 * Stand-in para Draberix.Functions (assembly do fornecedor, ausente): Files.Write grava as linhas
 * de um arquivo texto; uma linha que já termina em quebra não ganha outra.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draberix.Functions
{
    public static class Files
    {
        public static void Write(string arquivo, List<string> linhas, bool acrescentar)
        {
            var sb = new StringBuilder();
            foreach (string linha in linhas)
            {
                sb.Append(linha);
                if (!linha.EndsWith("\n")) sb.Append("\r\n");
            }
            if (acrescentar) File.AppendAllText(arquivo, sb.ToString(), Encoding.GetEncoding("ISO-8859-1"));
            else File.WriteAllText(arquivo, sb.ToString(), Encoding.GetEncoding("ISO-8859-1"));
        }
    }
}
