/*
 * Lists uploaded animations by returning the names of the subfolders directly under the animation
 * root, sorted by name. The listing runs on a thread-pool task; a FileAccessException is logged
 * and yields null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Reliable.BusinessDomains.Animations;
using Reliable.BusinessDomains.Animations.Upload;
using Reliable.CrossCuttingServices.FileSystemUtilities;

namespace Reliable.DataPersistence.Animations.UploadedAnimations
{
  public class AnimationListProvider : IAnimationListProvider
  {
    private readonly IExceptionLogger exceptionLogger;
    private readonly IFileSystemReader fileSystemAccessor;
    private readonly string rootFilePath;

    public AnimationListProvider(
      IExceptionLogger exceptionLogger,
      IFileSystemReader fileSystemAccessor,
      IAnimationPathProvider pathProvider)
    {
      this.exceptionLogger = exceptionLogger;
      this.fileSystemAccessor = fileSystemAccessor;
      this.rootFilePath = pathProvider.RootPath;
    }

    public Task<ICollection<string>> GetUploadedAnimations(CancellationToken token)
    {
      return Task.Run(() =>
      {
        try
        {
          // OrderBy uses the default string comparer, which is culture-sensitive. ToArray builds
          // the sorted result inside the try, so errors that only surface during enumeration are
          // still caught here.
          ICollection<string> subdirectories = fileSystemAccessor.GetSubdirectoryNames(this.rootFilePath)
            .OrderBy(directoryName => directoryName)
            .ToArray();

          return subdirectories;
        }
        catch (FileAccessException e)
        {
          this.exceptionLogger.Log(e);

          // Null marks a failed listing, which is distinct from the empty array returned when the
          // root has no subfolders.
          return null;
        }
      }, token);
    }
  }
}
