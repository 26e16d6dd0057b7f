/*
 * Stand-in para TextLayout (assembly do fornecedor, ausente). O modelo (NomeArquivo) é um texto
 * simples, uma linha por campo da estrutura, na ordem da linha gerada:
 *     CAMPO TIPO TAMANHO [DECIMAIS | FORMATO]
 * TIPO N: número alinhado à direita, zeros à esquerda, com DECIMAIS casas implícitas;
 * TIPO X: texto alinhado à esquerda, completado com brancos e cortado no tamanho;
 * TIPO D: data no FORMATO dado (yyyyMMdd, MMyyyy, ddMMyyyy).
 * Com TAMANHO 0 o campo vai como está; uma linha que tenha campos assim sai com os campos
 * separados por "|" (sem os pipes das pontas). Linhas vazias e iniciadas por # são ignoradas;
 * campos da estrutura que o modelo não cita ficam de fora.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TextLayout
{
    public class Template
    {
        private class Campo
        {
            public string Nome;
            public char Tipo;
            public int Tamanho;
            public string Extra;
        }

        private readonly List<Campo> campos = new List<Campo>();

        public string NomeArquivo { get; set; }

        public void Open()
        {
            campos.Clear();
            foreach (string linha in File.ReadAllLines(NomeArquivo))
            {
                string l = linha.Trim();
                if (l == "" || l.StartsWith("#")) continue;
                string[] p = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                campos.Add(new Campo
                {
                    Nome = p[0],
                    Tipo = p.Length > 1 ? char.ToUpperInvariant(p[1][0]) : 'X',
                    Tamanho = p.Length > 2 ? int.Parse(p[2]) : 0,
                    Extra = p.Length > 3 ? p[3] : null
                });
            }
        }

        public string getLinha(object registro)
        {
            Type t = registro.GetType();
            var partes = new List<string>();
            foreach (Campo c in campos)
            {
                FieldInfo f = t.GetField(c.Nome, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f == null)
                    throw new InvalidOperationException("Campo " + c.Nome + " do modelo " + NomeArquivo + " não existe em " + t.Name);
                partes.Add(formata(c, f.GetValue(registro)));
            }
            return campos.Any(c => c.Tamanho == 0) ? string.Join("|", partes) : string.Concat(partes);
        }

        private static string formata(Campo c, object valor)
        {
            switch (c.Tipo)
            {
                case 'D':
                    string data = valor is DateTime ? ((DateTime)valor).ToString(c.Extra ?? "yyyyMMdd", CultureInfo.InvariantCulture) : Convert.ToString(valor);
                    return ajusta(data ?? "", c.Tamanho, ' ', false);
                case 'N':
                    string numero;
                    if (valor is decimal || valor is double || valor is float)
                    {
                        int casas = c.Extra == null ? 0 : int.Parse(c.Extra);
                        decimal d = Math.Round(Convert.ToDecimal(valor) * (decimal)Math.Pow(10, casas), 0, MidpointRounding.AwayFromZero);
                        numero = Math.Abs(d).ToString("0", CultureInfo.InvariantCulture);
                    }
                    else
                        numero = new string((Convert.ToString(valor, CultureInfo.InvariantCulture) ?? "").Where(char.IsDigit).ToArray());
                    return ajusta(numero, c.Tamanho, '0', true);
                default:
                    return ajusta(Convert.ToString(valor, CultureInfo.CurrentCulture) ?? "", c.Tamanho, ' ', false);
            }
        }

        private static string ajusta(string s, int tamanho, char preenchimento, bool direita)
        {
            if (tamanho == 0) return s;
            if (s.Length > tamanho) return direita ? s.Substring(s.Length - tamanho) : s.Substring(0, tamanho);
            return direita ? s.PadLeft(tamanho, preenchimento) : s.PadRight(tamanho, preenchimento);
        }
    }
}
