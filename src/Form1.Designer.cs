using System;

namespace Draberix.Arquivos
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();
            abrirConexoes();
        }


        private void btnGerarSintegra_Click(object sender, EventArgs e)
        {
            stcRegSintegra registros = new stcRegSintegra();
            registros.R50 = chkR50.Checked;
            registros.R51 = chkR51.Checked;
            registros.R53 = chkR53.Checked;
            registros.R54 = chkR54.Checked;
            registros.R60M = chkR60M.Checked;
            registros.R60A = chkR60A.Checked;
            registros.R60D = chkR60D.Checked;
            registros.R60I = chkR60I.Checked;
            registros.R60R = chkR60R.Checked;
            registros.R61 = chkR61.Checked;
            registros.R61R = chkR61R.Checked;

            SINTEGRA.progressSintegra.reportProgress += mostraProgresso;
            try
            {
                SINTEGRA sintegra = new SINTEGRA(Global.db, Global.log);
                bool gerou = sintegra.gerarArquivo(dtpDataDe.Value.Date, dtpDataAte.Value.Date, registros);
                informaArquivo("SINTEGRA", gerou, gravaNaPasta(sintegra.gravarArquivo));
            }
            finally
            {
                SINTEGRA.progressSintegra.reportProgress -= mostraProgresso;
            }
        }

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPeriodo = new System.Windows.Forms.Label();
            this.dtpDataDe = new System.Windows.Forms.DateTimePicker();
            this.lblAte = new System.Windows.Forms.Label();
            this.dtpDataAte = new System.Windows.Forms.DateTimePicker();
            this.lblLoja = new System.Windows.Forms.Label();
            this.nudLoja = new System.Windows.Forms.NumericUpDown();
            this.lblPasta = new System.Windows.Forms.Label();
            this.txtPasta = new System.Windows.Forms.TextBox();
            this.tabPartes = new System.Windows.Forms.TabControl();
            this.tabSintegra = new System.Windows.Forms.TabPage();
            this.tabEFD = new System.Windows.Forms.TabPage();
            this.tabAuxiliar = new System.Windows.Forms.TabPage();
            this.tabExcel = new System.Windows.Forms.TabPage();
            this.tabPWS = new System.Windows.Forms.TabPage();
            this.tabRMS = new System.Windows.Forms.TabPage();
            this.pbProgresso = new System.Windows.Forms.ProgressBar();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.lblNrFabricacao = new System.Windows.Forms.Label();
            this.txtNrFabricacao = new System.Windows.Forms.TextBox();
            this.lblValorGT = new System.Windows.Forms.Label();
            this.txtValorGT = new System.Windows.Forms.TextBox();
            this.btnGeraArquivoAux = new System.Windows.Forms.Button();
            this.btnVerificaECF = new System.Windows.Forms.Button();
            this.btnAtualizaGT = new System.Windows.Forms.Button();
            this.lblExportarPWS = new System.Windows.Forms.Label();
            this.btnExportarPWS = new System.Windows.Forms.Button();
            this.lblVarRedBcIcms = new System.Windows.Forms.Label();
            this.nudVarRedBcIcms = new System.Windows.Forms.NumericUpDown();
            this.btnImportarRMS = new System.Windows.Forms.Button();
            this.btnExportarRMS = new System.Windows.Forms.Button();
            this.chkGravarEspelho = new System.Windows.Forms.CheckBox();
            this.btnImportarExcel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudLoja)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVarRedBcIcms)).BeginInit();
            this.chkR50 = new System.Windows.Forms.CheckBox();
            this.chkR51 = new System.Windows.Forms.CheckBox();
            this.chkR53 = new System.Windows.Forms.CheckBox();
            this.chkR54 = new System.Windows.Forms.CheckBox();
            this.chkR60M = new System.Windows.Forms.CheckBox();
            this.chkR60A = new System.Windows.Forms.CheckBox();
            this.chkR60D = new System.Windows.Forms.CheckBox();
            this.chkR60I = new System.Windows.Forms.CheckBox();
            this.chkR60R = new System.Windows.Forms.CheckBox();
            this.chkR61 = new System.Windows.Forms.CheckBox();
            this.chkR61R = new System.Windows.Forms.CheckBox();
            this.btnGerarSintegra = new System.Windows.Forms.Button();
            this.lblContabilista = new System.Windows.Forms.Label();
            this.nudContabilista = new System.Windows.Forms.NumericUpDown();
            this.lblVersao = new System.Windows.Forms.Label();
            this.cboVersao = new System.Windows.Forms.ComboBox();
            this.lblPerfil = new System.Windows.Forms.Label();
            this.cboPerfil = new System.Windows.Forms.ComboBox();
            this.lblAtividade = new System.Windows.Forms.Label();
            this.cboAtividade = new System.Windows.Forms.ComboBox();
            this.chkInventario = new System.Windows.Forms.CheckBox();
            this.btnGerarEFD = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudContabilista)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPeriodo
            // 
            this.lblPeriodo.AutoSize = true;
            this.lblPeriodo.Location = new System.Drawing.Point(12, 15);
            this.lblPeriodo.Name = "lblPeriodo";
            this.lblPeriodo.Text = "Período de";
            // 
            // dtpDataDe
            // 
            this.dtpDataDe.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataDe.Location = new System.Drawing.Point(80, 12);
            this.dtpDataDe.Name = "dtpDataDe";
            this.dtpDataDe.Size = new System.Drawing.Size(100, 20);
            // 
            // lblAte
            // 
            this.lblAte.AutoSize = true;
            this.lblAte.Location = new System.Drawing.Point(188, 15);
            this.lblAte.Name = "lblAte";
            this.lblAte.Text = "até";
            // 
            // dtpDataAte
            // 
            this.dtpDataAte.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDataAte.Location = new System.Drawing.Point(215, 12);
            this.dtpDataAte.Name = "dtpDataAte";
            this.dtpDataAte.Size = new System.Drawing.Size(100, 20);
            // 
            // lblLoja
            // 
            this.lblLoja.AutoSize = true;
            this.lblLoja.Location = new System.Drawing.Point(330, 15);
            this.lblLoja.Name = "lblLoja";
            this.lblLoja.Text = "Loja";
            // 
            // nudLoja
            // 
            this.nudLoja.Location = new System.Drawing.Point(365, 12);
            this.nudLoja.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudLoja.Name = "nudLoja";
            this.nudLoja.Size = new System.Drawing.Size(60, 20);
            this.nudLoja.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblPasta
            // 
            this.lblPasta.AutoSize = true;
            this.lblPasta.Location = new System.Drawing.Point(12, 43);
            this.lblPasta.Name = "lblPasta";
            this.lblPasta.Text = "Pasta";
            // 
            // txtPasta
            // 
            this.txtPasta.Location = new System.Drawing.Point(80, 40);
            this.txtPasta.Name = "txtPasta";
            this.txtPasta.Size = new System.Drawing.Size(576, 20);
            // 
            // tabPartes
            // 
            this.tabPartes.Controls.Add(this.tabSintegra);
            this.tabPartes.Controls.Add(this.tabEFD);
            this.tabPartes.Controls.Add(this.tabAuxiliar);
            this.tabPartes.Controls.Add(this.tabExcel);
            this.tabPartes.Controls.Add(this.tabPWS);
            this.tabPartes.Controls.Add(this.tabRMS);
            this.tabPartes.Location = new System.Drawing.Point(12, 70);
            this.tabPartes.Name = "tabPartes";
            this.tabPartes.SelectedIndex = 0;
            this.tabPartes.Size = new System.Drawing.Size(644, 230);
            // 
            // tabSintegra
            // 
            this.tabSintegra.Controls.Add(this.chkR50);
            this.tabSintegra.Controls.Add(this.chkR51);
            this.tabSintegra.Controls.Add(this.chkR53);
            this.tabSintegra.Controls.Add(this.chkR54);
            this.tabSintegra.Controls.Add(this.chkR60M);
            this.tabSintegra.Controls.Add(this.chkR60A);
            this.tabSintegra.Controls.Add(this.chkR60D);
            this.tabSintegra.Controls.Add(this.chkR60I);
            this.tabSintegra.Controls.Add(this.chkR60R);
            this.tabSintegra.Controls.Add(this.chkR61);
            this.tabSintegra.Controls.Add(this.chkR61R);
            this.tabSintegra.Controls.Add(this.btnGerarSintegra);
            this.tabSintegra.Name = "tabSintegra";
            this.tabSintegra.Padding = new System.Windows.Forms.Padding(3);
            this.tabSintegra.Text = "SINTEGRA";
            this.tabSintegra.UseVisualStyleBackColor = true;
            // 
            // tabEFD
            // 
            this.tabEFD.Controls.Add(this.lblContabilista);
            this.tabEFD.Controls.Add(this.nudContabilista);
            this.tabEFD.Controls.Add(this.lblVersao);
            this.tabEFD.Controls.Add(this.cboVersao);
            this.tabEFD.Controls.Add(this.lblPerfil);
            this.tabEFD.Controls.Add(this.cboPerfil);
            this.tabEFD.Controls.Add(this.lblAtividade);
            this.tabEFD.Controls.Add(this.cboAtividade);
            this.tabEFD.Controls.Add(this.chkInventario);
            this.tabEFD.Controls.Add(this.btnGerarEFD);
            this.tabEFD.Name = "tabEFD";
            this.tabEFD.Padding = new System.Windows.Forms.Padding(3);
            this.tabEFD.Text = "EFD";
            this.tabEFD.UseVisualStyleBackColor = true;
            // 
            // tabAuxiliar
            // 
            this.tabAuxiliar.Controls.Add(this.lblNrFabricacao);
            this.tabAuxiliar.Controls.Add(this.txtNrFabricacao);
            this.tabAuxiliar.Controls.Add(this.lblValorGT);
            this.tabAuxiliar.Controls.Add(this.txtValorGT);
            this.tabAuxiliar.Controls.Add(this.btnGeraArquivoAux);
            this.tabAuxiliar.Controls.Add(this.btnVerificaECF);
            this.tabAuxiliar.Controls.Add(this.btnAtualizaGT);
            this.tabAuxiliar.Name = "tabAuxiliar";
            this.tabAuxiliar.Padding = new System.Windows.Forms.Padding(3);
            this.tabAuxiliar.Text = "Arquivo Auxiliar";
            this.tabAuxiliar.UseVisualStyleBackColor = true;
            // 
            // lblNrFabricacao
            // 
            this.lblNrFabricacao.AutoSize = true;
            this.lblNrFabricacao.Location = new System.Drawing.Point(10, 15);
            this.lblNrFabricacao.Name = "lblNrFabricacao";
            this.lblNrFabricacao.Text = "Nº de fabricação do ECF";
            // 
            // txtNrFabricacao
            // 
            this.txtNrFabricacao.Location = new System.Drawing.Point(150, 12);
            this.txtNrFabricacao.Name = "txtNrFabricacao";
            this.txtNrFabricacao.Size = new System.Drawing.Size(180, 20);
            // 
            // lblValorGT
            // 
            this.lblValorGT.AutoSize = true;
            this.lblValorGT.Location = new System.Drawing.Point(10, 43);
            this.lblValorGT.Name = "lblValorGT";
            this.lblValorGT.Text = "Valor GT";
            // 
            // txtValorGT
            // 
            this.txtValorGT.Location = new System.Drawing.Point(150, 40);
            this.txtValorGT.Name = "txtValorGT";
            this.txtValorGT.Size = new System.Drawing.Size(120, 20);
            // 
            // btnGeraArquivoAux
            // 
            this.btnGeraArquivoAux.Location = new System.Drawing.Point(10, 75);
            this.btnGeraArquivoAux.Name = "btnGeraArquivoAux";
            this.btnGeraArquivoAux.Size = new System.Drawing.Size(150, 25);
            this.btnGeraArquivoAux.Text = "Gravar arquivo auxiliar";
            this.btnGeraArquivoAux.UseVisualStyleBackColor = true;
            this.btnGeraArquivoAux.Click += new System.EventHandler(this.btnGeraArquivoAux_Click);
            // 
            // btnVerificaECF
            // 
            this.btnVerificaECF.Location = new System.Drawing.Point(170, 75);
            this.btnVerificaECF.Name = "btnVerificaECF";
            this.btnVerificaECF.Size = new System.Drawing.Size(150, 25);
            this.btnVerificaECF.Text = "Verificar ECF";
            this.btnVerificaECF.UseVisualStyleBackColor = true;
            this.btnVerificaECF.Click += new System.EventHandler(this.btnVerificaECF_Click);
            // 
            // btnAtualizaGT
            // 
            this.btnAtualizaGT.Location = new System.Drawing.Point(330, 75);
            this.btnAtualizaGT.Name = "btnAtualizaGT";
            this.btnAtualizaGT.Size = new System.Drawing.Size(150, 25);
            this.btnAtualizaGT.Text = "Atualizar GT";
            this.btnAtualizaGT.UseVisualStyleBackColor = true;
            this.btnAtualizaGT.Click += new System.EventHandler(this.btnAtualizaGT_Click);
            // 
            // tabExcel
            // 
            this.tabExcel.Controls.Add(this.btnImportarExcel);
            this.tabExcel.Name = "tabExcel";
            this.tabExcel.Padding = new System.Windows.Forms.Padding(3);
            this.tabExcel.Text = "Excel";
            this.tabExcel.UseVisualStyleBackColor = true;
            // 
            // tabPWS
            // 
            this.tabPWS.Controls.Add(this.lblExportarPWS);
            this.tabPWS.Controls.Add(this.btnExportarPWS);
            this.tabPWS.Name = "tabPWS";
            this.tabPWS.Padding = new System.Windows.Forms.Padding(3);
            this.tabPWS.Text = "PWS";
            this.tabPWS.UseVisualStyleBackColor = true;
            // 
            // lblExportarPWS
            // 
            this.lblExportarPWS.Location = new System.Drawing.Point(12, 15);
            this.lblExportarPWS.Name = "lblExportarPWS";
            this.lblExportarPWS.Size = new System.Drawing.Size(600, 30);
            this.lblExportarPWS.Text = "Exporta para o banco PWS a empresa da loja, os clientes (favorecidos), os gêneros (categorias), os produtos e as vendas do período (pedidos, com os seus produtos e parcelas) do Solus.";
            // 
            // btnExportarPWS
            // 
            this.btnExportarPWS.Location = new System.Drawing.Point(12, 50);
            this.btnExportarPWS.Name = "btnExportarPWS";
            this.btnExportarPWS.Size = new System.Drawing.Size(150, 25);
            this.btnExportarPWS.Text = "Exportar para PWS";
            this.btnExportarPWS.UseVisualStyleBackColor = true;
            this.btnExportarPWS.Click += new System.EventHandler(this.btnExportarPWS_Click);
            // 
            // tabRMS
            // 
            this.tabRMS.Controls.Add(this.lblVarRedBcIcms);
            this.tabRMS.Controls.Add(this.nudVarRedBcIcms);
            this.tabRMS.Controls.Add(this.btnImportarRMS);
            this.tabRMS.Controls.Add(this.btnExportarRMS);
            this.tabRMS.Controls.Add(this.chkGravarEspelho);
            this.tabRMS.Name = "tabRMS";
            this.tabRMS.Padding = new System.Windows.Forms.Padding(3);
            this.tabRMS.Text = "RMS";
            this.tabRMS.UseVisualStyleBackColor = true;
            // 
            // lblVarRedBcIcms
            // 
            this.lblVarRedBcIcms.AutoSize = true;
            this.lblVarRedBcIcms.Location = new System.Drawing.Point(6, 14);
            this.lblVarRedBcIcms.Name = "lblVarRedBcIcms";
            this.lblVarRedBcIcms.Text = "Variação máx. red. BC ICMS (%)";
            // 
            // nudVarRedBcIcms
            // 
            this.nudVarRedBcIcms.DecimalPlaces = 2;
            this.nudVarRedBcIcms.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudVarRedBcIcms.Location = new System.Drawing.Point(190, 12);
            this.nudVarRedBcIcms.Name = "nudVarRedBcIcms";
            this.nudVarRedBcIcms.Size = new System.Drawing.Size(60, 20);
            this.nudVarRedBcIcms.Value = new decimal(new int[] { 1, 0, 0, 131072 });
            // 
            // btnImportarRMS
            // 
            this.btnImportarRMS.Location = new System.Drawing.Point(6, 42);
            this.btnImportarRMS.Name = "btnImportarRMS";
            this.btnImportarRMS.Size = new System.Drawing.Size(150, 25);
            this.btnImportarRMS.Text = "Importar do RMS";
            this.btnImportarRMS.UseVisualStyleBackColor = true;
            this.btnImportarRMS.Click += new System.EventHandler(this.btnImportarRMS_Click);
            // 
            // btnExportarRMS
            // 
            this.btnExportarRMS.Location = new System.Drawing.Point(330, 15);
            this.btnExportarRMS.Name = "btnExportarRMS";
            this.btnExportarRMS.Size = new System.Drawing.Size(150, 23);
            this.btnExportarRMS.Text = "Exportar para o RMS";
            this.btnExportarRMS.UseVisualStyleBackColor = true;
            this.btnExportarRMS.Click += new System.EventHandler(this.btnExportarRMS_Click);
            // 
            // chkGravarEspelho
            // 
            this.chkGravarEspelho.AutoSize = true;
            this.chkGravarEspelho.Location = new System.Drawing.Point(330, 48);
            this.chkGravarEspelho.Name = "chkGravarEspelho";
            this.chkGravarEspelho.Text = "Gravar espelho";
            this.chkGravarEspelho.UseVisualStyleBackColor = true;
            // 
            // pbProgresso
            // 
            this.pbProgresso.Location = new System.Drawing.Point(12, 308);
            this.pbProgresso.Name = "pbProgresso";
            this.pbProgresso.Size = new System.Drawing.Size(644, 18);
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(12, 334);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(644, 150);
            // 
            // btnImportarExcel
            // 
            this.btnImportarExcel.Location = new System.Drawing.Point(12, 12);
            this.btnImportarExcel.Name = "btnImportarExcel";
            this.btnImportarExcel.Size = new System.Drawing.Size(260, 30);
            this.btnImportarExcel.Text = "Importar planilha do fornecedor...";
            this.btnImportarExcel.UseVisualStyleBackColor = true;
            this.btnImportarExcel.Click += new System.EventHandler(this.btnImportarExcel_Click);
            // 
            // chkR50
            // 
            this.chkR50.AutoSize = true;
            this.chkR50.Checked = true;
            this.chkR50.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR50.Location = new System.Drawing.Point(12, 12);
            this.chkR50.Name = "chkR50";
            this.chkR50.Text = "R50";
            this.chkR50.UseVisualStyleBackColor = true;
            // 
            // chkR51
            // 
            this.chkR51.AutoSize = true;
            this.chkR51.Checked = true;
            this.chkR51.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR51.Location = new System.Drawing.Point(92, 12);
            this.chkR51.Name = "chkR51";
            this.chkR51.Text = "R51";
            this.chkR51.UseVisualStyleBackColor = true;
            // 
            // chkR53
            // 
            this.chkR53.AutoSize = true;
            this.chkR53.Checked = true;
            this.chkR53.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR53.Location = new System.Drawing.Point(172, 12);
            this.chkR53.Name = "chkR53";
            this.chkR53.Text = "R53";
            this.chkR53.UseVisualStyleBackColor = true;
            // 
            // chkR54
            // 
            this.chkR54.AutoSize = true;
            this.chkR54.Checked = true;
            this.chkR54.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR54.Location = new System.Drawing.Point(252, 12);
            this.chkR54.Name = "chkR54";
            this.chkR54.Text = "R54";
            this.chkR54.UseVisualStyleBackColor = true;
            // 
            // chkR60M
            // 
            this.chkR60M.AutoSize = true;
            this.chkR60M.Checked = true;
            this.chkR60M.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR60M.Location = new System.Drawing.Point(332, 12);
            this.chkR60M.Name = "chkR60M";
            this.chkR60M.Text = "R60M";
            this.chkR60M.UseVisualStyleBackColor = true;
            // 
            // chkR60A
            // 
            this.chkR60A.AutoSize = true;
            this.chkR60A.Checked = true;
            this.chkR60A.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR60A.Location = new System.Drawing.Point(412, 12);
            this.chkR60A.Name = "chkR60A";
            this.chkR60A.Text = "R60A";
            this.chkR60A.UseVisualStyleBackColor = true;
            // 
            // chkR60D
            // 
            this.chkR60D.AutoSize = true;
            this.chkR60D.Checked = true;
            this.chkR60D.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR60D.Location = new System.Drawing.Point(12, 38);
            this.chkR60D.Name = "chkR60D";
            this.chkR60D.Text = "R60D";
            this.chkR60D.UseVisualStyleBackColor = true;
            // 
            // chkR60I
            // 
            this.chkR60I.AutoSize = true;
            this.chkR60I.Checked = true;
            this.chkR60I.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR60I.Location = new System.Drawing.Point(92, 38);
            this.chkR60I.Name = "chkR60I";
            this.chkR60I.Text = "R60I";
            this.chkR60I.UseVisualStyleBackColor = true;
            // 
            // chkR60R
            // 
            this.chkR60R.AutoSize = true;
            this.chkR60R.Checked = true;
            this.chkR60R.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR60R.Location = new System.Drawing.Point(172, 38);
            this.chkR60R.Name = "chkR60R";
            this.chkR60R.Text = "R60R";
            this.chkR60R.UseVisualStyleBackColor = true;
            // 
            // chkR61
            // 
            this.chkR61.AutoSize = true;
            this.chkR61.Checked = true;
            this.chkR61.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR61.Location = new System.Drawing.Point(252, 38);
            this.chkR61.Name = "chkR61";
            this.chkR61.Text = "R61";
            this.chkR61.UseVisualStyleBackColor = true;
            // 
            // chkR61R
            // 
            this.chkR61R.AutoSize = true;
            this.chkR61R.Checked = true;
            this.chkR61R.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR61R.Location = new System.Drawing.Point(332, 38);
            this.chkR61R.Name = "chkR61R";
            this.chkR61R.Text = "R61R";
            this.chkR61R.UseVisualStyleBackColor = true;
            // 
            // btnGerarSintegra
            // 
            this.btnGerarSintegra.Location = new System.Drawing.Point(12, 72);
            this.btnGerarSintegra.Name = "btnGerarSintegra";
            this.btnGerarSintegra.Size = new System.Drawing.Size(120, 25);
            this.btnGerarSintegra.Text = "Gerar SINTEGRA";
            this.btnGerarSintegra.UseVisualStyleBackColor = true;
            this.btnGerarSintegra.Click += new System.EventHandler(this.btnGerarSintegra_Click);
            // 
            // lblContabilista
            // 
            this.lblContabilista.AutoSize = true;
            this.lblContabilista.Location = new System.Drawing.Point(12, 15);
            this.lblContabilista.Name = "lblContabilista";
            this.lblContabilista.Text = "Contabilista";
            // 
            // nudContabilista
            // 
            this.nudContabilista.Location = new System.Drawing.Point(110, 12);
            this.nudContabilista.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.nudContabilista.Name = "nudContabilista";
            this.nudContabilista.Size = new System.Drawing.Size(60, 20);
            this.nudContabilista.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblVersao
            // 
            this.lblVersao.AutoSize = true;
            this.lblVersao.Location = new System.Drawing.Point(12, 43);
            this.lblVersao.Name = "lblVersao";
            this.lblVersao.Text = "Versão do leiaute";
            // 
            // cboVersao
            // 
            this.cboVersao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVersao.Items.AddRange(new object[] { "VRS100", "VRS101", "VRS102", "VRS103" });
            this.cboVersao.Location = new System.Drawing.Point(110, 40);
            this.cboVersao.Name = "cboVersao";
            this.cboVersao.Size = new System.Drawing.Size(80, 21);
            this.cboVersao.SelectedIndex = 3;
            // 
            // lblPerfil
            // 
            this.lblPerfil.AutoSize = true;
            this.lblPerfil.Location = new System.Drawing.Point(210, 43);
            this.lblPerfil.Name = "lblPerfil";
            this.lblPerfil.Text = "Perfil";
            // 
            // cboPerfil
            // 
            this.cboPerfil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPerfil.Items.AddRange(new object[] { "A", "B", "C" });
            this.cboPerfil.Location = new System.Drawing.Point(250, 40);
            this.cboPerfil.Name = "cboPerfil";
            this.cboPerfil.Size = new System.Drawing.Size(50, 21);
            this.cboPerfil.SelectedIndex = 0;
            // 
            // lblAtividade
            // 
            this.lblAtividade.AutoSize = true;
            this.lblAtividade.Location = new System.Drawing.Point(12, 71);
            this.lblAtividade.Name = "lblAtividade";
            this.lblAtividade.Text = "Atividade";
            // 
            // cboAtividade
            // 
            this.cboAtividade.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAtividade.Items.AddRange(new object[] { "0 - Industrial ou equiparado", "1 - Outros" });
            this.cboAtividade.Location = new System.Drawing.Point(110, 68);
            this.cboAtividade.Name = "cboAtividade";
            this.cboAtividade.Size = new System.Drawing.Size(190, 21);
            this.cboAtividade.SelectedIndex = 1;
            // 
            // chkInventario
            // 
            this.chkInventario.AutoSize = true;
            this.chkInventario.Location = new System.Drawing.Point(12, 98);
            this.chkInventario.Name = "chkInventario";
            this.chkInventario.Text = "Inventário (bloco H)";
            this.chkInventario.UseVisualStyleBackColor = true;
            // 
            // btnGerarEFD
            // 
            this.btnGerarEFD.Location = new System.Drawing.Point(12, 126);
            this.btnGerarEFD.Name = "btnGerarEFD";
            this.btnGerarEFD.Size = new System.Drawing.Size(120, 25);
            this.btnGerarEFD.Text = "Gerar EFD";
            this.btnGerarEFD.UseVisualStyleBackColor = true;
            this.btnGerarEFD.Click += new System.EventHandler(this.btnGerarEFD_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 496);
            this.Controls.Add(this.lblPeriodo);
            this.Controls.Add(this.dtpDataDe);
            this.Controls.Add(this.lblAte);
            this.Controls.Add(this.dtpDataAte);
            this.Controls.Add(this.lblLoja);
            this.Controls.Add(this.nudLoja);
            this.Controls.Add(this.lblPasta);
            this.Controls.Add(this.txtPasta);
            this.Controls.Add(this.tabPartes);
            this.Controls.Add(this.pbProgresso);
            this.Controls.Add(this.txtLog);
            this.Name = "Form1";
            this.Text = "Gerar Arquivos";
            ((System.ComponentModel.ISupportInitialize)(this.nudLoja)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVarRedBcIcms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudContabilista)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPeriodo;
        public System.Windows.Forms.DateTimePicker dtpDataDe;
        private System.Windows.Forms.Label lblAte;
        public System.Windows.Forms.DateTimePicker dtpDataAte;
        private System.Windows.Forms.Label lblLoja;
        public System.Windows.Forms.NumericUpDown nudLoja;
        private System.Windows.Forms.Label lblPasta;
        public System.Windows.Forms.TextBox txtPasta;
        public System.Windows.Forms.TabControl tabPartes;
        public System.Windows.Forms.TabPage tabSintegra;
        public System.Windows.Forms.TabPage tabEFD;
        public System.Windows.Forms.TabPage tabAuxiliar;
        public System.Windows.Forms.TabPage tabExcel;
        public System.Windows.Forms.TabPage tabPWS;
        public System.Windows.Forms.TabPage tabRMS;
        public System.Windows.Forms.ProgressBar pbProgresso;
        public System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Label lblNrFabricacao;
        public System.Windows.Forms.TextBox txtNrFabricacao;
        private System.Windows.Forms.Label lblValorGT;
        public System.Windows.Forms.TextBox txtValorGT;
        public System.Windows.Forms.Button btnGeraArquivoAux;
        public System.Windows.Forms.Button btnVerificaECF;
        public System.Windows.Forms.Button btnAtualizaGT;
        private System.Windows.Forms.Label lblExportarPWS;
        public System.Windows.Forms.Button btnExportarPWS;
        private System.Windows.Forms.Label lblVarRedBcIcms;
        public System.Windows.Forms.NumericUpDown nudVarRedBcIcms;
        public System.Windows.Forms.Button btnImportarRMS;
        public System.Windows.Forms.Button btnExportarRMS;
        public System.Windows.Forms.CheckBox chkGravarEspelho;
        public System.Windows.Forms.Button btnImportarExcel;
        public System.Windows.Forms.CheckBox chkR50;
        public System.Windows.Forms.CheckBox chkR51;
        public System.Windows.Forms.CheckBox chkR53;
        public System.Windows.Forms.CheckBox chkR54;
        public System.Windows.Forms.CheckBox chkR60M;
        public System.Windows.Forms.CheckBox chkR60A;
        public System.Windows.Forms.CheckBox chkR60D;
        public System.Windows.Forms.CheckBox chkR60I;
        public System.Windows.Forms.CheckBox chkR60R;
        public System.Windows.Forms.CheckBox chkR61;
        public System.Windows.Forms.CheckBox chkR61R;
        public System.Windows.Forms.Button btnGerarSintegra;
        private System.Windows.Forms.Label lblContabilista;
        public System.Windows.Forms.NumericUpDown nudContabilista;
        private System.Windows.Forms.Label lblVersao;
        public System.Windows.Forms.ComboBox cboVersao;
        private System.Windows.Forms.Label lblPerfil;
        public System.Windows.Forms.ComboBox cboPerfil;
        private System.Windows.Forms.Label lblAtividade;
        public System.Windows.Forms.ComboBox cboAtividade;
        public System.Windows.Forms.CheckBox chkInventario;
        public System.Windows.Forms.Button btnGerarEFD;
    }
}
