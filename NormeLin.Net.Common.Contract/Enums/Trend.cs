/*
 * Negativ has no initializer, so it is 0 and the default.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum Trend {
	Negativ,
	Neutral = -1,
	Positiv = 1
}
