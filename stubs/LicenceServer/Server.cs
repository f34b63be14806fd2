// Stand-in for the licence server that SLibrary's LMSAUTHWS calls. The real server can't be had;
// this one answers AuthenticateUserLicense SOAP 1.1 requests on a loopback port and always
// refuses the licence: Status -1 and no functions. Anything else gets a SOAP fault.
// Start: mono LicenceServer.exe [port], 8731 when no port is given.
namespace LicenceServer
{
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Threading;
	using System.Xml;

	public class Server
	{
		private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string Service = "http://www.ixnonex.com/LMS/LMSWebService/";
		private HttpListener listener = new HttpListener();

		public Server(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			listener.BeginGetContext(new AsyncCallback(Answer), null);
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Answer(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
				listener.BeginGetContext(new AsyncCallback(Answer), null);
			}
			catch(Exception)
			{
				return;
			}
			string reply;
			if(IsAuthenticateUserLicense(context.Request))
				reply = "<AuthenticateUserLicenseResponse xmlns=\"" + Service + "\"><AuthenticateUserLicenseResult /><Status>-1</Status></AuthenticateUserLicenseResponse>";
			else
			{
				context.Response.StatusCode = 500;
				reply = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown request</faultstring></soap:Fault>";
			}
			byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body>" + reply + "</soap:Body></soap:Envelope>");
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		private static bool IsAuthenticateUserLicense(HttpListenerRequest request)
		{
			if(request.HttpMethod != "POST" || request.Headers["SOAPAction"] != "\"" + Service + "AuthenticateUserLicense\"")
				return false;
			try
			{
				XmlDocument envelope = new XmlDocument();
				envelope.Load(request.InputStream);
				XmlNamespaceManager names = new XmlNamespaceManager(envelope.NameTable);
				names.AddNamespace("soap", Soap);
				names.AddNamespace("lms", Service);
				return envelope.SelectSingleNode("/soap:Envelope/soap:Body/lms:AuthenticateUserLicense", names) != null;
			}
			catch(XmlException)
			{
				return false;
			}
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? Int32.Parse(args[0]) : 8731;
			new Server(port).Start();
			Console.WriteLine("Licence server stand-in on http://127.0.0.1:" + port + "/LMSAuthWS.asmx");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
