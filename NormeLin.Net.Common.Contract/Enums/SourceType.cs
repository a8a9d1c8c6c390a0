/*
 * Source kinds; Undefiniert is 0 and so the default value.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum SourceType {
	Undefiniert,
	UserInput
}
