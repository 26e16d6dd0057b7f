/*
 * Stand-in para Draberix.Controls.kcmTextBox (caixa de texto do fornecedor, ausente): um TextBox
 * que lê e grava o seu texto como inteiro, decimal ou data (0 ou DateTime.MinValue quando o texto
 * não é um valor) e troca a cor de fundo ao receber e perder o foco.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Draberix.Controls
{
    public enum enmAutoTypeValue
    {
        Integer
    }

    public class kcmTextBox : TextBox
    {
        public kcmTextBox(IContainer container)
        {
            container.Add(this);
        }

        public enmAutoTypeValue AutoTypeValue { get; set; }
        public bool AutoFormat { get; set; }
        public bool AutoSelectNextControl { get; set; }
        public bool DestacaValorNegativo { get; set; }
        public Color SelectedColor { get; set; }
        public Color UnSelectedColor { get; set; }

        public int AsInt
        {
            get { int v; return int.TryParse(Text.Trim(), out v) ? v : 0; }
            set { Text = value.ToString(); }
        }

        public decimal AsDecimal
        {
            get { decimal v; return decimal.TryParse(Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out v) ? v : 0; }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        public DateTime AsDateTime
        {
            get { DateTime v; return DateTime.TryParse(Text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out v) ? v : DateTime.MinValue; }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        protected override void OnEnter(EventArgs e)
        {
            BackColor = SelectedColor;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            BackColor = UnSelectedColor;
            base.OnLeave(e);
        }
    }
}
