/*
 * Hands out one shared rule that requires a non-blank value at critical level; it is built on
 * first use and then returned every time, so all editors that attach it share its settings.
 */
using DevExpress.XtraEditors.DXErrorProvider;

using Licensing;

namespace Zaltenor.MV.Ribbon
{
	public class ValidationRulesHelper
	{
		private static ConditionValidationRule _ruleIsBlank = null;
		public static ConditionValidationRule RuleIsNotBlank
		{
			get
			{
				if (_ruleIsBlank == null)
				{
					_ruleIsBlank = new ConditionValidationRule();
					_ruleIsBlank.ConditionOperator = ConditionOperator.IsNotBlank;
					_ruleIsBlank.ErrorText = ResourceStrings.Cv();
					_ruleIsBlank.ErrorType = ErrorType.Critical;
				}
				return _ruleIsBlank;
			}
		}
	}
}
