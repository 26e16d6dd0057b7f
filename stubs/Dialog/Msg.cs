/*
 * Stand-in para Draberix.Dialog.Msg (caixas de mensagem do fornecedor, ausentes): mostra a
 * mensagem numa MessageBox, na thread da tela quando chamada de outra (no Mono, uma caixa com laço
 * de mensagens noutra thread trava a janela quando o quadro de log rola). Quem define Resposta (os
 * testes) recebe cada texto no lugar da caixa e dá a resposta das perguntas.
 */
using System;
using System.Windows.Forms;

namespace Draberix.Dialog
{
    public static class Msg
    {
        /// <summary>Quando definido, substitui a caixa: recebe o texto e responde às perguntas.</summary>
        public static Func<string, bool> Resposta;

        public static void Information(string texto)
        {
            mostra(texto, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warning(string texto)
        {
            mostra(texto, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void Error(string texto)
        {
            mostra(texto, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Sim ou Não; true quando a resposta é Sim.</summary>
        public static bool Question(string texto)
        {
            return mostra(texto, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        private static bool mostra(string texto, MessageBoxButtons botoes, MessageBoxIcon icone)
        {
            Func<string, bool> resposta = Resposta;
            if (resposta != null) return resposta(texto);
            Form tela = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (tela != null && tela.InvokeRequired) return (bool)tela.Invoke(new Func<bool>(() => mostra(texto, botoes, icone)));
            return MessageBox.Show(texto, Application.ProductName, botoes, icone) == DialogResult.Yes;
        }
    }
}
