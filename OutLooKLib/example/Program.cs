using System;
using OutLooKLib;

namespace OutLooKLibExample
{
	/// <summary>
	/// Exports the "address,first,last" lines of the file given first to Outlook's contacts, then
	/// imports all the contacts into the file given second and prints the counts.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			if(args.Length != 2)
			{
				Console.WriteLine("usage: OutLooKLibExample.exe contacts.txt imported.txt");
				return;
			}
			ClassOutLook outlook = new ClassOutLook();

			long totalMails = 0;
			string emailAdress = "";
			outlook.ExportOutlook("", args[0], ref totalMails, ref emailAdress);
			Console.WriteLine("Exported " + totalMails + " contacts, the last " + emailAdress);

			long totalMail = 0, mailNo = 0;
			string emailAddress = "";
			int domainNo = 0;
			outlook.ImportOutlook(args[1], "", ref totalMail, ref mailNo, ref emailAddress, ref domainNo);
			Console.WriteLine("Imported " + mailNo + " of " + totalMail + " contacts from " + domainNo + " domains, the last " + emailAddress);
		}
	}
}
