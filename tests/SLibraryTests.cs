/*
 * Checks Authenticate's licence check and the RegisterForm dialog against a LicenceServer.Server
 * that refuses the key used here. The constructor clears RegisterForm's static results and the
 * application's registry key, so each test starts with no licence; Dispose stops the server and
 * removes the key again. Check runs AuthenticateUser on a thread of its own through
 * Dialogs.Answer. Each handler answers the next dialog in turn, and the returned list holds every
 * caption and message shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SLibrary;
using Xunit;

namespace Tests
{
	public class SLibraryTests : IDisposable
	{
		const string App = "SLibraryTests";
		const string Key = "0123456789abcdef0123456789ABCDEF";
		LicenceServer.Server server = new LicenceServer.Server(8732);

		public SLibraryTests()
		{
			// regKey and OK are static, so without this reset their values from an earlier test
			// would carry over.
			RegisterForm.regKey = null;
			RegisterForm.OK = false;
			Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + App, false);
		}

		public void Dispose()
		{
			server.Stop();
			Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + App, false);
		}

		static void Type(Form form, string key)
		{
			Dialogs.Find(form, "LicenseTxt").Text = key;
		}

		// Refused keys first, then the key: each refusal's message is closed by Dialogs.
		static void Register(Form form)
		{
			// Blank, 31-character and 32-character keys, in that order, produce the empty-space
			// error, the length error and then the invalid-licence message.
			Type(form, "  ");
			Dialogs.Click(form, "RegisterBttn");
			Type(form, Key.Substring(1));
			Dialogs.Click(form, "RegisterBttn");
			Type(form, Key);
			Dialogs.Click(form, "RegisterBttn");
		}

		// Application.Exit ends the message loops of the thread that calls it, so each check
		// runs on a thread of its own.
		static List<string> OnThread(Action call, params Action<Form>[] handlers)
		{
			List<string> said = null;
			Thread thread = new Thread(delegate() { said = Dialogs.Answer(call, handlers); });
			// Windows Forms dialogs need a single-threaded apartment.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			return said;
		}

		static List<string> Check(params Action<Form>[] handlers)
		{
			return OnThread(delegate { new Authenticate(App).AuthenticateUser(); }, handlers);
		}

		[Fact]
		public void WithNoLicenceTheTrialDialogStaysUntilTrialIsChosen()
		{
			server.Start();
			bool stayed = false;
			List<string> said = Check(delegate(Form trial)
			{
				// Closing the trial form leaves it visible; only the Trial button ends it.
				trial.Close();
				stayed = trial.Visible;
				Dialogs.Click(trial, "Trialbttn");
			});
			Assert.True(stayed);
			Assert.Equal(new string[] { "Trial: ", App + ": You are using a trial version of " + App }, said.ToArray());
		}

		[Fact]
		public void RegisteringFromTheTrialDialogSendsTheKeyWhichIsRefused()
		{
			server.Start();
			List<string> said = Check(delegate(Form trial) { Dialogs.Click(trial, "RegistrationCode"); }, Register);
			Assert.Equal(new string[] { "Trial: ", "Register: ", "Error Key: Can not accept empty space ", "Error Key: License Must be 32 Characters", App + ": You are using an Invalid License, please check your License Key." }, said.ToArray());
			// A refused key is not stored under the application's registry key.
			Assert.Null(Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + App));
		}

		[Fact]
		public void AStoredLicenceRefusedByTheServerOpensTheRegisterDialog()
		{
			server.Start();
			// A LIC value under the application's key holds the stored licence.
			Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + App).SetValue("LIC", Key);
			List<string> said = Check(Register);
			Assert.Equal(new string[] { "Register: ", "Error Key: Can not accept empty space ", "Error Key: License Must be 32 Characters", App + ": You are using an Invalid License, please check your License Key." }, said.ToArray());
		}

		[Fact]
		public void AnUnreachableServerIsAConnectionProblem()
		{
			// The server is never started in this test, so the check cannot reach it.
			Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + App).SetValue("LIC", Key);
			Assert.Equal(new string[] { App + ": There appears to be a connection problem" }, Check().ToArray());
		}

		[Fact]
		public void TheRegisterDialogShowsAFullKeyAndCancelKeepsNone()
		{
			bool[] shown = new bool[3];
			OnThread(delegate { new RegisterForm().ShowDialog(); }, delegate(Form f)
			{
				Control full = Dialogs.Find(f, "label2");
				// label2 is hidden for an empty box, shown at exactly 32 characters, and hidden
				// again at 33.
				shown[0] = full.Visible;
				Type(f, Key);
				shown[1] = full.Visible;
				Type(f, Key + "0");
				shown[2] = full.Visible;
				Dialogs.Click(f, "CancelBttn");
			});
			Assert.Equal(new bool[] { false, true, false }, shown);
			// Cancel leaves OK false and regKey null.
			Assert.False(RegisterForm.OK);
			Assert.Null(RegisterForm.regKey);
		}
	}
}
