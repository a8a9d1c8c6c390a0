/*
 * Single-letter keys with implicit values, numbered 0 upward in declaration order.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum BuchungsKey {
	A,
	I,
	X,
	U,
	W,
	P,
	T,
	H,
	F,
	O,
	Q,
	R,
	S,
	K,
	G,
	L,
	M,
	Z,
	Y,
}
