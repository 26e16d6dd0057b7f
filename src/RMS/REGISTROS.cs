/*
 * Holds plain in-memory records for RMS tables: operators, collaborators, AG1PDVOC rows,
 * cash-register operators and suppliers. Each record class sets every text member to an empty
 * string in its constructor. Each record class also has an Assign method that copies every member
 * from another instance of the same type. bsDadosAG1PDVOC wraps a dadosAG1PDVOC in its Tab
 * property and uses the inherited sa helper to turn Tab into an INSERT on AG1PDVOC. Only the
 * cash-operator and supplier records expose their values through properties over private or
 * backing fields.
 */
using System;

using Draberix.Sql_Assistant;
using Draberix.Functions;
using Draberix.Framework.IO;
using Draberix.Database;
using Draberix.Log_Events;
using Draberix.Forms;
using Draberix.Controls;
using Draberix.Solus.Securit;
using Draberix.Solus;

namespace Draberix.Arquivos.RMS
{
    /// <summary>
    /// Responsavel por criar a estrutura da tabela CDOPERADORES do RMS.
    /// </summary>
    public class CDOPERADORES
    {
        /// <summary>
        /// Numeric members start at 0 and text members at an empty string in the constructor, so a
        /// new instance never holds null text.
        /// </summary>
        public int CODOPER;
        /// <summary>
        /// Has the same name and type as CDCOLABORADORES.IDCDCOLABORADORES; nothing in this class
        /// checks that the two values match.
        /// </summary>
        public int IDCDCOLABORADORES;
        public string NOME;
        /// <summary>
        /// Kept as a plain string; Assign copies it unchanged like any other field.
        /// </summary>
        public string SENHA;
        /// <summary>
        /// Every boolean from FECHAPDV through BAIXAR_TITULO starts false, so a new operator has
        /// none of these flags set until a caller turns them on.
        /// </summary>
        public bool FECHAPDV;
        public bool FECHAMENTODIA;
        public bool CANCELAITEM;
        public bool CANCELACUPOM;
        public bool CANCELAESPECIAL;
        public bool ABREGAVETA;
        public bool LIBERADESCONTO;
        public bool LIBERACLIENTE;
        public bool CANCELACOMANDA;
        public bool GERENCIA;
        public bool INATIVO;
        public bool TRANSFERECOMANDA;
        public bool ALTERPDV;
        public bool OUTROS_SERVICOS;
        public bool CANCELAR_ITEM_COMANDA;
        public bool BLOQUEAR_COMANDA;
        public bool SAIR_COMANDA;
        public bool CONSULTA_MAPA_MESAS;
        public bool BAIXAR_TITULO;
        /// <summary>
        /// Date and time are held in two separate DateTime fields. The constructor sets both to new
        /// DateTime(), which is DateTime.MinValue, so callers can compare against that value to
        /// detect an unset stamp.
        /// </summary>
        public DateTime DTALTER;
        public DateTime HRALTER;

        public CDOPERADORES()
        {
            CODOPER = 0;
            IDCDCOLABORADORES = 0;
            NOME = "";
            SENHA = "";
            FECHAPDV = false;
            FECHAMENTODIA = false;
            CANCELAITEM = false;
            CANCELACUPOM = false;
            CANCELAESPECIAL = false;
            ABREGAVETA = false;
            LIBERADESCONTO = false;
            LIBERACLIENTE = false;
            CANCELACOMANDA = false;
            GERENCIA = false;
            INATIVO = false;
            TRANSFERECOMANDA = false;
            ALTERPDV = false;
            OUTROS_SERVICOS = false;
            CANCELAR_ITEM_COMANDA = false;
            BLOQUEAR_COMANDA = false;
            SAIR_COMANDA = false;
            CONSULTA_MAPA_MESAS = false;
            BAIXAR_TITULO = false;
            DTALTER = new DateTime();
            HRALTER = new DateTime();
        }

