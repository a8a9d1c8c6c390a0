/*
 * Day-portion values; GanzerTag is 0, the default, while Keiner is -99.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum TagesAnteil {
	Keiner = -99,
	DoppelTag = -2,
	HalberTag = -1,
	GanzerTag = 0,
	ErsteTageshaelfte = 1,
	ZweiteTageshaelfte =2
}
