/*
 * Tests the storage writer, reader and lister against a real temporary folder through
 * FileSystemAccessor. Each test instance gets a fresh folder, which Dispose deletes with
 * everything in it. All classes under test share one recording logger, so a test can count the
 * exceptions they logged. The WriteFile helper builds fixture files directly on disk without going
 * through the classes under test, so each check reads back what the code wrote or feeds the code
 * files it did not write itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Reliable.CrossCuttingServices.FileSystemUtilities;
using Reliable.DataPersistence.Animations.UploadedAnimations;
using Xunit;

namespace Reliable.DataPersistence.Animations.Tests
{
  public class AnimationStorageTests : IDisposable
  {
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own temporary root.
    /// </summary>
    private readonly string rootPath = Directory.CreateTempSubdirectory().FullName;
    private readonly RecordingExceptionLogger logger = new RecordingExceptionLogger();
    private readonly FileSystemAccessor fileSystemAccessor = new FileSystemAccessor();

    public void Dispose()
    {
      Directory.Delete(this.rootPath, true);
    }

    [Fact]
    public async Task WriteAnimation_WritesThumbnailFilesAndEmptyFolders()
    {
      // A null value stands for a folder, which must be created empty.
      var files = new Dictionary<string, ICollection<byte>> { { "walk.json", new byte[] { 3 } }, { "frames", null } };
      var animation = new TestAnimation("walk", new byte[] { 1, 2 }, files);

      Assert.True(await this.Writer(this.rootPath).WriteAnimation(animation, default));

      var folder = Path.Combine(this.rootPath, "walk");
      // The thumbnail is stored under the fixed name _thumbnail.png inside the animation's folder.
      Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(folder, "_thumbnail.png")));
      Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(Path.Combine(folder, "walk.json")));
      Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(folder, "frames")));
    }

    [Fact]
    public async Task AddFileToAnimation_PutsFileInExistingAnimationFolder()
    {
      // The thumbnail file only serves to create the animation folder beforehand.
      this.WriteFile("walk", "_thumbnail.png");

      Assert.True(await this.Writer(this.rootPath).AddFileToAnimation("walk", "extra.png", new byte[] { 7 }, default));

      Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(this.rootPath, "walk", "extra.png")));
    }

    [Fact]
    public async Task GetUploadedAnimations_GivesRootFolderNamesSorted()
    {
      this.WriteFile("run", "a.json");
      this.WriteFile("jump", "a.json");
      // A file lying directly in the root must not be listed, since only folders count as
      // animations; jump before run shows the result is sorted.
      this.WriteFile(string.Empty, "loose.json");

      Assert.Equal(new[] { "jump", "run" }, await this.Lister(this.rootPath).GetUploadedAnimations(default));
    }

    [Fact]
    public async Task GetUploadedFilesForAnimation_FiltersByFileType()
    {
      // Mixed-case extensions check that type matching ignores case; g.txt should match only
      // "all".
      foreach (var name in new[] { "a.JSON", "b.png", "c.Jpg", "d.jpeg", "e.gif", "f.BMP", "g.txt" })
      {
        this.WriteFile("walk", name);
      }

      var reader = this.Reader();
      var images = await reader.GetUploadedFilesForAnimation("walk", "image", default);

      Assert.Equal(new[] { "a.JSON" }, await reader.GetUploadedFilesForAnimation("walk", "json", default));
      // The order of the image listing is not asserted, so it is sorted before comparing.
      Assert.Equal(new[] { "b.png", "c.Jpg", "d.jpeg", "e.gif", "f.BMP" }, images.OrderBy(name => name));
      Assert.Equal(7, (await reader.GetUploadedFilesForAnimation("walk", "all", default)).Count);
    }

    [Fact]
    public async Task GetAnimationFileContents_GivesFileBytes()
    {
      // Byte values up to 255 must come back unchanged, with no text conversion.
      this.WriteFile("walk", "walk.json", 0, 200, 255);

      Assert.Equal(new byte[] { 0, 200, 255 }, await this.Reader().GetAnimationFileContents("walk", "walk.json", default));
    }

    [Fact]
    public async Task GetEncodedAnimationFileContents_GivesBase64OfFileBytes()
    {
      this.WriteFile("walk", "walk.png", 0, 200, 255, 9);

      var encoded = await this.Reader().GetEncodedAnimationFileContents("walk", "walk.png", default);

      // The expected text is the Base64 form of the four written bytes, read back as ASCII.
      Assert.Equal("AMj/CQ==", Encoding.ASCII.GetString(encoded.ToArray()));
    }

    [Fact]
    public async Task GetAnimationFilesLastModifiedTime_GivesLatestWriteTime()
    {
      var latest = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
      // The newest write time goes to the middle file, so taking simply the first or last file
      // would fail the check.
      File.SetLastWriteTimeUtc(this.WriteFile("walk", "a.json"), latest.AddDays(-2));
      File.SetLastWriteTimeUtc(this.WriteFile("walk", "b.png"), latest);
      File.SetLastWriteTimeUtc(this.WriteFile("walk", "c.png"), latest.AddDays(-1));

      Assert.Equal(latest, await this.Reader().GetAnimationFilesLastModifiedTime("walk", default));
    }

    [Fact]
    public async Task FileSystemFailures_AreLoggedAndAnswerNullOrFalse()
    {
      var reader = this.Reader();
      // Every call targets a missing folder, so each must log and return null rather than throw.
      Assert.Null(await reader.GetAnimationFileContents("missing", "a.json", default));
      Assert.Null(await reader.GetEncodedAnimationFileContents("missing", "a.json", default));
      Assert.Null(await reader.GetUploadedFilesForAnimation("missing", "json", default));
      Assert.Null(await reader.GetAnimationFilesLastModifiedTime("missing", default));
      Assert.Null(await this.Lister(Path.Combine(this.rootPath, "missing")).GetUploadedAnimations(default));

      // The writer's root is a plain file, so creating any folder beneath it fails.
      var writer = this.Writer(this.WriteFile(string.Empty, "root-file"));
      Assert.False(await writer.WriteAnimation(new TestAnimation("walk", new byte[] { 1 }, null), default));
      Assert.False(await writer.AddFileToAnimation("walk", "a.json", new byte[] { 1 }, default));

      // The seven failing calls above must each log exactly one FileAccessException.
      Assert.Equal(7, this.logger.Logged.Count);
      Assert.All(this.logger.Logged, exception => Assert.IsType<FileAccessException>(exception));
    }

    private AnimationFileWriter Writer(string root)
    {
      return new AnimationFileWriter(this.logger, this.fileSystemAccessor, new AnimationPathProvider(root));
    }

    private AnimationFileReader Reader()
    {
      return new AnimationFileReader(this.logger, this.fileSystemAccessor, new AnimationPathProvider(this.rootPath));
    }

    private AnimationListProvider Lister(string root)
    {
      return new AnimationListProvider(this.logger, this.fileSystemAccessor, new AnimationPathProvider(root));
    }

    /// <summary>
    /// Writes a fixture file directly with System.IO and returns its full path; an empty animation
    /// name puts it straight into the root.
    /// </summary>
    private string WriteFile(string animationName, string fileName, params byte[] contents)
    {
      var path = Path.Combine(this.rootPath, animationName, fileName);
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllBytes(path, contents);
      return path;
    }
  }
}