        /// <summary>
        /// Copies every field of tb into this instance, including the key CODOPER, so the two
        /// records become equal. A null tb throws NullReferenceException on the first read. A field
        /// added to the class must also be added here, or copies will silently keep the old value.
        /// </summary>
        public void Assign(CDOPERADORES tb)
        {
            CODOPER = tb.CODOPER;
            IDCDCOLABORADORES = tb.IDCDCOLABORADORES;
            NOME = tb.NOME;
            SENHA = tb.SENHA;
            FECHAPDV = tb.FECHAPDV;
            FECHAMENTODIA = tb.FECHAMENTODIA;
            CANCELAITEM = tb.CANCELAITEM;
            CANCELACUPOM = tb.CANCELACUPOM;
            CANCELAESPECIAL = tb.CANCELAESPECIAL;
            ABREGAVETA = tb.ABREGAVETA;
            LIBERADESCONTO = tb.LIBERADESCONTO;
            LIBERACLIENTE = tb.LIBERACLIENTE;
            CANCELACOMANDA = tb.CANCELACOMANDA;
            GERENCIA = tb.GERENCIA;
            INATIVO = tb.INATIVO;
            TRANSFERECOMANDA = tb.TRANSFERECOMANDA;
            ALTERPDV = tb.ALTERPDV;
            OUTROS_SERVICOS = tb.OUTROS_SERVICOS;
            CANCELAR_ITEM_COMANDA = tb.CANCELAR_ITEM_COMANDA;
            BLOQUEAR_COMANDA = tb.BLOQUEAR_COMANDA;
            SAIR_COMANDA = tb.SAIR_COMANDA;
            CONSULTA_MAPA_MESAS = tb.CONSULTA_MAPA_MESAS;
            BAIXAR_TITULO = tb.BAIXAR_TITULO;
            DTALTER = tb.DTALTER;
            HRALTER = tb.HRALTER;
        }
    }

    /// <summary>
    /// Responsavel por criar a estrutura da tabela CDCOLABORADORES do RMS.
    /// </summary>
    public class CDCOLABORADORES
    {
        /// <summary>
        /// The numeric id starts at 0; NR_MATRICULA and CODLOJA are text, so leading zeros in them
        /// are kept as given.
        /// </summary>
        public int IDCDCOLABORADORES;
        public string NR_MATRICULA;
        public string CODLOJA;
        public string NOME;
        public DateTime DTNASC;
        public string RG;
        public string CPF;
        public string CNPJ;
        public string IE;
        public string TIPO_PESSOA;
        public string ENDERECO;
        public string BAIRRO;
        public string CIDADE;
        public string UF;
        public string CEP;
        public DateTime DTADMISSAO;
        /// <summary>
        /// Starts as DateTime.MinValue, the same default used for the other dates in this class.
        /// </summary>
        public DateTime DTDEMISSAO;
        public string EMAIL;
        public string TELEFONE1;
        public string TELEFONE2;
        public string OBS;
        public bool INATIVO;
        public DateTime DTALTER;
        public DateTime HRALTER;
        /// <summary>
        /// DIA_PGTO and NRCASA start at 0, and no range is checked, so any int is accepted.
        /// </summary>
        public int DIA_PGTO;
        public int NRCASA;

