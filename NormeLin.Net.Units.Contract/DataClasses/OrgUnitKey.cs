/*
 * Turns unit keys to and from their text form, where a two-letter prefix names the unit type and
 * the digits after it give the id. Parsing, the constructors, the private Key setter and the
 * implicit string conversion all go through TryParse, while output always comes from GetUnitKey.
 * Two keys are equal when their rendered text matches.
 */
using NormeLin.Net.Units.Contract.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NormeLin.Units.Contract.DataClasses
{
#pragma warning disable

  public class OrgUnitKey
  {
    /// <summary>
    /// Maps each type to its prefix; TryParse does a reverse lookup over these values, so prefixes
    /// must stay unique.
    /// </summary>
    private static readonly IDictionary<UnitTyp, string> _KeyPrefixes = new Dictionary<UnitTyp, string>() {
      { UnitTyp.Unknown, "UK" },
      { UnitTyp.AbteilungZeit, "AZ" },
      { UnitTyp.AbteilungLohn, "AL" },
      { UnitTyp.Team, "TM" },
      { UnitTyp.Gruppe, "GR" },
      { UnitTyp.Mandant, "MD" },
      { UnitTyp.Abrechnungskreis, "AK" },
      { UnitTyp.Betriebsstaette, "BS" },
      { UnitTyp.Entgeltkreis, "EK" },
      { UnitTyp.Kostenstelle, "KO" },
      { UnitTyp.KostenstellenGruppe, "KG" },
      { UnitTyp.KostenstellenTyp, "KT" },
      { UnitTyp.PseudoAbteilungPA, "PA" },
      { UnitTyp.PseudoAbteilungPZ, "PZ" },
      { UnitTyp.Database, "DB" }
    };

    /// <summary>
    /// Each call builds a new key with type Unknown and id 0, which renders as "UK0".
    /// </summary>
    public static OrgUnitKey Empty { get { return new OrgUnitKey(); } }

    /// <summary>
    /// For example, "TM12" gives Team with id 12, and "PA0" is accepted because zero is allowed for
    /// that type. "KO0", "TM-5" and an unlisted prefix all fail, and so does "UK…", because a
    /// failed prefix search also yields Unknown.
    /// </summary>
    public static bool TryParse(string value, out OrgUnitKey key)
    {
      if (!string.IsNullOrEmpty(value) && value.Length >= 3)
      {
        int id;
        if (Int32.TryParse(value.Substring(2), out id))
        {
          UnitTyp type = _KeyPrefixes.FirstOrDefault(item => item.Value.Equals(value.Substring(0, 2))).Key;
          if (type != UnitTyp.Unknown)
          {
            if (id > 0)
            {
              key = new OrgUnitKey(type, id);
              return true;
            }
            else if (id == 0)
            {
              if (IsZeroIdValid(type))
              {
                key = new OrgUnitKey(type, id);
                return true;
              }
            }
          }
        }
      }
      key = null;
      return false;
    }

    /// <summary>
    /// Only these types accept id 0; every other type needs a positive id.
    /// </summary>
    private static bool IsZeroIdValid(UnitTyp type)
    {
      switch (type)
      {
        case UnitTyp.PseudoAbteilungPA: // -999
        case UnitTyp.PseudoAbteilungPZ: // -998
        case UnitTyp.Database:          // -301
        case UnitTyp.Unknown:
          return true;

        default:
          return false;
      }
    }

    private static string GetUnitKey(UnitTyp typ, int id)
    {
      // A type missing from the table falls back to the "UK" prefix, so rendering never throws.
      return (_KeyPrefixes.ContainsKey(typ) ? _KeyPrefixes[typ] : "UK") + id.ToString();
    }

    private OrgUnitKey() { }

    public OrgUnitKey(UnitTyp type, int id)
    {
      // Negative ids are rejected first, then zero is checked against the type, mirroring the
      // rules in TryParse.
      if (id < 0) throw new ArgumentOutOfRangeException("id", string.Format("Invalid {0} {1}", "id", id));
      if (id < 1 && !IsZeroIdValid(type)) throw new ArgumentOutOfRangeException("id", string.Format("Invalid zero {0} with {1} '{2}'", "id", "type", type));

      this.Type = type;
      this.Id = id;
    }

    public OrgUnitKey(string key, bool setEmptyOnInvalid = false)
    {
      OrgUnitKey parsedKey;
      // With setEmptyOnInvalid, bad text leaves the key at Unknown and 0, like Empty, instead of
      // throwing.
      if (!TryParse(key, out parsedKey) && !setEmptyOnInvalid) throw new ArgumentException("Invalid but valid requiered key " + key);
      if (parsedKey == null) return;

      this.Id = parsedKey.Id;
      this.Type = parsedKey.Type;
    }

    public int Id { get; private set; }

    public UnitTyp Type { get; private set; }

    public string Key 
    { 
      get { return GetUnitKey(this.Type, Id); }
      private set 
      { 
        OrgUnitKey parsedKey;
        if (!TryParse(value, out parsedKey)) throw new ArgumentException("Invalid Key '" + value + "'");

        this.Id = parsedKey.Id;
        this.Type = parsedKey.Type;
      }
    }

    public static implicit operator OrgUnitKey(string key)
    {
      // Null or empty text becomes a null key; any other invalid text throws through the string
      // constructor.
      return string.IsNullOrEmpty(key) ? null : new OrgUnitKey(key);
    }

    public static implicit operator string(OrgUnitKey key)
    {
      return key == null ? null : key.ToString();
    }

    public override string ToString()
    {
      return this.Key;
    }

    public override bool Equals(object obj)
    {
      OrgUnitKey other = obj as OrgUnitKey;
      // Because Key is rebuilt from Type and Id, keys with the same type and id compare equal.
      return other == null ? false : this.Key.Equals(other.Key);
    }

    public override int GetHashCode()
    {
      return this.Key.GetHashCode();
    }
  }
}
