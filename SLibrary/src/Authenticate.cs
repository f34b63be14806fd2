/*
 * Checks a locally stored license key against a web service and picks between accepting it, asking
 * for a key, or offering the trial. AuthenticateUser first calls RetrieveComputerInformation,
 * which fills ip, machinename and lic from a DNS lookup and the LIC registry value under
 * SOFTWARE\AppName. lic, ip and machinename go to ws.AuthenticateUserLicense. The returned items
 * fill the static FunctionList, and the ref status chooses the next message or dialog. The dialogs
 * hand their key back through the static RegisterForm.regKey, which CheckLicense writes to the
 * registry when status comes back as 1.
 */
namespace SLibrary
{
	using System;
	using System.Xml.Serialization;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System.Collections;
	using System.Net ;
	using Microsoft.Win32;

	using  SLibrary.com.ixnonex.www ;

	public class Authenticate
	{
		/// <summary>
		/// Created once in the constructor and reused by both AuthenticateUser and CheckLicense.
		/// </summary>
		private LMSAUTHWS ws;
		
		/// <summary>
		/// Static, so every instance shares it; AuthenticateUser replaces it, and each later
		/// service call appends to it, so a retry through CheckLicense adds to what the first call
		/// returned.
		/// </summary>
		public static System.Collections.ArrayList FunctionList; 

		public string AppName;

		public string lic;
		public int status;
		public string machinename ;
		public string ip ;
		
		public Authenticate(string Application_name) 
		{	
			ws = new LMSAUTHWS() ;
			this.AppName = Application_name;
		}


		public void AuthenticateUser()
		{
			
			RetrieveComputerInformation();
			
			// Reset before the call; if the call throws before setting it, status stays 9, which
			// matches neither the -2 branch nor the below-1 branch.
			status = 9 ;
			
			FunctionList = new ArrayList();
 			
			// lic is null when the subkey exists but has no LIC value; that case and "Trial" both
			// go to the trial form.
			if (lic != "Trial" && lic!=null)
			{
				try
				{				
					// Create an array for the functions //
					FunctionList.AddRange(ws.AuthenticateUserLicense(lic, ip , machinename ,  ref status));
				}

				catch (Exception )  
				{
					System.Windows.Forms.MessageBox.Show("There appears to be a connection problem" , AppName , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Error)  ;
					System.Windows.Forms.Application.Exit() ;
				}

				if (status == -2)
				{
					System.Windows.Forms.MessageBox.Show("Your licence has been deactivated due to violating security measures.\n you can not use this application on more than one computer. Please contact our website to re-activate your application." , AppName , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Information)  ;
					System.Windows.Forms.Application.Exit() ;
				}

				else if (status < 1 ) 
				{
					ShowAuthenticationForm() ;
					CheckLicense();
				}

				
			}
			
											
			
			else
			{
				// Afterwards lic is "Trial" if the trial button was chosen, otherwise the key
				// entered through RegisterForm.
				ShowTrialForm(); 
				if (lic != "Trial") 
					CheckLicense();
				else
				{
					System.Windows.Forms.MessageBox.Show("You are using a trial version of "+AppName , AppName , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Exclamation)  ;
				}
			}

		}


		/// <summary>
		/// Submits lic once more and reacts to -2, -1 and 1; any other status shows nothing.
		/// </summary>
		private void CheckLicense()
		{
			try
			{				
				// Create an array for the functions //
				FunctionList.AddRange(ws.AuthenticateUserLicense(lic , ip , machinename , ref status ));
			}

			catch (Exception )  
			{
				System.Windows.Forms.MessageBox.Show("There appears to be a connection problem " , AppName , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Error)  ;
				System.Windows.Forms.Application.Exit() ;
			}

			

				if (status == -2)
				{
					System.Windows.Forms.MessageBox.Show("Your licence has been deactivated due to violating security measures.\n you can not use this application on more than one computer. Please contact our website to re-activate your application." , AppName , System.Windows.Forms.MessageBoxButtons.OK , System.Windows.Forms.MessageBoxIcon.Warning)  ;
					System.Windows.Forms.Application.Exit() ;
				}

				else if (status == -1) 
				{
					System.Windows.Forms.MessageBox.Show("You are using an Invalid License, please check your License Key." , AppName , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error)  ;
					System.Windows.Forms.Application.Exit() ;
				}

				else if (status == 1) 
				{
					RegistryKey loc_key = Registry.LocalMachine;
					RegistryKey key  = loc_key.CreateSubKey("SOFTWARE\\"+AppName);
					// Stores RegisterForm.regKey, which both dialog helpers copied into lic just
					// before this check.
					key.SetValue("LIC" , RegisterForm.regKey);

					System.Windows.Forms.MessageBox.Show("Thank you for registering "+AppName , AppName , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information)  ;
				}
		}



		
		private void RetrieveComputerInformation()
		{
			string name_pc	  	 = Dns.GetHostName() ;
			IPHostEntry hostInfo = Dns.GetHostByName(name_pc) ;
			IPAddress [] ipAdd   = hostInfo.AddressList ;
			// Takes the first address that the host-name lookup returns.
			this.ip			 	 = ipAdd[0].ToString();
		
			this.machinename 	 = System.Windows.Forms.SystemInformation.ComputerName;
			

			RegistryKey loc_key = Registry.LocalMachine ;
			RegistryKey key = loc_key.OpenSubKey("SOFTWARE\\"+AppName);

			// OpenSubKey gives null for a missing subkey, so GetValue throws and lic becomes
			// "Trial"; a present subkey without LIC yields null instead.
			try
			{
				lic = (string) key.GetValue("LIC");
			}

				// if the key does not exist the application runs as a trial
			catch (Exception )
			{
				lic = "Trial";
			}
		}


		private void ShowAuthenticationForm()
		{
			RegisterForm FRegist = new RegisterForm() ;
			FRegist.ShowDialog();
			// Holds the trimmed key if one was accepted, or its earlier value if the dialog was
			// cancelled.
			lic = RegisterForm.regKey;
		}

		private void ShowTrialForm()
		{
			TrialForm F = new TrialForm();
			F.ShowDialog();
			lic = RegisterForm.regKey;
		}
	}
}
