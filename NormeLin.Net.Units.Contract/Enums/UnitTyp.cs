/*
 * Unit types carry fixed negative codes, and Unknown is zero; OrgUnitKey pairs each type with a
 * two-letter text prefix.
 */
namespace NormeLin.Net.Units.Contract.Enums
{
  public enum UnitTyp
  {
    /// <summary>
    /// Zero is the enum default, so a failed search for a type yields this value.
    /// </summary>
    Unknown = 0x00000000,

    Kostenstelle = -1,
    AbteilungLohn = -3,
    Abrechnungskreis = -4,
    KostenstellenTyp = -5,
    KostenstellenGruppe = -6,
    Entgeltkreis = -7,

    AbteilungZeit = -101,
    Betriebsstaette = -102,
    Team = -103,
    Gruppe = -104,

    PseudoAbteilungPZ = -998, // -00000000000000000000000000000998
    PseudoAbteilungPA = -999, // -00000000000000000000000000000999

    Mandant = -201,
    Database = -301,
  }
}
