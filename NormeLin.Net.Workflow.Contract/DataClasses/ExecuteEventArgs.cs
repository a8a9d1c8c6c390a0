/*
 * Event payload for ExecutedEventHandler that passes the database transaction, and optionally a UI
 * message, to handlers. Containers can prefix the message text as the event moves outward.
 */
using System;
using System.Data;
using NormeLin.Net.Common.Contract.DataClasses;
using NormeLin.Net.Security.Contract.Interfaces;
namespace NormeLin.Net.Workflow.Contract.DataClasses
{
  public class ExecuteEventArgs : EventArgs
  {
    DateTime _dateTime = DateTime.Now;
    IDbTransaction _Transaction;
    UIMessage _UIMessage;
    IUserBase _executor;
    public ExecuteEventArgs(IDbTransaction transaction) : this(transaction, null) { }
    public ExecuteEventArgs(IDbTransaction transaction, UIMessage uiMessage) {
      _Transaction = transaction;
      _UIMessage = uiMessage;
    }

    public IDbTransaction Transaction {
      get { return _Transaction; }
      // Null is rejected with ApplicationException, so a handler can swap the transaction but
      // never clear it.
      set {
        if (value != null)
          _Transaction = value;
        else
          throw new ApplicationException("Invalid new transaction");
      }
    }
    public UIMessage UIMessage { get { return _UIMessage; } }

    public void AddContainerPrefix(string uiContainerMessage) {
      // Without a message this does nothing; otherwise the prefix "A" on the text "B" gives "A B".
      if (_UIMessage != null)
        _UIMessage.Text = uiContainerMessage + " " + _UIMessage.Text;
    }
  }
}
