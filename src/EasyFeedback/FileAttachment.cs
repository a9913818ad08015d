/*
 * Holds one attachment as a name, its bytes and an optional MIME type. The bytes come either from
 * memory or from reading a whole file when the object is constructed.
 */
using System;
using System.IO;
using UnityEngine;

namespace EasyFeedback
{
	[Serializable]
	public class FileAttachment
	{
		private string name;
		private byte[] data;
		private string mimeType;

		public FileAttachment(string name, byte[] data, string mimeType = null)
		{
			this.name = name;
			this.data = data;
			this.mimeType = mimeType;
		}

		/// <summary>
		/// Reads the file at once, so a missing or unreadable path makes the constructor throw; the
		/// name is the last segment of the path.
		/// </summary>
		public FileAttachment(string filePath, string mimeType = null)
		{
			name = Path.GetFileName(filePath);
			data = File.ReadAllBytes(filePath);
			this.mimeType = mimeType;
		}

		public FileAttachment(string name, string filePath, string mimeType = null)
		{
			this.name = name;
			data = File.ReadAllBytes(filePath);
			this.mimeType = mimeType;
		}

		public string Name
		{
			get { return name; }
			set
			{
				// Only this setter checks length; names passed to the constructors are not
				// limited.
				if (value.Length > 256)
					throw new Exception("File name is too long!");
				name = value;
			}
		}

		public byte[] Data
		{
			get { return data; }
			set { data = value; }
		}

		public string MimeType
		{
			get { return mimeType; }
			set { mimeType = value; }
		}
	}
}
