/*
 * Keeps the point of sale's auxiliary file: an R01 record with issuer and program data, then one
 * R02 record per fiscal printer with its serial number and grand total, all joined with "|",
 * passed through CriptoDecripto.Crypto and saved as ArquivoAux.aux. Writers build the text with
 * geraStringArqAux from an informacoesIdentificacao. Readers decrypt the text, split it on "|" and
 * rebuild that object. verificaInfoECF and atualizaValorGT both start by reading the file, and the
 * outcome of reads and checks stays in the instance's MsgErro and error flag properties.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Draberix.Security.Criptografy;
using System.IO;
using Draberix.Solus;
using Draberix.Log_Events;
using Draberix.Class;

namespace Draberix.Arquivos
{
    /// <summary>
    /// The error flags are only ever set to true and never cleared, so one instance reports every
    /// problem met across all its calls; a new instance starts clean.
    /// </summary>
    public class ARQUIVOAUXILIAR
    {
        /// <summary>
        /// Holds one file's content: the string fields are written in the order declared, and the
        /// reader puts them back from split positions 1 to 7.
        /// </summary>
        public class informacoesIdentificacao
        {
            public string CNPJ { get; set; }
            public string IE { get; set; }
            public string IM { get; set; }
            public string RAZAOSOCIAL { get; set; }
            public string NOMEPDV { get; set; }
            public string VERSAOPDV { get; set; }
            public string MD5PDV { get; set; }

            /// <summary>
            /// Starts as an empty list so writers can Add without a null check; geraArquivoAuxiliar
            /// reads Count directly, so a null list set through the property makes that call log an
            /// exception.
            /// </summary>
            private System.Collections.Generic.List<informacoesECF> ecfCadastrados = new System.Collections.Generic.List<informacoesECF>();
            public System.Collections.Generic.List<informacoesECF> EcfCadastrados
            {
                get { return ecfCadastrados; }
                set { ecfCadastrados = value; }
            }
        }

        /// <summary>
        /// Classe com as informações referentes ao ECF
        /// </summary>
        public class informacoesECF
        {
            public informacoesECF(string NRFABRICACAO, decimal VALORGT)
            {
                this.NRFABRICACAO = NRFABRICACAO;
                this.VALORGT = VALORGT;
            }

            public informacoesECF()
            {
            }

            /// <summary>
            /// Número de fabricação do ECF conforme cadastrado
            /// </summary>
            public string NRFABRICACAO { get; set; }

            /// <summary>
            /// Valor GT do ECF
            /// </summary>
            public decimal VALORGT { get; set; }
        }

        /// <summary>
        /// Content used by the overloads that take no informacoesIdentificacao argument;
        /// getArquivoAuxiliar(string) replaces it with a new object, and atualizaValorGT edits it
        /// before alteraArquivoAuxiliar writes it back.
        /// </summary>
        private informacoesIdentificacao conteudoArquivo = new informacoesIdentificacao();
        public informacoesIdentificacao ConteudoArquivo
        {
            get { return conteudoArquivo; }
            set { conteudoArquivo = value; }
        }

        /// <summary>
        /// Message for the last failure met, set by getArquivoAuxiliar for a missing file and by
        /// verificaInfoECF; it is never reset to empty.
        /// </summary>
        private string msgErro = "";
        public string MsgErro
        {
            get { return msgErro; }
        }

        private bool erroEmGT = false;
        public bool ErroEmGT
        {
            get { return erroEmGT; }
        }

        private bool erroNrFabr = false;
        public bool ErroNrFabr
        {
            get { return erroNrFabr; }
        }

        /// <summary>
        /// Set when the decrypted text splits into fewer than 8 pieces; no message is set with it.
        /// </summary>
        private bool arquivoCorrompido = false;
        public bool ArquivoCorrompido
        {
            get { return arquivoCorrompido; }
        }

        private bool arquivoInexistente = false;
        public bool ArquivoInexistente
        {
            get { return arquivoInexistente; }
        }

        /// <summary>
        /// Receives every exception caught in this class; the methods log and return instead of
        /// throwing.
        /// </summary>
        LogEvents erros = new LogEvents();

        public ARQUIVOAUXILIAR()
        { }

        /// <summary>
        /// Gera a string que sera gravada no arquivo.
        /// </summary>
        /// <returns>String do arquivo de informações do PDV</returns>
        private string geraStringArqAux(informacoesIdentificacao infoIdent)
        {
            StringBuilder stBld = new StringBuilder();

            try
            {
                // Each piece is appended with a trailing "|", so all records run together on one
                // line, as in R01|...|R02|serial|gt|R02|..., with no line breaks between records.
                stBld.Append("R01|");
                // Comma, period, hyphen and slash are stripped, then the number is padded with
                // zeros to 14 characters, e.g. "12.345/6-7" becomes "00000001234567"; PadLeft
                // never shortens, so a longer value is kept in full and widens the field.
                stBld.Append(infoIdent.CNPJ.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0') + "|");
                stBld.Append(infoIdent.IE.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0') + "|");
                stBld.Append(infoIdent.IM.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadLeft(14, '0') + "|");
                // Text fields get the same stripping but are padded with spaces on the right to
                // fixed widths (40, 40, 10 and 32); the reader trims them back.
                stBld.Append(infoIdent.RAZAOSOCIAL.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadRight(40, ' ') + "|");
                stBld.Append(infoIdent.NOMEPDV.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadRight(40, ' ') + "|");
                // Stripping periods turns a version such as "6.0.0" into "600", and only that form
                // is stored and read back.
                stBld.Append(infoIdent.VERSAOPDV.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadRight(10, ' ') + "|");
                stBld.Append(infoIdent.MD5PDV.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadRight(32, ' ') + "|");
                foreach (informacoesECF ecf in infoIdent.EcfCadastrados)
                {
                    stBld.Append("R02|");
                    stBld.Append(ecf.NRFABRICACAO.Replace(",", "").Replace(".", "").Replace("-", "").Replace("/", "").PadRight(20, ' ') + "|");
                    // Both group and decimal separators are removed, so the text does not depend
                    // on culture: 1234.5 formats as "1,234.50" or "1.234,50", either way becomes
                    // "123450", and is padded to "0000000000123450". Any digits after the second
                    // decimal are rounded away here.
                    stBld.Append(ecf.VALORGT.ToString("#,##0.00").Replace(",", "").Replace(".", "").PadLeft(16, '0') + "|");
                }
                // Drops the final "|" so the split in getArquivoAuxiliar does not yield an empty
                // last piece.
                stBld.Remove(stBld.Length - 1, 1);
            }
            catch (Exception exc)
            {
                // On failure the text built so far is returned, and callers go on to encrypt and
                // save whatever it holds.
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - geraStringArqAux()", exc);
            }

            return stBld.ToString();
        }

        /// <summary>
        /// Método que faz a verificação de Número de Fabricação e Valor GT do ECF
        /// </summary>
        /// <param name="nrFabricacao">Número de fabricação</param>
        /// <param name="valorGT">Valor GT para ser verificado</param>
        public bool verificaInfoECF(string nrFabricacao, decimal valorGT, string pastaAplicacao)
        {
            // Returns true only when the serial number is listed and its stored GT equals valorGT.
            // Decimal equality ignores scale, so 1234.5 matches a stored 1234.50, but a GT with
            // more than two decimals is rounded when written and then differs from the value read
            // back.
            bool chkNrFabr =false;
            bool chkValorGT = false;
            informacoesIdentificacao infoIdent;

            try
            {
                // Reads into a local object, so ConteudoArquivo is left as it was; if the file is
                // missing or unreadable the list is empty, the checks below are skipped and false
                // is returned, with only what the reader set.
                getArquivoAuxiliar(out infoIdent, pastaAplicacao);

                if (infoIdent != null && infoIdent.EcfCadastrados != null && infoIdent.EcfCadastrados.Count > 0)
                {
                    chkNrFabr = infoIdent.EcfCadastrados.Exists(match => match.NRFABRICACAO == nrFabricacao);
                    // Serial and GT must match on the same entry, so a GT that belongs to another
                    // printer does not count.
                    chkValorGT = infoIdent.EcfCadastrados.Exists(match => match.NRFABRICACAO == nrFabricacao && match.VALORGT == valorGT);

                    // Only one message is set: an unknown serial takes precedence over a wrong GT.
                    if (!chkNrFabr)
                    {
                        erroNrFabr = true;
                        msgErro = "Número de fabricação do ECF não encontrado em arquivo auxiliar.\r\nPDV operando somente em modo de pesquisa!";
                    }
                    else if (!chkValorGT)
                    {
                        erroEmGT = true;
                        msgErro = "Valor GT do ECF não coincide com o do arquivo auxiliar.\r\nPDV operando somente em modo de pesquisa!";
                    }
                }
            }
            catch (Exception exc)
            {
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - verificaInfoECF()", exc);
            }

            return (chkValorGT && chkNrFabr);
        }

        /// <summary>
        /// Método para geração do arquivo auxiliar padrão para carga em lote
        /// </summary>
        /// <param name="detalhesEcf">Informações do ECF que serão gravadas no arquivo auxiliar</param>
        public bool geraArquivoAuxPadrao(informacoesECF[] detalhesEcf, int[] idsPDV, string pastaServidor)
        {
            // Defaults cargaCFG to true, so one file per PDV id is written with the id appended to
            // the name.
            return geraArquivoAuxPadrao(detalhesEcf, idsPDV, pastaServidor, true);
        }

        public bool geraArquivoAuxPadrao(informacoesECF[] detalhesEcf, int[] idsPDV, string pastaServidor, bool cargaCFG)
        {
            informacoesIdentificacao infoIdent = new informacoesIdentificacao();
            bool chk = false;

            try
            {
                // Identification values are fixed here and not taken from ConteudoArquivo; only
                // the ECF list comes from the caller.
                infoIdent.CNPJ = "11222333000181";
                infoIdent.IE = "000000000000";
                infoIdent.IM = "000000";
                infoIdent.RAZAOSOCIAL = "EMPRESA EXEMPLO SISTEMAS";
                infoIdent.NOMEPDV = "DRABERIX SOLUS PDV";
                infoIdent.VERSAOPDV = "6.0.0"; //Versao do PDV (Alterar manualmente a cada versão)
                infoIdent.MD5PDV  = "7fe553843f44b42dab6106e1b9df216a"; //MD5 do PDV (Alterar manualmente a cada atualização)

                // A null or empty array leaves the list empty, and geraArquivoAuxiliar then writes
                // nothing but still returns true.
                if (detalhesEcf != null && detalhesEcf.Length > 0)
                {
                    foreach (informacoesECF ecf in detalhesEcf)
                    {
                        infoIdent.EcfCadastrados.Add(ecf);
                    }
                }

                chk = geraArquivoAuxiliar(infoIdent, idsPDV, pastaServidor, cargaCFG);
            }
            catch (Exception exc)
            {
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - geraArquivoAuxPadrao()", exc);
            }

            return chk;
        }

        /// <summary>
        /// Rewrites an existing file from ConteudoArquivo and never creates one: when
        /// localArquivoAux is absent nothing is written and the final check returns false.
        /// </summary>
        public bool alteraArquivoAuxiliar(string localArquivoAux)
        {
            // Encoding runs before the try, so an exception thrown by Crypto reaches the caller
            // instead of being logged.
            string stConteudo = Draberix.Security.Criptografy.CriptoDecripto.Crypto(geraStringArqAux(conteudoArquivo));

            try
            {
                if (File.Exists(localArquivoAux))
                {
                    File.WriteAllText(localArquivoAux, stConteudo);
                }
            }
            catch (Exception exc)
            {
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - alteraArquivoAuxiliar()", exc);
                return false;
            }

            // Success means only that the file exists after the write.
            return File.Exists(localArquivoAux);
        }

        /// <summary>
        /// Método usado para gravar o arquivo auxiliar no diretório do aplicativo Utilizando as configurações definidas na propriedade
        /// ConteudoArquivo para montar o arquivo
        /// </summary>
        /// <param name="pastaServidor">Pasta/local para grava do arquivo</param>
        public bool geraArquivoAuxiliar(int[] idsPDV, string pastaServidor)
        {
            // Writes ConteudoArquivo, so it must hold the issuer data and at least one ECF for
            // anything to be written.
            return geraArquivoAuxiliar(conteudoArquivo, idsPDV, pastaServidor);
        }

        public bool geraArquivoAuxiliar(informacoesIdentificacao infoIdent, int[] idsPDV, string pastaServidor)
        {
            return geraArquivoAuxiliar(infoIdent, idsPDV, pastaServidor, true);
        }

        public bool geraArquivoAuxiliar(informacoesIdentificacao infoIdent, int[] idsPDV, string pastaServidor, bool cargaCFG)
        {
            // The separator is always added here, so a pastaServidor ending in a backslash gives a
            // doubled one.
            string oFileName = pastaServidor + "\\ArquivoAux.aux";
            // Starts true and is only ANDed with existence checks. An empty ECF list or an empty
            // idsPDV returns true without writing, and an exception returns false.
            bool vRetorno = true;

            try
            {
                if (infoIdent.EcfCadastrados.Count > 0)
                {
                    // Text is built and encrypted once, and the same content is written for every
                    // PDV id.
                    string conteudoArqAux = Draberix.Security.Criptografy.CriptoDecripto.Crypto(geraStringArqAux(infoIdent));

                    if (idsPDV.Length > 0)
                    {
                        foreach (int idPDV in idsPDV)
                        {
                            // The unnumbered file is removed before each write; with cargaCFG
                            // false it is then written again under the same name, so only the last
                            // pass's file remains.
                            if (File.Exists(oFileName))
                                File.Delete(oFileName);

                            // With cargaCFG the id is appended after the extension, e.g. id 3
                            // gives pastaServidor\ArquivoAux.aux3; without it every id shares
                            // ArquivoAux.aux.
                            string fileName = cargaCFG ? oFileName + idPDV : oFileName;

                            File.WriteAllText(fileName, conteudoArqAux);

                            vRetorno &= File.Exists(fileName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - geraArquivoAuxiliar()", exc);
                vRetorno = false;
            }

            return vRetorno;
        }

        /// <summary>
        /// Método para ler as informações do arquivo auxiliar e armazenas na propriedade ConteudoArquivo
        /// </summary>
        /// <param name="pastaAplicacao">Diretório local do arquivo auxiliar</param>
        /// <returns>True caso o método fo executado com sucesso</returns>
        public bool getArquivoAuxiliar(string pastaAplicacao)
        {
            // Passing the field as out replaces ConteudoArquivo with a new object at the start of
            // every read, so after a failed read it is empty or partial, and any unsaved edits to
            // it are lost.
            return getArquivoAuxiliar(out conteudoArquivo, pastaAplicacao);
        }

        /// <summary>
        /// Método para ler as informações do arquivo auxiliar e armazenas na propriedade ConteudoArquivo
        /// </summary>
        /// <param name="infoIdent">Informações montadas a partir do arquivo auxiliar. </param>
        /// <param name="pastaAplicacao">Diretório local do arquivo auxiliar.</param>
        /// <returns>True caso o método fo executado com sucesso</returns>
        public bool getArquivoAuxiliar(out informacoesIdentificacao infoIdent, string pastaAplicacao)
        {
            // Assigned first so the out value is never null, even on an early return or a logged
            // exception.
            infoIdent = new informacoesIdentificacao();

            try
            {
                // An empty folder string returns false without setting any flag or message.
                if (pastaAplicacao.Length > 0)
                {
                    string oFileName = pastaAplicacao;

                    // Adds the separator only when the folder does not already end with a
                    // backslash, so "pasta" and "pasta\" both give pasta\ArquivoAux.aux.
                    oFileName += (pastaAplicacao.Substring(pastaAplicacao.Length - 1, 1) != "\\" ? "\\ArquivoAux.aux" : "ArquivoAux.aux");


                    if (File.Exists(oFileName))
                    {
                        // The whole file is one encrypted string, decrypted in one piece before
                        // splitting.
                        string conteudoInformacoes = Draberix.Security.Criptografy.CriptoDecripto.Descrypto(File.ReadAllText(oFileName));

                        // Piece 0 is the "R01" tag and pieces 1 to 7 are the identification
                        // fields, in the order geraStringArqAux writes them.
                        string[] splitStConteudo = conteudoInformacoes.Split(new char[] { '|' });

                        //Caso tenha sido encontrada a linha de detalhe no arquivo auxiliar
                        if (splitStConteudo.Length >= 8)
                        {
                            infoIdent.CNPJ = splitStConteudo[1].Trim();
                            infoIdent.IE = splitStConteudo[2].Trim();
                            infoIdent.IM = splitStConteudo[3].Trim();
                            infoIdent.RAZAOSOCIAL = splitStConteudo[4].Trim();
                            infoIdent.NOMEPDV = splitStConteudo[5].Trim();
                            infoIdent.VERSAOPDV = splitStConteudo[6].Trim();
                            infoIdent.MD5PDV = splitStConteudo[7].Trim();

                            //Neste ponto o value 9 desconsidera o caracter | que está inserido logo após o MD
                            if (splitStConteudo.Length > 9)
                            {
                                informacoesECF infoEC = new informacoesECF();
                                // Piece 8 is the first "R02" tag. Each pass reads serial and GT
                                // with i++, which leaves i on the next tag, and the loop increment
                                // skips that tag; with 14 pieces the passes read 9 and 10, then 12
                                // and 13.
                                for (int i = 9; i < splitStConteudo.Length; i++)
                                {
                                    infoEC.NRFABRICACAO = splitStConteudo[i++].Trim();
                                    string valorGtString = splitStConteudo[i++];
                                    // Puts back the cents split that the writer removed:
                                    // "0000000000123450" becomes "00000000001234,50" before
                                    // conversion.
                                    infoEC.VALORGT = ConvertValue.ToDecimal(valorGtString.Insert((valorGtString.Length - 2), ","));

                                    // An entry is added only when its GT is followed by an "R02"
                                    // tag or the end of the text; otherwise the next pass
                                    // overwrites the same object.
                                    if (i >= splitStConteudo.Length || splitStConteudo[i] == "R02")
                                    {
                                        infoIdent.EcfCadastrados.Add(infoEC);
                                        infoEC = new informacoesECF();
                                    }
                                }
                            }

                            // True means the identification record was read, even when no ECF
                            // entries were found.
                            return true;
                        }
                        else
                        {
                            arquivoCorrompido = true;

                            return false;
                        }
                    }
                    else
                    {
                        arquivoInexistente = true;
                        msgErro = "Arquivo auxiliar inexistente.\r\nPDV operando somente em modo de pesquisa!";
                        return false;
                    }
                }
            }
            catch (Exception exc)
            {
                // A read or decrypt failure is logged and false is returned, with infoIdent holding
                // whatever had been filled so far.
                erros.Save("Draberix.ARQUIVOS.ARQUIVOAUXILIAR - getArquivoAuxiliar()", exc);
            }

            return false;
        }

        public bool atualizaValorGT(string nrFabricacao, decimal valorGT, string pastaAplicacao)
        {
            // The read result is not checked: if reading fails the list is empty, FindIndex
            // returns -1 and the method returns false without writing.
            getArquivoAuxiliar(pastaAplicacao);
            int index = conteudoArquivo.EcfCadastrados.FindIndex(match => match.NRFABRICACAO == nrFabricacao);

            if (index >= 0)
            {
                conteudoArquivo.EcfCadastrados[index].VALORGT = valorGT;
                // The whole content is written back with only this GT changed, and
                // alteraArquivoAuxiliar writes only if this file already exists.
                return alteraArquivoAuxiliar(pastaAplicacao + "\\ArquivoAux.aux");
            }
            else
                return false;
        }
    }
}
