using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Core.Sys.Utils
{
	/// <summary>
	/// Copies objects to the clipboard and to files as XmlSerializer text. The clipboard format is
	/// the type's full name.
	/// </summary>
	public static class Util
	{
		public static void SerializeToClipboard<T>(T value)
		{
			Clipboard.SetData(typeof(T).FullName, ToXml(value));
		}

		/// <summary>
		/// Returns default(T) when the clipboard holds no T.
		/// </summary>
		public static T SerializeFromClipboard<T>()
		{
			return FromXml<T>(Clipboard.GetData(typeof(T).FullName) as string);
		}

		public static void SaveToDisk<T>(T value, string path)
		{
			File.WriteAllText(path, ToXml(value));
		}

		/// <summary>
		/// Returns default(T) when the file holds no T.
		/// </summary>
		public static T LoadFromDisk<T>(string path)
		{
			return FromXml<T>(File.ReadAllText(path));
		}

		private static string ToXml<T>(T value)
		{
			using (StringWriter writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
		}

		private static T FromXml<T>(string xml)
		{
			if (xml == null)
				return default(T);
			try
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
			}
			catch (InvalidOperationException)
			{
				// The serializer reports text that is no XML, or XML of another type, this way.
				return default(T);
			}
		}
	}
}
