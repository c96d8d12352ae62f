/*
 * Declares async reads of an animation's stored files: raw bytes, encoded bytes, and file names
 * filtered by a type string.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Reliable.BusinessDomains.Animations.FileAccess
{
  public interface IAnimationFileReader
  {
    Task<ICollection<byte>> GetAnimationFileContents(string animationName, string fileName, CancellationToken token);

    Task<ICollection<byte>> GetEncodedAnimationFileContents(string animationName, string fileName, CancellationToken token);

    /// <summary>
    /// Callers in this code pass "json", "image" or "all" as fileTypes.
    /// </summary>
    Task<ICollection<string>> GetUploadedFilesForAnimation(string animationName, string fileTypes, CancellationToken token);
  }
}
