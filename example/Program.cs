// Runs every job of the library; its logger and IRCAnimation stand for the caller's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Reliable.BusinessDomains.Animations;
using Reliable.BusinessDomains.Animations.Extraction;
using Reliable.CrossCuttingServices.FileSystemUtilities;
using Reliable.DataPersistence.Animations;
using Reliable.DataPersistence.Animations.UploadedAnimations;

var token = CancellationToken.None;
var logger = new ErrorLogger();
var accessor = new FileSystemAccessor();
// args[0] is the storage root, args[1] the animation name, args[2] the thumbnail file; later
// arguments are files or folders to add.
var paths = new AnimationPathProvider(args[0]);
var writer = new AnimationFileWriter(logger, accessor, paths);
var reader = new AnimationFileReader(logger, accessor, paths);
var name = args[1];
// Existing folders become empty folder entries keyed by their last name component; trimming the
// trailing separator keeps "frames/" from giving an empty name. Duplicate folder names make
// ToDictionary throw.
var folders = args.Skip(3).Where(Directory.Exists)
  .ToDictionary(folder => Path.GetFileName(Path.TrimEndingDirectorySeparator(folder)), folder => (ICollection<byte>)null);

Console.WriteLine($"write: {await writer.WriteAnimation(new Animation(name, File.ReadAllBytes(args[2]), folders), token)}");
// Existing files are added one by one, after the animation itself has been written.
foreach (var file in args.Skip(3).Where(File.Exists))
{
  var fileName = Path.GetFileName(file);
  Console.WriteLine($"add {fileName}: {await writer.AddFileToAnimation(name, fileName, File.ReadAllBytes(file), token)}");
}

Console.WriteLine($"animations: {Show(await new AnimationListProvider(logger, accessor, paths).GetUploadedAnimations(token))}");
foreach (var filter in new[] { "json", "image", "all" })
{
  Console.WriteLine($"{filter} files: {Show(await reader.GetUploadedFilesForAnimation(name, filter, token))}");
}

// A failed listing answers null, and the empty array keeps the loop from throwing.
foreach (var file in await reader.GetUploadedFilesForAnimation(name, "all", token) ?? Array.Empty<string>())
{
  var contents = await reader.GetAnimationFileContents(name, file, token);
  var encoded = await reader.GetEncodedAnimationFileContents(name, file, token);
  // Null contents or encoding from a failed read print as "none".
  Console.WriteLine($"{file}: {contents?.Count.ToString() ?? "none"} bytes, {(encoded == null ? "none" : Encoding.ASCII.GetString(encoded.ToArray()))}");
}

Console.WriteLine($"last modified: {(await reader.GetAnimationFilesLastModifiedTime(name, token))?.ToString("o") ?? "none"}");

// Prints null from a failed call as "none", otherwise the names joined with commas.
static string Show(ICollection<string> names)
{
  return names == null ? "none" : string.Join(", ", names);
}

public record Animation(string AnimationName, ICollection<byte> Thumbnail, IDictionary<string, ICollection<byte>> AnimationFiles) : IRCAnimation;

/// <summary>
/// Writes only each exception's message to standard error.
/// </summary>
public class ErrorLogger : IExceptionLogger
{
  public void Log(Exception exception)
  {
    Console.Error.WriteLine(exception.Message);
  }
}
