/*
 * Aba "Arquivo Auxiliar" do Form1: grava, confere e atualiza o ArquivoAux.aux cifrado numa pasta
 * temporária, pelos botões da aba, e lê o resultado no quadro de log.
 */
using System;
using System.IO;
using Draberix.Arquivos;
using Xunit;

namespace Draberix.Arquivos.Tests
{
    /// <summary>
    /// Each test gets a Form1 from Banco.AbreForm1 with its folder box pointed at an empty
    /// temporary directory and the auxiliary-file tab selected. It fills the ECF manufacturing
    /// number and GT boxes, clicks one of the tab's buttons, and checks the text that click
    /// appended to the log. Dispose closes the form and deletes the directory with everything in
    /// it.
    /// </summary>
    public class ArquivoAuxiliarTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own folder
        /// and a file from one test never reaches another.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "aux-" + Guid.NewGuid().ToString("N"));
        private readonly Form1 form;

        public ArquivoAuxiliarTests()
        {
            Directory.CreateDirectory(pasta);
            form = Banco.AbreForm1();
            form.txtPasta.Text = pasta;
            form.Show();
            form.tabPartes.SelectedTab = form.tabAuxiliar;
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(pasta, true);
        }

        /// <summary>Preenche o ECF e o GT, clica no botão e devolve o que ele escreveu no log.</summary>
        private string clica(System.Windows.Forms.Button botao, string nrFabricacao, string valorGT)
        {
            form.txtNrFabricacao.Text = nrFabricacao;
            form.txtValorGT.Text = valorGT;
            // Only the log text written after this point is returned, so a message from an earlier
            // click in the same test cannot satisfy a later assertion.
            int inicio = form.txtLog.TextLength;
            botao.PerformClick();
            return form.txtLog.Text.Substring(inicio);
        }

        [Fact]
        public void GravaConfereAtualizaOGTEConfereDeNovo()
        {
            string arquivo = Path.Combine(pasta, "ArquivoAux.aux");
            Assert.Contains("Arquivo auxiliar gravado: " + arquivo, clica(form.btnGeraArquivoAux, "BE0101", "1.234,50"));
            // The file on disk is ciphertext, so it is decrypted with the stub cipher before its
            // first record is checked.
            Assert.StartsWith("R01|11222333000181|", Draberix.Security.Criptografy.CriptoDecripto.Descrypto(File.ReadAllText(arquivo)));

            // "1.234,50" was recorded and "1234,5" must match, so the test expects the GT to be
            // compared as a value, not as the typed text.
            Assert.Contains("ECF BE0101 confere", clica(form.btnVerificaECF, "BE0101", "1234,5"));
            Assert.Contains("GT do ECF BE0101 atualizado para 2.000,00", clica(form.btnAtualizaGT, "BE0101", "2000"));
            // The new GT matching and the old one failing shows that the update rewrote the stored
            // value rather than adding a second one.
            Assert.Contains("ECF BE0101 confere", clica(form.btnVerificaECF, "BE0101", "2000,00"));
            Assert.Contains("Valor GT do ECF não coincide", clica(form.btnVerificaECF, "BE0101", "1234,50"));
        }

        [Fact]
        public void ConfereApontaNumeroDeFabricacaoDesconhecido()
        {
            // The file is generated first, so the test sees the unknown-number message and not the
            // missing-file one.
            clica(form.btnGeraArquivoAux, "BE0101", "10,00");
            Assert.Contains("Número de fabricação do ECF não encontrado", clica(form.btnVerificaECF, "XX9999", "10,00"));
        }

        /// <summary>Gravação que falha (pasta inexistente) não é dada como feita.</summary>
        [Fact]
        public void GravacaoQueFalhaNaoEDadaComoFeita()
        {
            // This subfolder is never created, so writing the file there fails.
            form.txtPasta.Text = Path.Combine(pasta, "nao-existe");
            Assert.Contains("Arquivo auxiliar não gravado.", clica(form.btnGeraArquivoAux, "BE0101", "10,00"));
        }

        [Fact]
        public void ConfereApontaArquivoInexistente()
        {
            // Nothing was generated in this test, so the folder is empty.
            Assert.Contains("Arquivo auxiliar inexistente", clica(form.btnVerificaECF, "BE0101", "10,00"));
        }

        /// <summary>ARQUIVOAUXILIAR.cs:427 deixava passar 7 pedaços e lia o pedaço 7 (exceção).</summary>
        [Fact]
        public void ArquivoDeSetePedacosECorrompido()
        {
            // The pieces are encrypted the way a real file is, so the check has to reach the piece
            // count and answer with the corrupted message instead of throwing.
            File.WriteAllText(Path.Combine(pasta, "ArquivoAux.aux"), Draberix.Security.Criptografy.CriptoDecripto.Crypto("R01|1|2|3|RAZAO|PDV|600"));
            Assert.Contains("Arquivo auxiliar corrompido", clica(form.btnVerificaECF, "BE0101", "10,00"));
        }
    }
}
