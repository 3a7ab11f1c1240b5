// Stand-in for PCLStorage: folders and files of the app's local storage, kept on the machine's file system.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }
    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }
    public enum FileAccess { Read, ReadAndWrite }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        class DiskFileSystem : IFileSystem
        {
            public IFolder LocalStorage
            {
                get
                {
                    var root = System.Environment.GetEnvironmentVariable("ZENBENO_DATA");
                    if (string.IsNullOrEmpty(root))
                        root = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ZenbeNo");
                    Directory.CreateDirectory(root);
                    return new DiskFolder(root);
                }
            }
        }

        public static IFileSystem Current { get; } = new DiskFileSystem();
    }

    class DiskFile : IFile
    {
        public DiskFile(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            Stream stream = fileAccess == FileAccess.Read ? File.OpenRead(Path) : File.Open(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            return Task.FromResult(stream);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    class DiskFolder : IFolder
    {
        public DiskFolder(string path) { Path = path; }
        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        string Target(string name, CreationCollisionOption option, bool exists)
        {
            var target = System.IO.Path.Combine(Path, name);
            if (option == CreationCollisionOption.FailIfExists && exists)
                throw new IOException(name + " already exists");
            if (option == CreationCollisionOption.GenerateUniqueName)
            {
                var n = 2;
                while (File.Exists(target) || Directory.Exists(target))
                    target = System.IO.Path.Combine(Path, System.IO.Path.GetFileNameWithoutExtension(name) + " (" + n++ + ")" + System.IO.Path.GetExtension(name));
            }
            return target;
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var target = Target(desiredName, option, File.Exists(System.IO.Path.Combine(Path, desiredName)));
            if (option != CreationCollisionOption.OpenIfExists || !File.Exists(target))
                File.WriteAllBytes(target, new byte[0]);
            return Task.FromResult<IFile>(new DiskFile(target));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var target = System.IO.Path.Combine(Path, name);
            if (!File.Exists(target))
                throw new FileNotFoundException(name);
            return Task.FromResult<IFile>(new DiskFile(target));
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).Select(f => (IFile)new DiskFile(f)).ToList());
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var target = Target(desiredName, option, Directory.Exists(System.IO.Path.Combine(Path, desiredName)));
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(target))
                Directory.Delete(target, true);
            Directory.CreateDirectory(target);
            return Task.FromResult<IFolder>(new DiskFolder(target));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
        {
            var target = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(target))
                throw new DirectoryNotFoundException(name);
            return Task.FromResult<IFolder>(new DiskFolder(target));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var target = System.IO.Path.Combine(Path, name);
            var result = File.Exists(target) ? ExistenceCheckResult.FileExists : Directory.Exists(target) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            Directory.Delete(Path, true);
            return Task.CompletedTask;
        }
    }
}
