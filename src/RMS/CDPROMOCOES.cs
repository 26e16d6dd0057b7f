/*
 * Holds one promotion record: a date range from DATADE to DATAATE, a status code, a flag string, a
 * CODBARRA, a promotion number and two prices, PRECOVEND and PRECOPROMO. Every setter stores its
 * value unchanged, with no defaults or checks, so null strings and any date order are accepted.
 * The constructor sets each property explicitly, and Assign copies all nine from another instance.
 */
namespace Draberix.Arquivos.RMS
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// Mutable record. Nothing checks that DATADE comes before DATAATE or that PRECOPROMO is below
    /// PRECOVEND.
    /// </summary>
    public class CDPROMOCOES
    {
        private System.DateTime _datade;
        private System.DateTime _dataate;
        private string _status;
        private string _codbarra;
        private string _promo_sem_venc;
        private int _codpromo;
        private decimal _precovend;
        private decimal _precopromo;
        private string _descricao;

        /// <summary>
        /// new System.DateTime() equals default(DateTime), so both dates start at
        /// DateTime.MinValue, STATUS starts at "AB", PROMO_SEM_VENC at "N", and the numbers at
        /// zero. The setters do no mapping, so the getters return exactly these values.
        /// </summary>
        public CDPROMOCOES()
        {
            this.DATADE = new System.DateTime();
            this.DATAATE = new System.DateTime();
            this.STATUS = "AB";
            this.PROMO_SEM_VENC = "N";
            this.CODPROMO = 0;
            this.DESCRICAO = "";
            this.CODBARRA = "";
            this.PRECOVEND = decimal.Zero;
            this.PRECOPROMO = decimal.Zero;
        }

        public System.DateTime DATADE
        {
            get
            {
                return this._datade;
            }
            set
            {
                this._datade = value;
            }
        }

        public System.DateTime DATAATE
        {
            get
            {
                return this._dataate;
            }
            set
            {
                this._dataate = value;
            }
        }

        /// <summary>
        /// No allowed-value check: any string, "" or null included, is kept.
        /// </summary>
        public string STATUS
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        /// <summary>
        /// Unlike the flags in the other record classes, this setter stores "" or null unchanged
        /// instead of turning them into "N".
        /// </summary>
        public string PROMO_SEM_VENC
        {
            get
            {
                return this._promo_sem_venc;
            }
            set
            {
                this._promo_sem_venc = value;
            }
        }

        public int CODPROMO
        {
            get
            {
                return this._codpromo;
            }
            set
            {
                this._codpromo = value;
            }
        }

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

        public decimal PRECOPROMO
        {
            get
            {
                return this._precopromo;
            }
            set
            {
                this._precopromo = value;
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

        /// <summary>
        /// Copies all nine properties from tb. No setter changes its input, so the target ends up
        /// equal to tb field by field. tb must not be null, or reading tb.DATADE throws
        /// NullReferenceException.
        /// </summary>
        public void Assign(CDPROMOCOES tb)
        {
            this.DATADE = tb.DATADE;
            this.DATAATE = tb.DATAATE;
            this.STATUS = tb.STATUS;
            this.PROMO_SEM_VENC = tb.PROMO_SEM_VENC;
            this.CODBARRA = tb.CODBARRA;
            this.CODPROMO = tb.CODPROMO;
            this.PRECOPROMO = tb.PRECOPROMO;
            this.PRECOVEND = tb.PRECOVEND;
            this.DESCRICAO = tb.DESCRICAO;
        }
    }
}
