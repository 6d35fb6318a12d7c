/*
 * Validation rule that fails when the edited value equals any string in the list it was built
 * with; the list is held by reference, so entries added later also count.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraEditors.DXErrorProvider;

namespace Zaltenor.MV.Ribbon
{
	public class UniqueNameValidationRule : ValidationRule
	{
		List<string> _values;

		public UniqueNameValidationRule(List<string> values)
		{
			_values = values;
		}

		public override bool Validate(Control control, object value)
		{
			string s1 = (string) value;
			foreach (string s in _values)
			{
				if (!ValidationHelper.Validate(s1, ConditionOperator.NotEquals, s, null, null, false))
					return false;
			}
			return true;
		}
	}
}
