// STAND-IN: a plain replacement for the vendor's communication-layer server (accounts, billing,
// time stamps, updates), which can't be had. It serves CheckForUpdate from releases.txt beside it
// and answers every other call with a CommLayerResponseEx. Usage: mono CommLayerServer.exe PORT
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Evrebex.CommunicationLayer.DataTypes;

namespace CommLayerServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string releases = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "releases.txt");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("CommLayerServer listening on " + listener.Prefixes.Count + " prefix, port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ACommunicationLayerDataType reply;
                try
                {
                    reply = Answer(context.Request.InputStream, releases);
                }
                catch (Exception e)
                {
                    reply = new CommLayerException("Stand-in server: " + e.Message);
                }
                byte[] body = Encoding.UTF8.GetBytes(reply.SerializeToXml().OuterXml);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static ACommunicationLayerDataType Answer(Stream request, string releases)
        {
            // The client writes UTF-16 with a BOM while its header says utf-8: trust the BOM.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(new StreamReader(request, Encoding.UTF8, true).ReadToEnd());
            XmlElement call = doc.DocumentElement;
            string method = call.GetAttribute("CALLING_METHOD");
            ArrayList arguments = new ArrayList();
            CommunicationLayerSerializer serializer = new CommunicationLayerSerializer();
            foreach (XmlNode node in call.ChildNodes)
            {
                arguments.Add(serializer.Deserialize(node));
            }
            if (method == "CheckForUpdate")
            {
                return CheckForUpdate(((StringCl)arguments[0]).Value, ((StringCl)arguments[1]).Value, releases);
            }
            return new CommLayerResponseEx("The stand-in server does not serve " + method, CommLayerErrorCodes.CommLayer_NotImplemented);
        }

        private static ACommunicationLayerDataType CheckForUpdate(string product, string version, string releases)
        {
            UpdateInformationCl info = new UpdateInformationCl();
            bool known = false;
            Version current = new Version(version);
            ArrayList newer = new ArrayList();
            foreach (string line in File.ReadAllLines(releases))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split('\t');
                if (f[0] != product) continue;
                known = true;
                if (new Version(f[1]) > current)
                {
                    UpdateLevel level = (UpdateLevel)Enum.Parse(typeof(UpdateLevel), f[2]);
                    newer.Add(new AvailableUpdateCl(f[0], f[1], f[3], level, new UpdateMessageCl[] { new UpdateMessageCl("en", f[4]) }));
                }
            }
            if (!known)
            {
                return new CommLayerResponseEx("Unknown product: " + product, CommLayerErrorCodes.CommLayer_ProductCode_not_found);
            }
            // Oldest first: the client takes the last entry as the current update.
            newer.Sort(new ByVersion());
            foreach (AvailableUpdateCl update in newer)
            {
                info.AddAvailableUpdate(update);
            }
            return info;
        }

        private class ByVersion : IComparer
        {
            public int Compare(object a, object b)
            {
                return new Version(((AvailableUpdateCl)a).Version).CompareTo(new Version(((AvailableUpdateCl)b).Version));
            }
        }
    }
}
