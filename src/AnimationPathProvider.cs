/*
 * Holds one root folder path, fixed at construction, from which the animation reader, writer and
 * list provider build their paths.
 */
namespace Reliable.DataPersistence.Animations
{
  public interface IAnimationPathProvider
  {
    string RootPath { get; }
  }

  public class AnimationPathProvider : IAnimationPathProvider
  {
    public AnimationPathProvider(string rootPath)
    {
      this.RootPath = rootPath;
    }

    public string RootPath { get; }
  }
}