        public CDCOLABORADORES()
        {
            IDCDCOLABORADORES = 0;
            NR_MATRICULA = "";
            CODLOJA = "";
            NOME = "";
            DTNASC = new DateTime();
            RG = "";
            CPF = "";
            CNPJ = "";
            IE = "";
            TIPO_PESSOA = "";
            ENDERECO = "";
            BAIRRO = "";
            CIDADE = "";
            UF = "";
            CEP = "";
            DTADMISSAO = new DateTime();
            DTDEMISSAO = new DateTime();
            EMAIL = "";
            TELEFONE1 = "";
            TELEFONE2 = "";
            OBS = "";
            INATIVO = false;
            DTALTER = new DateTime();
            HRALTER = new DateTime();
            DIA_PGTO = 0;
            NRCASA = 0;
        }
        /// <summary>
        /// Copies all members from tb, ending with NRCASA. Strings are shared by reference, which
        /// is harmless because .NET strings are immutable. A null tb throws NullReferenceException.
        /// </summary>
        public void Assign(CDCOLABORADORES tb)
        {
            IDCDCOLABORADORES = tb.IDCDCOLABORADORES;
            NR_MATRICULA = tb.NR_MATRICULA;
            CODLOJA = tb.CODLOJA;
            NOME = tb.NOME;
            DTNASC = tb.DTNASC;
            RG = tb.RG;
            CPF = tb.CPF;
            CNPJ = tb.CNPJ;
            IE = tb.IE;
            TIPO_PESSOA = tb.TIPO_PESSOA;
            ENDERECO = tb.ENDERECO;
            BAIRRO = tb.BAIRRO;
            CIDADE = tb.CIDADE;
            UF = tb.UF;
            CEP = tb.CEP;
            DTADMISSAO = tb.DTADMISSAO;
            DTDEMISSAO = tb.DTDEMISSAO;
            EMAIL = tb.EMAIL;
            TELEFONE1 = tb.TELEFONE1;
            TELEFONE2 = tb.TELEFONE2;
            OBS = tb.OBS;
            INATIVO = tb.INATIVO;
            DTALTER = tb.DTALTER;
            HRALTER = tb.HRALTER;
            DIA_PGTO = tb.DIA_PGTO;
            NRCASA =tb.NRCASA;
        }
    }

    /// <summary>
    /// Utilizado na tabela AG1PDVOC.
    /// </summary>
    public class dadosAG1PDVOC
    {
        /// <summary>
        /// PDVOC_ATIVO, PDVOC_TIPO and PDVOC_ADM are strings rather than booleans, so they hold
        /// whatever text the caller sets. Save passes them on unchanged.
        /// </summary>
        public int PDVOC_FILIAL;
        public int PDVOC_CODIGO;
        public int PDVOC_MATRICULA;
        public string PDVOC_LOGIN_PDV;
        public string PDVOC_NOME;
        public string PDVOC_ATIVO;
        public string PDVOC_TIPO;
        public string PDVOC_ADM;
        public string PDVOC_SENHA_PDV;

        /// <summary>
        /// Every member gets an explicit default (0 or an empty string) so that Save never hands a
        /// null string to AddField.
        /// </summary>
        public dadosAG1PDVOC()
        {
            this.PDVOC_FILIAL = 0;
            this.PDVOC_CODIGO = 0;
            this.PDVOC_MATRICULA = 0;
            this.PDVOC_LOGIN_PDV = "";
            this.PDVOC_NOME = "";
            this.PDVOC_ATIVO = "";
            this.PDVOC_TIPO = "";
            this.PDVOC_ADM = "";
            this.PDVOC_SENHA_PDV = "";
        }

        /// <summary>
        /// Copies all nine members; bsDadosAG1PDVOC.Assign relies on this method.
        /// </summary>
        public void Assign(dadosAG1PDVOC tb)
        {
            this.PDVOC_FILIAL = tb.PDVOC_FILIAL;
            this.PDVOC_CODIGO = tb.PDVOC_CODIGO;
            this.PDVOC_MATRICULA = tb.PDVOC_MATRICULA;
            this.PDVOC_LOGIN_PDV = tb.PDVOC_LOGIN_PDV;
            this.PDVOC_NOME = tb.PDVOC_NOME;
            this.PDVOC_ATIVO = tb.PDVOC_ATIVO;
            this.PDVOC_TIPO = tb.PDVOC_TIPO;
            this.PDVOC_ADM = tb.PDVOC_ADM;
            this.PDVOC_SENHA_PDV = tb.PDVOC_SENHA_PDV;
        }
    }

