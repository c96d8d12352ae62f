/*
 * Declares async writes of a whole animation, or of one extra file into an animation, each
 * answering success as a bool.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Reliable.BusinessDomains.Animations.Extraction;

namespace Reliable.BusinessDomains.Animations.Upload
{
  public interface IAnimationFileWriter
  {
    Task<bool> AddFileToAnimation(string animationName, string fileName, ICollection<byte> fileContents, CancellationToken token);

    Task<bool> WriteAnimation(IRCAnimation animation, CancellationToken token);
  }
}
