// Stand-in for the Plugin.Toast package, which no registry serves: each toast is shown as a line
// of its own on the console, with the members the app calls.
using System;
using Plugin.Toast.Abstractions;

namespace Plugin.Toast.Abstractions
{
    public enum ToastLength
    {
        Short,
        Long
    }
}

namespace Plugin.Toast
{
    public class CrossToastPopUp
    {
        public static CrossToastPopUp Current { get; } = new CrossToastPopUp();

        public void ShowToastMessage(string message, ToastLength length = ToastLength.Short)
        {
            Console.WriteLine("toast: " + message);
        }

        public void ShowToastError(string message, ToastLength length = ToastLength.Long)
        {
            Console.WriteLine("toast (error): " + message);
        }
    }
}
