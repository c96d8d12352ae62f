/*
 * Writes animation content into a per-animation subfolder of the root path, either as a single
 * file on request or as a whole animation made of a thumbnail plus its file entries. The work runs
 * on a thread-pool task, and a FileAccessException is logged and turned into a false result
 * instead of propagating.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Reliable.BusinessDomains.Animations;
using Reliable.BusinessDomains.Animations.Extraction;
using Reliable.BusinessDomains.Animations.Upload;
using Reliable.CrossCuttingServices.FileSystemUtilities;

namespace Reliable.DataPersistence.Animations
{
  public class AnimationFileWriter : IAnimationFileWriter
  {
    private readonly IExceptionLogger exceptionLogger;
    private readonly IFileSystemWriter fileSystemAccessor;
    private readonly string rootFilePath;

    /// <summary>
    /// This is the fixed name under which WriteAnimation stores every animation's thumbnail inside
    /// its folder.
    /// </summary>
    private const string ThumbnailImageName = "_thumbnail.png";

    public AnimationFileWriter(
      IExceptionLogger exceptionLogger,
      IFileSystemWriter fileSystemAccessor,
      IAnimationPathProvider pathProvider)
    {
      this.exceptionLogger = exceptionLogger;
      this.fileSystemAccessor = fileSystemAccessor;
      this.rootFilePath = pathProvider.RootPath;
    }

    public Task<bool> AddFileToAnimation(
      string animationName,
      string fileName,
      ICollection<byte> fileContents,
      CancellationToken token)
    {
      return Task.Run(() =>
        {
          try
          {
            var path = GetFilePath(animationName);
            // fileName is passed as its own argument next to the folder segments, so it is placed
            // in the animation's folder.
            this.fileSystemAccessor.WriteFile(path, fileName, fileContents);
            return true;
          }
          catch (FileAccessException e)
          {
            this.exceptionLogger.Log(e);
            return false;
          }
        },
        token);
    }

    public Task<bool> WriteAnimation(IRCAnimation animation, CancellationToken token)
    {
      return Task.Run(() =>
        {
          try
          {
            var path = this.GetFilePath(animation.AnimationName);
            // The thumbnail is written before the entries, so if a later entry fails it is already
            // stored; nothing written earlier in this call is removed when a failure occurs.
            this.fileSystemAccessor.WriteFile(path, AnimationFileWriter.ThumbnailImageName, animation.Thumbnail);
            foreach (var animationFile in animation.AnimationFiles)
            {
              // A null value marks a folder entry: the key names a directory to create instead of
              // a file to write.
              if (animationFile.Value == null)
              {
                this.fileSystemAccessor.CreateDirectory(path, animationFile.Key);
              }
              else
              {
                this.fileSystemAccessor.WriteFile(path, animationFile.Key, animationFile.Value);
              }
            }

            return true;
          }
          catch (FileAccessException e)
          {
            this.exceptionLogger.Log(e);
            return false;
          }
        },
        token);
    }

    /// <summary>
    /// Returns the two segments, the root first and then the animation name, as a new list on each
    /// call.
    /// </summary>
    private ICollection<string> GetFilePath(string animationName)
    {
      return new List<string> { this.rootFilePath, animationName };
    }
  }
}
