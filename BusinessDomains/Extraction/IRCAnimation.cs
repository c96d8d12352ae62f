using System.Collections.Generic;

namespace Reliable.BusinessDomains.Animations.Extraction
{
  public interface IRCAnimation
  {
    string AnimationName { get; }

    ICollection<byte> Thumbnail { get; }

    // Key: a file or folder name inside the animation's folder; value: the file's bytes, null for a folder.
    IDictionary<string, ICollection<byte>> AnimationFiles { get; }
  }
}
