// Stands in for the phone: starts the app and is its screen on the console, reading typed lines
// from the keyboard or a piped script.
using System;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = Phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!phone.Screen.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }
    }
}
