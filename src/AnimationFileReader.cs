/*
 * Reads animation files stored under a root folder, where each animation has a subfolder named
 * after it: raw or encoded file bytes, file names filtered by kind, and the newest modification
 * time across the folder. Every public method runs its file-system work on a thread-pool task,
 * logs a FileAccessException and returns null instead of throwing. The two private helpers follow
 * the same catch-and-return-null rule, which lets the timestamp scan skip entries it cannot read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Reliable.BusinessDomains.Animations;
using Reliable.BusinessDomains.Animations.AnimationDetails;
using Reliable.BusinessDomains.Animations.FileAccess;
using Reliable.CrossCuttingServices.FileSystemUtilities;

namespace Reliable.DataPersistence.Animations
{
  public class AnimationFileReader : IAnimationFileReader, IAnimationModificationDetailsProvider
  {
    private readonly IExceptionLogger exceptionLogger;
    private readonly IFileSystemReader fileSystemAccessor;
    /// <summary>
    /// Captured once at construction; every path below starts with this segment, followed by the
    /// animation name and, for single files, the file name.
    /// </summary>
    private readonly string rootFilePath;

    public AnimationFileReader(
      IExceptionLogger exceptionLogger,
      IFileSystemReader fileSystemAccessor,
      IAnimationPathProvider pathProvider)
    {
      this.exceptionLogger = exceptionLogger;
      this.fileSystemAccessor = fileSystemAccessor;
      this.rootFilePath = pathProvider.RootPath;
    }

    public Task<ICollection<byte>> GetAnimationFileContents(string animationName, string fileName, CancellationToken token)
    {
      // The token only keeps the task from starting if it is already cancelled; a read that is
      // under way is not interrupted. Exceptions other than FileAccessException fault the returned
      // task instead of being logged.
      return Task.Run(() =>
      {
        try
        {
          string[] filePathSegments = { this.rootFilePath, animationName, fileName };

          return this.fileSystemAccessor.ReadFileContents(filePathSegments);
        }
        catch (FileAccessException e)
        {
          this.exceptionLogger.Log(e);

          // Null signals a failed read after logging, so callers must check for it before using
          // the bytes.
          return null;
        }
      }, token);
    }

    public Task<ICollection<byte>> GetEncodedAnimationFileContents(string animationName, string fileName, CancellationToken token)
    {
      return Task.Run(() =>
      {
        try
        {
          string[] filePathSegments = { this.rootFilePath, animationName, fileName };

          // The path is built the same way as in the raw read; only the accessor call differs.
          return this.fileSystemAccessor.ReadFileContentsEncoded(filePathSegments);
        }
        catch (FileAccessException e)
        {
          this.exceptionLogger.Log(e);

          return null;
        }
      }, token);
    }

    public Task<DateTime?> GetAnimationFilesLastModifiedTime(string animationName, CancellationToken token)
    {
      return Task.Run(() =>
      {
        DateTime? latestModifiedDate = null;
        var filesInDirectory = this.GetAnimationFiles(animationName);
        // Null is returned both when the listing failed and when the folder has no files, so
        // callers cannot tell these cases apart.
        if (filesInDirectory == null || !filesInDirectory.Any())
        {
          return null;
        }

        foreach (var file in filesInDirectory)
        {
          var fileModificationDate = this.GetFileLastModified(file);
          // A file whose time could not be read is skipped rather than ending the scan.
          if (fileModificationDate != null)
          {
            var modificationDate = fileModificationDate.GetValueOrDefault();
            // Keeps the running maximum. For times 10:00, 12:00 and 11:00, the result becomes
            // 10:00, then 12:00, and 11:00 is skipped; an equal time also leaves the result
            // unchanged.
            if (latestModifiedDate != null && modificationDate <= latestModifiedDate.GetValueOrDefault())
            {
              continue;
            }

            latestModifiedDate = modificationDate;
          }
        }

        // Still null here if no file's time could be read.
        return latestModifiedDate;
      }, token);
    }

    public Task<ICollection<string>> GetUploadedFilesForAnimation(string animationName, string fileTypes, CancellationToken token)
    {
      return Task.Run(() =>
      {
        try
        {
          var fileNamesInDirectory = this.fileSystemAccessor.GetFileNamesInDirectory(new[] { this.rootFilePath, animationName });
          // fileTypes is compared exactly and case-sensitively; any value other than json or
          // image, including null, returns every file name unfiltered.
          if (fileTypes == "json")
          {
            fileNamesInDirectory = fileNamesInDirectory.Where(fileName => fileName.EndsWith(".json", StringComparison.CurrentCultureIgnoreCase)).ToArray();
          }
          else if (fileTypes == "image")
          {
            // Extensions are compared case-insensitively, so photo.PNG matches, but a name ending
            // in .tiff does not.
            string[] imageTypes = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };
            fileNamesInDirectory =
              fileNamesInDirectory.Where(
                fileName => imageTypes.Any(fileExtension => fileName.EndsWith(fileExtension, StringComparison.CurrentCultureIgnoreCase)))
                .ToArray();
          }

          return fileNamesInDirectory;
        }
        catch (FileAccessException e)
        {
          this.exceptionLogger.Log(e);

          return null;
        }
      }, token);
    }

    private ICollection<string> GetAnimationFiles(string animationName)
    {
      try
      {
        // Unlike GetUploadedFilesForAnimation, this asks for full paths, which GetFileLastModified
        // then passes on as its filePath argument.
        return this.fileSystemAccessor.GetFilePathsInDirectory(new[] { this.rootFilePath, animationName });
      }
      catch (FileAccessException e)
      {
        this.exceptionLogger.Log(e);
        return null;
      }
    }

    private DateTime? GetFileLastModified(string filePath)
    {
      try
      {
        return this.fileSystemAccessor.GetLastModification(filePath);
      }
      catch (FileAccessException e)
      {
        this.exceptionLogger.Log(e);
        return null;
      }
    }
  }
}
