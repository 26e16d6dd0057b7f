/*
 * Holds record structs for export data and a class that trims text and rounds numbers before they
 * are written. Progress is reported through two static delegate hooks. The calls go in order:
 * MostrarCabecalhoProcesso once per step resets the counters, MostrarRegistroAtual runs once per
 * record, and MostrarRegistrosNaoProcessados reports the step's totals. Counters and hooks are
 * static, so all callers share them, and a new header resets the counts of any step still running.
 * A Distinct extension keeps the first item of each group that a caller-given comparison judges
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draberix.Arquivos.PWS
{
    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoDadosPWS : byte
    {
        EMPRESA = 0,
        FAVORECIDOS = 1,
        CATEGORIAS = 2,
        PRODUTOS = 3,
        PEDIDOS = 4,
        PEDIDOS_PRODUTOS = 5,
        PEDIDOS_PARCELAS = 6
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcCATEGORIA
    {
        public int id;
        public int id_empresa;
        public string descricao;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcEMPRESA
    {
        public int id;
        public string razao;
        public string nomefantasia;
        public string cnpj;
        public string im;
        public string ie;
        public string logradouro;
        public string complemento;
        public string nro;
        public string bairro;
        public string cep;
        public int cidade;
        public string telefone;
        public string email;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcFAVORECIDO
    {
        public int id;
        public int id_empresa;
        public string razao;
        public string nomefantasia;
        public int tipo;
        public string cnpj;
        public string im;
        public string ie;
        public string logradouro;
        public string complemento;
        public string nro;
        public string bairro;
        public string cep;
        public int cidade;
        public string telefone;
        public string email;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDO
    {
        public int id;
        public int id_empresa;
        public int id_favorecido;
        public char tipo;
        public string numero;
        public string ordem;
        public DateTime data;
        public DateTime data_prevista;
        public decimal valor_desconto;
        public decimal valor_total;
        public string forma_pgto;
        public string observacoes;
        public char status;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDO_PRODUTO
    {
        public int id_pedido;
        public int id_produto;
        public decimal quantidade;
        public decimal valor_unitario;
        public decimal valor_ipi;
        public decimal desconto;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPEDIDS_PARCELA
    {
        public int id;
        public int id_pedido;
        public long dias;
        public DateTime data;
        public decimal valor_parcela;
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcPRODUTO
    {
        public int id;
        public int id_categoria;
        public string codigo;
        public string descricao;
        public char tipo;
        public decimal valor_custo;
        public decimal valor;
        public string unidade;
        public int ncm;
        public string observacoes;
        public decimal estoque_atual;
    }

    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Ajustes dos valores gravados no PWS e avisos do andamento da exportação
    /// </summary>
    public class PWS
    {
        //Ganchos de andamento: o Form1 os liga antes de exportar
        public static SetProgressoTotal SetaProgressoTotal;
        /// <summary>
        /// Both hooks must be set before any Mostrar method runs; calling through an unset delegate
        /// throws NullReferenceException.
        /// </summary>
        public static SetProgressoEtapa SetaProgressoEtapa;

        /// <summary>
        /// Per-step state that MostrarCabecalhoProcesso writes and the two later calls read. Being
        /// static, it can follow only one step at a time.
        /// </summary>
        private static string etapaAtual;
        private static int registrosEtapa;
        private static int registroAtual;
        /// <summary>
        /// Holds the last count passed to MostrarRegistroAtual, not a running sum, so the caller
        /// must pass the cumulative total.
        /// </summary>
        private static int registrosGravados;

        /// <summary>
        /// Corta o texto no tamanho da coluna do PWS
        /// </summary>
        public string setTamanho(string valor, int tamanho)
        {
            // A null value passes through unchanged. A 12-character string with tamanho 10 comes
            // back as its first 10 characters, and shorter strings are returned as they are.
            if (valor != null && valor.Length > tamanho)
                return valor.Substring(0, tamanho);
            return valor;
        }

        /// <summary>
        /// Arredonda o valor nas casas decimais da coluna do PWS
        /// </summary>
        public decimal setCasasDecimais(decimal valor, int casas)
        {
            // AwayFromZero pushes midpoints outward: 2.345 with 2 casas gives 2.35, and -2.345
            // gives -2.35, where Math.Round's default banker's rounding would give 2.34.
            return Math.Round(valor, casas, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Mostra o início de uma etapa (tabela) e a quantidade de registros a processar
        /// </summary>
        public static void MostrarCabecalhoProcesso(string titulo, int totalRegistros)
        {
            // Trim applies only to the stored step name; the header line below uses titulo
            // untrimmed. A null titulo throws here.
            etapaAtual = titulo.Trim();
            registrosEtapa = totalRegistros;
            registroAtual = 0;
            registrosGravados = 0;
            // For example, titulo "Produtos" and 40 produce the line "\nProdutos: 40 registro(s) a
            // processar".
            SetaProgressoTotal(-1, -1, false, "\n" + titulo + ": " + totalRegistros + " registro(s) a processar", -1);
            SetaProgressoEtapa(0, totalRegistros, etapaAtual);
        }

        /// <summary>
        /// Avança a etapa um registro e mostra os erros dele
        /// </summary>
        public static void MostrarRegistroAtual(bool executado, int gravados, StringBuilder erros)
        {
            // The counter advances before reporting, so the first record shows 1 of
            // registrosEtapa.
            registroAtual++;
            registrosGravados = gravados;
            // Errors are sent only when the builder is non-null and non-empty, and the executado
            // flag is passed only along with them.
            if (erros != null && erros.Length > 0)
                SetaProgressoTotal(-1, -1, executado, "\n" + erros, -1);
            SetaProgressoEtapa(registroAtual, registrosEtapa, etapaAtual);
        }

        /// <summary>
        /// Mostra o resultado da etapa: registros gravados e não processados
        /// </summary>
        public static void MostrarRegistrosNaoProcessados(int countErros)
        {
            // Uses registrosGravados from the latest MostrarRegistroAtual, or 0 if none ran since
            // the header. For example, step "Produtos" with 38 gravados and countErros 2 produces
            // "Produtos: 38 registro(s) gravado(s), 2 não processado(s)".
            SetaProgressoTotal(-1, -1, true, "\n     " + etapaAtual + ": " + registrosGravados + " registro(s) gravado(s), " + countErros + " não processado(s)", -1);
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    public static class Extensoes
    {
        /// <summary>
        /// Distintos pela comparação dada: fica o primeiro de cada grupo de iguais
        /// </summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> lista, Func<T, T, bool> iguais)
        {
            // Each item is compared with every item already kept, with the kept item passed first
            // to iguais, and order of first appearance is preserved. For 1, 3, 2, 5 under a
            // same-parity comparison, the result is 1, 2. A null lista throws at the foreach. The
            // Func<T, T, bool> parameter keeps this overload apart from LINQ's Distinct.
            List<T> distintos = new List<T>();
            foreach (T item in lista)
                if (!distintos.Any(d => iguais(d, item)))
                    distintos.Add(item);
            // The whole result is built before returning, so later changes to lista do not affect
            // it.
            return distintos;
        }
    }
}
