using System;
using System.Globalization;
using System.Xml;

namespace Utils
{
	/// <summary>
	/// Parsing of the text values found in XML attributes and saved games.
	/// </summary>
	public static class CONVERT
	{
		public static int ParseInt(string value)
		{
			return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static int ParseIntSafe(string value, int defaultValue)
		{
			int result;
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static bool ParseBool(string value)
		{
			return bool.Parse(value.Trim());
		}

		public static bool ParseBool(string value, bool defaultValue)
		{
			bool result;
			return bool.TryParse(value == null ? null : value.Trim(), out result) ? result : defaultValue;
		}

		/// <summary>
		/// Reads back what float.ToString() and double.ToString() write, exponents included.
		/// </summary>
		public static double ParseDouble(string value)
		{
			return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Reading and writing of XML attributes and elements.
	/// </summary>
	public static class Xml
	{
		/// <summary>
		/// The attribute's value, or null when the element has no such attribute.
		/// </summary>
		public static string GetAttribute(XmlElement element, string name)
		{
			XmlAttribute attribute = element.Attributes[name];
			return attribute == null ? null : attribute.Value;
		}

		public static string GetAttribute(XmlElement element, string name, string defaultValue)
		{
			return GetAttribute(element, name) ?? defaultValue;
		}

		/// <summary>
		/// A fractional value is truncated: "150.7" gives 150.
		/// </summary>
		public static int GetAttribute(XmlElement element, string name, int defaultValue)
		{
			string value = GetAttribute(element, name);
			return value == null ? defaultValue : (int)CONVERT.ParseDouble(value);
		}

		public static double GetAttribute(XmlElement element, string name, double defaultValue)
		{
			string value = GetAttribute(element, name);
			return value == null ? defaultValue : CONVERT.ParseDouble(value);
		}

		public static float GetAttribute(XmlElement element, string name, float defaultValue)
		{
			return (float)GetAttribute(element, name, (double)defaultValue);
		}

		public static bool GetAttribute(XmlElement element, string name, bool defaultValue)
		{
			string value = GetAttribute(element, name);
			return value == null ? defaultValue : CONVERT.ParseBool(value);
		}

		/// <summary>
		/// Creates the element in the parent's document and appends it to the parent.
		/// </summary>
		public static XmlElement CreateElement(XmlElement parent, string name)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(name);
			parent.AppendChild(element);
			return element;
		}

		/// <summary>
		/// A null value writes no attribute, so reading the element back gives null again.
		/// </summary>
		public static void AddAttribute(XmlElement element, string name, string value)
		{
			if (value != null)
			{
				element.SetAttribute(name, value);
			}
		}

		public static void AddAttribute(XmlElement element, string name, int value)
		{
			element.SetAttribute(name, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void AddAttribute(XmlElement element, string name, bool value)
		{
			element.SetAttribute(name, value.ToString());
		}

		public static void AddAttribute(XmlElement element, string name, double value)
		{
			element.SetAttribute(name, value.ToString("R", CultureInfo.InvariantCulture));
		}
	}

	public interface IXmlSerialisable
	{
		XmlElement InsertAsXml(XmlElement root);
	}

	/// <summary>
	/// A saved object that can also be written as a reference to itself. Every such object can be
	/// written whole as well.
	/// </summary>
	public interface IXmlSerialisableWithReference : IXmlSerialisable
	{
		XmlElement InsertReferenceAsXml(XmlElement root);
	}
}
