// Stand-in for Plugin.CrossPlacePicker (the device's Google place picker): it answers the place that the device user set up
// beforehand in the environment variable ZENBENO_PLACE as "name|address|lat|lng", else a fixed local test place.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Plugin.CrossPlacePicker.Abstractions
{
    public class CoordinateBounds
    {
    }

    public class Coordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Places
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string PlaceId { get; set; }
        public Coordinates Coordinates { get; set; }
    }

    public interface ICrossPlacePicker
    {
        Task<Places> Display(CoordinateBounds bounds = null);
    }
}

namespace Plugin.CrossPlacePicker
{
    using Plugin.CrossPlacePicker.Abstractions;

    public static class CrossPlacePicker
    {
        class DevicePlacePicker : ICrossPlacePicker
        {
            public Task<Places> Display(CoordinateBounds bounds = null)
            {
                var set = Environment.GetEnvironmentVariable("ZENBENO_PLACE");
                var parts = string.IsNullOrEmpty(set) ? new[] { "Test Clinic", ", 1 Main Road, Hyderabad", "17.385", "78.4867" } : set.Split('|');
                var place = new Places
                {
                    Name = parts[0],
                    Address = parts.Length > 1 ? parts[1] : "",
                    Coordinates = new Coordinates
                    {
                        Latitude = parts.Length > 2 ? double.Parse(parts[2], CultureInfo.InvariantCulture) : 0,
                        Longitude = parts.Length > 3 ? double.Parse(parts[3], CultureInfo.InvariantCulture) : 0,
                    },
                };
                place.PlaceId = "place-" + place.Name.ToLowerInvariant().Replace(' ', '-');
                return Task.FromResult(place);
            }
        }

        public static ICrossPlacePicker Current { get; } = new DevicePlacePicker();
    }
}
