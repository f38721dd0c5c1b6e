using System;
using System.IO;
using System.Xml;
using AMS.Profile;
using Galretia.Logic.Primitives.IO;

namespace Galretia.Logic.Primitives
{
	/// <summary>
	/// A profile file of one section carrying the "Version" and "Creation Time" entries; deriving
	/// classes add their own entries to the same section in Load and Save.
	/// </summary>
	public abstract class XmlProfileBase
	{
		private const string entryVersion = "Version";
		private const string entryCreationTime = "Creation Time";

		private readonly string section;
		private int version;

		protected XmlProfileBase(int version, string section)
		{
			this.version = version;
			this.section = section;
		}

		/// <summary>
		/// For a profile read from file; the deriving class loads it, which takes over its version.
		/// </summary>
		protected XmlProfileBase(string file, string section)
		{
			this.section = section;
		}

		public bool Load(string file)
		{
			var profile = new Xml(file);
			using (profile.Buffer())
			{
				return Load(profile);
			}
		}

		/// <summary>
		/// Replaces the file, creating its folder if needed.
		/// </summary>
		public bool Save(string file)
		{
			FileUtility.CreateFolder(Path.GetDirectoryName(file));
			if (File.Exists(file))
				FileUtility.DeleteFile(file);
			var profile = new Xml(file);
			using (profile.Buffer())
			{
				return Save(profile);
			}
		}

		protected virtual bool Load(IReadOnlyProfile profile)
		{
			if (!profile.HasSection(section))
				return false;
			version = profile.GetValue(section, entryVersion, version);
			return true;
		}

		protected virtual bool Save(IProfile profile)
		{
			profile.SetValue(section, entryVersion, version);
			profile.SetValue(section, entryCreationTime, DateTime.Now);
			return true;
		}

		/// <summary>
		/// False for a missing or unreadable file and for one without the section.
		/// </summary>
		protected static bool IsProfile(string file, string section)
		{
			try
			{
				return File.Exists(file) && new Xml(file).HasSection(section);
			}
			catch (XmlException)
			{
				return false;
			}
		}
	}
}
