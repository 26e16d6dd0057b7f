/*
 * Holds one subgroup record that carries CODGENERO and CODGRUPO values, a description, two flags
 * and change timestamps. Setting CODSUBGRUPO also writes IDSUBGRUPO, so the two match unless
 * IDSUBGRUPO is set afterwards. INATIVO and USA_NO_PDA map "" or null to "N". The constructor goes
 * through those setters, so a new instance already reads "N". Assign copies in an order that keeps
 * the source's IDSUBGRUPO.
 */
namespace Draberix.Arquivos.RMS
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public class CDSUBGRUPOS
    {
        private int _codsubgrupo;
        private int _codgenero;
        private int _codgrupo;
        private string _descricao;
        private string _inativo;
        private System.DateTime _dtalter;
        private System.DateTime _hralter;
        private int _idsubgrupo;
        private string _usa_no_pda;

        /// <summary>
        /// Uses the property setters, unlike the CDGRUPOS constructor. INATIVO and USA_NO_PDA
        /// become "N" at once, while DESCRICAO stays "". The int properties start at 0 and the
        /// DateTimes at default(DateTime).
        /// </summary>
        public CDSUBGRUPOS()
        {
            this.DESCRICAO = "";
            this.INATIVO = "";
            this.USA_NO_PDA = "";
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
                // Mirrors the code into IDSUBGRUPO, so a later CODSUBGRUPO assignment overwrites
                // an earlier IDSUBGRUPO. Example: setting IDSUBGRUPO = 7 and then CODSUBGRUPO = 3
                // leaves IDSUBGRUPO at 3.
                this._idsubgrupo = value;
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

        public string INATIVO
        {
            get
            {
                return this._inativo;
            }
            set
            {
                // "" and null both become "N". Other values, such as "S", are kept exactly.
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

        public int IDSUBGRUPO
        {
            get
            {
                return this._idsubgrupo;
            }
            set
            {
                this._idsubgrupo = value;
            }
        }

        public string USA_NO_PDA
        {
            get
            {
                return this._usa_no_pda;
            }
            set
            {
                if ((value == "") || (value == null))
                {
                    this._usa_no_pda = "N";
                }
                else
                {
                    this._usa_no_pda = value;
                }
            }
        }

        /// <summary>
        /// tb must not be null, or reading tb.CODSUBGRUPO throws NullReferenceException. Flags pass
        /// through their setters, so an empty flag in tb arrives as "N".
        /// </summary>
        public void Assign(CDSUBGRUPOS tb)
        {
            // CODSUBGRUPO must be copied before IDSUBGRUPO. Trace with tb.CODSUBGRUPO = 3 and
            // tb.IDSUBGRUPO = 7: this line sets IDSUBGRUPO to 3, then the IDSUBGRUPO copy restores
            // 7. Copying IDSUBGRUPO first would lose the 7.
            this.CODSUBGRUPO = tb.CODSUBGRUPO;
            this.CODGENERO = tb.CODGENERO;
            this.CODGRUPO = tb.CODGRUPO;
            this.DESCRICAO = tb.DESCRICAO;
            this.INATIVO = tb.INATIVO;
            this.DTALTER = tb.DTALTER;
            this.HRALTER = tb.HRALTER;
            this.IDSUBGRUPO = tb.IDSUBGRUPO;
            this.USA_NO_PDA = tb.USA_NO_PDA;
        }
    }
}
