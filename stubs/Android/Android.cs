// Stand-in for the Android members that the app's Android head calls; a phone build uses the real
// Android workload instead.
using System;
using System.Linq;
using System.Reflection;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Resource ids of the head are its own constants here; there is no library to update them from.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
    }

    // Plays Android's launcher: creates the MainLauncher activity, calls its OnCreate, then the
    // screen takes the user's touches as typed commands from standard input.
    public static class Launcher
    {
        public static void Start(Assembly head)
        {
            Launch(head).Screen.Run(Console.In);
        }

        public static FormsAppCompatActivity Launch(Assembly head)
        {
            Type main = head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(main);
            typeof(Activity).GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
            return activity;
        }
    }
}
