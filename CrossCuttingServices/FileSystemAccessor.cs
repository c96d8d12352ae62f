/*
 * Implements the file reader and writer interfaces directly on System.IO, joining path segments
 * with Path.Combine. Every operation runs through Access, either directly or by calling another
 * member that does. Access turns IOException and UnauthorizedAccessException into a
 * FileAccessException that names the path, so callers need to catch only one type; any other
 * exception passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Reliable.CrossCuttingServices.FileSystemUtilities
{
  public class FileSystemAccessor : IFileSystemReader, IFileSystemWriter
  {
    public ICollection<byte> ReadFileContents(ICollection<string> pathSegments)
    {
      var path = Path.Combine(pathSegments.ToArray());
      return FileSystemAccessor.Access(path, () => File.ReadAllBytes(path));
    }

    public ICollection<byte> ReadFileContentsEncoded(ICollection<string> pathSegments)
    {
      // Base64-encodes the file bytes and returns the ASCII bytes of that text, so the result is
      // text-safe but about a third larger than the file.
      return Encoding.ASCII.GetBytes(Convert.ToBase64String(this.ReadFileContents(pathSegments).ToArray()));
    }

    public ICollection<string> GetFileNamesInDirectory(ICollection<string> pathSegments)
    {
      // Keeps only the last component of each full path, so the result holds bare file names.
      return this.GetFilePathsInDirectory(pathSegments).Select(Path.GetFileName).ToArray();
    }

    public ICollection<string> GetFilePathsInDirectory(ICollection<string> pathSegments)
    {
      var path = Path.Combine(pathSegments.ToArray());
      return FileSystemAccessor.Access(path, () => Directory.GetFiles(path));
    }

    public DateTime GetLastModification(string filePath)
    {
      return FileSystemAccessor.Access(filePath, () => File.GetLastWriteTimeUtc(filePath));
    }

    public ICollection<string> GetSubdirectoryNames(string directoryPath)
    {
      return FileSystemAccessor.Access(directoryPath, () => Directory.GetDirectories(directoryPath).Select(Path.GetFileName).ToArray());
    }

    public void WriteFile(ICollection<string> pathSegments, string fileName, ICollection<byte> contents)
    {
      var path = Path.Combine(pathSegments.Append(fileName).ToArray());
      FileSystemAccessor.Access(path, () =>
      {
        // Creates any missing parent folders first, so a file can go into an animation folder that
        // does not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, contents.ToArray());
        return true;
      });
    }

    public void CreateDirectory(ICollection<string> pathSegments, string directoryName)
    {
      var path = Path.Combine(pathSegments.Append(directoryName).ToArray());
      FileSystemAccessor.Access(path, () => Directory.CreateDirectory(path));
    }

    /// <summary>
    /// Missing files and folders raise IOException subclasses, so they are wrapped here too.
    /// </summary>
    private static T Access<T>(string path, Func<T> access)
    {
      try
      {
        return access();
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
      {
        throw new FileAccessException($"Cannot access '{path}': {e.Message}", e);
      }
    }
  }
}
