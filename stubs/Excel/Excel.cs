/*
 * Stand-in para Microsoft.Office.Interop.Excel (o Excel não existe aqui): só os membros que
 * OBLERA/ArquivoExcel.cs usa e os que abrem a pasta de trabalho. Workbooks.Open lê o arquivo
 * (.xls, .xlsx ou .xlsm) com o ExcelDataReader para a memória; nenhum Excel é iniciado e o arquivo
 * fica livre logo depois da leitura. Como no Excel, linhas e colunas contam a partir de 1, Value
 * devolve double, string, bool ou DateTime (null na célula vazia) e, para mais de uma célula, uma
 * matriz object[1..n, 1..m]; Rows[i] conta a partir da primeira linha do intervalo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; private set; }

        /// <summary>Fecha as pastas de trabalho abertas.</summary>
        public void Quit()
        {
            Workbooks.Clear();
        }
    }

    public class Workbooks : List<Workbook>
    {
        private readonly Application excel;

        public Workbooks(Application excel)
        {
            this.excel = excel;
        }

        /// <summary>Lê todas as planilhas do arquivo; o arquivo é aberto só para leitura.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null)
        {
            Workbook pasta = new Workbook();
            using (FileStream arquivo = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader leitor = ExcelReaderFactory.CreateReader(arquivo))
            {
                do
                {
                    List<object[]> linhas = new List<object[]>();
                    while (leitor.Read())
                    {
                        object[] linha = new object[leitor.FieldCount];
                        for (int c = 0; c < linha.Length; c++)
                            linha[c] = leitor.GetValue(c);
                        linhas.Add(linha);
                    }
                    pasta.Worksheets.Add(new Worksheet(excel, leitor.Name, linhas));
                } while (leitor.NextResult());
            }
            Add(pasta);
            return pasta;
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new Sheets();
        }

        public Sheets Worksheets { get; private set; }
    }

    public class Sheets : List<Worksheet>
    {
        /// <summary>A planilha pela posição, a partir de 1.</summary>
        public new Worksheet this[int Index]
        {
            get { return base[Index - 1]; }
        }
    }

    public class Worksheet
    {
        private readonly List<object[]> linhas;

        public Worksheet(Application excel, string nome, List<object[]> linhas)
        {
            Application = excel;
            Name = nome;
            this.linhas = linhas;
            foreach (object[] linha in linhas)
                UltimaColuna = Math.Max(UltimaColuna, linha.Length);
        }

        public Application Application { get; private set; }

        public string Name { get; private set; }

        internal int UltimaColuna { get; private set; }

        internal object Valor(int linha, int coluna)
        {
            if (linha < 1 || linha > linhas.Count || coluna < 1 || coluna > linhas[linha - 1].Length) return null;
            object v = linhas[linha - 1][coluna - 1];
            return v is string && (string)v == "" ? null : v;
        }

        /// <summary>A planilha inteira; Range["C5"] é a célula C5.</summary>
        public Range Range
        {
            get { return new Range(this, 1, 1, Math.Max(linhas.Count, 1), Math.Max(UltimaColuna, 1)); }
        }

        /// <summary>Do primeiro ao último valor preenchido.</summary>
        public Range UsedRange
        {
            get
            {
                int l1 = 0, c1 = 0, l2 = 0, c2 = 0;
                for (int l = 1; l <= linhas.Count; l++)
                    for (int c = 1; c <= linhas[l - 1].Length; c++)
                        if (Valor(l, c) != null)
                        {
                            if (l1 == 0) l1 = l;
                            l2 = l;
                            c1 = c1 == 0 ? c : Math.Min(c1, c);
                            c2 = Math.Max(c2, c);
                        }
                return l1 == 0 ? new Range(this, 1, 1, 1, 1) : new Range(this, l1, c1, l2, c2);
            }
        }

        /// <summary>A célula de um endereço como "B12".</summary>
        public Range get_Range(object Cell1)
        {
            string endereco = Convert.ToString(Cell1);
            Match m = Regex.Match(endereco.Trim().ToUpperInvariant(), @"^\$?([A-Z]+)\$?(\d+)$");
            if (!m.Success) throw new ArgumentException("Endereço inválido: " + endereco);
            int coluna = 0;
            foreach (char letra in m.Groups[1].Value)
                coluna = coluna * 26 + (letra - 'A' + 1);
            int linha = int.Parse(m.Groups[2].Value);
            return new Range(this, linha, coluna, linha, coluna);
        }
    }

    public class Range : IEnumerable
    {
        private enum Modo { Celulas, Linhas, Colunas }

        private readonly Worksheet planilha;
        private readonly int linha1, coluna1, linha2, coluna2;
        private readonly Modo modo;

        public Range(Worksheet planilha, int linha1, int coluna1, int linha2, int coluna2)
            : this(planilha, linha1, coluna1, linha2, coluna2, Modo.Celulas) { }

        private Range(Worksheet planilha, int linha1, int coluna1, int linha2, int coluna2, Modo modo)
        {
            this.planilha = planilha;
            this.linha1 = linha1;
            this.coluna1 = coluna1;
            this.linha2 = linha2;
            this.coluna2 = coluna2;
            this.modo = modo;
        }

        /// <summary>Número da primeira linha na planilha.</summary>
        public int Row { get { return linha1; } }

        /// <summary>Número da primeira coluna na planilha.</summary>
        public int Column { get { return coluna1; } }

        /// <summary>O texto mostrado na primeira célula ("" quando vazia).</summary>
        public object Text
        {
            get { return Convert.ToString(planilha.Valor(linha1, coluna1)); }
        }

        public Range EntireRow
        {
            get { return new Range(planilha, linha1, 1, linha2, Math.Max(planilha.UltimaColuna, 1)); }
        }

        public Range Rows
        {
            get { return new Range(planilha, linha1, coluna1, linha2, coluna2, Modo.Linhas); }
        }

        public Range Columns
        {
            get { return new Range(planilha, linha1, coluna1, linha2, coluna2, Modo.Colunas); }
        }

        /// <summary>
        /// Um endereço ("C5") contado do início deste intervalo; em Columns a coluna i, nos demais
        /// a linha i, também contadas do início do intervalo.
        /// </summary>
        public Range this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    Range r = planilha.get_Range(Index);
                    return new Range(planilha, r.linha1 + linha1 - 1, r.coluna1 + coluna1 - 1, r.linha2 + linha1 - 1, r.coluna2 + coluna1 - 1);
                }
                int i = Convert.ToInt32(Index);
                if (modo == Modo.Colunas)
                    return new Range(planilha, linha1, coluna1 + i - 1, linha2, coluna1 + i - 1);
                return new Range(planilha, linha1 + i - 1, coluna1, linha1 + i - 1, coluna2);
            }
        }

        /// <summary>O valor da célula ou, para várias, a matriz object[1..linhas, 1..colunas].</summary>
        public object get_Value(object RangeValueDataType = null)
        {
            if (linha1 == linha2 && coluna1 == coluna2)
                return planilha.Valor(linha1, coluna1);
            Array valores = Array.CreateInstance(typeof(object), new[] { linha2 - linha1 + 1, coluna2 - coluna1 + 1 }, new[] { 1, 1 });
            for (int l = linha1; l <= linha2; l++)
                for (int c = coluna1; c <= coluna2; c++)
                    valores.SetValue(planilha.Valor(l, c), l - linha1 + 1, c - coluna1 + 1);
            return valores;
        }

        /// <summary>Rows dá as linhas, Columns as colunas e o intervalo comum as células.</summary>
        public IEnumerator GetEnumerator()
        {
            if (modo == Modo.Linhas)
                for (int l = linha1; l <= linha2; l++)
                    yield return new Range(planilha, l, coluna1, l, coluna2);
            else if (modo == Modo.Colunas)
                for (int c = coluna1; c <= coluna2; c++)
                    yield return new Range(planilha, linha1, c, linha2, c);
            else
                for (int l = linha1; l <= linha2; l++)
                    for (int c = coluna1; c <= coluna2; c++)
                        yield return new Range(planilha, l, c, l, c);
        }
    }
}
