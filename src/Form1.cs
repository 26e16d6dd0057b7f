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

        /// <summary>
        /// Order matters here: Global.db is opened first because Global.dbu is built on it, and
        /// Global.log exists before AbrirParam runs. The log handler is attached last, after every
        /// connection is open. If any abrir call throws, the lines after it never run and the later
        /// connections stay unset.
        /// </summary>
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

        /// <summary>
        /// ConfigurationManager.ConnectionStrings returns null for an unknown name, so a name
        /// missing from App.config fails here with NullReferenceException.
        /// </summary>
        private static DatabaseConnection abrir(string nome)
        {
            return new DatabaseConnection(ConfigurationManager.ConnectionStrings[nome].ConnectionString);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Gravado is a static event and would otherwise keep a reference to this closed form
            // and keep calling escreveLog on disposed controls; this undoes the += in
            // abrirConexoes.
            LogEvents.Gravado -= escreveLog;
            base.OnFormClosed(e);
        }

        /// <summary>Acrescenta uma linha ao quadro de log; de outra thread, pelo BeginInvoke.</summary>
        public void escreveLog(string texto)
        {
            // On a worker thread the same call is queued on the UI thread without waiting, and
            // this call returns. The text is therefore appended once, by the queued call.
            if (txtLog.InvokeRequired) { txtLog.BeginInvoke(new Action<string>(escreveLog), texto); return; }
            // CRLF is first collapsed to LF so that the second pass, which turns every LF into
            // Environment.NewLine, does not produce CR CR LF. A bare LF from any source thus
            // becomes a real line break in the TextBox.
            txtLog.AppendText(texto.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
        }

        /// <summary>Mostra um passo de bsProgress na barra de progresso.</summary>
        public void mostraProgresso(int min, int max, int valor)
        {
            // ProgressBar rejects a Value outside Minimum..Maximum with
            // ArgumentOutOfRangeException, so max is raised to at least min and valor is clamped.
            // For example, min 0, max 10, valor 15 shows 10, and min 0, max -1 shows an empty bar
            // at 0.
            pbProgresso.Minimum = min;
            pbProgresso.Maximum = Math.Max(min, max);
            pbProgresso.Value = Math.Min(Math.Max(valor, pbProgresso.Minimum), pbProgresso.Maximum);
            // The jobs run on the UI thread, so DoEvents lets the bar and the log repaint between
            // steps. It also processes pending clicks and other input while the job is still
            // running.
            Application.DoEvents();
        }

        #region Arquivo Auxiliar

        /// <summary>Grava o ArquivoAux.aux cifrado na pasta, com o ECF e o GT informados.</summary>
        private void btnGeraArquivoAux_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            // A single ECF entry, built from the typed manufacturing number and the GT parsed by
            // valorGTInformado.
            ARQUIVOAUXILIAR.informacoesECF[] ecfs = { new ARQUIVOAUXILIAR.informacoesECF(txtNrFabricacao.Text, valorGTInformado()) };
            // The bar goes from 0 to 1 of 1 around the single write. geraArquivoAuxPadrao gets
            // only the folder, and arquivoAuxiliar just rebuilds the path for the log message.
            mostraProgresso(0, 1, 0);
            // Com cargaCFG false o id do PDV não entra no nome do arquivo: um id basta.
            bool gravou = aux.geraArquivoAuxPadrao(ecfs, new int[] { 1 }, txtPasta.Text, false);
            mostraProgresso(0, 1, 1);
            escreveLog(gravou ? "Arquivo auxiliar gravado: " + arquivoAuxiliar() : "Arquivo auxiliar não gravado.");
        }

        /// <summary>Confere o número de fabricação e o GT do ECF com o arquivo auxiliar da pasta.</summary>
        private void btnVerificaECF_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            mostraProgresso(0, 1, 0);
            // motivoArquivoAux reads ArquivoCorrompido and MsgErro from this same aux instance, so
            // it must be the object that ran the check.
            if (aux.verificaInfoECF(txtNrFabricacao.Text, valorGTInformado(), txtPasta.Text))
                escreveLog("ECF " + txtNrFabricacao.Text + " confere com o arquivo auxiliar " + arquivoAuxiliar());
            else
                escreveLog("ECF " + txtNrFabricacao.Text + " não confere com o arquivo auxiliar. " + motivoArquivoAux(aux));
            mostraProgresso(0, 1, 1);
        }

        /// <summary>Troca o GT do ECF no arquivo auxiliar da pasta.</summary>
        private void btnAtualizaGT_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            mostraProgresso(0, 1, 0);
            // valorGTInformado is parsed again for the message, so the logged GT comes from the
            // same text as the one passed here, formatted with the current culture's separators.
            if (aux.atualizaValorGT(txtNrFabricacao.Text, valorGTInformado(), txtPasta.Text))
                escreveLog("GT do ECF " + txtNrFabricacao.Text + " atualizado para " + valorGTInformado().ToString("#,##0.00") + " em " + arquivoAuxiliar());
            else
                escreveLog("GT do ECF " + txtNrFabricacao.Text + " não atualizado. " + motivoArquivoAux(aux));
            mostraProgresso(0, 1, 1);
        }

        /// <summary>
        /// The three ECF buttons share this parse, so they all read txtValorGT the same way.
        /// </summary>
        private decimal valorGTInformado()
        {
            return Draberix.Class.ConvertValue.ToDecimal(txtValorGT.Text);
        }

        private string arquivoAuxiliar()
        {
            // Used only to name the file in log messages; the ARQUIVOAUXILIAR calls receive just
            // the folder.
            return System.IO.Path.Combine(txtPasta.Text, "ArquivoAux.aux");
        }

        /// <summary>Por que a leitura ou a conferência falhou, conforme as marcas do ARQUIVOAUXILIAR.</summary>
        private static string motivoArquivoAux(ARQUIVOAUXILIAR aux)
        {
            // Corruption is tested first, so it takes precedence over any MsgErro. An empty
            // MsgErro without corruption is reported as the number not being found.
            if (aux.ArquivoCorrompido)
                return "Arquivo auxiliar corrompido.";
            return aux.MsgErro != "" ? aux.MsgErro : "Número de fabricação não encontrado no arquivo auxiliar.";
        }

        #endregion

        #region PWS
        /// <summary>
        /// Exporta para o banco PWS a empresa da loja, os clientes (favorecidos), os gêneros
        /// (categorias), os produtos e as vendas do período (pedidos, com os seus produtos e
        /// parcelas) do Solus, nesta ordem: as outras tabelas levam o id da empresa.
        /// </summary>
        private void btnExportarPWS_Click(object sender, EventArgs e)
        {
            // The PWS hooks are static and are set before any DADOS call, so the first step
            // already reports to this form. They stay assigned after the export ends.
            PWS.PWS.SetaProgressoTotal = mostraProgressoTotalPWS;
            PWS.PWS.SetaProgressoEtapa = mostraProgressoEtapaPWS;
            // The NumericUpDown decimal is cast to int, dropping any fraction; this value is the
            // @p0 of the company query.
            int codLoja = (int)nudLoja.Value;
            escreveLog("Exportação para o PWS da loja " + codLoja + " iniciada");

            // The IBGE code comes from a subquery on the city name. LIMIT 1 keeps it scalar when
            // CDMUNICIPIOS lists that name more than once, and an unknown city gives NULL.
            System.Data.DataTable tbEmpresa = PWS.Solus.SolusSQL.Consulta(Global.db,
                "SELECT E.RAZAOSOCIAL, E.FANTASIA, E.CNPJ, E.IE, E.IM, E.ENDERECO, E.NRCASA, E.COMPLEMENTO, E.BAIRRO, E.CEP, E.FONE, E.EMAIL,"
                + " (SELECT COD_IBGE FROM CDMUNICIPIOS WHERE DESCRICAO = E.CIDADE LIMIT 1) AS CODIBGE_MUNICIPIO FROM EMPRESA E WHERE E.CODLOJA = @p0", codLoja);
            // With no EMPRESA row nothing is written to PWS at all.
            if (tbEmpresa.Rows.Count == 0)
            {
                escreveLog("A loja " + codLoja + " não está na tabela EMPRESA do Solus: nada foi exportado");
                return;
            }

            // erros is passed by ref to each of the seven Gravar calls in turn and added to
            // errosTotal right after each one.
            int erros = 0, errosTotal = 0;
            // Stays -1 unless GravarDadosEmpresa sets it through ref. Any value of 0 or below
            // stops the export before clients, categories and products are sent, since those are
            // built with idEmpresa.
            int idEmpresa = -1;
            new PWS.DADOS.DADOS_EMPRESA(dbPWS).GravarDadosEmpresa(tbEmpresa, ref erros, ref idEmpresa);
            errosTotal += erros;
            if (idEmpresa <= 0)
            {
                escreveLog("A empresa não foi gravada no PWS: exportação interrompida");
                return;
            }

            // Clients are read whole, not filtered by the store code, in CODCLI order, with the
            // same IBGE lookup as the company.
            System.Data.DataTable tbFavorecidos = PWS.Solus.SolusSQL.Consulta(Global.db,
                "SELECT C.RAZAOSOCIAL, C.FANTASIA, C.CNPJ, C.IE, C.ENDERECO, C.NRCASA, C.COMPLEMENTO, C.BAIRRO, C.CEP, C.FONE, C.EMAIL,"
                + " (SELECT COD_IBGE FROM CDMUNICIPIOS WHERE DESCRICAO = C.CIDADE LIMIT 1) AS CODIBGE_MUNICIPIO FROM CDCLIENTES C ORDER BY C.CODCLI");
            System.Collections.Generic.List<PWS.dadosFAVORECIDO> lstFavorecidos = new System.Collections.Generic.List<PWS.dadosFAVORECIDO>();
            new PWS.DADOS.DADOS_FAVORECIDOS(dbPWS, idEmpresa).GravarDadosFavorecidos(tbFavorecidos, ref erros, ref lstFavorecidos);
            errosTotal += erros;

            System.Data.DataTable tbGeneros = PWS.Solus.SolusSQL.Consulta(Global.db, "SELECT DESCRICAO FROM CDGENEROS ORDER BY CODGENERO");
            System.Collections.Generic.List<PWS.dadosCATEGORIA> lstCategorias = new System.Collections.Generic.List<PWS.dadosCATEGORIA>();
            new PWS.DADOS.DADOS_CATEGORIAS(dbPWS, idEmpresa).GravarDadosCategorias(tbGeneros, ref erros, ref lstCategorias);
            errosTotal += erros;

            // Products are read whole, in CODPROD order, with CODGENERO and IDNCM as Solus codes.
            System.Data.DataTable tbProdutos = PWS.Solus.SolusSQL.Consulta(Global.db,
                "SELECT CODBARRA, DESCRICAO, CODGENERO, IDNCM, UNIDADE, PRECOCUSTO, PRECOVEND, OBS, ESTOATU FROM CDPRODUTOS ORDER BY CODPROD");
            System.Collections.Generic.List<PWS.dadosPRODUTO> lstProdutos = new System.Collections.Generic.List<PWS.dadosPRODUTO>();
            new PWS.DADOS.DADOS_PRODUTOS(dbPWS, idEmpresa).GravarDadosProdutos(tbProdutos, ref erros, ref lstProdutos);
            errosTotal += erros;

            // Vendas do período não canceladas (@p0 a @p1) e as suas parcelas no financeiro, como bsVDAFORMAPGTO as acha
            string filtroVenda = " V.CODMOVIMENTO = 100 AND IFNULL(V.CANCELADO, 'N') <> 'S' AND V.DTMOVTO BETWEEN @p0 AND @p1";
            // filtroParcela refers to the outer alias V, so it only works where VDAPDV V is in
            // scope: the correlated subquery below and the LANC_FIN join of the parcel query.
            string filtroParcela = " F.IDLANCTELAS = 'C' AND F.TIPOTRANS = 'C' AND F.IDREF = V.IDVDAPDV AND F.CODFORMA IN (SELECT CODFORMA FROM VDAFORMAPGTO WHERE IDVDAPDV = V.IDVDAPDV)";
            // .Date drops the picker's time, so both ends are midnight values. The same pair feeds
            // all three sale queries, which keeps orders, items and parcels on one set of sales.
            DateTime de = dtpDataDe.Value.Date, ate = dtpDataAte.Value.Date;
            // DTPREVISTA is the latest due date among the sale's parcels: parcels due on 10 Feb
            // and 10 Mar give 10 Mar. With no parcel, MAX is NULL and IFNULL falls back to
            // DTMOVTO.
            System.Data.DataTable tbVendas = PWS.Solus.SolusSQL.Consulta(Global.db, "SELECT V.IDVDAPDV, V.COO, V.CODPDV, V.DTMOVTO, V.CODCLI, V.VLRTOTAL, V.VLRDESC,"
                + " IFNULL((SELECT MAX(F.DTVENCTO) FROM LANC_FIN F WHERE" + filtroParcela + "), V.DTMOVTO) AS DTPREVISTA FROM VDAPDV V WHERE" + filtroVenda + " ORDER BY V.IDVDAPDV", de, ate);
            System.Collections.Generic.List<PWS.dadosPEDIDO> lstPedidos = new System.Collections.Generic.List<PWS.dadosPEDIDO>();
            // One DADOS_PEDIDOS instance serves the three order steps. lstPedidos is passed by ref
            // to GravarDadosPedidos and then handed as is to the item and parcel steps.
            PWS.DADOS.DADOS_PEDIDOS pedidos = new PWS.DADOS.DADOS_PEDIDOS(dbPWS, idEmpresa);
            pedidos.GravarDadosPedidos(tbVendas, ref erros, ref lstPedidos);
            errosTotal += erros;

            // Items are grouped per sale and barcode and lead with COO, CODPDV and DTMOVTO, like
            // the parcel query. VLRUNIT is a weighted average: lines of 2 units totalling 20.00
            // and 1 unit at 12.00 give 32.00 / 3 = 10.666.... A zero total quantity yields NULL in
            // MySQL.
            System.Data.DataTable tbItens = PWS.Solus.SolusSQL.Consulta(Global.db, "SELECT V.COO, V.CODPDV, V.DTMOVTO, I.CODBARRA, SUM(I.QTDE) AS QTDE,"
                + " SUM(I.TOTALITEM) / SUM(I.QTDE) AS VLRUNIT, SUM(I.VLRIPI) AS VLRIPI, SUM(I.VLRDESC) AS VLRDESC FROM VDAPDV V INNER JOIN VDAPDVITEM I ON I.IDVDAPDV = V.IDVDAPDV"
                + " WHERE IFNULL(I.CANCELADO, 'N') <> 'S' AND" + filtroVenda + " GROUP BY V.IDVDAPDV, I.CODBARRA ORDER BY V.IDVDAPDV, I.CODBARRA", de, ate);
            pedidos.GravarDadosPedidosProdutos(tbItens, ref erros, lstPedidos);
            errosTotal += erros;

            // One row per parcel, in NRSEQPARC order within each sale.
            System.Data.DataTable tbParcelas = PWS.Solus.SolusSQL.Consulta(Global.db, "SELECT V.COO, V.CODPDV, V.DTMOVTO, F.DTVENCTO, F.VLRPARCELA"
                + " FROM VDAPDV V INNER JOIN LANC_FIN F ON" + filtroParcela + " WHERE" + filtroVenda + " ORDER BY V.IDVDAPDV, F.NRSEQPARC", de, ate);
            pedidos.GravarDadosPedidosParcelas(tbParcelas, ref erros, lstPedidos);
            errosTotal += erros;

            escreveLog("Exportação para o PWS concluída (empresa " + idEmpresa + " no banco " + dbPWS.Database + "): "
                + errosTotal + " registro(s) não processado(s)");
        }

        /// <summary>Mensagens da exportação para o PWS no quadro de log.</summary>
        private void mostraProgressoTotalPWS(int valorAtual, int valorMaximo, bool executado, string processoAtual, int indexStatus)
        {
            // A negative current or maximum value leaves the bar alone. Leading newlines are
            // trimmed because escreveLog already puts each message on its own line.
            if (valorAtual >= 0 && valorMaximo >= 0)
                mostraProgresso(0, valorMaximo, valorAtual);
            if (!string.IsNullOrEmpty(processoAtual))
                escreveLog(processoAtual.TrimStart('\n'));
        }

        /// <summary>Registros da etapa em processo na barra de progresso.</summary>
        private void mostraProgressoEtapaPWS(int valorAtual, int valorMaximo, string etapaProcesso)
        {
            // Only the bar moves here; etapaProcesso is not logged.
            mostraProgresso(0, valorMaximo, valorAtual);
        }
        #endregion

        #region RMS importação

        /// <summary>Gancho de progresso das etapas do RMS: valorAtual -1 só acrescenta a mensagem ao log.</summary>
        private void mostraProgressoRMS(int valorAtual, int valorMaximo, bool executado, string processoAtual, int indexStatus)
        {
            // Unlike the PWS hook, only valorAtual is tested, and trailing rather than leading
            // newlines are trimmed, since escreveLog adds its own line end.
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
                // All three RMS tables are read into memory before anything is written, so a
                // failing read aborts the import with nothing saved to solus.
                DataTable dtProdutos = dbRMS.AsDataset("SELECT * FROM AG1PDVPD").Tables[0];
                DataTable dtReceitas = dbRMS.AsDataset("SELECT * FROM AG1PDVRE").Tables[0];
                DataTable dtOperadores = dbRMS.AsDataset("SELECT * FROM AG1PDVOC").Tables[0];

                // Server time, not local time, stamps DTALTER (date only) and HRALTER on the
                // groups and subgroups built below. The same instant is used for every row.
                DateTime agora = Global.db.DateTimeServer();
                RMS.DADOS.RMS rms = new RMS.DADOS.RMS(dbRMS);
                // These lists collect distinct codes from the product rows. Exists is a linear
                // scan, so each row costs one pass over each list.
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

                    // A section is keyed by its code alone, a group by section and group, and a
                    // subgroup by all three. The first product row seen for a key supplies its
                    // description, and later rows with that key are ignored. Codes failing
                    // HasValidValue are skipped.
                    if (RMS.DADOS.RMS.HasValidValue(secao) && !generos.Exists(g => g.CODGENERO == secao))
                        generos.Add(new RMS.CDGENEROS { CODGENERO = secao, DESCRICAO = ConvertValue.ToString(linha["PDV_DESC_SECAO"]) });

                    if (RMS.DADOS.RMS.HasValidValue(grupo) && !grupos.Exists(g => g.CODGENERO == secao && g.CODGRUPO == grupo))
                        grupos.Add(new RMS.CDGRUPOS { CODGENERO = secao, CODGRUPO = grupo, GRUPO = ConvertValue.ToString(linha["PDV_DESC_GRUPO"]), DTALTER = agora.Date, HRALTER = agora });

                    if (RMS.DADOS.RMS.HasValidValue(subGrupo) && !subGrupos.Exists(s => s.CODGENERO == secao && s.CODGRUPO == grupo && s.CODSUBGRUPO == subGrupo))
                        subGrupos.Add(new RMS.CDSUBGRUPOS { CODGENERO = secao, CODGRUPO = grupo, CODSUBGRUPO = subGrupo, DESCRICAO = ConvertValue.ToString(linha["PDV_DESC_SUBGRUPO"]), DTALTER = agora.Date, HRALTER = agora });

                    if (RMS.DADOS.RMS.HasValidValue(codForn) && !fornecedores.Exists(f => f.CODFORN == codForn))
                    {
                        string nomeForn = ConvertValue.ToString(linha["PDV_NOME_FOR"]);
                        // The supplier's single name fills both RAZAOSOCIAL and FANTASIA.
                        fornecedores.Add(new RMS.CDFORNECEDOR { CODFORN = codForn, RAZAOSOCIAL = nomeForn, FANTASIA = nomeForn, INATIVO = "N" });
                    }

                    // oferta do RMS: início e fim AAAMMDD e o preço da oferta
                    DateTime ofertaIni = rms.converteDataAAAMMDD(ConvertValue.ToString(linha["PDV_OFERTA_INI"]));
                    DateTime ofertaFim = rms.converteDataAAAMMDD(ConvertValue.ToString(linha["PDV_OFERTA_FIM"]));
                    decimal precoOferta = ConvertValue.ToDecimal(linha["PDV_OFERTA_PRECO"]);
                    // A promotion needs a valid barcode and price, and both dates converted to
                    // something other than DateTime.MinValue. Promotions are not deduplicated, so
                    // each product row with an offer gives one entry.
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

                // Sections, groups, subgroups and suppliers are written before the products that
                // carry those codes in the same PDV_ columns. Promotions come after the products.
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
                    // Only solus products already flagged as packaging or composition, and having
                    // a recipe in this batch, are collected.
                    if (!receitas.Contains(ConvertValue.ToString(linha["CODPROD"])))
                        continue;
                    string codBarra = ConvertValue.ToString(linha["CODBARRA"]);
                    // EMBALAGEM = 'S' takes precedence: a product flagged as both goes only to
                    // embalagens.
                    if (ConvertValue.ToString(linha["EMBALAGEM"]) == "S")
                        embalagens.Add(new RMS.CDEMBALAGENS { CODBARRA_EMBAL = codBarra });
                    else
                        composicoes.Add(new RMS.CDCOMPOSICOES { CODBARRA_COMP = codBarra });
                }
                // The list holds the compositions at index 0 and the packaging at index 1.
                new RMS.DADOS.DADOS_RECEITA().GravarDadosReceitas(dtReceitas, ref erros, new List<object> { composicoes, embalagens }); totalErros += erros;
                // Runs after the recipes and takes no error counter, so nothing it does adds to
                // totalErros.
                produtos.GravarDadosPromocoesEmbalagens();

                new RMS.DADOS.DADOS_CADOPERADORES().GravarDadosOperadores(dtOperadores, ref erros); totalErros += erros;

                escreveLog("Importação do RMS concluída: " + totalErros + " erro(s).");
            }
            catch (Exception ex)
            {
                // Any exception skips the remaining steps and the completion line; steps already
                // written are not undone here.
                Global.log.Save("Importação do RMS abortada!", ex);
            }
        }

        #endregion

        #region RMS exportação

        /// <summary>
        /// Matches the Gravar* methods of the DADOS_* classes, so each one can be passed to
        /// exportaEtapaRMS as a method group.
        /// </summary>
        private delegate void GravarEtapaExportacaoRMS(System.Data.DataTable dados, ref int countErros, bool gravarEspelho);

        /// <summary>
        /// Exporta o dia (dtpDataDe) da loja (nudLoja) do solus para as tabelas do RMS: cada par de
        /// carga (bs*.carregar*) e gravação (DADOS_*.Gravar*) é uma etapa no log e na barra.
        /// </summary>
        private void btnExportarRMS_Click(object sender, EventArgs e)
        {
            // Only dtpDataDe is used, so the export covers a single day.
            DateTime dia = dtpDataDe.Value.Date;
            // Format "0" gives the store as an integer string: 12 becomes "12".
            string loja = nudLoja.Value.ToString("0");
            // The same day in the RMS AAAMMDD form is computed once and passed to every loader
            // alongside the DateTime.
            string dataAAAMMDD = new RMS.DADOS.RMS(Global.db).converteDataAAAMMDD(dia);
            bool espelho = chkGravarEspelho.Checked;
            // One SqlAssistant over Global.db is shared by all loaders.
            var sa = new Draberix.Sql_Assistant.SqlAssistant(Global.db);

            RMS.DADOS.RMS.SetaProgressoTotal = mostraProgressoRMS;

            escreveLog("Exportação para o RMS do dia " + dia.ToShortDateString() + ", loja " + loja + " (data RMS " + dataAAAMMDD + ")");
            int erros = 0;
            // Each carregar runs just before its own exportaEtapaRMS call, so loading and writing
            // alternate step by step in this order. A loader that throws ends the export without
            // the final log line.
            erros += exportaEtapaRMS("Relatório de caixa", new RMS.DADOS.bsRELATORIOCAIXA(Global.db, sa).carregarRelatorioCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_RELATORIOCAIXA(dbRMS).GravarDadosRelatorioCaixa, espelho);
            erros += exportaEtapaRMS("Tributações", new RMS.DADOS.bsTRIBUTACOES(Global.db, sa).carregarTributacoes(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_TRIBUTACOES(dbRMS).GravarDadosTributacao, espelho);
            erros += exportaEtapaRMS("Capa das vendas", new RMS.DADOS.bsCAPACUPOM(Global.db, sa).carregarCapaCupom(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_CAPACUPOM(dbRMS).GravarDadosCapaCupom, espelho);
            erros += exportaEtapaRMS("Detalhe das vendas", new RMS.DADOS.bsDETALHECUPOM(Global.db, sa).carregarDetalheCupom(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOM(dbRMS).GravarDadosDetalheCupom, espelho);
            erros += exportaEtapaRMS("Detalhe de pagamento das vendas", new RMS.DADOS.bsDETALHECUPOMP1(Global.db, sa).carregarDetalheCupomP1(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOMP1(dbRMS).GravarDadosDetalheCupomP1, espelho);
            erros += exportaEtapaRMS("Detalhe de troco das vendas", new RMS.DADOS.bsDETALHECUPOMT1(Global.db, sa).carregarDetalheCupomT1(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOMT1(dbRMS).GravarDadosDetalheCupomT1, espelho);
            erros += exportaEtapaRMS("SANGRIAS", new RMS.DADOS.bsSANGRIA(Global.db, sa).carregarSangriaCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_SANGRIA(dbRMS).GravarDadosSangriaCaixa, espelho);
            erros += exportaEtapaRMS("SAÍDA DE OPERADOR", new RMS.DADOS.bsSAIDAOPERADOR(Global.db, sa).carregarSaidaOper(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_SAIDAOPERADOR(dbRMS).GravarDadosSaidaOper, espelho);
            erros += exportaEtapaRMS("DOCUMENTOS DO COFRE", new RMS.DADOS.bsCOFRE(Global.db, sa).carregarCofre(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_COFRE(dbRMS).GravarDadosCofre, espelho);
            erros += exportaEtapaRMS("Operadores de caixa", new RMS.DADOS.bsOPERADORESCAIXA(Global.db, sa).carregarOperadoresCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_OPERADORES(dbRMS).GravarDadosOperadoresCaixa, espelho);
            escreveLog("Exportação para o RMS concluída no banco " + dbRMS.Database + (espelho ? " (espelho no " + Global.db.Database + ")" : "") + ": " + erros + " registro(s) não exportado(s)");
        }

        /// <summary>Grava as linhas carregadas de uma etapa; devolve os registros não gravados.</summary>
        private int exportaEtapaRMS(string etapa, System.Data.DataSet carregado, GravarEtapaExportacaoRMS gravar, bool gravarEspelho)
        {
            int countErros = 0;
            // A load with no table or no rows only logs zero, and the writer is never called.
            // Otherwise countErros starts at 0, is passed by ref to the writer, and whatever the
            // writer leaves there is returned.
            if (carregado.Tables.Count == 0 || carregado.Tables[0].Rows.Count == 0)
                escreveLog("     " + etapa + ": 0 registro(s)");
            else
                gravar(carregado.Tables[0], ref countErros, gravarEspelho);
            return countErros;
        }

        #endregion

        #region Excel

        /// <summary>Abre a tela de importação da planilha do fornecedor (OBLERA).</summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            escreveLog("Excel: importação da planilha do fornecedor aberta.");
            // ShowDialog blocks until the import window closes, and the using block disposes it
            // right after.
            using (OBLERA.Formularios.frmImportarExcel frm = new OBLERA.Formularios.frmImportarExcel(Global.CodUser, Global.db))
                frm.ShowDialog(this);
            // The folder of the assembly that contains ValidacaoExcel; the log names it as the
            // location of the two XML files.
            string pasta = System.IO.Path.GetDirectoryName(typeof(OBLERA.ValidacaoExcel).Assembly.Location);
            escreveLog("Excel: importação fechada. Fornecedor em " + pasta + "\\CodForn.xml, etiqueta em " + pasta + "\\Etiqueta_Dia.xml.");
        }

        #endregion

        #region SINTEGRA e EFD

        private void btnGerarEFD_Click(object sender, EventArgs e)
        {
            StructsEFD.stcRegEFD registro = new StructsEFD.stcRegEFD();
            registro.dataInicial = dtpDataDe.Value.Date;
            registro.dataFinal = dtpDataAte.Value.Date;
            registro.indicadorPerfil = cboPerfil.Text;
            // SelectedIndex is -1 when nothing is chosen. cboVersao's index is cast straight to
            // enmVersaoEFD, so the combo's item order must follow the enum.
            registro.indicadorAtividade = cboAtividade.SelectedIndex;
            registro.informarInventario = chkInventario.Checked;

            EFD efd = new EFD(Global.db, Global.log);
            // gerou only sets the wording of the final message. The file is written afterwards, by
            // gravaNaPasta through efd.gravarArquivo, whatever gerou is.
            bool gerou = efd.geraArquivoEFD(registro, (int)nudLoja.Value, (int)nudContabilista.Value, (enmVersaoEFD)cboVersao.SelectedIndex);
            informaArquivo("EFD", gerou, gravaNaPasta(efd.gravarArquivo));
        }

        /// <summary>
        /// Grava o arquivo na pasta de txtPasta e devolve o nome do arquivo novo que apareceu nela
        /// (o nome é montado dentro de gravarArquivo), ou null se nada foi gravado.
        /// </summary>
        private string gravaNaPasta(Func<string, bool> gravarArquivo)
        {
            // The file list is taken before writing so the new file can be found by difference; a
            // missing folder counts as empty.
            string pasta = txtPasta.Text;
            string[] antes = System.IO.Directory.Exists(pasta) ? System.IO.Directory.GetFiles(pasta) : new string[0];
            // A false return, or a folder that is still missing afterwards, means there is nothing
            // to report.
            if (!gravarArquivo(pasta) || !System.IO.Directory.Exists(pasta))
                return null;
            // Returns the first path absent from the earlier list. Overwriting a file that already
            // existed gives no new path, so the result is null even though a file was written.
            foreach (string arquivo in System.IO.Directory.GetFiles(pasta))
                if (Array.IndexOf(antes, arquivo) < 0)
                    return arquivo;
            return null;
        }

        /// <summary>Mostra no quadro de log o resultado do trabalho e o arquivo gravado.</summary>
        private void informaArquivo(string trabalho, bool gerou, string arquivo)
        {
            // A null file is reported as nothing written, whatever gerou says. Otherwise gerou
            // chooses between the clean wording and the with-failures wording.
            if (arquivo == null)
                escreveLog(trabalho + ": nenhum arquivo gravado na pasta \"" + txtPasta.Text + "\".");
            else
                escreveLog(trabalho + (gerou ? " gerado sem falhas" : " gerado com falhas (veja as mensagens acima)") + "; arquivo gravado: " + arquivo);
        }

        #endregion
    }
}
