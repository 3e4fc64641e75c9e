// Stand-in for Android's launcher, compiled into the Android head: `dotnet run` of the head starts
// its MainLauncher activity on the stand-in phone's text screen.
static class AndroidLauncher
{
    static void Main()
    {
        Android.App.Launcher.Start(typeof(AndroidLauncher).Assembly);
    }
}
