/*
 * Checks ClassOutLook by exporting lines of email, first name and last name into its contacts and
 * importing them back into a file. Each test points XDG_CONFIG_HOME at a new temporary folder, so
 * the contacts start empty; Dispose restores the old value and deletes the folder. Export and
 * Import wrap the two calls: they pass the counters by reference and return the updated total or
 * the lines written.
 */
using System;
using System.IO;
using OutLooKLib;
using Xunit;

namespace Tests
{
	public class OutLooKLibTests : IDisposable
	{
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		ClassOutLook outlook = new ClassOutLook();

		public OutLooKLibTests()
		{
			// The stand-in keeps its contacts under the application-data folder: a new one a test.
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
			Directory.Delete(folder, true);
		}

		long Export(string lines, long totalMails, ref string last)
		{
			string file = Path.Combine(folder, "in.txt");
			File.WriteAllText(file, lines);
			outlook.ExportOutlook("", file, ref totalMails, ref last);
			return totalMails;
		}

		string[] Import(ref long totalMail, ref long mailNo, ref string last, ref int domainNo)
		{
			string file = Path.Combine(folder, "out.txt");
			// A fresh ClassOutLook reads back what another instance saved, so the contacts persist
			// outside the object.
			new ClassOutLook().ImportOutlook(file, "", ref totalMail, ref mailNo, ref last, ref domainNo);
			return File.ReadAllLines(file);
		}

		[Fact]
		public void ExportSavesEachLineAsAContactAndAddsToTheCount()
		{
			string last = "";
			// Two exported lines add to the starting 10 to give 12, and last holds the final email
			// exported.
			Assert.Equal(12, Export("ann@a.org,Ann,Lee\nbob@b.com,Bob,Ray\n", 10, ref last));
			Assert.Equal("bob@b.com", last);
			long total = 0, mailNo = 0;
			int domains = 0;
			Assert.Equal(new string[] { "ann@a.org,Ann,Lee", "bob@b.com,Bob,Ray" }, Import(ref total, ref mailNo, ref last, ref domains));
		}

		[Fact]
		public void ImportWritesEveryContactAndCountsDistinctDomains()
		{
			string last = "";
			// The third line has an empty email but is still exported, which makes four contacts.
			Export("ann@a.org,Ann,Lee\nbob@b.com,Bob,Ray\n,Dan,Poe\ncy@a.org,Cy,Doe\n", 0, ref last);
			long total = 0, mailNo = 5;
			int domains = 0;
			last = "";
			Assert.Equal(4, Import(ref total, ref mailNo, ref last, ref domains).Length);
			Assert.Equal(4, total);
			// mailNo is added to, 5 plus 4 giving 9, while total is set to 4. domains counts 2
			// across the four contacts, with a.org appearing twice.
			Assert.Equal(9, mailNo);
			Assert.Equal("cy@a.org", last);
			Assert.Equal(2, domains);
		}

		[Fact]
		public void AShortLineEndsTheExportWithEarlierContactsSaved()
		{
			string last = "";
			Assert.Equal(1, Export("ann@a.org,Ann,Lee\nbroken,line\ncy@c.org,Cy,Doe\n", 0, ref last));
			long total = 0, mailNo = 0;
			int domains = 0;
			Assert.Equal(new string[] { "ann@a.org,Ann,Lee" }, Import(ref total, ref mailNo, ref last, ref domains));
		}

		[Fact]
		public void ImportOfNoContactsWritesAnEmptyFile()
		{
			long total = 7, mailNo = 0;
			int domains = 0;
			string last = "";
			Assert.Empty(Import(ref total, ref mailNo, ref last, ref domains));
			// With nothing stored, total is reset from 7 to 0.
			Assert.Equal(0, total);
			Assert.Equal(0, mailNo);
		}
	}
}
