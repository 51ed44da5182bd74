// Stand-in for Xamarin.Essentials (Vibration): there is nothing to vibrate on the host.
namespace Xamarin.Essentials
{
    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
        }
    }
}
