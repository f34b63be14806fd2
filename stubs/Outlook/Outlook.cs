// Stand-in for Outlook, the host program whose contacts OutLooKLib reads and writes. Outlook and
// its interop assembly can't be had here; this plain stand-in holds only the members that
// ClassOutLook calls. Sign-in is not rebuilt: any profile and password are taken. The contacts
// of each profile are kept in a plain file under the user's application-data folder, one
// tab-separated contact a line, so that what one run saves a later run reads; an empty field
// comes back null.
namespace Outlook
{
	using System;
	using System.Collections;
	using System.IO;

	public enum OlDefaultFolders
	{
		olFolderContacts = 10
	}

	public class Application
	{
		public NameSpace GetNamespace(string Type)
		{
			return new NameSpace();
		}
	}

	public class NameSpace
	{
		private string profile;

		public void Logon(object Profile, object Password, object ShowDialog, object NewSession)
		{
			profile = Profile as string;
		}

		public void Logoff()
		{
			profile = null;
		}

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			if(profile == null)
				throw new InvalidOperationException("Not logged on");
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Outlook");
			Directory.CreateDirectory(folder);
			return new MAPIFolder(Path.Combine(folder, profile + "." + FolderType + ".txt"));
		}
	}

	public class MAPIFolder
	{
		private Items items;

		internal MAPIFolder(string store)
		{
			items = new Items(store);
		}

		public Items Items
		{
			get
			{
				return items;
			}
		}
	}

	public class Items
	{
		private string store;
		private ArrayList contacts = new ArrayList();
		private int current;

		internal Items(string store)
		{
			this.store = store;
			if(!File.Exists(store))
				return;
			foreach(string line in File.ReadAllLines(store))
			{
				string[] fields = line.Split('\t');
				// Outlook hands an empty text property back as null.
				for(int i = 0; i < fields.Length; i++)
					if(fields[i] == "")
						fields[i] = null;
				ContactItem contact = new ContactItem(this);
				contact.Email1Address = fields[0];
				contact.FirstName = fields[1];
				contact.LastName = fields[2];
				contact.Account = fields[3];
				contact.FullName = fields[4];
				contacts.Add(contact);
			}
		}

		public int Count
		{
			get
			{
				return contacts.Count;
			}
		}

		public object GetFirst()
		{
			current = 0;
			return GetNext();
		}

		public object GetNext()
		{
			if(current >= contacts.Count)
				return null;
			return contacts[current++];
		}

		public object Add(object Type)
		{
			return new ContactItem(this);
		}

		internal void Save(ContactItem contact)
		{
			File.AppendAllText(store, String.Join("\t", new string[] { contact.Email1Address, contact.FirstName, contact.LastName, contact.Account, contact.FullName }) + Environment.NewLine);
			contacts.Add(contact);
		}
	}

	public class ContactItem
	{
		private Items folder;

		public string Email1Address = "";
		public string FirstName = "";
		public string LastName = "";
		public string Account = "";
		public string FullName = "";

		internal ContactItem(Items folder)
		{
			this.folder = folder;
		}

		public void Save()
		{
			folder.Save(this);
		}
	}
}
