/*
 * Condutor da troca com o retaguarda RMS: os ganchos de progresso que o Form1 liga
 * (SetaProgressoTotal), o cabeçalho, a linha e o resumo de cada etapa, e as conversões e
 * validações que as etapas de importação e exportação usam.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Draberix.Database;

namespace Draberix.Arquivos.RMS.DADOS
{
    public class RMS
    {
        /// <summary>
        /// Progresso e mensagens das etapas; valorAtual -1 só acrescenta a mensagem.
        /// </summary>
        public static SetProgressoTotal SetaProgressoTotal = delegate { };

        private static int totalEtapa;
        private static int registroEtapa;

        private DatabaseConnection db;

        public RMS(DatabaseConnection aDatabase)
        {
            db = aDatabase;
        }

        public static void MostrarCabecalhoProcesso(string processo, int totalRegistros)
        {
            totalEtapa = totalRegistros;
            registroEtapa = 0;
            SetaProgressoTotal(0, totalRegistros, false, processo + ": " + totalRegistros + " registro(s)");
        }

        /// <param name="gravados">Registros gravados até aqui na etapa.</param>
        /// <param name="erros">Erros do registro atual.</param>
        public static void MostrarRegistroAtual(bool executado, int gravados, StringBuilder erros)
        {
            registroEtapa++;
            SetaProgressoTotal(Math.Min(registroEtapa, totalEtapa), totalEtapa, executado, erros == null ? "" : erros.ToString());
        }

        public static void MostrarRegistrosNaoProcessados(int naoProcessados)
        {
            SetaProgressoTotal(totalEtapa, totalEtapa, true, "     Registros não processados: " + naoProcessados);
        }

        public static bool HasValidValue(string valor)
        {
            return !string.IsNullOrWhiteSpace(valor);
        }

        public static bool HasValidValue(int valor)
        {
            return valor > 0;
        }

        public static bool HasValidValue(decimal valor)
        {
            return valor > 0;
        }

        /// <summary>Data no formato AAAMMDD do RMS: o ano menos 1900, o mês e o dia (23/01/2013 é 1130123).</summary>
        public string converteDataAAAMMDD(DateTime data)
        {
            return ((data.Year - 1900) * 10000 + data.Month * 100 + data.Day).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Texto AAAMMDD do RMS como data; DateTime.MinValue se não for uma data.</summary>
        public DateTime converteDataAAAMMDD(string data)
        {
            int n;
            DateTime d;
            if (!int.TryParse((data ?? "").Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out n))
                return DateTime.MinValue;
            return DateTime.TryParseExact((n / 10000 + 1900).ToString("0000") + (n % 10000).ToString("0000"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        /// <summary>Hora no formato HHMMSS do RMS.</summary>
        public string converteDataHHMMSS(DateTime data)
        {
            return data.ToString("HHmmss", CultureInfo.InvariantCulture);
        }

        public bool IsValidCPF(string cpf)
        {
            return digitosValidos(cpf, 11, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        public bool IsValidCNPJ(string cnpj)
        {
            return digitosValidos(cnpj, 14, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        /// <summary>Confere os dois dígitos verificadores (módulo 11) de um CPF ou CNPJ.</summary>
        private static bool digitosValidos(string documento, int tamanho, int[] pesos1, int[] pesos2)
        {
            string d = new string((documento ?? "").Where(char.IsDigit).ToArray());
            if (d.Length != tamanho || d.All(c => c == d[0]))
                return false;
            return d[tamanho - 2] - '0' == digito(d, pesos1) && d[tamanho - 1] - '0' == digito(d, pesos2);
        }

        private static int digito(string d, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (d[i] - '0') * pesos[i];
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
