// Stands in for the third-party AMS.Profile library (Xml): sections and entries stored as
// <section name="..."><entry name="...">value</entry></section> under one root element. Values are
// written as text in the current culture and read back in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace AMS.Profile
{
	public class Xml : XmlBased, IProfile
	{
		public Xml(string fileName)
			: base(fileName)
		{
		}

		public object GetValue(string section, string entry)
		{
			XmlElement element = Find(Find(Read().DocumentElement, "section", section), "entry", entry);
			return element != null ? element.InnerText : null;
		}

		public string GetValue(string section, string entry, string defaultValue)
		{
			object value = GetValue(section, entry);
			return value != null ? (string)value : defaultValue;
		}

		public int GetValue(string section, string entry, int defaultValue)
		{
			int result;
			var value = (string)GetValue(section, entry);
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out result) ? result : defaultValue;
		}

		public double GetValue(string section, string entry, double defaultValue)
		{
			double result;
			var value = (string)GetValue(section, entry);
			return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out result) ? result : defaultValue;
		}

		public bool GetValue(string section, string entry, bool defaultValue)
		{
			bool result;
			var value = (string)GetValue(section, entry);
			return bool.TryParse(value, out result) ? result : defaultValue;
		}

		public string[] GetSectionNames()
		{
			return Names(Read().DocumentElement, "section");
		}

		public string[] GetEntryNames(string section)
		{
			return Names(Find(Read().DocumentElement, "section", section), "entry");
		}

		public bool HasSection(string section)
		{
			return Find(Read().DocumentElement, "section", section) != null;
		}

		public void SetValue(string section, string entry, object value)
		{
			XmlDocument document = Read();
			XmlElement root = document.DocumentElement ?? (XmlElement)document.AppendChild(document.CreateElement(RootName));
			XmlElement sectionElement = Find(root, "section", section) ?? Add(root, "section", section);
			XmlElement entryElement = Find(sectionElement, "entry", entry) ?? Add(sectionElement, "entry", entry);
			entryElement.InnerText = Convert.ToString(value, CultureInfo.CurrentCulture);
			Write(document);
		}

		private static XmlElement Find(XmlElement parent, string tag, string name)
		{
			if (parent != null)
			{
				foreach (XmlNode node in parent.ChildNodes)
				{
					var element = node as XmlElement;
					if (element != null && element.Name == tag && element.GetAttribute("name") == name)
						return element;
				}
			}
			return null;
		}

		private static XmlElement Add(XmlElement parent, string tag, string name)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(tag);
			element.SetAttribute("name", name);
			parent.AppendChild(element);
			return element;
		}

		private static string[] Names(XmlElement parent, string tag)
		{
			var names = new List<string>();
			if (parent != null)
			{
				foreach (XmlNode node in parent.ChildNodes)
				{
					var element = node as XmlElement;
					if (element != null && element.Name == tag)
						names.Add(element.GetAttribute("name"));
				}
			}
			return names.ToArray();
		}
	}
}
