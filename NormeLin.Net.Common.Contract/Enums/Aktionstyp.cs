/*
 * Action kinds with explicit values 0 to 7, so the numbers stay fixed even if members are renamed.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum Aktionstyp {
    TerminalReset = 0,
    DatenAusTerminalLesen = 1,
    KartennummernInsTerminalUebertragen = 2,
    TerminalzeitAktualisieren = 3,
    UNDEFINIERTE_AKTION_1 = 4,
    UNDEFINIERTE_AKTION_2 = 5,
    BerechnungDurchfuehren = 6,
    DatensicherungErstellen = 7,
}
