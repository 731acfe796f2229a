// Stand-in for Windows Script Host's COM library (IWshRuntimeLibrary), which no NuGet package serves:
// only what MainWindow.CreateShortcut calls. Save() writes a Windows shell link (.lnk, MS-SHLLINK) whose
// LinkInfo holds TargetPath as its local base path, with the description and working directory as string data.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new Shortcut(PathLink);
        }

        private class Shortcut : IWshShortcut
        {
            private const int LinkInfoHeaderSize = 0x1C;
            private const int VolumeIdSize = 0x11;
            private readonly string fullName;

            public Shortcut(string fullName)
            {
                this.fullName = fullName;
            }

            public string Description { get; set; } = "";
            public string TargetPath { get; set; } = "";
            public string WorkingDirectory { get; set; } = "";

            public void Save()
            {
                byte[] basePath = Encoding.Default.GetBytes(TargetPath + "\0");
                using (var writer = new BinaryWriter(File.Create(fullName)))
                {
                    // ShellLinkHeader
                    writer.Write(0x4C);
                    writer.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                    writer.Write(0x02 | 0x04 | 0x10 | 0x80); // HasLinkInfo, HasName, HasWorkingDir, IsUnicode
                    writer.Write(0); // FileAttributes
                    writer.Write(new byte[24]); // creation, access and write times
                    writer.Write(0); // FileSize
                    writer.Write(0); // IconIndex
                    writer.Write(1); // ShowCommand: SW_SHOWNORMAL
                    writer.Write(new byte[12]); // HotKey and reserved fields

                    // LinkInfo: a fixed-drive VolumeID, the local base path and an empty common path suffix
                    writer.Write(LinkInfoHeaderSize + VolumeIdSize + basePath.Length + 1);
                    writer.Write(LinkInfoHeaderSize);
                    writer.Write(1); // VolumeIDAndLocalBasePath
                    writer.Write(LinkInfoHeaderSize);
                    writer.Write(LinkInfoHeaderSize + VolumeIdSize);
                    writer.Write(0); // no CommonNetworkRelativeLink
                    writer.Write(LinkInfoHeaderSize + VolumeIdSize + basePath.Length);
                    writer.Write(VolumeIdSize);
                    writer.Write(3); // DRIVE_FIXED
                    writer.Write(0); // DriveSerialNumber
                    writer.Write(0x10); // VolumeLabelOffset
                    writer.Write((byte)0); // empty volume label
                    writer.Write(basePath);
                    writer.Write((byte)0); // empty common path suffix

                    // StringData (NAME_STRING, WORKING_DIR), then the terminal block
                    WriteString(writer, Description);
                    WriteString(writer, WorkingDirectory);
                    writer.Write(0);
                }
            }

            private static void WriteString(BinaryWriter writer, string value)
            {
                writer.Write((ushort)value.Length);
                writer.Write(Encoding.Unicode.GetBytes(value));
            }
        }
    }
}
