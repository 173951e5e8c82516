// Stand-in for the Xamarin.Essentials calls this app makes (DeviceDisplay.ScreenMetrics, Maps,
// PhoneDialer, Email): the served 1.8.1 has other names for them and its build for this machine
// throws NotImplementedInReferenceAssemblyException. Each action is reported to the host.
using System.Collections.Generic;
using System.Threading.Tasks;
using Stubs;

namespace Xamarin.Essentials
{
    public struct ScreenMetrics
    {
        public ScreenMetrics(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    /// <summary>
    /// A phone screen of 1080 by 1920 pixels at density 3.
    /// </summary>
    public static class DeviceDisplay
    {
        public static ScreenMetrics ScreenMetrics { get; } = new ScreenMetrics(1080, 1920, 3);
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class MapsLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Maps
    {
        public static Task OpenAsync(Location location, MapsLaunchOptions options)
        {
            StandIn.Report($"map: {options?.Name} at {location.Latitude}, {location.Longitude}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            StandIn.Report($"dial: {number}");
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }

        public string Subject { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            StandIn.Report($"email: to {string.Join(", ", message.To)}, subject {message.Subject}");
            return Task.CompletedTask;
        }
    }
}
