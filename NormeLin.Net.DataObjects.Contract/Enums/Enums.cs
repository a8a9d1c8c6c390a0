namespace NormeLin.Net.DataObjects.Contract.Enums;

using System;

/// <summary>
/// NormeLin-Package-Privater Enum, welches den in verschiedene Anwendungen angebotenen Anwendungskontext widerspiegelt
/// Kombinationen von Systemspezifischen Anwendungsinformationen
/// Abdeckung der Kombinationen durch Nutzung von Flags
/// </summary>
[Flags]
public enum ApplicationContext
{
	/// <summary>
	/// Values are bit flags: Any = 7 combines PA, PZ and MAP, and MY = 8 lies outside Any.
	/// </summary>
	None = 0,
	/// <summary>
	/// Personal-Administration
	/// </summary>
	PA = 1,
	/// <summary>
	/// Personal-Zeiterfassung
	/// </summary>
	PZ = 2,
	/// <summary>
	/// Personal-Administration+Zeiterfassung
	/// </summary>
	PAuPZ = 3,
	/// <summary>
	/// Mauterfassung
	/// </summary>
	MAP = 4,
	/// <summary>
	/// PAuPZ = 3 equals PA | PZ, so testing HasFlag(PA) is also true for it.
	/// </summary>
	Any = 7,
	MY = 8,
}

/// <summary>
/// undefined is the default value 0 of a fresh or unset setting.
/// </summary>
public enum DatabaseType {
    undefined,
    sqlserver,
    oracle,
    mysql
}
/// <summary>
/// Explicit values starting at 1 leave 0 without a named member.
/// </summary>
public enum EntityMeta {
    DocumentType = 1,
    TimeTypeGroups = 2,
    AbsenceReason = 3,
    AbsenceReasonPA = 4,

}

/// <summary>
/// Datei- bzw. Verzeichniszugriffs-Info
/// </summary>
[Flags]
public enum FileAccessInfo
{
	/// <summary>
	/// Fehler bei Prüfung
	/// </summary>
	Exception = -3,
	/// <summary>
	/// Kein Zugriff
	/// </summary>
	Denied = -2,
	/// <summary>
	/// Nicht gefunden
	/// </summary>
	NotFound = -1,
	/// <summary>
	/// Undefiniert
	/// </summary>
	None = 0,
	/// <summary>
	/// Vorhanden
	/// </summary>
	Exists = 1,
	/// <summary>
	/// Lesend
	/// </summary>
	Read = 1 << 1 | Exists,
	/// <summary>
	/// Schreibend
	/// </summary>
	Write = 1 << 2 | Exists,
	/// <summary>
	/// Lesend und schreibend
	/// </summary>
	ReadWrite = Read | Write
}
