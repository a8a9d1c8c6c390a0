/*
 * Describes an organisational unit whose identity is its Key text, so equality and hashing ignore
 * ID, Name and Active.
 */
namespace NormeLin.Net.Units.Contract.DataClasses
{
  public class OrgUnit
  {
    public int ID { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public bool Active { get; set; }

    public override bool Equals(object obj)
    {
      OrgUnit other = obj as OrgUnit;
      // A null or empty Key makes the unit unequal to everything, even to itself, so such units
      // never match in sets or dictionaries.
      return other != null && !string.IsNullOrEmpty(Key) && this.Key.Equals(other.Key);
    }

    public override int GetHashCode()
    {
      return this.Key == null ? 0 : this.Key.GetHashCode();
    }

    public override string ToString()
    {
      return Name ?? Key ?? "Empty Unit";
    }
  }
}
