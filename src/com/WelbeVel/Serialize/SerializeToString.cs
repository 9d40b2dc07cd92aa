/*
 * Turns an object into XML text and back again with XmlSerializer, so that data can be kept as a
 * string. The two methods undo each other when both use the same type.
 */
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
	public static class SerializeToString
	{
		public static string XmlSerializeToString(object objectInstance)
		{
			// The serializer is built from the runtime type, so a subclass is written with its own
			// members, and a null argument throws here.
			XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, objectInstance);
				return writer.ToString();
			}
		}

		/// <summary>
		/// The object the string holds, or null for an empty string.
		/// </summary>
		public static T XmlDeserializeFromString<T>(string objectData) where T : class
		{
			if (string.IsNullOrEmpty(objectData))
				return null;
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringReader reader = new StringReader(objectData))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
	}
}
