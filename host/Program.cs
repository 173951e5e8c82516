// host/: the console program that plays the phone for PelveBex (there is no Android or iOS here).
// It starts the app on a stand-in Xamarin.Forms platform, prints the current page as text and takes
// one typed action a line from standard input; see README.md for the actions.
using System;
using PelveBex.Host;

var phone = new Phone(Console.Out);
phone.Start(() => new PelveBex.App());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    Console.WriteLine($"> {line}");
    phone.Do(line);
}
