// Stand-in for Plugin.Geolocator, which no package registry serves: the phone's position, as the
// phone stand-in was started. Without a position no fix comes, as on a phone without reception.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public class Geolocator
    {
        /// <summary>The position the device reports; null when it finds none.</summary>
        public Position Position { get; set; }
        public Position LastKnownPosition { get; private set; }

        public Task<Position> GetPositionAsync(TimeSpan timeout)
        {
            if (Position == null)
                return Task.FromException<Position>(new TimeoutException("No position within " + timeout));
            Position.Timestamp = DateTimeOffset.UtcNow;
            LastKnownPosition = Position;
            return Task.FromResult(Position);
        }

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(LastKnownPosition);
    }

    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }
}
