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
		/// Validates on every text change, so Value follows the text as it is typed, not only when
		/// focus leaves.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			ValidateEditText();
			base.OnTextChanged(e);
		}
	}
}
