/*
 * Lets an item load its data before a database transaction begins; LoadDone reports whether that
 * loading has finished.
 */
namespace NormeLin.Net.Workflow.Contract.Interfaces
{
  /// <summary>
  /// implementing this allows the items data to be loaded befor the dbInterfaces is done, so some Logic from some Container to any Item to the Workflow can be odone before we ner saving transactional.
  /// </summary>
  public interface IPreTransactionLoading
  {
    void PreTansactionLoading();
    bool LoadDone { get; }
  }
}
