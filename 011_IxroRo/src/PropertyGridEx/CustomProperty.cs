/*
 * Describes one property-grid entry: a name, a value and display metadata, with a nested
 * PropertyDescriptor that exposes it. The descriptor reports Type, which is bool for bool entries
 * and string for all others, so the grid edits non-bool values as text. RealType keeps the value's
 * original type so RealTypeValue can convert back. Setting Choice rebuilds Attributes around one
 * CustomPropertyTypeChoiceAttributeList.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace IxroRo.PropertyGridEx
{
    public class CustomProperty
    {
        private Type propRealType;
        private CustomPropertyTypeChoice choice;

        private CustomProperty()
        {
            IsReadOnly = false;
            Visible = true;
        }

        /// <summary>
        /// objValue must be non-null unless bIsbool is true, since its runtime type becomes
        /// RealType. IsReadOnly stays false with this constructor.
        /// </summary>
        public CustomProperty(string strName, object objValue, bool bIsbool, string strCategory, string strDescription, string strTag) : this()
        {
            Name = strName;
            Value = objValue;

            if (bIsbool)
                propRealType = typeof(bool);
            else
                propRealType = objValue.GetType();

            Description = strDescription;
            Category = strCategory;
            Tag = strTag;
        }

        /// <summary>
        /// objValue must be non-null, since its runtime type becomes RealType.
        /// </summary>
        public CustomProperty(string strName, object objValue, string strCategory, string strDescription, string strTag, bool bIsReadOnly)
            : this()
        {
            Name = strName;
            Value = objValue;

            propRealType = objValue.GetType();

            Description = strDescription;
            Category = strCategory;
            Tag = strTag;
            IsReadOnly = bIsReadOnly;
        }

        public string Name { get; set; }
        public object Value { get; set; }

        public Type Type
        {
            get
            {
                if (propRealType == typeof(bool))
                    return RealType;

                return typeof(string);
            }
        }

        public Type RealType
        {
            get
            {
                return propRealType;
            }
        }

        /// <summary>
        /// Converts Value back to RealType: "42" with RealType int gives 42, while a value that
        /// cannot be converted, such as "abc", gives null instead of throwing.
        /// </summary>
        public object RealTypeValue
        {
            get
            {
                try
                {
                    return Convert.ChangeType(Value, RealType);
                }
                catch
                {
                    return null;
                }
            }
        }

        public bool IsReadOnly { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string Tag { get; set; }
        public bool Visible { get; set; }

        public CustomPropertyTypeChoice Choice
        {
            get { return choice; }
            set { choice = value; ChoiceBuildAttributes(); }
        }

        public AttributeCollection Attributes { get; set; }

        /// <summary>
        /// Setting Choice to null leaves any earlier Attributes in place.
        /// </summary>
        private void ChoiceBuildAttributes()
        {
            if (choice != null)
            {
                CustomPropertyTypeChoice.CustomPropertyTypeChoiceAttributeList choiceAttribute = new CustomPropertyTypeChoice.CustomPropertyTypeChoiceAttributeList(choice);
                var attributes = new ArrayList();
                attributes.Add(choiceAttribute);
                Attributes = new AttributeCollection((Attribute[])attributes.ToArray(typeof(Attribute)));
            }
        }

        /// <summary>
        /// Value reads and writes ignore the component argument and go straight to the wrapped
        /// property's Value, so every component shares the one value.
        /// </summary>
        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            CustomProperty property;

            public CustomPropertyDescriptor(CustomProperty property, Attribute[] attrs) : base(property.Name, attrs)
            {
                this.property = property;
            }

            public override Type ComponentType
            {
                // Returns the descriptor's own type, not that of any component.
                get { return GetType(); }
            }

            public override bool IsReadOnly
            {
                get { return property.IsReadOnly; }
            }

            public override Type PropertyType
            {
                get { return property.Type; }
            }

            public Type PropertyRealType
            {
                get { return property.RealType; }
            }

            public override string Description
            {
                get { return property.Description; }
            }

            public override string Category
            {
                get { return property.Category; }
            }

            public override string DisplayName
            {
                get { return property.Name; }
            }

            public object CustomProperty
            {
                get { return property; }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return property.Value;
            }

            /// <summary>
            /// Clears Value to null, but CanResetValue reports false, so a grid does not offer a
            /// reset.
            /// </summary>
            public override void ResetValue(object component)
            {
                property.Value = null;
            }

            public override void SetValue(object component, object value)
            {
                property.Value = value;
            }

            /// <summary>
            /// Returning false tells designers the value need not be persisted.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
