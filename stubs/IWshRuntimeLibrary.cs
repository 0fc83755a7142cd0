// Stand-in for the Windows Script Host Object Model (IWshRuntimeLibrary), a COM library that only
// Windows has. It holds only what Program.cs calls; Save writes a plain shell link (.lnk) file.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShell
    {
        /// <summary>
        /// Builds the shortcut in memory only; the file appears on Save.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
        }

        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Writes the link, overwriting one that is there; a missing folder throws.
        /// </summary>
        public void Save()
        {
            byte[] localBasePath = Encoding.ASCII.GetBytes(TargetPath + "\0");
            int linkInfoSize = 0x2D + localBasePath.Length + 1;
            using (BinaryWriter writer = new BinaryWriter(File.Create(fullName)))
            {
                // Header: size, CLSID, flags HasLinkInfo | HasName | HasWorkingDir | IsUnicode,
                // then attributes, times, size, icon, show command, hot key and reserved, all zero.
                writer.Write(0x4C);
                writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                writer.Write(0x2 | 0x4 | 0x10 | 0x80);
                writer.Write(new byte[52]);
                // LinkInfo header, then its VolumeID with an empty label, the local base path and
                // an empty common path suffix.
                foreach (int value in new int[] { linkInfoSize, 0x1C, 1, 0x1C, 0x2D, 0, linkInfoSize - 1, 0x11, 3, 0, 0x10 })
                {
                    writer.Write(value);
                }
                writer.Write((byte)0);
                writer.Write(localBasePath);
                writer.Write((byte)0);
                WriteString(writer, Description);
                WriteString(writer, WorkingDirectory);
                // Terminal block
                writer.Write(0);
            }
        }

        static void WriteString(BinaryWriter writer, string value)
        {
            writer.Write((ushort)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
