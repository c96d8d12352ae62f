/*
 * Raised when a file system operation fails, keeping the underlying error as its inner exception.
 */
using System;

namespace Reliable.CrossCuttingServices.FileSystemUtilities
{
  public class FileAccessException : Exception
  {
    public FileAccessException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
