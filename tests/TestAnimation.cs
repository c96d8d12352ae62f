/*
 * A minimal record implementing IRCAnimation, so tests can build animations from a name, thumbnail
 * bytes and a file dictionary.
 */
using System.Collections.Generic;
using Reliable.BusinessDomains.Animations.Extraction;

namespace Reliable.DataPersistence.Animations.Tests
{
  public record TestAnimation(string AnimationName, ICollection<byte> Thumbnail, IDictionary<string, ICollection<byte>> AnimationFiles)
    : IRCAnimation;
}
