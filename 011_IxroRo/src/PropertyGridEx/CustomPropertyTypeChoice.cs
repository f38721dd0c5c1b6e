/*
 * An ArrayList of choices, plus an attribute and a TypeConverter that give a property-grid
 * property a fixed drop-down list. The attribute holds the allowed values. The converter looks the
 * attribute up on the property's descriptor the first time the grid asks about standard values,
 * and caches it. From then on it reports the list as both supported and exclusive, so only listed
 * values can be picked.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Imaging;
using IxroRo.PropertyGridEx;

namespace IxroRo.PropertyGridEx
{
	public class CustomPropertyTypeChoice : System.Collections.ArrayList
	{
		public class CustomPropertyTypeChoiceAttributeList : Attribute
		{
			private ArrayList choicesAttList = new ArrayList();

			public CustomPropertyTypeChoiceAttributeList(string[] List)
			{
				choicesAttList.AddRange(List);
			}
			public CustomPropertyTypeChoiceAttributeList(ArrayList List)
			{
				choicesAttList.AddRange(List);
			}
			public CustomPropertyTypeChoiceAttributeList(ListBox.ObjectCollection List)
			{
				choicesAttList.AddRange(List);
			}

			public ArrayList Item
			{
				get { return choicesAttList; }
			}

			public TypeConverter.StandardValuesCollection Values
			{
				get { return new TypeConverter.StandardValuesCollection(choicesAttList); }
			}
		}
		public class CustomPropertyTypeChoiceTypeConverter : TypeConverter
		{
			private CustomPropertyTypeChoiceAttributeList choicesList;

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return GetSupported(context);
			}

			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return GetSupported(context);
			}

			private bool GetSupported(ITypeDescriptorContext context)
			{
				// Once cached, the list is reused for every later context, so one converter
				// instance serves a single choice list.
				if (choicesList != null)
					return true;

				CustomPropertyTypeChoiceAttributeList spec = (CustomPropertyTypeChoiceAttributeList)context.PropertyDescriptor.Attributes[typeof(CustomPropertyTypeChoiceAttributeList)];
				// Without the attribute, the property gets no drop-down and the base converter's
				// standard values apply.
				if (spec == null)
					return false;
				choicesList = spec;
				return true;
			}
			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				if (choicesList != null)
				{
					return choicesList.Values;
				}
				return base.GetStandardValues(context);
			}
		}

		public CustomPropertyTypeChoice(ICollection collection, bool sort=false)
		{
			base.AddRange(collection);
			// ArrayList.Sort uses each item's IComparable ordering, so the items need to be
			// comparable with each other.
			if (sort)
				base.Sort();
		}
	}
}
