/*
 * Holds one record of a code, a description, an image string, three flag strings and two change
 * timestamps, with no storage logic of its own. The three flag setters (INATIVO, USA_NO_TSO,
 * USA_NO_PDA) turn "" or null into "N". The constructor writes the backing fields directly and
 * skips that rule, so a new instance still reads "" for the flags until a setter runs. Assign
 * copies another instance property by property through the setters, so copying also turns any
 * empty flag in the source into "N".
 */
namespace Draberix.Arquivos.RMS
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    /// <summary>
    /// Mutable record with no checks beyond the flag defaults. The constructor leaves CODGENERO at
    /// 0 and both DateTime properties at default(DateTime).
    /// </summary>
    public class CDGENEROS
    {
        private int _codgenero;
        private string _descricao;
        private string _imagem;
        private string _inativo;
        private System.DateTime _dtalter;
        private System.DateTime _hralter;
        private string _usa_no_tso;
        private string _usa_no_pda;

        /// <summary>
        /// Sets the fields rather than the properties, so the "N" rule is not applied here.
        /// INATIVO, USA_NO_TSO and USA_NO_PDA read "" on a fresh object.
        /// </summary>
        public CDGENEROS()
        {
            this._descricao = "";
            this._imagem = "";
            this._inativo = "";
            this._usa_no_tso = "";
            this._usa_no_pda = "";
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

        public string IMAGEM
        {
            get
            {
                return this._imagem;
            }
            set
            {
                this._imagem = value;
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
                // Only the exact empty string and null are replaced with "N". Any other text,
                // whitespace such as " " included, is stored unchanged.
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
        /// tb must not be null, because the first read of tb.CODGENERO would throw
        /// NullReferenceException. Values pass through the setters, so a copy can differ from its
        /// source. Example: for a fresh tb, INATIVO reads "" on tb but "N" on this instance after
        /// the copy.
        /// </summary>
        public void Assign(CDGENEROS tb)
        {
            this.CODGENERO = tb.CODGENERO;
            this.DESCRICAO = tb.DESCRICAO;
            this.IMAGEM = tb.IMAGEM;
            this.INATIVO = tb.INATIVO;
            this.DTALTER = tb.DTALTER;
            this.HRALTER = tb.HRALTER;
            this.USA_NO_TSO = tb.USA_NO_TSO;
            this.USA_NO_PDA = tb.USA_NO_PDA;
        }
    }
}
