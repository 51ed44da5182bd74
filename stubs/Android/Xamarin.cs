// Stand-in for Xamarin.Controls.SignaturePad (Android) and the Android part of Xamarin.Essentials (Platform).
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Xamarin.Controls
{
    public enum SignatureImageFormat
    {
        Png = 0,
    }

    public class SignaturePadView : Android.Widget.RelativeLayout
    {
        public string ClearLabelText { get; set; }
        public float SignatureLineWidth { get; set; }

        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop) => Task.FromResult<Stream>(new MemoryStream());
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Context AppContext { get; private set; }

        public static void Init(Application application)
        {
            AppContext = application;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
