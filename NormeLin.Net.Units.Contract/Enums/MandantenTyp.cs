/*
 * Lists client kinds with fixed numeric values.
 */
namespace NormeLin.Net.Units.Contract.Enums
{
  public enum MandantenTyp
  {
    Abrechnung = 0,
    Test = 1,
    Zeit = 2,
    Bewerber = 3,
    Verwaltung = 4
  }
}
