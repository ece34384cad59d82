/*
 * Tests Color and Color32 With helpers, the player palette, the mouse-based platform check, and
 * the local file and directory utilities. xUnit creates a new class instance per test, so each
 * test gets its own fresh temporary folder, deleted recursively with its contents by Dispose. File
 * and directory results are read through Result straight after each call, relying on these local
 * operations having completed by then.
 */
using System;
using System.Text;
using Fennelia.Utilities;
using UnityEngine;
using Xunit;
using Path = System.IO.Path;

public class PlatformTests : IDisposable
{
    private readonly string _folder = System.IO.Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => System.IO.Directory.Delete(_folder, true);

    [Fact]
    public void J22_WithReplacesOnlyTheGivenChannels()
    {
        // Unnamed channels are kept; the three-argument Color has alpha 1, which With replaces by
        // 0.5.
        Assert.Equal(new Color(0.1f, 0.9f, 0.3f, 0.5f), new Color(0.1f, 0.2f, 0.3f).With(g: 0.9f, a: 0.5f));
        Assert.Equal(new Color32(9, 2, 3, 4), new Color32(1, 2, 3, 4).With(r: 9));
    }

    [Fact]
    public void J22_PaletteColoursAndNamesMatchByIndex()
    {
        Assert.Equal(ColorUtilities.NumColors, ColorUtilities.PlayerColors.Length);
        Assert.Equal(ColorUtilities.NumColors, ColorUtilities.PlayerColorsNames.Length);
        // Colours and names share indices, so index 1 is Red in both arrays.
        Assert.Equal("Red", ColorUtilities.PlayerColorsNames[1]);
        Assert.Equal(new Color(1.0f, 0.5f, 0.5f), ColorUtilities.PlayerColors[1]);
    }

    [Fact]
    public void J23_OnlyUnlistedPlatformsAreMouseBased()
    {
        // Every value defined in RuntimePlatform counts as not mouse based.
        foreach (var platform in Enum.GetValues<RuntimePlatform>())
        {
            Assert.False(ApplicationUtilities.IsMouseBasedPlatform(platform));
        }
        // Any value that the check does not list, such as a desktop player.
        Assert.True(ApplicationUtilities.IsMouseBasedPlatform((RuntimePlatform)100));
    }

    [Fact]
    public void J24_LocalFilesAreWrittenReadAndDeleted()
    {
        IFileUtility files = new LocalFileUtility();
        var path = Path.Combine(_folder, "settings.txt");

        Assert.False(files.Exists(path).Result);
        Assert.True(files.Write(path, "hello").Result);
        Assert.True(files.Exists(path).Result);
        Assert.Equal("hello", files.LoadContents(path).Result);
        // The bytes read back are the UTF-8 encoding of the written text.
        Assert.Equal(Encoding.UTF8.GetBytes("hello"), files.LoadBytes(path).Result);
        Assert.True(files.WriteBytes(path, new byte[] { 1, 2, 3 }).Result);
        // WriteBytes replaces the earlier text, so the file is now three bytes long.
        Assert.Equal(3, files.GetFileInfo(path).Result.Length);
        Assert.True(files.Delete(path).Result);
        Assert.False(files.Exists(path).Result);
    }

    [Fact]
    public void J24_MissingFilesThrowOnLoadAndFailOnDelete()
    {
        IFileUtility files = new LocalFileUtility();
        var missing = Path.Combine(_folder, "missing.txt");

        // Loading a missing file throws at the call instead of returning a failed result.
        Assert.Throws<InvalidOperationException>(() => files.LoadContents(missing));
        Assert.Throws<InvalidOperationException>(() => files.LoadBytes(missing));
        var (_, error) = ConsoleCapture.Run(() =>
        {
            Assert.False(files.Delete(missing).Result);
            // The parent path is a missing file, so both writes fail with false and log an error
            // naming the target.
            Assert.False(files.Write(Path.Combine(missing, "in-a-file.txt"), "x").Result);
            Assert.False(files.WriteBytes(Path.Combine(missing, "in-a-file.bin"), new byte[1]).Result);
        });
        Assert.Contains($"{missing} does not exist. Cannot delete", error);
        Assert.Contains("in-a-file.bin", error);
    }

    [Fact]
    public void J25_LocalDirectoriesAreCreatedAndListed()
    {
        IDirectoryUtility directories = new LocalDirectoryUtility();
        var nested = Path.Combine(_folder, "a", "b");

        Assert.False(directories.Exists(nested).Result);
        Assert.True(directories.Create(nested).Result);
        // Creating a directory that already exists still succeeds, and intermediate folders are
        // created along the way.
        Assert.True(directories.Create(nested).Result);
        Assert.True(directories.Exists(nested).Result);
        System.IO.File.WriteAllText(Path.Combine(nested, "x.txt"), "");
        // GetFiles returns full paths matching the pattern.
        Assert.Equal(new[] { Path.Combine(nested, "x.txt") }, directories.GetFiles(nested, "*.txt").Result);
        Assert.Single(directories.GetFiles(_folder, "*", System.IO.SearchOption.AllDirectories).Result);
        // Listing a missing directory throws at the call.
        Assert.Throws<InvalidOperationException>(() => directories.GetFiles(Path.Combine(_folder, "missing"), "*"));
    }
}