    /// <summary>
    /// Gerencia a estrutura da tabela AG1PDVOC.
    /// </summary>
    public class bsDadosAG1PDVOC : mdlCrud
    {
        /// <summary>
        /// Passes the connection and assistant to mdlCrud. It creates Tab at once, so Save can run
        /// on a fresh instance without the caller assigning Tab first.
        /// </summary>
        public bsDadosAG1PDVOC(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa) { this.Tab = new dadosAG1PDVOC(); }

        /// <summary>
        /// Public setter: setting Tab to null makes Save and Assign throw NullReferenceException.
        /// </summary>
        public dadosAG1PDVOC Tab { get; set; }

        public override void Open(int id) { }

        /// <summary>
        /// Fills sa with the nine AG1PDVOC columns, in declaration order, from the current Tab
        /// values. For enmCrud.INSERT it returns the result of sa.Insert().
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            // Clears the helper before setting the table, so that fields from an earlier Save call
            // on the same sa do not carry over into this statement.
            this.sa.Clear();
            this.sa.Table = "AG1PDVOC";

            this.sa.AddField("PDVOC_FILIAL", this.Tab.PDVOC_FILIAL);
            this.sa.AddField("PDVOC_CODIGO", this.Tab.PDVOC_CODIGO);
            this.sa.AddField("PDVOC_MATRICULA", this.Tab.PDVOC_MATRICULA);
            this.sa.AddField("PDVOC_LOGIN_PDV", this.Tab.PDVOC_LOGIN_PDV);
            this.sa.AddField("PDVOC_NOME", this.Tab.PDVOC_NOME);
            this.sa.AddField("PDVOC_ATIVO", this.Tab.PDVOC_ATIVO);
            this.sa.AddField("PDVOC_TIPO", this.Tab.PDVOC_TIPO);
            this.sa.AddField("PDVOC_ADM", this.Tab.PDVOC_ADM);
            this.sa.AddField("PDVOC_SENHA_PDV", this.Tab.PDVOC_SENHA_PDV);

            bool rtn = false;

            // Only the INSERT branch issues a statement to the database in this method.
            if (tp == enmCrud.INSERT) { rtn = this.sa.Insert(); }
            else
            {
                rtn = true;
            }

            return rtn;
        }

