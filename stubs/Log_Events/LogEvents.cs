/*
 * Stand-in para Draberix.Log_Events (assembly do fornecedor, ausente): grava cada entrada, com
 * data e hora, no arquivo LogEvents.log ao lado do programa e avisa quem assinou Gravado.
 */
using System;
using System.IO;

namespace Draberix.Log_Events
{
    public class LogEvents
    {
        /// <summary>Chamado a cada entrada gravada, com o texto dela.</summary>
        public static event Action<string> Gravado;

        public string Arquivo { get; set; }

        public LogEvents()
        {
            Arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogEvents.log");
        }

        public void Save(string mensagem)
        {
            grava(mensagem);
        }

        public void Save(Exception e)
        {
            grava(e.ToString());
        }

        public void Save(string mensagem, Exception e)
        {
            grava(mensagem + Environment.NewLine + e);
        }

        private void grava(string texto)
        {
            lock (typeof(LogEvents))
                File.AppendAllText(Arquivo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + texto + Environment.NewLine);
            var g = Gravado;
            if (g != null) g(texto);
        }
    }
}
