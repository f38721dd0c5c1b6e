// Stands in for the third-party AMS.Profile library (XmlBased, XmlBuffer): a profile kept in an
// XML file, read and written through a buffer so a block of calls parses and writes the file once.
using System;
using System.IO;
using System.Xml;

namespace AMS.Profile
{
	public abstract class XmlBased
	{
		private XmlBuffer buffer;

		protected XmlBased(string fileName)
		{
			Name = fileName;
			RootName = "profile";
		}

		public string Name { get; private set; }

		/// <summary>
		/// Name of the root element written when the file is created.
		/// </summary>
		public string RootName { get; set; }

		public XmlBuffer Buffer()
		{
			return Buffer(false);
		}

		/// <summary>
		/// Until the buffer is disposed, reads and writes go to one copy of the file in memory;
		/// changes are written once at the end. With lockFile the file stays open meanwhile so no
		/// one else can write it.
		/// </summary>
		public XmlBuffer Buffer(bool lockFile)
		{
			buffer = new XmlBuffer(this, lockFile);
			return buffer;
		}

		protected XmlDocument Read()
		{
			return buffer != null ? buffer.Document : Load(null);
		}

		protected void Write(XmlDocument document)
		{
			if (buffer != null)
				buffer.Changed = true;
			else
				document.Save(Name);
		}

		internal XmlDocument Load(Stream stream)
		{
			// A file that is not well-formed XML throws XmlException.
			var document = new XmlDocument();
			if (stream != null)
				document.Load(stream);
			else if (File.Exists(Name))
				document.Load(Name);
			return document;
		}

		internal void EndBuffer(XmlBuffer ended)
		{
			if (buffer == ended)
				buffer = null;
		}
	}

	public class XmlBuffer : IDisposable
	{
		private readonly XmlBased profile;
		private FileStream lockStream;

		internal XmlBuffer(XmlBased profile, bool lockFile)
		{
			this.profile = profile;
			if (lockFile && File.Exists(profile.Name))
				lockStream = new FileStream(profile.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				Document = profile.Load(lockStream);
			}
			catch
			{
				Dispose();
				throw;
			}
		}

		internal XmlDocument Document { get; private set; }

		internal bool Changed { get; set; }

		public void Dispose()
		{
			if (lockStream != null)
			{
				lockStream.Dispose();
				lockStream = null;
			}
			profile.EndBuffer(this);
			if (Changed)
			{
				Changed = false;
				Document.Save(profile.Name);
			}
		}
	}
}
