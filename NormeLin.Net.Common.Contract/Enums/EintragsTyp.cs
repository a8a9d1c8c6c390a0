namespace NormeLin.Net.Common.Contract.Enums;

/// <summary>
/// Members are numbered implicitly from 0, so any insertion renumbers all later entry kinds.
/// </summary>
public enum EintragsTyp {
	/// <summary>
	/// Fehldungs- und Kalender-Bezogene Ausnahmen der Anwesenheit
	/// </summary>
	KalenderFehlzeit,
	/// <summary>
	/// Explizit von einer Kostenstelle gesperrte anwesenheitsbezogene Kalendertage
	/// </summary>
	SperrEintrag,
	/// <summary>
	/// Explizit ausgewiesene Mitarbeiter zum Tausch von freien Tagen verwenden
	/// </summary>
	VertreterEintrag,
	/// <summary>
	/// Verweis eines Mitarbeiters der für Arbeitszeiten zu verwenden wäre
	/// </summary>
	VertretungsEintrag,
	/// <summary>
	/// Kalendarisch freie Tage (mit möglicher Anwesenheitspflicht)
	/// </summary>
	KalenderFeiertag,
	/// <summary>
	/// These three have no summary; their numbers continue from declaration order, so appending
	/// keeps earlier values stable.
	/// </summary>
	KalenderAufgabe,
	KalenderTagArbeitsfrei,
	UrlaubOhneSollzeit,
	Urlaub,
	Fehlzeit,
	Arbeitszeit,
	Feiertag,
	FehlzeitAntrag,
	Dienstplan,
	AntragDienstreise,
	NachtragArbeitszeit,
}
