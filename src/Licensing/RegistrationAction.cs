/*
 * Wraps the licence manager's registration dialog as a runnable action, which the licence check
 * runs when the user confirms the evaluation dialog.
 */
using Zaltenor.Toys;

namespace Licensing
{
  class RegistrationAction : Zaltenor.Toys.Action
  {
    
    /// <summary>
    /// Both the localized name and the description are passed to the base action.
    /// </summary>
    internal RegistrationAction()
      : base(Zaltenor.MV.Localizer.Action_Registration_Name,
             Zaltenor.MV.Localizer.Action_Registration_Description)
    {

    }


    protected override void DoWork()
    {
        LicenseManager.ShowRegistrationDialog();
    }
  }
}
