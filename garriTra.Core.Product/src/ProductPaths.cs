/*
 * Resolves the application's working folders once, in a shared singleton, and creates each on disk
 * if it is missing. The private constructor fills the fixed folders when the instance is built.
 * Initialize must then be called with a version string before DatasFolder is read, because it
 * stays null until then. The data and log folders both sit under the user's roaming application
 * data folder.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace garriTra.Core.Product
{
    public class ProductPaths
    {
        /// <summary>
        /// Built during type initialization, so the constructor's folder creation runs when
        /// Instance is first touched.
        /// </summary>
        public static readonly ProductPaths Instance = new ProductPaths();

        /// <summary>
        /// AppData路径
        /// </summary>
        public string AppDataFolder { get; }

        /// <summary>
        /// 临时文件目录
        /// </summary>
        public string TempFolder { get; }

        /// <summary>
        /// 数据文件目录
        /// </summary>
        public string DatasFolder { get; private set; }

        /// <summary>
        /// 桌面目录
        /// </summary>
        public string DesktopFolder { get; }

        /// <summary>
        /// 应用域目录
        /// </summary>
        public string DomainFolder { get; }

        /// <summary>
        /// 插件目录
        /// </summary>
        public string PluginsFolder { get; }

     

        /// <summary>
        /// 日志路径
        /// </summary>
        public string LogsFolder { get; set; }
        public void Initialize(string version)
        {
            // For version "2.0.4" this yields ApplicationData\lorneRix\lorneRix Tools\Datas\2.0.4,
            // which keeps each version's data apart.
            DatasFolder = Path.Combine(AppDataFolder, "lorneRix", "lorneRix Tools", "Datas", version);
            CreateFolderIsNotExist(DatasFolder);
        }
       

        private ProductPaths()
        {
            DomainFolder = AppDomain.CurrentDomain.BaseDirectory;
            DesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            TempFolder = Path.Combine(Path.GetTempPath(), "lorneRix Tools");
            CreateFolderIsNotExist(TempFolder);

            PluginsFolder = Path.Combine(DomainFolder, "Plugins");
            CreateFolderIsNotExist(PluginsFolder);

            // AppDataFolder has to be assigned before LogsFolder, because LogsFolder is combined
            // from it.
            AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            LogsFolder = Path.Combine(AppDataFolder, $@"{ProductInfos.ProductPublisher}\{ProductInfos.ProductName}\Logs");
            CreateFolderIsNotExist(LogsFolder);
        }

        private void CreateFolderIsNotExist(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}
