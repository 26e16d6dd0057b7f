/*
 * Início do programa: abre as três conexões do App.config (solus em Global.db, rms e pws aqui),
 * prepara Global como os construtores do SINTEGRA e da EFD fazem, e mostra no quadro de log as
 * entradas do LogEvents e o andamento dos trabalhos.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Windows.Forms;
using Draberix.Class;
using Draberix.Database;
using Draberix.Log_Events;

namespace Draberix.Arquivos
{
    public partial class Form1
    {
        /// <summary>Conexão com o banco do retaguarda RMS.</summary>
        public DatabaseConnection dbRMS;

        /// <summary>Conexão com o banco do PWS.</summary>
        public DatabaseConnection dbPWS;

        private void abrirConexoes()
        {
            Global.db = abrir("solus");
            Global.dbu = new dbUtils(Global.db);
            Global.log = new LogEvents();
            Global.AbrirParam();
            dbRMS = abrir("rms");
            dbPWS = abrir("pws");
            LogEvents.Gravado += escreveLog;
        }

        private static DatabaseConnection abrir(string nome)
        {
            return new DatabaseConnection(ConfigurationManager.ConnectionStrings[nome].ConnectionString);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            LogEvents.Gravado -= escreveLog;
            base.OnFormClosed(e);
        }

        /// <summary>Acrescenta uma linha ao quadro de log.</summary>
        public void escreveLog(string texto)
        {
            txtLog.AppendText(texto.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
        }

        /// <summary>Mostra um passo de bsProgress na barra de progresso.</summary>
        public void mostraProgresso(int min, int max, int valor)
        {
            pbProgresso.Minimum = min;
            pbProgresso.Maximum = Math.Max(min, max);
            pbProgresso.Value = Math.Min(Math.Max(valor, pbProgresso.Minimum), pbProgresso.Maximum);
            Application.DoEvents();
        }

        #region RMS importação

        /// <summary>Gancho de progresso das etapas do RMS: valorAtual -1 só acrescenta a mensagem ao log.</summary>
        private void mostraProgressoRMS(int valorAtual, int valorMaximo, bool executado, string processoAtual, int indexStatus)
        {
            if (valorAtual >= 0)
                mostraProgresso(0, valorMaximo, valorAtual);
            if (!string.IsNullOrEmpty(processoAtual))
                escreveLog(processoAtual.TrimEnd('\n'));
        }

        /// <summary>
        /// Lê do banco do RMS os produtos (AG1PDVPD), as receitas (AG1PDVRE) e os operadores (AG1PDVOC)
        /// e grava no solus, nesta ordem: gêneros, grupos, subgrupos, fornecedores, produtos, promoções,
        /// receitas, promoções das embalagens e operadores.
        /// </summary>
        private void btnImportarRMS_Click(object sender, EventArgs e)
        {
            RMS.DADOS.RMS.SetaProgressoTotal = mostraProgressoRMS;
            escreveLog("Importação do RMS");
            int erros = 0, totalErros = 0;
            try
            {
                DataTable dtProdutos = dbRMS.AsDataset("SELECT * FROM AG1PDVPD").Tables[0];
                DataTable dtReceitas = dbRMS.AsDataset("SELECT * FROM AG1PDVRE").Tables[0];
                DataTable dtOperadores = dbRMS.AsDataset("SELECT * FROM AG1PDVOC").Tables[0];

                DateTime agora = Global.db.DateTimeServer();
                RMS.DADOS.RMS rms = new RMS.DADOS.RMS(dbRMS);
                var generos = new List<RMS.CDGENEROS>();
                var grupos = new List<RMS.CDGRUPOS>();
                var subGrupos = new List<RMS.CDSUBGRUPOS>();
                var fornecedores = new List<RMS.CDFORNECEDOR>();
                var promocoes = new List<RMS.CDPROMOCOES>();

                foreach (DataRow linha in dtProdutos.Rows)
                {
                    int secao = ConvertValue.ToInt(linha["PDV_SECAO"]);
                    int grupo = ConvertValue.ToInt(linha["PDV_GRUPO"]);
                    int subGrupo = ConvertValue.ToInt(linha["PDV_SUBGRUPO"]);
                    int codForn = ConvertValue.ToInt(linha["PDV_COD_FOR"]);
                    string codBarra = ConvertValue.ToString(linha["PDV_CODIGO_EAN13"]);

                    if (RMS.DADOS.RMS.HasValidValue(secao) && !generos.Exists(g => g.CODGENERO == secao))
                        generos.Add(new RMS.CDGENEROS { CODGENERO = secao, DESCRICAO = ConvertValue.ToString(linha["PDV_DESC_SECAO"]) });

                    if (RMS.DADOS.RMS.HasValidValue(grupo) && !grupos.Exists(g => g.CODGENERO == secao && g.CODGRUPO == grupo))
                        grupos.Add(new RMS.CDGRUPOS { CODGENERO = secao, CODGRUPO = grupo, GRUPO = ConvertValue.ToString(linha["PDV_DESC_GRUPO"]), DTALTER = agora.Date, HRALTER = agora });

                    if (RMS.DADOS.RMS.HasValidValue(subGrupo) && !subGrupos.Exists(s => s.CODGENERO == secao && s.CODGRUPO == grupo && s.CODSUBGRUPO == subGrupo))
                        subGrupos.Add(new RMS.CDSUBGRUPOS { CODGENERO = secao, CODGRUPO = grupo, CODSUBGRUPO = subGrupo, DESCRICAO = ConvertValue.ToString(linha["PDV_DESC_SUBGRUPO"]), DTALTER = agora.Date, HRALTER = agora });

                    if (RMS.DADOS.RMS.HasValidValue(codForn) && !fornecedores.Exists(f => f.CODFORN == codForn))
                    {
                        string nomeForn = ConvertValue.ToString(linha["PDV_NOME_FOR"]);
                        fornecedores.Add(new RMS.CDFORNECEDOR { CODFORN = codForn, RAZAOSOCIAL = nomeForn, FANTASIA = nomeForn, INATIVO = "N" });
                    }

                    // oferta do RMS: início e fim AAAAMMDD e o preço da oferta
                    DateTime ofertaIni = rms.converteDataAAAMMDD(ConvertValue.ToString(linha["PDV_OFERTA_INI"]));
                    DateTime ofertaFim = rms.converteDataAAAMMDD(ConvertValue.ToString(linha["PDV_OFERTA_FIM"]));
                    decimal precoOferta = ConvertValue.ToDecimal(linha["PDV_OFERTA_PRECO"]);
                    if (RMS.DADOS.RMS.HasValidValue(codBarra) && RMS.DADOS.RMS.HasValidValue(precoOferta)
                        && ofertaIni != DateTime.MinValue && ofertaFim != DateTime.MinValue)
                        promocoes.Add(new RMS.CDPROMOCOES
                        {
                            CODBARRA = codBarra,
                            DESCRICAO = ConvertValue.ToString(linha["PDV_DESCRICAO"]),
                            DATADE = ofertaIni,
                            DATAATE = ofertaFim,
                            PRECOPROMO = precoOferta,
                            PRECOVEND = ConvertValue.ToDecimal(linha["PDV_PRECO_NORMAL"])
                        });
                }

                var produtos = new RMS.DADOS.DADOS_PRODUTOS();
                produtos.GravarDadosGeneros(generos, ref erros); totalErros += erros;
                produtos.GravarDadosGrupos(grupos, ref erros); totalErros += erros;
                produtos.GravarDadosSubGrupos(subGrupos, ref erros); totalErros += erros;
                produtos.GravarDadosFornecedores(fornecedores, ref erros); totalErros += erros;
                produtos.GravarDadosProdutos(dtProdutos, nudVarRedBcIcms.Value, ref erros); totalErros += erros;
                produtos.GravarDadosPromocoes(promocoes, ref erros); totalErros += erros;

                // receitas que chegaram: a embalagem ou composição já gravada no solus é substituída
                var receitas = new HashSet<string>();
                foreach (DataRow linha in dtReceitas.Rows)
                    receitas.Add(ConvertValue.ToString(linha["PDV_RECEITA"]));
                var composicoes = new List<RMS.CDCOMPOSICOES>();
                var embalagens = new List<RMS.CDEMBALAGENS>();
                DataTable dtComReceita = Global.db.AsDataset("SELECT CODPROD, CODBARRA, EMBALAGEM FROM CDPRODUTOS WHERE EMBALAGEM = 'S' OR COMPOSICAO = 'S'").Tables[0];
                foreach (DataRow linha in dtComReceita.Rows)
                {
                    if (!receitas.Contains(ConvertValue.ToString(linha["CODPROD"])))
                        continue;
                    string codBarra = ConvertValue.ToString(linha["CODBARRA"]);
                    if (ConvertValue.ToString(linha["EMBALAGEM"]) == "S")
                        embalagens.Add(new RMS.CDEMBALAGENS { CODBARRA_EMBAL = codBarra });
                    else
                        composicoes.Add(new RMS.CDCOMPOSICOES { CODBARRA_COMP = codBarra });
                }
                new RMS.DADOS.DADOS_RECEITA().GravarDadosReceitas(dtReceitas, ref erros, new List<object> { composicoes, embalagens }); totalErros += erros;
                produtos.GravarDadosPromocoesEmbalagens();

                new RMS.DADOS.DADOS_CADOPERADORES().GravarDadosOperadores(dtOperadores, ref erros); totalErros += erros;

                escreveLog("Importação do RMS concluída: " + totalErros + " erro(s).");
            }
            catch (Exception ex)
            {
                Global.log.Save("Importação do RMS abortada!", ex);
            }
        }

        #endregion
    }
}
