using System.IO;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;

namespace garriTra.Models;

public class NativeFolder : INativeFolder
{
    public object Exists(Message config)
    {
        return NativeHelper.Try<FolderConfig, FolderExistConfig>(config, async (arg) =>
            await Task.FromResult(new FolderExistConfig(Directory.Exists(arg.Folder))));
    }

    public object Create(Message config)
    {
        return NativeHelper.Try<FolderConfig>(config, CreateFolder);
        async Task CreateFolder(FolderConfig a)
        {
            // Missing parent folders are created too; an existing folder is left as it is.
            Directory.CreateDirectory(a.Folder);
            await Task.FromResult<int>(0);
        }
    }

    public object GetFiles(Message config)
    {
        return NativeHelper.Try<FolderConfig, FolderFilesConfig>(config, async (arg) =>
        {
            // Only the folder's own files, full paths; an empty pattern means all files.
            var files = Directory.GetFiles(arg.Folder, string.IsNullOrEmpty(arg.Pattern) ? "*" : arg.Pattern);
            return await Task.FromResult(new FolderFilesConfig(arg.Folder, files));
        });
    }

    public object Delete(Message config)
    {
        return NativeHelper.Try<FolderConfig>(config, DeleteFolder);
        async Task DeleteFolder(FolderConfig a)
        {
            // Deletes the folder with everything in it.
            Directory.Delete(a.Folder, true);
            await Task.FromResult<int>(0);
        }
    }

    public record FolderConfig(string Folder, string Pattern = null);

    public record FolderExistConfig(bool Exists = false);

    public record FolderFilesConfig(string Folder, string[] Files);
}
