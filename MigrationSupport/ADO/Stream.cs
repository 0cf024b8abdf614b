using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MigrationSupport.ADO
{
#pragma warning disable 1591
	/// <summary>
	/// Memory-backed stream. All content lives in m_Stream, and every load or open replaces that
	/// buffer. Text is stored as one BinaryFormatter record per character, so Size and Position
	/// count bytes of those records, not characters.
	/// </summary>
	public class Stream
	{
		public System.IO.Stream DataStream
		{
			get { return m_Stream; }
		}

		public int Position
		{
			get { return (int)m_Stream.Position; }
			set { m_Stream.Position = value; }
		}

		public void Close()
		{   Clear();            }

        /// <summary>
        /// This method only works for stream read from a file or a stream object. 
        /// To open a Stream object that is empty, see the Open method.
        /// </summary>
        /// <param name="FileName"></param>
        public void LoadFromFile(string FileName)
		{   Clear();
			// The whole file is copied into memory. The file is closed before this returns, and
			// the buffer is rewound so the first Read starts at offset 0.
			using (FileStream fStream = File.OpenRead(FileName))
				fStream.CopyTo(m_Stream);
			m_Stream.Position = 0;
		}

		public void LoadFromStream(System.IO.Stream stream)
		{
			Clear();
			// Copies from the source's current position to its end, and leaves the source's
			// position advanced.
			stream.CopyTo(m_Stream);
			m_Stream.Position = 0;
		}


        /// <summary>
        /// creates an empty stream or copy stream object or from Recordset or ...
        /// Note: Open Recordset.StreamOpen(Source, adOpenStreamAsync, "", "")
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Mode"></param>
        /// <param name="Options"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
		public void Open(object Source = null, 
						ADO.ConnectModeEnum Mode = ConnectModeEnum.adModeUnknown,
						ADO.StreamOpenOptionsEnum Options = StreamOpenOptionsEnum.adOpenStreamUnspecified,
						string UserName = "", string Password = "")
		{   Clear();
		}

        public void WriteText(string Data, StreamWriteEnum Options = ADO.StreamWriteEnum.adWriteChar)
		{
			// Each character becomes its own serialized record. ReadText and ReadLine must
			// therefore deserialize one record per character; the bytes are not text in the
			// Charset encoding.
			BinaryFormatter formatter = new BinaryFormatter();
            foreach (char c in Data)
			{   formatter.Serialize(m_Stream, c);
			}

			// The separator is written after the data, using the same characters ReadLine searches
			// for.
			if (Options == StreamWriteEnum.adWriteLine)
			{
				switch(m_LineSeparator)
				{
					case LineSeparatorEnum.adCRLF : formatter.Serialize(m_Stream, '\r');
													formatter.Serialize(m_Stream, '\n');
													break;
					case LineSeparatorEnum.adLF: formatter.Serialize(m_Stream, '\n');
												break;
					case LineSeparatorEnum.adCR: formatter.Serialize(m_Stream, '\r');
												break;
					default: throw new ArgumentException("no line separator was specified");
				}
			}
		}

		// Read exactly numBytes of data, or all remaining data if numBytes is -1
        public object Read(int NumBytes = -1)
        {   if (NumBytes == (int)ADO.StreamReadEnum.adReadLine)
			throw new ArgumentException("adReadLine not supported for binary Read");
			//result means either number requested or what is available, whichever is smaller 
			//(this sense available now means from current stream position to end of stream.
			int evalResult =  (int) (m_Stream.Length - m_Stream.Position);
			// Zero or any negative count other than adReadLine reads everything that is left.
			// Example: length 100, position 40, NumBytes 10 reads 10 bytes; NumBytes -1 reads 60.
			if (NumBytes > 0 && NumBytes < evalResult)
				evalResult = NumBytes;
			// At end of stream this throws instead of returning an empty array.
			if(evalResult <= 0)
				throw new InvalidOperationException("EOS is true");
			byte [] buffer = new byte[evalResult];
			m_Stream.Read(buffer, 0, evalResult);
			return buffer;
		}

		public void Write(object buffer)
		{
			byte [] bytebuff = buffer as byte[];
			if (bytebuff == null)
				throw new ArgumentException("ADO.Stream.Write expects a byte array buffer");
			m_Stream.Write(bytebuff, 0, bytebuff.Length);
		}


		public StreamTypeEnum Type
		{
			get {return StreamTypeEnum.adTypeBinary; }		// for now, we only support binary
			set {}
		}
		public LineSeparatorEnum LineSeparator
		{
			get { return m_LineSeparator; }
			set { m_LineSeparator = value; }
		}
		public string Charset
		{
			get { return "ISO-8859-1"; }
			set { }
		}

		public int Size
		{
			get { return (int)m_Stream.Length; }
		}

		public bool EOS
		{
			get { return m_Stream.Position >= m_Stream.Length; }
		}

        //Data in the stream is copied to the destination stream.
        public void CopyTo(Stream DestStream, int CharNumber = -1)
        {
            // A positive count goes through Read, so this stream advances and it throws at end of
            // stream. Otherwise everything from the current position to the end is copied. Either
            // way the destination is written at its own position.
            if (CharNumber > 0)
            {   byte[] part = (byte[])Read(CharNumber);
                DestStream.m_Stream.Write(part, 0, part.Length);
            }
            else
                m_Stream.CopyTo(DestStream.m_Stream);
        }




        public void SaveToFile(string FileName, SaveOptionsEnum Options)
        {   
            // adSaveCreateNotExist maps to CreateNew, which throws if the file exists. Any other
            // option overwrites the file.
            System.IO.FileMode fileMode = (Options == SaveOptionsEnum.adSaveCreateNotExist) 
                                        ? FileMode.CreateNew
                                        : FileMode.Create;
           // ToArray writes the whole buffer whatever the current Position is.
           using (var fileStream = new FileStream(FileName, fileMode, FileAccess.Write))
            {   fileStream.Write(m_Stream.ToArray(), 0, (int)m_Stream.Length);   }
        }

		public string ReadText(int NumChars)
		{
			if (NumChars ==  ((int)ADO.StreamReadEnum.adReadLine))
				return ReadLine();

			// This is only an upper bound. The loop also stops at EOS, so a request for more than
			// is stored returns what is there.
			int totalBytesNeeded = 2 * ((int) (m_Stream.Length - m_Stream.Position));

			//result means either number requested or what is available, whichever is smaller 
			//(this sense available now means from current stream position to end of stream.
			if (NumChars > 0 && NumChars < totalBytesNeeded)
				totalBytesNeeded = NumChars;
			string str = "";
			BinaryFormatter formatter = new BinaryFormatter();
			// The binder limits deserialization to Char and String. Any other type name in the
			// data raises SerializationException.
			formatter.Binder = new TextOnlyBinder();
			for (int i = 0; i < totalBytesNeeded && !EOS; i++)
			{	char c = (char) formatter.Deserialize(m_Stream);
				str += c.ToString();
			}
			return str;
		}

		/// <summary>
		/// Reads characters up to the separator, which is consumed but not returned. At end of
		/// stream it returns what was read so far.
		/// </summary>
		string ReadLine()
		{
			//ReadLine is like reach text, except it stops when it encounters a <newline>
			char searchFor = '\0';
			char optionalLineSep = '\0';

			//line separator depends on stream line separator code
			switch (m_LineSeparator)
			{
				case LineSeparatorEnum.adCRLF: searchFor = '\r';
					optionalLineSep = '\n';
					break;
				case LineSeparatorEnum.adLF: searchFor = '\n';
					break;
				case LineSeparatorEnum.adCR: searchFor = '\r';
					break;
				default: throw new ArgumentException("no line separator was specified");
			}
			//string will hold characters read from stream, written there by WriteText
			string str = "";
			BinaryFormatter formatter = new BinaryFormatter { Binder = new TextOnlyBinder() };
			//loop until end of stream
			while (!EOS)
			{   char c = (char) formatter.Deserialize(m_Stream);
				char c2 = '\0';
				//if we found the separator, stop (plus optional crlf)
				if (c == searchFor)
				{
					//if no second separator, return now
					if (optionalLineSep == 0)
						return str;
					//else sep is crlf, read the next
					do {  if (EOS) return str;
				    	  // For CRLF, only CR followed by LF ends the line. Each extra CR stays in
				    	  // the text; CR followed by anything else keeps both characters. Example:
				    	  // "a\r\r\nb" returns "a\r" and stops after the LF.
				    	  c2 = (char) formatter.Deserialize(m_Stream);
						  if (c2 == optionalLineSep) return str;
						  str += c.ToString();
						} while (c2 == searchFor);   // additional c2 chars are just treated as part of String.
					c = c2;
				}
				str += c.ToString();
			}
			return str;
		}

		void Clear()
		{   m_Stream.Dispose();
            m_Stream = new MemoryStream();
		}

		private sealed class TextOnlyBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Type names are matched exactly, without assembly qualification.
				if (typeName == "System.Char" || typeName == "System.String")
					return System.Type.GetType(typeName);
				throw new System.Runtime.Serialization.SerializationException("Unexpected type in text stream: " + typeName);
			}
		}

        private MemoryStream m_Stream = new MemoryStream();
		private LineSeparatorEnum m_LineSeparator = LineSeparatorEnum.adCRLF;
	}
#pragma warning restore 1591
}
