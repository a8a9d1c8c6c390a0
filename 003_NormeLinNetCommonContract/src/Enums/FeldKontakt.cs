namespace NormeLin.Net.Common.Contract.Enums;

/// <summary>
/// Ansprechpartner and Berufsschule both have the value 1, so converting 1 back to a name yields
/// only one of them.
/// </summary>
public enum FeldKontakt {
	Unbestimmt,
	Ansprechpartner,
	Berufsschule = 1,
	Notfallkontakt = 3,
	MA_EXTERN = 4,
}
