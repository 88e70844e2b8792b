// Stand-in for the phone's GPS: the last fix is the one given in the environment variable
// DEVICE_LOCATION as "latitude,longitude" or "latitude,longitude,altitude"; without it there is none.
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            string fix = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            if (string.IsNullOrEmpty(fix))
            {
                return Task.FromResult<Location>(null);
            }

            double[] parts = fix.Split(',').Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return Task.FromResult(new Location
            {
                Latitude = parts[0],
                Longitude = parts[1],
                Altitude = parts.Length > 2 ? parts[2] : (double?)null
            });
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
    }
}
