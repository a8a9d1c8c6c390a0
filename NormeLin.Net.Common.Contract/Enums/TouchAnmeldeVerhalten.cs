/*
 * Touch sign-in behaviours; Standard is 0 and so the default value.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum TouchAnmeldeVerhalten {
	Standard,
	KBuchung,
	GBuchung,
	ProjektStartBuchung,
	ProjektEndeBuchung
}
