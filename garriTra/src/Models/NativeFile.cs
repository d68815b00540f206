/*
 * Exposes file checks, reads, writes and deletes to message-based callers, with file contents
 * carried as base64 text in FileConfig.Data. Each method hands the incoming Message and a delegate
 * to NativeHelper.Try, whose type arguments name the input record and, where there is one, the
 * result record.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;

namespace garriTra.Models;

public class NativeFile : INativeFile
{
    public object Exists(Message config)
    {
        return NativeHelper.Try<FileConfig, FileExistConfig>(config, async (arg) =>
        {
            string text = arg.File;
            bool Exists = File.Exists(text);
            FileExistConfig fileExistConfig = new FileExistConfig(Exists);
            return await Task.FromResult<FileExistConfig>(fileExistConfig);
        });
    }

    public object Write(Message config)
    {
        return NativeHelper.Try<FileConfig>(config, WriteFile);
        async Task WriteFile(FileConfig a)
        {
            string text = a.File;
            // Invalid base64 makes FromBase64String throw before the file is opened, so an
            // existing file is left untouched.
            byte[] bytes = Convert.FromBase64String(a.Data);
            File.WriteAllBytes(text, bytes);
            await Task.FromResult<int>(0);
        }
    }

    public object Read(Message config)
    {
        return NativeHelper.Try<FileConfig, FileConfig>(config, async (arg) =>
        {
            string file = arg.File;
            string data = arg.Data;
            // A missing file is not an error: the caller's Data comes back unchanged, so ("a.txt",
            // "") returns ("a.txt", "").
            if (File.Exists(file))
            {
                data = Convert.ToBase64String(File.ReadAllBytes(file));
            }
            FileConfig fileConfig = new FileConfig(file, data);
            return await Task.FromResult<FileConfig>(fileConfig);
        });
    }

    public object Delete(Message config)
    {
        return NativeHelper.Try<FileConfig>(config, DeleteFile);
        async Task DeleteFile(FileConfig a)
        {
            string text = a.File;
            // File.Delete does not throw when the file does not exist.
            File.Delete(text);
            await Task.FromResult<int>(0);
        }
    }

    public record FileConfig(string File, string Data);

    public record FileExistConfig(bool Exists = false);
}
