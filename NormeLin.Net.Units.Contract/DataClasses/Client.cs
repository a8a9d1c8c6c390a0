/*
 * Holds one client's number, type text, name and three binary payloads; the constructor sets only
 * the first three, so the byte arrays stay null until assigned.
 */
using NormeLin.Net.Units.Contract.Enums;

namespace NormeLin.Net.Units.Contract.DataClasses
{
  public class Client
  {
    public int MandantenID { get; set; }
    public string Typ { get; set; }
    public string Name { get; set; }
    public byte[] LogoMP { get; set; }
    public byte[] LogoMO { get; set; }
    public byte[] PrivacyStatement { get; set; }

    public Client(int mandantenID, string typ, string name) 
    {
      this.MandantenID = mandantenID;
      this.Typ = typ;
      this.Name = name;
    }
  }
}
