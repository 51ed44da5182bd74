// Stand-in for the Android part of Acr.UserDialogs (UserDialogs.Init with the current activity).
using Acr.UserDialogs;
using Android.App;

/// <summary>
/// In the global namespace so that UserDialogs.Init is found wherever UserDialogs is, even through an alias.
/// </summary>
public static class UserDialogsAndroid
{
    extension(UserDialogs)
    {
        public static void Init(Activity activity)
        {
        }
    }
}
