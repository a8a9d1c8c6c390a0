/*
 * Entity for one settings row: an integer id, a usage code, section, entry and string value.
 */
namespace NormeLin.Net.DataObjects.Contract.DataClasses;


public class Einstellungen : DatabaseEntity {
    public int EinstellungenID {get; set;}
    public int Verwendung {get; set;}
    public string Abschnitt {get; set;}
    public string Eintrag {get; set;}
    public string Wert {get; set;}

    public Einstellungen(){
    }
}
