namespace NormeLin.Net.Common.Contract.Enums;

/// <summary>
/// Kinds of contact fields; each kind has its own value.
/// </summary>
public enum FeldKontakt {
	Unbestimmt,
	Ansprechpartner,
	Berufsschule = 2,
	Notfallkontakt = 3,
	MA_EXTERN = 4,
}
