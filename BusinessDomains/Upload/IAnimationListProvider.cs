/*
 * Declares an async query for the names of the uploaded animations.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Reliable.BusinessDomains.Animations.Upload
{
  public interface IAnimationListProvider
  {
    Task<ICollection<string>> GetUploadedAnimations(CancellationToken token);
  }
}
