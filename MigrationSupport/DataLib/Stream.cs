/*
 * Exposes the members of a text or binary stream: open, read, write, load, save and copy. Only
 * WriteText keeps anything, storing its text in data. The other methods pass a message and
 * alternating argument names and values to Utils.NotImplemented, then return a fixed result.
 * Position reads as 0, Read gives null and ReadText gives an empty string. Type, LineSeparator,
 * Charset, Size and EOS are plain properties that no method here updates.
 */
using System.IO;
using Microsoft.VisualBasic;
using MigrationSupport;
using System;
namespace MigrationSupport.DataLib
{
    public class Stream
    {
        /// <summary>
        /// Set only by WriteText and read directly by callers.
        /// </summary>
        public string data { get; set; }
        public int Position
        {
            get
            {
                Utils.NotImplemented("TODO: Implement DataLib.Stream Position Getter", new object[0]);
                // Always 0, whatever has been written.
                return 0;
            }
            set
            {
                Utils.NotImplemented("TODO: Implement DataLib.Stream Position Setter", new object[] { "value", value });
            }
        }

        public void Close()
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.Close", new object[0]);
            return ;
        }

        public void LoadFromFile(string FileName)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.LoadFromFile", new object[] { "FileName", FileName });
            return ;
        }

        public void LoadFromStream(System.IO.Stream stream)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.LoadFromStream", new object[0]);
            return ;
        }

        public void Open(System.Object Source, ConnectModeEnum Mode, StreamOpenOptionsEnum Options, string UserName, string Password)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.Open", new object[] { "Source", Source, "Mode", Mode, "Options", Options, "UserName", UserName, "Password", Password });
            return ;
        }

        public void WriteText(string Data, StreamWriteEnum Options)
        {
            // The text is stored before the Utils call, so data holds it whatever that call does.
            this.data = Data;
            Utils.NotImplemented("TODO: Implement DataLib.Stream.WriteText", new object[] { "data", Data, "options", Options });
        }

        public System.Object Read(int NumBytes)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.Read", new object[] { "NumBytes", NumBytes });
            // Always null; the byte count is only passed on to the Utils call.
            return null;
        }

        public void Write(System.Object buffer)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.Write", new object[] { "buffer", buffer });
            return ;
        }

        public StreamTypeEnum Type { get; set; }

        public LineSeparatorEnum LineSeparator { get; set; }

        public string Charset { get; set; }

        public int Size { get; set; }
        public bool EOS { get; set; }
        /// <summary>
        /// Nothing is copied into DestStream, not even the text held in data.
        /// </summary>
        public void CopyTo(Stream DestStream, int CharNumber)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.CopyTo", new object[] { "DestStream", DestStream, "CharNumber", CharNumber });
        }

        public void SaveToFile(string FileName, SaveOptionsEnum Options)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.SaveToFile", new object[] { "FileName", FileName, "Options", Options });
            return ;
        }

        public string ReadText(int NumChars)
        {
            Utils.NotImplemented("TODO: Implement DataLib.Stream.ReadText", new object[] { "NumChars", NumChars });
            // Always empty, even after WriteText has stored text.
            return string.Empty;
        }
    }

}
