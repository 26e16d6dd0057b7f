/*
 * Holds one group record that carries a CODGENERO value, a name, three flags and change
 * timestamps. Setting CODGRUPO also writes the same number into IDGRUPO, so the two stay equal
 * unless IDGRUPO is set afterwards. The flag setters turn "" or null into "N". The constructor
 * bypasses those setters and leaves the flags at "". Assign relies on the CODGRUPO-to-IDGRUPO
 * coupling through the order in which it copies.
 */
namespace Draberix.Arquivos.RMS
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// The constructor does not touch CODGRUPO, CODGENERO or IDGRUPO, so they start at 0. The
    /// DateTime properties start at default(DateTime).
    /// </summary>
    public class CDGRUPOS
    {
        private int _codgrupo;
        private int _codgenero;
        private string _grupo;
        private string _inativo;
        private System.DateTime _dtalter;
        private System.DateTime _hralter;
        private int _idgrupo;
        private string _usa_no_tso;
        private string _usa_no_pda;

        /// <summary>
        /// Writes the fields directly, so INATIVO, USA_NO_TSO and USA_NO_PDA are "" here, not "N".
        /// </summary>
        public CDGRUPOS()
        {
            this._grupo = "";
            this._inativo = "";
            this._usa_no_tso = "";
            this._usa_no_pda = "";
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
                // Keeps IDGRUPO in step with CODGRUPO, so a later CODGRUPO assignment overwrites
                // any IDGRUPO set earlier. Example: setting IDGRUPO = 9 and then CODGRUPO = 5
                // leaves IDGRUPO at 5.
                _idgrupo = value;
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

        public string GRUPO
        {
            get
            {
                return this._grupo;
            }
            set
            {
                this._grupo = value;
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
                // "" and null both become "N". Any other value, "S" for instance, is kept exactly
                // as given.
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

        public int IDGRUPO
        {
            get
            {
                return this._idgrupo;
            }
            set
            {
                this._idgrupo = value;
            }
        }

        public string USA_NO_TSO
        {
            get
            {
                return this._usa_no_tso;
            }
            set
            {
                if ((value == "") || (value == null))
                {
                    this._usa_no_tso = "N";
                }
                else
                {
                    this._usa_no_tso = value;
                }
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
        /// tb must not be null, because reading tb.CODGRUPO would throw NullReferenceException. The
        /// flags pass through their setters, so an empty flag in tb arrives here as "N".
        /// </summary>
        public void Assign(CDGRUPOS tb)
        {
            // CODGRUPO has to be copied before IDGRUPO. Trace with tb.CODGRUPO = 5 and tb.IDGRUPO
            // = 9: this line sets IDGRUPO to 5, then the IDGRUPO copy restores 9. If IDGRUPO were
            // copied first, this line would overwrite it with 5.
            this.CODGRUPO = tb.CODGRUPO;
            this.CODGENERO = tb.CODGENERO;
            this.GRUPO = tb.GRUPO;
            this.INATIVO = tb.INATIVO;
            this.DTALTER = tb.DTALTER;
            this.HRALTER = tb.HRALTER;
            this.IDGRUPO = tb.IDGRUPO;
            this.USA_NO_TSO = tb.USA_NO_TSO;
            this.USA_NO_PDA = tb.USA_NO_PDA;
        }
    }
}
