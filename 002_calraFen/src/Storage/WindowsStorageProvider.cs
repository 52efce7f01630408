using System;
using System.Collections.Generic;
using System.IO;

namespace calraFen.Storage
{
    /// <summary>
    /// The files on the computer's own disks: every path is a path of the file system.
    /// </summary>
    public class WindowsStorageProvider : IStorageProvider
    {
        public Stream OpenRead(string path) => File.OpenRead(path);

        /// <summary>
        /// Writes the file beside its place first and puts it there when complete - a write that fails
        /// halfway leaves the file as it was.
        /// </summary>
        public void WriteFile(string path, Action<Stream> writeContents)
        {
            // The temporary file lies in the same folder as the target, so the move below replaces
            // the file in one step. A leftover .writing file from an earlier failed run is
            // overwritten by FileMode.Create.
            string temporary = path + ".writing";
            try
            {
                // FileShare.None keeps others from opening the half-written file. The using block
                // closes the stream before the move, which needs the file closed.
                using (var stream = new FileStream(temporary, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    writeContents(stream);
                }
                // Overwrites an existing file at path.
                File.Move(temporary, path, true);
            }
            finally
            {
                // After a successful move the temporary file is gone, so this only cleans up after
                // a failure in writeContents or the move.
                if (File.Exists(temporary))
                {
                    File.Delete(temporary);
                }
            }
        }

        public bool FileExists(string path) => File.Exists(path);

        public void DeleteFile(string path) => File.Delete(path);

        /// <summary>
        /// Moves without overwriting, so an existing destination makes this throw.
        /// </summary>
        public void MoveFile(string source, string destination) => File.Move(source, destination);

        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);

        public void AppendAllText(string path, string contents) => File.AppendAllText(path, contents);

        public bool DirectoryExists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);

        public IEnumerable<string> GetFiles(string directory, string searchPattern) => Directory.GetFiles(directory, searchPattern);
    }
}
