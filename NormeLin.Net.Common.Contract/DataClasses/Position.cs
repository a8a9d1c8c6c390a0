/*
 * Value type for a geographic position with an accuracy, compared by exact equality of all three
 * doubles.
 */
using System;

namespace NormeLin.Net.Common.Contract.DataClasses
{
    [Serializable]
    public struct Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }

        /// <summary>
        /// Has all three values at zero; IsNullOrEmpty treats null and this value alike, so a
        /// position at 0,0 with accuracy 0 also counts as empty.
        /// </summary>
        public static readonly Position Empty = new Position();

        public static bool IsNullOrEmpty(Position? value)
        {
            return !value.HasValue || value.Value.Equals(Empty);
        }

        public override bool Equals(object obj)
	    {
		    return obj is Position && this == (Position)obj;
	    }

        public override int GetHashCode()
        {
            // Equal positions give equal hashes, because == compares the same three values.
            return Latitude.GetHashCode() ^ Longitude.GetHashCode() ^ Accuracy.GetHashCode();
        }

        public static bool operator ==(Position x, Position y)
        {
            return (x.Latitude == y.Latitude) && (x.Longitude == y.Longitude) && (x.Accuracy == y.Accuracy);
        }

        public static bool operator !=(Position x, Position y)
        {
            return !(x == y);
        }
    }
}
