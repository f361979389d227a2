using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;

namespace PictoPocket
{
	/// <summary>
	/// Reads archive entries as text or bitmaps, and writes and reads objects as XML files.
	/// </summary>
	public class Utility
	{
		public static string UnZipString(ref ZipFile zipFile, ZipEntry zipEntry)
		{
			using (StreamReader reader = new StreamReader(zipFile.GetInputStream(zipEntry)))
			{
				return reader.ReadToEnd();
			}
		}

		public static Bitmap UnZipBitmap(ref ZipFile zipFile, ZipEntry zipEntry)
		{
			// The bitmap reads from its stream for as long as it lives, so the entry is copied
			// into memory that stays open.
			MemoryStream image = new MemoryStream();
			using (Stream input = zipFile.GetInputStream(zipEntry))
			{
				input.CopyTo(image);
			}
			image.Position = 0;
			return new Bitmap(image);
		}

		public static void Serialize(object obj, string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(obj.GetType());
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				serializer.Serialize(writer, obj);
			}
		}

		public static object Deserialize(string fileName, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);
			using (StreamReader reader = new StreamReader(fileName))
			{
				return serializer.Deserialize(reader);
			}
		}
	}
}
