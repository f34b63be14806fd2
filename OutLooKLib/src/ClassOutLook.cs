/*
 * Copies contacts between the default Outlook Contacts folder and a comma-separated text file with
 * one "address,first,last" line per contact. ImportOutlook writes such lines from Outlook, and
 * ExportOutlook reads the same format back into new contacts. Each call logs on to MAPI with the
 * given password and logs off in its finally block. Each call reports progress through ref
 * counters that it adds to rather than resets.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace OutLooKLib
{
    public class ClassOutLook : ArrayList
    {
        public ClassOutLook()
        {

        }

        /// <summary>
        /// totalMail is set to the folder's item count. MailNo grows by one per contact from the
        /// caller's value. EmailAddress ends as the last contact's address. DomainNo changes only
        /// when a new domain is seen.
        /// </summary>
        public void ImportOutlook(string Temp, string password, ref long totalMail, ref long MailNo, ref string EmailAddress, ref int DomainNo)
        {
            Outlook.Application myApplication = new Outlook.Application();
            Outlook.NameSpace outlookNS = myApplication.GetNamespace("mapi");
            outlookNS.Logon("Outlook", password, false, true);

            Outlook.MAPIFolder contactsFolder = outlookNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.Items ContactItems = contactsFolder.Items;
            StreamWriter sw = new StreamWriter(Temp);
            Outlook.ContactItem ObjectItem;

            try
            {
                ArrayList arraylst = new ArrayList();

                ObjectItem = (Outlook.ContactItem)ContactItems.GetFirst();
                totalMail = ContactItems.Count;

                // Walks the folder with the GetFirst/GetNext cursor, running Count times.
                for (long i = 0; i < ContactItems.Count; i++)
                {
                    string FirstName = ObjectItem.FirstName;
                    string LastName = ObjectItem.LastName;
                    string mail = ObjectItem.Email1Address;
                    // A null address or name concatenates as empty text, so such a contact still
                    // yields a line like ",Ann,Lee".
                    sw.WriteLine(mail + ',' + FirstName + ',' + LastName);
                    EmailAddress = mail;
                    MailNo = MailNo + 1;

                    // A contact without an address adds no domain.
                    if (mail == null || arraylst.Contains(mail.Substring(mail.LastIndexOf("@") + 1)))
                    {
                        //Nothing
                    }
                    else
                    {
                        arraylst.Add(mail.Substring(mail.LastIndexOf("@") + 1));
                        DomainNo = arraylst.Count;
                    }

                    ObjectItem = (Outlook.ContactItem)ContactItems.GetNext();
                } // FOR

                sw.Close();

                return;
            }

            catch (Exception ex)
            {
                sw.Close();
                // Rethrows after closing the file, and the finally block still logs off.
                throw;
            }

            finally
            {
                outlookNS.Logoff();
                myApplication = null;
                outlookNS = null;
                ContactItems = null;
                ObjectItem = null;

            }
        }

        public void ExportOutlook(string password, string tempfile, ref long TotalMails, ref string EmailAdress)
        {
            Outlook.Application myApplication = new Outlook.Application();
            Outlook.NameSpace outlookNS = myApplication.GetNamespace("mapi");
            outlookNS.Logon("Outlook", password, false, true);

            Outlook.MAPIFolder contactsFolder = outlookNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.Items ContactItems = contactsFolder.Items;

            StreamReader sr = new StreamReader(tempfile);
            Outlook.ContactItem ObjectItem;

            try
            {
                string line;
                string[] newarray;

                // Peek returns -1 only at end of file, so every line is read, blank ones included.
                while (sr.Peek() != -1)
                {
                    ObjectItem = (Outlook.ContactItem)ContactItems.Add(System.Reflection.Missing.Value);

                    line = sr.ReadLine();
                    // Split on the first two commas only, so a last name holding a comma stays
                    // whole. A line with fewer than three fields throws, which ends the import
                    // with earlier contacts already saved.
                    newarray = line.Split(new char[] { ',' }, 3);

                    ObjectItem.Email1Address = newarray[0];
                    ObjectItem.FirstName = newarray[1];
                    ObjectItem.LastName = newarray[2];
                    ObjectItem.Account = "";
                    // FullName joins first and last with one space, so "Ann" and "Lee" give "Ann
                    // Lee".
                    ObjectItem.FullName = newarray[1] + " " + newarray[2];
                    ObjectItem.Save();


                    // Counts only contacts whose Save ran, added to the caller's value.
                    // EmailAdress ends as the last saved address.
                    TotalMails = TotalMails + 1;
                    EmailAdress = newarray[0];
                }

                return;
            }

            catch (Exception)
            {
                // Any failure ends the method silently, so the caller learns how far it got only
                // from TotalMails.
                return;
            }

            finally
            {
                sr.Close();
                outlookNS.Logoff();

                myApplication = null;
                outlookNS = null;
                ContactItems = null;
                ObjectItem = null;
            }
        }

    }
}
