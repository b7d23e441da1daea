using System;
using System.Windows.Forms;

namespace Solrenor.Controls
{
	internal class CustomNumericUpDown : NumericUpDown
	{
		public CustomNumericUpDown()
		{
			
		}

		/// <summary>
		/// Validates on a text change once the text is a whole, in-range number in its display form,
		/// so Value follows the text as it is typed, not only when focus leaves.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (!Hexadecimal && decimal.TryParse(Text, out decimal typed) && typed >= Minimum && typed <= Maximum
				&& Text == typed.ToString((ThousandsSeparator ? "N" : "F") + DecimalPlaces))
				ValidateEditText();
			base.OnTextChanged(e);
		}
	}
}
