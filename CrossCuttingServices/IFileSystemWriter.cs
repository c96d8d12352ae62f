/*
 * Declares synchronous writes that place a file or a folder under a path given as segments.
 */
using System.Collections.Generic;

namespace Reliable.CrossCuttingServices.FileSystemUtilities
{
  public interface IFileSystemWriter
  {
    void WriteFile(ICollection<string> pathSegments, string fileName, ICollection<byte> contents);

    void CreateDirectory(ICollection<string> pathSegments, string directoryName);
  }
}