        /// <summary>
        /// Copies values into the existing Tab object rather than replacing it, so any reference a
        /// caller holds to this Tab stays valid.
        /// </summary>
        public void Assign(bsDadosAG1PDVOC bs) { this.Tab.Assign(bs.Tab); }
    }

    /// <summary>
    /// Responsavel por criar a estrutura da tabela OPERADORESCAIXA do RMS.
    /// </summary>
    public class OPERADORESCAIXA
    {
        /// <summary>
        /// Private backing fields, each exposed unchanged by a PDVOP_ property below; the
        /// constructor assigns through those properties.
        /// </summary>
        private int pdvop_filial;
        /// <summary>
        /// The date is text, and nothing in this class checks its format.
        /// </summary>
        private string pdvop_data;
        private int pdvop_caixa;
        private int pdvop_operador;
        private int pdvop_final;
        private string pdvop_tip_final;
        private int pdvop_final_din;
        private decimal pdvop_venda_liq;

        public OPERADORESCAIXA()
        {
            this.PDVOP_FILIAL = 0;
            this.PDVOP_DATA = "";
            this.PDVOP_CAIXA = 0;
            this.PDVOP_OPERADOR = 0;
            this.PDVOP_FINAL = 0;
            // Of all the defaults in this class, this is the only text default that is not empty.
            this.PDVOP_TIP_FINAL = "COM";
            this.PDVOP_FINAL_DIN = 0;
            // Money value, as decimal, starting at zero.
            this.PDVOP_VENDA_LIQ = 0.0M;
        }

        public int PDVOP_FILIAL { get { return this.pdvop_filial; } set { this.pdvop_filial = value; } }
        public string PDVOP_DATA { get { return this.pdvop_data; } set { this.pdvop_data = value; } }
        public int PDVOP_CAIXA { get { return this.pdvop_caixa; } set { this.pdvop_caixa = value; } }
        public int PDVOP_OPERADOR { get { return this.pdvop_operador; } set { this.pdvop_operador = value; } }
        public int PDVOP_FINAL { get { return this.pdvop_final; } set { this.pdvop_final = value; } }
        public string PDVOP_TIP_FINAL { get { return this.pdvop_tip_final; } set { this.pdvop_tip_final = value; } }
        public int PDVOP_FINAL_DIN { get { return this.pdvop_final_din; } set { this.pdvop_final_din = value; } }
        public decimal PDVOP_VENDA_LIQ { get { return this.pdvop_venda_liq; } set { this.pdvop_venda_liq = value; } }

        /// <summary>
        /// Copies all eight values through the properties; a null tb throws NullReferenceException.
        /// </summary>
        public void Assign(OPERADORESCAIXA tb)
        {
            this.PDVOP_FILIAL = tb.PDVOP_FILIAL;
            this.PDVOP_DATA = tb.PDVOP_DATA;
            this.PDVOP_CAIXA = tb.PDVOP_CAIXA;
            this.PDVOP_OPERADOR = tb.PDVOP_OPERADOR;
            this.PDVOP_FINAL = tb.PDVOP_FINAL;
            this.PDVOP_TIP_FINAL = tb.PDVOP_TIP_FINAL;
            this.PDVOP_FINAL_DIN = tb.PDVOP_FINAL_DIN;
            this.PDVOP_VENDA_LIQ = tb.PDVOP_VENDA_LIQ;
        }
    }

    /// <summary>
    /// Responsavel por criar a estrutura da tabel CDFORNECEDOR do RMS.
    /// </summary>
    public class CDFORNECEDOR
    {
        /// <summary>
        /// The lowercase fields are public and also back the uppercase properties below. Writing
        /// codforn or CODFORN changes the same value.
        /// </summary>
        public int codforn;
        public DateTime dtcadast;
        public DateTime dtalteracao;
        public string tipojurfis;
        public string razaosocial;
        public string fantasia;
        public string cnpj;
        public string ie;
        public string cpf;
        public string rg;
        public string endereco;
        public string bairro;
        public string cep;
        public string cidade;
        public string estado;
        public string cxpostal;
        public string email;
        public string website;
        public string fone;
        public string fax;
        public string obs;
        public string contato;
        public decimal limitecmp;
        public string senha;
        public int codcond;
        /// <summary>
        /// Here INATIVO is a string, unlike the bool INATIVO in CDOPERADORES and CDCOLABORADORES.
        /// </summary>
        public string inativo;
        public DateTime dtalter;
        public DateTime hralter;
        public int nrcasa;

        /// <summary>
        /// Only the text members are set here. The int, decimal and DateTime members keep their CLR
        /// defaults: 0, 0m and DateTime.MinValue.
        /// </summary>
        public CDFORNECEDOR()
        {
            this.TIPOJURFIS = "";
            this.RAZAOSOCIAL = "";
            this.FANTASIA = "";
            this.CNPJ = "";
            this.IE = "";
            this.CPF = "";
            this.RG = "";
            this.ENDERECO = "";
            this.BAIRRO = "";
            this.CEP = "";
            this.CIDADE = "";
            this.ESTADO = "";
            this.CXPOSTAL = "";
            this.EMAIL = "";
            this.WEBSITE = "";
            this.FONE = "";
            this.FAX = "";
            this.OBS = "";
            this.CONTATO = "";
            this.SENHA = "";
            this.INATIVO = "";
        }

        public int CODFORN { get { return this.codforn; } set { this.codforn = value; } }
        public DateTime DTCADAST { get { return this.dtcadast; } set { this.dtcadast = value; } }
        public DateTime DTALTERACAO { get { return this.dtalteracao; } set { this.dtalteracao = value; } }
        public string TIPOJURFIS { get { return this.tipojurfis; } set { this.tipojurfis = value; } }
        public string RAZAOSOCIAL { get { return this.razaosocial; } set { this.razaosocial = value; } }
        public string FANTASIA { get { return this.fantasia; } set { this.fantasia = value; } }
        public string CNPJ { get { return this.cnpj; } set { this.cnpj = value; } }
        public string IE { get { return this.ie; } set { this.ie = value; } }
        public string CPF { get { return this.cpf; } set { this.cpf = value; } }
        public string RG { get { return this.rg; } set { this.rg = value; } }
        public string ENDERECO { get { return this.endereco; } set { this.endereco = value; } }
        public string BAIRRO { get { return this.bairro; } set { this.bairro = value; } }
        public string CEP { get { return this.cep; } set { this.cep = value; } }
        public string CIDADE { get { return this.cidade; } set { this.cidade = value; } }
        public string ESTADO { get { return this.estado; } set { this.estado = value; } }
        public string CXPOSTAL { get { return this.cxpostal; } set { this.cxpostal = value; } }
        public string EMAIL { get { return this.email; } set { this.email = value; } }
        public string WEBSITE { get { return this.website; } set { this.website = value; } }
        public string FONE { get { return this.fone; } set { this.fone = value; } }
        public string FAX { get { return this.fax; } set { this.fax = value; } }
        public string OBS { get { return this.obs; } set { this.obs = value; } }
        public string CONTATO { get { return this.contato; } set { this.contato = value; } }
        public decimal LIMITECMP { get { return this.limitecmp; } set { this.limitecmp = value; } }
        public string SENHA { get { return this.senha; } set { this.senha = value; } }
        public int CODCOND { get { return this.codcond; } set { this.codcond = value; } }
        public string INATIVO { get { return this.inativo; } set { this.inativo = value; } }
        public DateTime DTALTER { get { return this.dtalter; } set { this.dtalter = value; } }
        public DateTime HRALTER { get { return this.hralter; } set { this.hralter = value; } }
        public int NRCASA { get { return this.nrcasa; } set { this.nrcasa = value; } }

        /// <summary>
        /// Copies all 29 values through the properties, so each backing field is updated as well.
        /// </summary>
        public void Assign(CDFORNECEDOR tb)
        {
            this.CODFORN = tb.CODFORN;
            this.DTCADAST = tb.DTCADAST;
            this.DTALTERACAO = tb.DTALTERACAO;
            this.TIPOJURFIS = tb.TIPOJURFIS;
            this.RAZAOSOCIAL = tb.RAZAOSOCIAL;
            this.FANTASIA = tb.FANTASIA;
            this.CNPJ = tb.CNPJ;
            this.IE = tb.IE;
            this.CPF = tb.CPF;
            this.RG = tb.RG;
            this.ENDERECO = tb.ENDERECO;
            this.BAIRRO = tb.BAIRRO;
            this.CEP = tb.CEP;
            this.CIDADE = tb.CIDADE;
            this.ESTADO = tb.ESTADO;
            this.CXPOSTAL = tb.CXPOSTAL;
            this.EMAIL = tb.EMAIL;
            this.WEBSITE = tb.WEBSITE;
            this.FONE = tb.FONE;
            this.FAX = tb.FAX;
            this.OBS = tb.OBS;
            this.CONTATO = tb.CONTATO;
            this.LIMITECMP = tb.LIMITECMP;
            this.SENHA = tb.SENHA;
            this.CODCOND = tb.CODCOND;
            this.INATIVO = tb.INATIVO;
            this.DTALTER = tb.DTALTER;
            this.HRALTER = tb.HRALTER;
            this.NRCASA = tb.NRCASA;
        }
    }
}
