/*
 * Declares an async query for when an animation's stored files last changed, as a nullable time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Reliable.BusinessDomains.Animations.AnimationDetails
{
  public interface IAnimationModificationDetailsProvider
  {
    Task<DateTime?> GetAnimationFilesLastModifiedTime(string animationName, CancellationToken token);
  }
}
