/*
 * Checks the licence state when the application is almost started and acts on anything short of a
 * full licence. In console mode only an expired evaluation stops start-up, by throwing a critical
 * exception. With a UI, the splash screen is hidden and an evaluation dialog is shown. Confirming
 * it runs the registration action; dismissing it on an expired state saves settings and ends the
 * process.
 */
using System.Diagnostics;
using System.Windows.Forms;
using App.Localization;
using Zaltenor.LP.Forms;
using Zaltenor.Toys;

namespace Licensing
{
  internal class LicenseCheckAction : Zaltenor.Toys.Action
  {
    internal LicenseCheckAction()
      : base(Zaltenor.MV.Localizer.ActionAppPostStart_ActionAppPostStart_Application_almost_started___)
    {
    }

    protected override void DoWork()
    {
      // The licence activator is set up before the state is read, so the state query sees an
      // initialised licensing context.
      Zaltenor.MV.AppContext.InitLicenseActivator();
      LicenseState state = LicenseManager.GetLicenseState();
      if (Zaltenor.Toys.Context.ConsoleMode)
      {
        // Trial and other non-licensed states go through silently in console mode; only Expired
        // aborts.
        if (state == LicenseState.Expired)
          throw new CriticalException(Zaltenor.MV.Localizer.ActionCheckLicense_DoWork_Evaluation_period_has_expired_);
      }
      else if (state != LicenseState.Licensed)
      {
        // The splash is hidden first so the modal evaluation dialog is not covered by it.
        Zaltenor.MV.Forms.SplashScreen.HideIt();
        Zaltenor.LP.LicenseType licenseType = Zaltenor.LP.LicenseType.Evaluation;
        // The dialog defaults to the Evaluation type and switches to Subscription only for the
        // Trial state.
        if (state == LicenseState.Trial)
          licenseType = Zaltenor.LP.LicenseType.Subscription;

        var evaluationForm = new EvaluationForm(licenseType, StringTable.GetEvaluationFormText(), StringTable.GetText150(),
          LicenseManager.DaysLeft(), null, true)
        {
          ProductName = Application.ProductName
        };
        // OK means the user chose to register; the early return skips the kill below even when the
        // state is Expired.
        if (evaluationForm.ShowDialog(Zaltenor.Toys.Context.MainForm) == DialogResult.OK)
        {
          new RegistrationAction().Run();
          return;
        }

        if (state == LicenseState.Expired)
        {
          // Settings are saved first because killing the process ends it at once, without the
          // normal shutdown that would otherwise persist them.
          Zaltenor.MV.AppContext.Settings.Save();
          Process.GetCurrentProcess().Kill();
        }
      }
    }
  }
}
