/*
 * A read-only view of a unit: its ids, key, name and type.
 */
using NormeLin.Net.Units.Contract.Enums;

namespace NormeLin.Net.Units.Contract.Interfaces
{
  public interface IUnit
  {
    int ID { get; }
    int MandantenID { get; }
    string Key { get; }
    string Name { get; }
    UnitTyp Type { get; }
  }
}
