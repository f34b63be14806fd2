using System;
using Microsoft.Win32;
using SLibrary;

namespace SLibraryExample
{
	/// <summary>
	/// Runs the licence check for the application named first on the command line
	/// ("SLibraryExample" when none is given) and prints the status that comes back. A key given
	/// second is first stored as that application's licence, as an earlier registration would
	/// have left it.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			string name = args.Length > 0 ? args[0] : "SLibraryExample";
			if(args.Length > 1)
				Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + name).SetValue("LIC", args[1]);

			Authenticate check = new Authenticate(name);
			check.AuthenticateUser();
			Console.WriteLine("Licence status: " + check.status);
		}
	}
}
