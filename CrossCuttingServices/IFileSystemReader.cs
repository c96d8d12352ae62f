/*
 * Declares synchronous file system reads: file bytes, their Base64 text as ASCII bytes, file names
 * or full paths in a folder, write times and subfolder names.
 */
using System;
using System.Collections.Generic;

namespace Reliable.CrossCuttingServices.FileSystemUtilities
{
  public interface IFileSystemReader
  {
    ICollection<byte> ReadFileContents(ICollection<string> pathSegments);

    ICollection<byte> ReadFileContentsEncoded(ICollection<string> pathSegments);

    ICollection<string> GetFileNamesInDirectory(ICollection<string> pathSegments);

    ICollection<string> GetFilePathsInDirectory(ICollection<string> pathSegments);

    DateTime GetLastModification(string filePath);

    ICollection<string> GetSubdirectoryNames(string directoryPath);
  }
}
