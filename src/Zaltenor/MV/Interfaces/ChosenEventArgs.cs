/*
 * Event data carrying the view and the ChosenType fixed at construction, both exposed read-only.
 */
namespace Zaltenor.MV.Interfaces {
  using global::MailDex.Lib.Messaging;
  using Zaltenor.MV.Detail;
  using log4net;
  using System;

  public class ChosenEventArgs : EventArgs {
    private IEnumeratableView view;
    private ChosenType type;
    public ChosenEventArgs(IEnumeratableView view, ChosenType type) {
      this.view = view;
      this.type = type;
    }
    public IEnumeratableView View {
      get { return view; }
    }
    public ChosenType ChosenType {
      get { return type; }
    }
  }
}
