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


        private void button1_Click(object sender, EventArgs e)
        {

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
            this.tabSintegra.Name = "tabSintegra";
            this.tabSintegra.Padding = new System.Windows.Forms.Padding(3);
            this.tabSintegra.Text = "SINTEGRA";
            this.tabSintegra.UseVisualStyleBackColor = true;
            // 
            // tabEFD
            // 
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
            this.lblExportarPWS.Text = "Exporta para o banco PWS a empresa da loja, os clientes (favorecidos) e os gêneros (categorias) do Solus.";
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
    }
}
