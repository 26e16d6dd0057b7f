/*
 * Holds one product record as a flat set of properties. These include codes that refer to other
 * records (CODGENERO, CODGRUPO, CODSUBGRUPO and more), prices, stock quantities, tax percentages,
 * dimensions, weights, timestamps and many single-letter flags. Most flag setters replace "" or
 * null with "N". PROMOCAO replaces only "" with "S", and IPPT replaces only "" with "P". The
 * constructor goes through the property setters, so these defaults already hold on a new instance.
 * Assign copies another instance through the same setters, so a copy can come out normalized where
 * its source was not.
 */
namespace Draberix.Arquivos.RMS
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// Mutable record with no checks between fields. Prices, margins, stock levels and percentages
    /// accept any decimal, negatives included, and nothing keeps them consistent with one another.
    /// </summary>
    public class CDPRODUTOS
    {
        /// <summary>
        /// The constructor leaves numeric fields such as this one unset, so they start at 0; only
        /// the string properties get explicit starting values.
        /// </summary>
        private int _codimp_remota;
        private decimal _comissao;
        private string _combustivel;
        private string _composicao;
        private int _codreceita;
        private string _corredor;
        private decimal _dimensao_altura;
        private decimal _dimensao_largura;
        private decimal _dimensao_profund;
        private string _dimensao_tipomedida;
        /// <summary>
        /// The constructor never sets the DateTime fields, so each starts at default(DateTime),
        /// equal to DateTime.MinValue, until assigned.
        /// </summary>
        private System.DateTime _dtalter;
        private System.DateTime _dtalterpreco;
        private System.DateTime _dtcadast;
        private System.DateTime _dtvalidpreco;
        private string _embalagem;
        private string _pegar_peso;
        private decimal _estoatu;
        private decimal _estoideal;
        private decimal _estomin;
        private string _iss;
        private System.DateTime _hralter;
        private string _imprime;
        private string _inativo;
        private string _infobal;
        private string _codbarra;
        private int _codclasipi;
        private int _codfamilia;
        private int _codgenero;
        private int _codgrupo;
        private decimal _codmunfg;
        private int _codprod;
        private int _codsetor;
        private int _codsubgrupo;
        private int _codtrib;
        private int _terminal;
        private int _valbalanca;
        private int _qtdeetiq;
        private int _garantia_qtde;
        private int _codtipoproduto;
        /// <summary>
        /// Backing field of APLICAPIS; the field and property names differ, so trace uses through
        /// the property name.
        /// </summary>
        private string _aplicpis;
        private string _codfabric;
        private decimal _perc_credicms;
        private decimal _percentsimples;
        private decimal _percicmscr;
        private decimal _percreduc;
        private string _descrbal;
        private string _descricao;
        private string _descrnf;
        private string _obs;
        private string _promocao;
        private string _pesavel;
        private string _checalimite;
        private string _prodaux;
        /// <summary>
        /// Backing field of PRODGERAAUX, which is named differently from it.
        /// </summary>
        private string _prodgeraprodaux;
        private decimal _qtdembal;
        private decimal _qtdembalcpr;
        private string _referencia;
        private string _undcompra;
        private string _unidade;
        private decimal _precocusto;
        private decimal _precoentr;
        private decimal _precomed;
        private decimal _precovend;
        private int _serial_peso;
        private int _serial_porta;
        private int _serial_tipo;
        private System.DateTime _hralterpreco;
        private string _garantia_periodo;
        private decimal _peso_bruto;
        private decimal _peso_liquido;
        private string _descricao_tecnica;
        private string _celular;
        private string _receita;
        private decimal _perctaxa_serv;
        private string _usapda;
        private string _publicaweb;
        private string _destaquevitrine;
        private decimal _valorweb;
        private int _idcdtipocofins;
        private int _idcdtipopis;
        private decimal _margbrutweb;
        private string _codloja;
        private string _grade;
        private int _codcfop;
        private int _codsimilar;
        private string _codgrupofiscal;
        private decimal _percaliqsubtrib;
        private string _tiposubtrib;
        private string _pede_nrserie;
        private string _pede_receita;
        private int _codaliqecf;
        private decimal _margbrut;
        private decimal _margparam;
        private int _codaliq;
        private int _codaliqnf;
        /// <summary>
        /// Backing field of APLICCOFINS.
        /// </summary>
        private string _aplicCOFINS;
        private decimal _percaliqsubtribnf;
        private int _idncm;
        private string _separa_unidades;
        private string _ippt;
        private string _informa_qtde_fec_cego;
        private int _pontos;
        private string _exige_identificacaocli;
        private string _ag1pdvpd_pdv_t_pdv;

        /// <summary>
        /// Assigns "" through each property setter, so the stored value depends on that setter.
        /// Plain string properties keep "". Flag properties with the empty-or-null rule store "N",
        /// PROMOCAO stores "S" and IPPT stores "P". Example: right after construction DESCRICAO is
        /// "", PESAVEL is "N", PROMOCAO is "S" and IPPT is "P".
        /// </summary>
        public CDPRODUTOS()
        {
            this.CODBARRA = "";
            this.DESCRICAO = "";
            this.DESCRNF = "";
            this.UNIDADE = "";
            this.UNDCOMPRA = "";
            this.CODFABRIC = "";
            this.REFERENCIA = "";
            this.OBS = "";
            this.CORREDOR = "";
            this.INFOBAL = "";
            this.DESCRBAL = "";
            this.PESAVEL = "";
            this.APLICAPIS = "";
            this.APLICCOFINS = "";
            // PROMOCAO maps "" to "S", so a new product starts with PROMOCAO "S", not "N" like the
            // other flags.
            this.PROMOCAO = "";
            this.EMBALAGEM = "";
            this.COMPOSICAO = "";
            this.PEGAR_PESO = "";
            this.ISS = "";
            this.COMBUSTIVEL = "";
            this.IMPRIME = "";
            this.INATIVO = "";
            this.CHECALIMITE = "";
            this.PRODAUX = "";
            this.PRODGERAAUX = "";
            this.GARANTIA_PERIODO = "";
            this.DIMENSAO_TIPOMEDIDA = "";
            this.DESCRICAO_TECNICA = "";
            this.CELULAR = "";
            this.RECEITA = "";
            this.USAPDA = "";
            this.PUBLICAWEB = "";
            this.DESTAQUEVITRINE = "";
            this.CODLOJA = "";
            this.GRADE = "";
            this.CODGRUPOFISCAL = "";
            this.TIPOSUBTRIB = "";
            this.PEDE_NRSERIE = "";
            this.PEDE_RECEITA = "";
            this.SEPARA_UNIDADES = "";
            // IPPT maps "" to "P", so a new product starts with IPPT "P".
            this.IPPT = "";
            this.INFORMA_QTDE_FEC_CEGO = "";
            // EXIGE_IDENTIFICACAOCLI is not assigned in this constructor, so it reads null on a
            // new instance even though its setter would store "N" for "". The numeric, DateTime
            // and LIMITECRED properties likewise keep their type defaults.
            this.AG1PDVPD_PDV_T_PDV = "";
        }

        public int CODIMP_REMOTA
        {
            get
            {
                return this._codimp_remota;
            }
            set
            {
                this._codimp_remota = value;
            }
        }

        public decimal COMISSAO
        {
            get
            {
                return this._comissao;
            }
            set
            {
                this._comissao = value;
            }
        }

        public string COMBUSTIVEL
        {
            get
            {
                return this._combustivel;
            }
            set
            {
                // Only the exact empty string and null count as empty. Examples: null gives "N",
                // "S" stays "S", and " " stays " ".
                if ((value == "") || (value == null))
                {
                    this._combustivel = "N";
                }
                else
                {
                    this._combustivel = value;
                }
            }
        }

        public string COMPOSICAO
        {
            get
            {
                return this._composicao;
            }
            set
            {
                // Because the constructor passes "" through this setter, COMPOSICAO reads "N" from
                // construction on and can never hold "" or null.
                if ((value == "") || (value == null))
                {
                    this._composicao = "N";
                }
                else
                {
                    this._composicao = value;
                }
            }
        }

        public int CODRECEITA
        {
            get
            {
                return this._codreceita;
            }
            set
            {
                this._codreceita = value;
            }
        }

        public string CORREDOR
        {
            get
            {
                return this._corredor;
            }
            // No default rule applies, so CORREDOR stores "" or null unchanged, unlike the flag
            // setters.
            set
            {
                this._corredor = value;
            }
        }

        public decimal DIMENSAO_ALTURA
        {
            get
            {
                return this._dimensao_altura;
            }
            set
            {
                this._dimensao_altura = value;
            }
        }

        public decimal DIMENSAO_LARGURA
        {
            get
            {
                return this._dimensao_largura;
            }
            set
            {
                this._dimensao_largura = value;
            }
        }

        public decimal DIMENSAO_PROFUND
        {
            get
            {
                return this._dimensao_profund;
            }
            set
            {
                this._dimensao_profund = value;
            }
        }

        public string DIMENSAO_TIPOMEDIDA
        {
            get
            {
                return this._dimensao_tipomedida;
            }
            set
            {
                this._dimensao_tipomedida = value;
            }
        }

        /// <summary>
        /// DTALTER and HRALTER are separate DateTime values, and setting one leaves the other
        /// untouched.
        /// </summary>
        public System.DateTime DTALTER
        {
            get
            {
                return this._dtalter;
            }
            set
            {
                this._dtalter = value;
            }
        }

        /// <summary>
        /// DTALTERPRECO, DTVALIDPRECO and HRALTERPRECO are stored as given. No check ties them to
        /// DTALTER or to each other; for example, DTVALIDPRECO may be earlier than DTALTERPRECO.
        /// </summary>
        public System.DateTime DTALTERPRECO
        {
            get
            {
                return this._dtalterpreco;
            }
            set
            {
                this._dtalterpreco = value;
            }
        }

        public System.DateTime DTCADAST
        {
            get
            {
                return this._dtcadast;
            }
            set
            {
                this._dtcadast = value;
            }
        }

        public System.DateTime DTVALIDPRECO
        {
            get
            {
                return this._dtvalidpreco;
            }
            set
            {
                this._dtvalidpreco = value;
            }
        }

        public string EMBALAGEM
        {
            get
            {
                return this._embalagem;
            }
            set
            {
                // The constructor sends "" through this setter, so EMBALAGEM reads "N" from the
                // start and never holds "" or null afterwards.
                if ((value == "") || (value == null))
                {
                    this._embalagem = "N";
                }
                else
                {
                    this._embalagem = value;
                }
            }
        }

        public string PEGAR_PESO
        {
            get
            {
                return this._pegar_peso;
            }
            set
            {
                // Same empty-or-null rule: "" or null gives "N", anything else is kept.
                if ((value == "") || (value == null))
                {
                    this._pegar_peso = "N";
                }
                else
                {
                    this._pegar_peso = value;
                }
            }
        }

        /// <summary>
        /// Stock quantities are decimals with no lower bound and no relation check. ESTOATU may
        /// fall below ESTOMIN or go negative without any error here.
        /// </summary>
        public decimal ESTOATU
        {
            get
            {
                return this._estoatu;
            }
            set
            {
                this._estoatu = value;
            }
        }

        public decimal ESTOIDEAL
        {
            get
            {
                return this._estoideal;
            }
            set
            {
                this._estoideal = value;
            }
        }

        public decimal ESTOMIN
        {
            get
            {
                return this._estomin;
            }
            set
            {
                this._estomin = value;
            }
        }

        public string ISS
        {
            get
            {
                return this._iss;
            }
            set
            {
                // ISS maps both "" and null to "N", so a stored "N" cannot show whether the caller
                // passed "N", "" or null.
                if ((value == "") || (value == null))
                {
                    this._iss = "N";
                }
                else
                {
                    this._iss = value;
                }
            }
        }

        public System.DateTime HRALTER
        {
            get
            {
                return this._hralter;
            }
            set
            {
                this._hralter = value;
            }
        }

        public string IMPRIME
        {
            get
            {
                return this._imprime;
            }
            set
            {
                // Same empty-or-null rule; a new product reads IMPRIME "N".
                if ((value == "") || (value == null))
                {
                    this._imprime = "N";
                }
                else
                {
                    this._imprime = value;
                }
            }
        }

        public string INATIVO
        {
            get
            {
                return this._inativo;
            }
            set
            {
                // INATIVO is "N" on a new product. Any non-empty value is stored verbatim with no
                // case or length check, so "s" and "S" are different values.
                if ((value == "") || (value == null))
                {
                    this._inativo = "N";
                }
                else
                {
                    this._inativo = value;
                }
            }
        }

        public string INFOBAL
        {
            get
            {
                return this._infobal;
            }
            set
            {
                this._infobal = value;
            }
        }

        /// <summary>
        /// Plain string with no format or length check. The constructor sets it to "", so it is
        /// null only if a caller assigns null.
        /// </summary>
        public string CODBARRA
        {
            get
            {
                return this._codbarra;
            }
            set
            {
                this._codbarra = value;
            }
        }

        public int CODCLASIPI
        {
            get
            {
                return this._codclasipi;
            }
            set
            {
                this._codclasipi = value;
            }
        }

        public int CODFAMILIA
        {
            get
            {
                return this._codfamilia;
            }
            set
            {
                this._codfamilia = value;
            }
        }

        public int CODGENERO
        {
            get
            {
                return this._codgenero;
            }
            set
            {
                this._codgenero = value;
            }
        }

        public int CODGRUPO
        {
            get
            {
                return this._codgrupo;
            }
            set
            {
                this._codgrupo = value;
            }
        }

        /// <summary>
        /// CODMUNFG is a decimal while the other code properties are int, so a value with a
        /// fractional part is accepted and kept.
        /// </summary>
        public decimal CODMUNFG
        {
            get
            {
                return this._codmunfg;
            }
            set
            {
                this._codmunfg = value;
            }
        }

        public int CODPROD
        {
            get
            {
                return this._codprod;
            }
            set
            {
                this._codprod = value;
            }
        }

        public int CODSETOR
        {
            get
            {
                return this._codsetor;
            }
            set
            {
                this._codsetor = value;
            }
        }

        public int CODSUBGRUPO
        {
            get
            {
                return this._codsubgrupo;
            }
            set
            {
                this._codsubgrupo = value;
            }
        }

        public int CODTRIB
        {
            get
            {
                return this._codtrib;
            }
            set
            {
                this._codtrib = value;
            }
        }

        public int TERMINAL
        {
            get
            {
                return this._terminal;
            }
            set
            {
                this._terminal = value;
            }
        }

        public int VALBALANCA
        {
            get
            {
                return this._valbalanca;
            }
            set
            {
                this._valbalanca = value;
            }
        }

        public int QTDEETIQ
        {
            get
            {
                return this._qtdeetiq;
            }
            set
            {
                this._qtdeetiq = value;
            }
        }

        public int GARANTIA_QTDE
        {
            get
            {
                return this._garantia_qtde;
            }
            set
            {
                this._garantia_qtde = value;
            }
        }

        public int CODTIPOPRODUTO
        {
            get
            {
                return this._codtipoproduto;
            }
            set
            {
                this._codtipoproduto = value;
            }
        }

        public string CODFABRIC
        {
            get
            {
                return this._codfabric;
            }
            set
            {
                this._codfabric = value;
            }
        }

        public decimal PERC_CREDICMS
        {
            get
            {
                return this._perc_credicms;
            }
            set
            {
                this._perc_credicms = value;
            }
        }

        public decimal PERCENTSIMPLES
        {
            get
            {
                return this._percentsimples;
            }
            set
            {
                this._percentsimples = value;
            }
        }

        public decimal PERCICMSCR
        {
            get
            {
                return this._percicmscr;
            }
            set
            {
                this._percicmscr = value;
            }
        }

        public decimal PERCREDUC
        {
            get
            {
                return this._percreduc;
            }
            set
            {
                this._percreduc = value;
            }
        }

        public string DESCRBAL
        {
            get
            {
                return this._descrbal;
            }
            set
            {
                this._descrbal = value;
            }
        }

        public string DESCRICAO
        {
            get
            {
                return this._descricao;
            }
            set
            {
                this._descricao = value;
            }
        }

        public string DESCRNF
        {
            get
            {
                return this._descrnf;
            }
            set
            {
                this._descrnf = value;
            }
        }

        public string OBS
        {
            get
            {
                return this._obs;
            }
            set
            {
                this._obs = value;
            }
        }

        public string PROMOCAO
        {
            get
            {
                return this._promocao;
            }
            set
            {
                // Only the exact empty string is replaced, and with "S" rather than "N". Null is
                // not tested and is stored as null. Trace: "" gives "S", null gives null, "N"
                // stays "N".
                if (value == "")
                {
                    this._promocao = "S";
                }
                else
                {
                    this._promocao = value;
                }
            }
        }

        public string APLICAPIS
        {
            get
            {
                return this._aplicpis;
            }
            set
            {
                // Reads and writes _aplicpis; "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._aplicpis = "N";
                }
                else
                {
                    this._aplicpis = value;
                }
            }
        }

        public string APLICCOFINS
        {
            get
            {
                return this._aplicCOFINS;
            }
            set
            {
                // Same "N" rule, stored in _aplicCOFINS.
                if ((value == "") || (value == null))
                {
                    this._aplicCOFINS = "N";
                }
                else
                {
                    this._aplicCOFINS = value;
                }
            }
        }

        public string PESAVEL
        {
            get
            {
                return this._pesavel;
            }
            set
            {
                // "" or null becomes "N", so a new product reads PESAVEL "N".
                if ((value == "") || (value == null))
                {
                    this._pesavel = "N";
                }
                else
                {
                    this._pesavel = value;
                }
            }
        }

        public string CHECALIMITE
        {
            get
            {
                return this._checalimite;
            }
            set
            {
                // CHECALIMITE has no default rule. The constructor's "" stays "" and null is
                // stored as null, unlike PRODAUX and PRODGERAAUX beside it.
                this._checalimite = value;
            }
        }

        public string PRODAUX
        {
            get
            {
                return this._prodaux;
            }
            set
            {
                // "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._prodaux = "N";
                }
                else
                {
                    this._prodaux = value;
                }
            }
        }

        public string PRODGERAAUX
        {
            get
            {
                return this._prodgeraprodaux;
            }
            set
            {
                // Writes _prodgeraprodaux; "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._prodgeraprodaux = "N";
                }
                else
                {
                    this._prodgeraprodaux = value;
                }
            }
        }

        /// <summary>
        /// QTDEMBAL and QTDEMBALCPR are independent decimals. Neither is derived from the other,
        /// and zero or negative values are accepted.
        /// </summary>
        public decimal QTDEMBAL
        {
            get
            {
                return this._qtdembal;
            }
            set
            {
                this._qtdembal = value;
            }
        }

        public decimal QTDEMBALCPR
        {
            get
            {
                return this._qtdembalcpr;
            }
            set
            {
                this._qtdembalcpr = value;
            }
        }

        public string REFERENCIA
        {
            get
            {
                return this._referencia;
            }
            set
            {
                this._referencia = value;
            }
        }

        public string UNDCOMPRA
        {
            get
            {
                return this._undcompra;
            }
            set
            {
                this._undcompra = value;
            }
        }

        public string UNIDADE
        {
            get
            {
                return this._unidade;
            }
            set
            {
                this._unidade = value;
            }
        }

        /// <summary>
        /// PRECOCUSTO, PRECOENTR, PRECOMED and PRECOVEND are stored separately. None is computed
        /// from the others or from MARGBRUT here, so changing a cost leaves the sale price as it
        /// was.
        /// </summary>
        public decimal PRECOCUSTO
        {
            get
            {
                return this._precocusto;
            }
            set
            {
                this._precocusto = value;
            }
        }

        public decimal PRECOENTR
        {
            get
            {
                return this._precoentr;
            }
            set
            {
                this._precoentr = value;
            }
        }

        public decimal PRECOMED
        {
            get
            {
                return this._precomed;
            }
            set
            {
                this._precomed = value;
            }
        }

        public decimal PRECOVEND
        {
            get
            {
                return this._precovend;
            }
            set
            {
                this._precovend = value;
            }
        }

        /// <summary>
        /// SERIAL_PESO, SERIAL_PORTA and SERIAL_TIPO are plain ints with no range check.
        /// </summary>
        public int SERIAL_PESO
        {
            get
            {
                return this._serial_peso;
            }
            set
            {
                this._serial_peso = value;
            }
        }

        public int SERIAL_PORTA
        {
            get
            {
                return this._serial_porta;
            }
            set
            {
                this._serial_porta = value;
            }
        }

        public int SERIAL_TIPO
        {
            get
            {
                return this._serial_tipo;
            }
            set
            {
                this._serial_tipo = value;
            }
        }

        public System.DateTime HRALTERPRECO
        {
            get
            {
                return this._hralterpreco;
            }
            set
            {
                this._hralterpreco = value;
            }
        }

        /// <summary>
        /// GARANTIA_PERIODO is a free string kept beside the int GARANTIA_QTDE, and no check
        /// relates the two.
        /// </summary>
        public string GARANTIA_PERIODO
        {
            get
            {
                return this._garantia_periodo;
            }
            set
            {
                this._garantia_periodo = value;
            }
        }

        /// <summary>
        /// PESO_BRUTO and PESO_LIQUIDO are not compared, so a net value larger than the gross one
        /// is accepted.
        /// </summary>
        public decimal PESO_BRUTO
        {
            get
            {
                return this._peso_bruto;
            }
            set
            {
                this._peso_bruto = value;
            }
        }

        public decimal PESO_LIQUIDO
        {
            get
            {
                return this._peso_liquido;
            }
            set
            {
                this._peso_liquido = value;
            }
        }

        public string DESCRICAO_TECNICA
        {
            get
            {
                return this._descricao_tecnica;
            }
            set
            {
                this._descricao_tecnica = value;
            }
        }

        public string CELULAR
        {
            get
            {
                return this._celular;
            }
            set
            {
                // "" or null becomes "N"; a new product reads CELULAR "N".
                if ((value == "") || (value == null))
                {
                    this._celular = "N";
                }
                else
                {
                    this._celular = value;
                }
            }
        }

        public string RECEITA
        {
            get
            {
                return this._receita;
            }
            set
            {
                // "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._receita = "N";
                }
                else
                {
                    this._receita = value;
                }
            }
        }

        public decimal PERCTAXA_SERV
        {
            get
            {
                return this._perctaxa_serv;
            }
            set
            {
                this._perctaxa_serv = value;
            }
        }

        public string USAPDA
        {
            get
            {
                return this._usapda;
            }
            set
            {
                // "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._usapda = "N";
                }
                else
                {
                    this._usapda = value;
                }
            }
        }

        public string PUBLICAWEB
        {
            get
            {
                return this._publicaweb;
            }
            set
            {
                // "" or null becomes "N", so PUBLICAWEB is "N" until a caller sets another value.
                if ((value == "") || (value == null))
                {
                    this._publicaweb = "N";
                }
                else
                {
                    this._publicaweb = value;
                }
            }
        }

        public string DESTAQUEVITRINE
        {
            get
            {
                return this._destaquevitrine;
            }
            set
            {
                // "" or null becomes "N".
                if ((value == "") || (value == null))
                {
                    this._destaquevitrine = "N";
                }
                else
                {
                    this._destaquevitrine = value;
                }
            }
        }

        /// <summary>
        /// VALORWEB and MARGBRUTWEB are stored independently of PRECOVEND and MARGBRUT; no setter
        /// derives one from another.
        /// </summary>
        public decimal VALORWEB
        {
            get
            {
                return this._valorweb;
            }
            set
            {
                this._valorweb = value;
            }
        }

        public int IDCDTIPOCOFINS
        {
            get
            {
                return this._idcdtipocofins;
            }
            set
            {
                this._idcdtipocofins = value;
            }
        }

        public int IDCDTIPOPIS
        {
            get
            {
                return this._idcdtipopis;
            }
            set
            {
                this._idcdtipopis = value;
            }
        }

        public decimal MARGBRUTWEB
        {
            get
            {
                return this._margbrutweb;
            }
            set
            {
                this._margbrutweb = value;
            }
        }

        public decimal MARGBRUT
        {
            get
            {
                return this._margbrut;
            }
            set
            {
                this._margbrut = value;
            }
        }

        public string CODLOJA
        {
            get
            {
                return this._codloja;
            }
            set
            {
                this._codloja = value;
            }
        }

        public string GRADE
        {
            get
            {
                return this._grade;
            }
            set
            {
                // Applies the same empty-or-null rule as a single conditional expression. "" gives
                // "N", while "S" stays "S".
                this._grade = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public int CODCFOP
        {
            get
            {
                return this._codcfop;
            }
            set
            {
                this._codcfop = value;
            }
        }

        public int CODSIMILAR
        {
            get
            {
                return this._codsimilar;
            }
            set
            {
                this._codsimilar = value;
            }
        }

        /// <summary>
        /// CODGRUPOFISCAL is a string, unlike the int CODGRUPO, and is stored without any default
        /// rule, so the constructor's "" stays "".
        /// </summary>
        public string CODGRUPOFISCAL
        {
            get
            {
                return this._codgrupofiscal;
            }
            set
            {
                this._codgrupofiscal = value;
            }
        }

        public decimal PERCALIQSUBTRIB
        {
            get
            {
                return this._percaliqsubtrib;
            }
            set
            {
                this._percaliqsubtrib = value;
            }
        }

        public string TIPOSUBTRIB
        {
            get
            {
                return this._tiposubtrib;
            }
            set
            {
                this._tiposubtrib = value;
            }
        }

        public string PEDE_NRSERIE
        {
            get
            {
                return this._pede_nrserie;
            }
            set
            {
                // "" or null becomes "N", the same as PEDE_RECEITA below.
                this._pede_nrserie = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public string PEDE_RECEITA
        {
            get
            {
                return this._pede_receita;
            }
            set
            {
                this._pede_receita = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public int CODALIQECF
        {
            get
            {
                return this._codaliqecf;
            }
            set
            {
                this._codaliqecf = value;
            }
        }

        public decimal MARGPARAM
        {
            get
            {
                return this._margparam;
            }
            set
            {
                this._margparam = value;
            }
        }

        public int CODALIQ
        {
            get
            {
                return this._codaliq;
            }
            set
            {
                this._codaliq = value;
            }
        }

        public int CODALIQNF
        {
            get
            {
                return this._codaliqnf;
            }
            set
            {
                this._codaliqnf = value;
            }
        }

        public decimal PERCALIQSUBTRIBNF
        {
            get
            {
                return this._percaliqsubtribnf;
            }
            set
            {
                this._percaliqsubtribnf = value;
            }
        }

        public int IDNCM
        {
            get
            {
                return this._idncm;
            }
            set
            {
                this._idncm = value;
            }
        }

        public string SEPARA_UNIDADES
        {
            get
            {
                return this._separa_unidades;
            }
            set
            {
                // "" or null becomes "N".
                this._separa_unidades = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public string IPPT
        {
            get
            {
                return this._ippt;
            }
            set
            {
                // Only "" becomes "P". Null fails the test and is stored as null, so IPPT can read
                // null after an explicit null assignment even though it starts as "P". Trace: ""
                // gives "P", null gives null, "T" stays "T".
                this._ippt = (value == "") ? "P" : value;
            }
        }

        public string INFORMA_QTDE_FEC_CEGO
        {
            get
            {
                return this._informa_qtde_fec_cego;
            }
            set
            {
                // "" or null becomes "N".
                this._informa_qtde_fec_cego = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public int PONTOS
        {
            get
            {
                return this._pontos;
            }
            set
            {
                this._pontos = value;
            }
        }

        public string EXIGE_IDENTIFICACAOCLI
        {
            get
            {
                return this._exige_identificacaocli;
            }
            set
            {
                // The setter maps "" or null to "N", but the constructor never calls it, so the
                // property reads null until first set. After any assignment, Assign included, it
                // cannot be null again.
                this._exige_identificacaocli = ((value == "") || (value == null)) ? "N" : value;
            }
        }

        public string AG1PDVPD_PDV_T_PDV
        {
            get
            {
                return this._ag1pdvpd_pdv_t_pdv;
            }
            set
            {
                // Stored as given with no default rule; the constructor sets it to "".
                this._ag1pdvpd_pdv_t_pdv = value;
            }
        }

        /// <summary>
        /// Copies each property from tb through the setters, so the target receives normalized
        /// values. Example: for a fresh tb, EXIGE_IDENTIFICACAOCLI reads null on tb but "N" on this
        /// instance after the copy. tb must not be null, because the first read of tb.CODBARRA
        /// would throw NullReferenceException. No setter here reads another property, so the copy
        /// order does not affect the result.
        /// </summary>
        public void Assign(CDPRODUTOS tb)
        {
            this.CODBARRA = tb.CODBARRA;
            this.DTCADAST = tb.DTCADAST;
            this.DTALTER = tb.DTALTER;
            this.DESCRICAO = tb.DESCRICAO;
            this.DESCRNF = tb.DESCRNF;
            this.UNIDADE = tb.UNIDADE;
            this.UNDCOMPRA = tb.UNDCOMPRA;
            this.QTDEMBAL = tb.QTDEMBAL;
            this.QTDEMBALCPR = tb.QTDEMBALCPR;
            this.CODFABRIC = tb.CODFABRIC;
            this.REFERENCIA = tb.REFERENCIA;
            this.CODGENERO = tb.CODGENERO;
            this.CODGRUPO = tb.CODGRUPO;
            this.CODSUBGRUPO = tb.CODSUBGRUPO;
            this.CODFAMILIA = tb.CODFAMILIA;
            this.ESTOATU = tb.ESTOATU;
            this.ESTOMIN = tb.ESTOMIN;
            this.PRECOENTR = tb.PRECOENTR;
            this.PRECOCUSTO = tb.PRECOCUSTO;
            this.PRECOMED = tb.PRECOMED;
            this.PRECOVEND = tb.PRECOVEND;
            this.CODTRIB = tb.CODTRIB;
            this.CODALIQ = tb.CODALIQ;
            this.CODALIQNF = tb.CODALIQNF;
            this.CODCLASIPI = tb.CODCLASIPI;
            this.PERCICMSCR = tb.PERCICMSCR;
            this.PERC_CREDICMS = tb.PERC_CREDICMS;
            this.PERCREDUC = tb.PERCREDUC;
            this.OBS = tb.OBS;
            this.MARGBRUT = tb.MARGBRUT;
            this.MARGPARAM = tb.MARGPARAM;
            this.CORREDOR = tb.CORREDOR;
            this.CODSETOR = tb.CODSETOR;
            this.INFOBAL = tb.INFOBAL;
            this.DESCRBAL = tb.DESCRBAL;
            this.VALBALANCA = tb.VALBALANCA;
            this.COMISSAO = tb.COMISSAO;
            this.CODRECEITA = tb.CODRECEITA;
            this.PESAVEL = tb.PESAVEL;
            this.APLICAPIS = tb.APLICAPIS;
            this.APLICCOFINS = tb.APLICCOFINS;
            // An empty PROMOCAO in tb arrives here as "S", while a null one stays null.
            this.PROMOCAO = tb.PROMOCAO;
            this.EMBALAGEM = tb.EMBALAGEM;
            this.COMPOSICAO = tb.COMPOSICAO;
            this.PEGAR_PESO = tb.PEGAR_PESO;
            this.ISS = tb.ISS;
            this.COMBUSTIVEL = tb.COMBUSTIVEL;
            this.DTALTERPRECO = tb.DTALTERPRECO;
            this.DTVALIDPRECO = tb.DTVALIDPRECO;
            this.TERMINAL = tb.TERMINAL;
            this.IMPRIME = tb.IMPRIME;
            this.INATIVO = tb.INATIVO;
            this.CODPROD = tb.CODPROD;
            this.HRALTER = tb.HRALTER;
            this.QTDEETIQ = tb.QTDEETIQ;
            this.ESTOIDEAL = tb.ESTOIDEAL;
            this.CODIMP_REMOTA = tb.CODIMP_REMOTA;
            // LIMITECRED is an auto-property with no default rule, so it is copied as a plain
            // decimal.
            this.LIMITECRED = tb.LIMITECRED;
            this.CHECALIMITE = tb.CHECALIMITE;
            this.PRODAUX = tb.PRODAUX;
            this.PRODGERAAUX = tb.PRODGERAAUX;
            this.HRALTERPRECO = tb.HRALTERPRECO;
            this.GARANTIA_QTDE = tb.GARANTIA_QTDE;
            this.GARANTIA_PERIODO = tb.GARANTIA_PERIODO;
            this.PESO_LIQUIDO = tb.PESO_LIQUIDO;
            this.PESO_BRUTO = tb.PESO_BRUTO;
            this.DIMENSAO_LARGURA = tb.DIMENSAO_LARGURA;
            this.DIMENSAO_ALTURA = tb.DIMENSAO_ALTURA;
            this.DIMENSAO_PROFUND = tb.DIMENSAO_PROFUND;
            this.DIMENSAO_TIPOMEDIDA = tb.DIMENSAO_TIPOMEDIDA;
            this.DESCRICAO_TECNICA = tb.DESCRICAO_TECNICA;
            this.CELULAR = tb.CELULAR;
            this.RECEITA = tb.RECEITA;
            this.CODTIPOPRODUTO = tb.CODTIPOPRODUTO;
            this.PERCTAXA_SERV = tb.PERCTAXA_SERV;
            this.USAPDA = tb.USAPDA;
            this.PUBLICAWEB = tb.PUBLICAWEB;
            this.DESTAQUEVITRINE = tb.DESTAQUEVITRINE;
            this.VALORWEB = tb.VALORWEB;
            this.IDCDTIPOCOFINS = tb.IDCDTIPOCOFINS;
            this.IDCDTIPOPIS = tb.IDCDTIPOPIS;
            this.MARGBRUTWEB = tb.MARGBRUTWEB;
            this.CODLOJA = tb.CODLOJA;
            this.GRADE = tb.GRADE;
            this.CODCFOP = tb.CODCFOP;
            this.CODSIMILAR = tb.CODSIMILAR;
            this.CODGRUPOFISCAL = tb.CODGRUPOFISCAL;
            this.PERCALIQSUBTRIB = tb.PERCALIQSUBTRIB;
            this.TIPOSUBTRIB = tb.TIPOSUBTRIB;
            this.PEDE_NRSERIE = tb.PEDE_NRSERIE;
            this.PEDE_RECEITA = tb.PEDE_RECEITA;
            this.CODALIQECF = tb.CODALIQECF;
            this.PERCALIQSUBTRIBNF = tb.PERCALIQSUBTRIBNF;
            this.IDNCM = tb.IDNCM;
            this.SEPARA_UNIDADES = tb.SEPARA_UNIDADES;
            // A null IPPT in tb is copied as null, because only "" is replaced with "P".
            this.IPPT = tb.IPPT;
            this.INFORMA_QTDE_FEC_CEGO = tb.INFORMA_QTDE_FEC_CEGO;
            this.PONTOS = tb.PONTOS;
            // The setter normalizes this copy, so a null in tb becomes "N" here.
            this.EXIGE_IDENTIFICACAOCLI = tb.EXIGE_IDENTIFICACAOCLI;
            this.AG1PDVPD_PDV_T_PDV = tb.AG1PDVPD_PDV_T_PDV;
            this.CODMUNFG = tb.CODMUNFG;
            this.PERCENTSIMPLES = tb.PERCENTSIMPLES;
            this.SERIAL_PESO = tb.SERIAL_PESO;
            this.SERIAL_PORTA = tb.SERIAL_PORTA;
            this.SERIAL_TIPO = tb.SERIAL_TIPO;
        }

        /// <summary>
        /// Auto-property declared after Assign. It starts at 0 and has no range check.
        /// </summary>
        public decimal LIMITECRED { get; set; }
    }
}
