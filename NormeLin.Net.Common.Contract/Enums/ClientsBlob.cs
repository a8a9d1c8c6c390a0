/*
 * Blob kinds with explicit values; OEM is -1, Neutral is 0.
 */
namespace NormeLin.Net.Common.Contract.Enums;

public enum ClientsBlob 	{
	OEM = -1,
	Neutral = 0,
	MP = 1,
	MO = 2, 
	DPS = 3,
	DeviceImage = 4, 
}
