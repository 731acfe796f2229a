/*
 * Runs a single-instance WPF launcher that downloads, extracts, updates and starts a game kept in
 * a "game" folder beside the executable. The constructor takes a named mutex, fires server,
 * version and system-info requests without awaiting them, and shows the download or play button
 * depending on whether the shortcut SetDownloadComplete writes after extraction exists.
 * Button_Download fetches game.zip in 1 MiB ranges and passes it to UnzipFile on a worker thread.
 * Button_Play runs CheckForUpdatesAsync, extracts any update, writes registry values through a
 * batch file and starts the game via that shortcut. settings.json carries the installed game
 * version between runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.IO.Compression;
using IWshRuntimeLibrary;
using Newtonsoft.Json;
using System.Security.Principal;
using Dranonix;
using System.Linq;
using System.Threading.Tasks;
using File = System.IO.File;
using System.Windows.Input;
using System.Net.Http;
using System.Threading;
using System.Security.AccessControl;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace Dranonix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static so the mutex object stays referenced for the whole process; if it were collected,
        /// its handle would close and a second launcher could start.
        /// </summary>
        private static Mutex mutex = null;

        public MainWindow()
        {
            // Passing true asks for initial ownership; createdNew comes back false when another
            // process already created a mutex with this name, which is how a second launcher is
            // detected.
            mutex = new Mutex(true, "Dranonix GTA", out bool createdNew);

            if (!createdNew)
            {
                Logger.LogWarning("Launcher already running. Exiting.");
                MessageBox.Show("Лаунчер вже запущено", "Помилка", MessageBoxButton.OK, MessageBoxImage.Error);
                // InitializeComponent was skipped on this path, so no control is touched; Shutdown
                // only queues the exit, hence the return right after it.
                Application.Current.Shutdown();
                return;
            }
            else
            {
                InitializeComponent();
                Logger.LogInfo("Start launcher...");
                // UpdateServers, CheckLauncherVersionAsync and SendSystemInfoAsync are async void
                // and not awaited, so the constructor carries on while their requests run; their
                // results and errors arrive later.
                UpdateServers();  // Оновлення інформації про сервер при запуску лаунчера
                CheckLauncherVersionAsync();  // Перевірка версії лаунчера при запуску
                SendSystemInfoAsync();

                play.Visibility = Visibility.Hidden;

                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string downloadedFilePath = Path.Combine(baseDirectory, "downloaded", "game.zip");
                
                // The unzip button is offered only when an archive from an earlier download is
                // still on disk.
                if (!File.Exists(downloadedFilePath))
                {
                    btn_unzip.Visibility = Visibility.Hidden;
                }

                // Перевірка чи існує лок файл якщо так то гра вже встановлена
                if (File.Exists(Path.Combine(baseDirectory, "game", "Dranonix.lnk")))
                {
                    // The shortcut acts as the install marker: SetDownloadComplete creates it only
                    // after every archive entry was extracted, so a first extraction that fails
                    // leaves the game shown as not installed.
                    Logger.LogInfo("Game is already installed.");

                    play.Visibility = Visibility.Visible;
                    download.Visibility = Visibility.Hidden;

                    text_3.Content = "Приємної гри, з любов'ю Dranonix GTA!";
                    info_text.Content = "Готові до гри!";
                    perc.Content = "100%";
                }
                else
                {
                    Logger.LogInfo("Game is not installed.");
                    play.Visibility = Visibility.Hidden;
                    download.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Fetches launcher info and compares its Version with the literal "1.0.0"; any other
        /// string opens the installer link and shuts the launcher down. A failed request is only
        /// logged, so the launcher keeps running.
        /// </summary>
        public async void CheckLauncherVersionAsync()
        {
            Logger.LogInfo("Send request to get launcher version.");
            ServerOnlineAPI launcherOnlineAPI = new ServerOnlineAPI();

            try
            {
                var launcherInfo = await launcherOnlineAPI.GetLauncherInfoAsync();

                if (launcherInfo.Version == "1.0.0")
                {
                    Logger.LogInfo("Launcher version is up to date.");
                    return;
                }
                else
                {
                    Logger.LogWarning("Launcher is outdated. Prompting user to update.");
                    MessageBox.Show("У вас стара версія лаунчера, оновіть її.", "Автооновлення", MessageBoxButton.OK, MessageBoxImage.Information);

                    // UseShellExecute = true lets the shell open the URL with its registered
                    // handler; with it false, .NET Core and later would try to run the URL as an
                    // executable.
                    ProcessStartInfo launcherProcess = new ProcessStartInfo("https://portal.example/launcher-setup.exe") { UseShellExecute = true };
                    Process.Start(launcherProcess);
                    Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error while checking launcher version: " + ex.Message);
            }
        }

        /// <summary>
        /// Collects local machine details and posts them through LoggingService; the machine name
        /// and OS are written to the local log only after the send succeeded, and a failure is
        /// logged without telling the user.
        /// </summary>
        private async void SendSystemInfoAsync()
        {
            Logger.LogInfo("Collecting system information...");
            SystemInfo systemInfo = SystemInfo.GetSystemInfo();

            var loggingService = new LoggingService();
            try
            {
                await loggingService.LogSystemInfoAsync(systemInfo);
                Logger.LogInfo("CLIENT ID = \"" + systemInfo.MachineName + "\"; CLIENT OS = \"" + systemInfo.OSVersion + "\".");
            }
            catch (Exception ex)
            {
                Logger.LogError("Error while sending system info: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when a newer server game version was found, its archive was fully
        /// downloaded and copied to downloaded/game_update.zip, and settings.json was updated. An
        /// up-to-date version, a non-OK HEAD reply or any exception yields false, after which the
        /// status shows the launch text.
        /// </summary>
        private async Task<bool> CheckForUpdatesAsync()
        {
            Logger.LogInfo("Checking for game updates...");
            string updateUrl = "https://cdn.portal.example/game_update.zip";
            string downloadedFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "downloaded", "game_update.zip");
            string tempFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "downloaded", "temp.zip");

            try
            {
                this.Dispatcher.Invoke(() => info_text.Content = "Перевірка файлів на оновлення...");

                // Load configuration and get version information
                var settings = LoadSettings();
                // Comes from settings.json, or "1.0.0" when that file does not exist.
                string localVersion = settings.VersionGame;
                

                Logger.LogInfo("Local version: " + localVersion);

                // Get server version
                ServerOnlineAPI launcherOnlineAPI = new ServerOnlineAPI();
                // Same endpoint as the launcher version check; only its VersionGame field is used
                // here.
                string serverVersion = (await launcherOnlineAPI.GetLauncherInfoAsync()).VersionGame;
                

                Logger.LogInfo("Server version: " + serverVersion);

                // Compare versions
                if (Version.Parse(serverVersion) > Version.Parse(localVersion))
                {
                    Logger.LogInfo("New game update is available.");
                    // The HEAD reply supplies the total size shown in the progress text; a status
                    // other than 200 skips the download and the method falls through to return
                    // false.
                    HttpWebRequest headRequest = (HttpWebRequest)WebRequest.Create(updateUrl);
                    headRequest.Method = "HEAD";
                    using (var response = (HttpWebResponse)await headRequest.GetResponseAsync())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            long serverFileSize = response.ContentLength;

                            using (WebClient client = new WebClient())
                            {
                                this.Dispatcher.Invoke(() => info_text.Content = "Завантаження оновлення...");
                                // Each progress event refreshes the bar, percentage and size line;
                                // for example 5,242,880 of 20,971,520 bytes shows "25%" and "5.00
                                // МБ / 20.00 МБ".
                                client.DownloadProgressChanged += (s, e) =>
                                {
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        double percentage = e.ProgressPercentage;
                                        progressBar.Value = percentage;
                                        perc.Content = $"{percentage}%";
                                        info_text.Content = "Триває завантаження оновлення...";

                                        double bytesReceivedMB = e.BytesReceived / (1024.0 * 1024.0);
                                        double fileSizeInMB = serverFileSize / (1024.0 * 1024.0);

                                        text_2.Content = $"{bytesReceivedMB:0.00} МБ / {fileSizeInMB:0.00} МБ";
                                        text_3.Content = "";
                                    });
                                };

                                // Downloading into temp.zip first means game_update.zip is only
                                // replaced once a complete file exists.
                                await client.DownloadFileTaskAsync(new Uri(updateUrl), tempFilePath);
                                Logger.LogInfo("Game update downloaded successfully.");
                                

                                if (File.Exists(tempFilePath))
                                {
                                    // Replace old file with the new one
                                    File.Copy(tempFilePath, downloadedFilePath, true);
                                    // The stored version advances here, before Button_Play
                                    // extracts the archive.
                                    settings.VersionGame = serverVersion;
                                    SaveSettings(settings);

                                    // Returning from inside the try still runs the finally block,
                                    // which deletes temp.zip after the copy.
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    Logger.LogInfo("No updates available. Game is up to date.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error during update check: " + ex.Message);
                
                // After any error, including a failed download, the update archive is removed so
                // none is left behind from a failed check.
                if (File.Exists(downloadedFilePath))
                {
                    File.Delete(downloadedFilePath);
                }
            }
            finally
            {
                // temp.zip is removed on every path, success included, since its content has
                // already been copied.
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }
            }
            // Reached on every path that returns false; the true path returns earlier and leaves
            // the status for Button_Play to replace.
            this.Dispatcher.Invoke(() =>
            {
                info_text.Content = "Запуск гри...";
                text_3.Content = "Приємної гри, з любов'ю Dranonix GTA (0_o)!";
            });

            return false;
        }


        /// <summary>
        /// Reads settings.json from the launcher folder; when the file is missing it returns a
        /// default with VersionGame "1.0.0", so any newer server version triggers an update.
        /// </summary>
        internal static Settings LoadSettings()
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");
            if (File.Exists(filePath))
            {
                return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(filePath));
            }
            return new Settings { VersionGame = "1.0.0" }; // default settings
        }
        /// <summary>
        /// Rewrites the whole settings.json as indented JSON, replacing whatever was there.
        /// </summary>
        private static void SaveSettings(Settings settings)
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json");
            string jsonString = JsonConvert.SerializeObject(settings, Formatting.Indented);
            File.WriteAllText(filePath, jsonString);
        }
        /// <summary>
        /// True only when the process token is in the Administrators role; under UAC a non-elevated
        /// process reports false. Any exception also yields false, so Button_Play then writes only
        /// the per-user registry values.
        /// </summary>
        private static bool IsAdministrator()
        {
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            { 
                return false;
            }
        }

        /// <summary>
        /// Fills the server labels from launcher info: the server with Id "1" sets the "online of
        /// max" label, and the total label is the sum of OnlinePlayers across all servers. With
        /// servers at 40, 12 and 8 players the total reads 60. If no server has Id "1", neither
        /// label changes.
        /// </summary>
        private async void UpdateServers()
        {
            Logger.LogInfo("Requesting server information...");

            try
            {
                ServerOnlineAPI launcherOnlineAPI = new ServerOnlineAPI();
                var launcherInfo = await launcherOnlineAPI.GetLauncherInfoAsync();
                foreach (var srv in launcherInfo.Servers)
                {
                    if (srv.Id == "1")
                    {
                        server1Players.Content = $"{srv.OnlinePlayers} з {srv.MaxPlayers}";
                        serverAllPlayers.Content = launcherInfo.Servers.Sum(s => s.OnlinePlayers);
                    }
                }
                
                Logger.LogInfo("Successfully retrieved server information.");
            }
            catch (Exception ex)
            {
                Logger.LogError("Error retrieving server information: " + ex.Message);
                // Unlike the version and system-info checks, a failure here is shown to the user.
                MessageBox.Show("Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Environment.Exit ends the process at once, skipping the normal WPF shutdown sequence.
        /// </summary>
        private void Button_Close(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("Launcher closed by user.");
            Environment.Exit(0);
        }

        private void Button_Svernut(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("Launcher minimized by user.");
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Downloads the full game archive to downloaded/game.zip and, on success, extracts it into
        /// the game folder on a worker thread. The button stays disabled afterwards and is
        /// re-enabled only when the size request or download fails.
        /// </summary>
        private async void Button_Download(object eventSender, RoutedEventArgs e)
        {
            double fileSizeInMB = 0;
            Logger.LogInfo("User started downloading the game.");

            string downloadFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "downloaded");
            string folderGame = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game");

            if (!Directory.Exists(downloadFolder))
            {
                Directory.CreateDirectory(downloadFolder);
            }

            string archivePath = Path.Combine(downloadFolder, "game.zip");
            string downloadUrl = "https://cdn.portal.example/game.zip";

            try
            {
                HttpWebRequest sizeRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
                sizeRequest.Method = "HEAD";
                var sizeResponse = (HttpWebResponse)await sizeRequest.GetResponseAsync();

                long fileSize = sizeResponse.ContentLength;
                // Converted to MiB for the progress text, e.g. 524,288,000 bytes gives 500.00.
                fileSizeInMB = Convert.ToDouble(fileSize) / 1048576.0;
                sizeResponse.Close();

                // Disabling here stops a second click from starting a parallel download into the
                // same file.
                download.IsEnabled = false;
                long bytesDownloaded = 0;
                int chunkSize = 1024 * 1024;
                byte[] buffer = new byte[chunkSize];

                // FileMode.Create truncates any existing game.zip, so each run starts from byte 0
                // rather than resuming.
                using (var outputFileStream = new FileStream(archivePath, FileMode.Create))
                {
                    // Each pass sends one new GET for the next range; the loop ends once the
                    // counted bytes reach the size from the HEAD reply.
                    while (bytesDownloaded < fileSize)
                    {
                        int bytesRead = 0;
                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
                        webRequest.Method = "GET";
                        // AddRange bounds are inclusive: the first request asks for bytes
                        // 0–1048575, the second for 1048576–2097151, and the last range may reach
                        // past the end of the file, which HTTP servers cut at the last byte.
                        webRequest.AddRange(bytesDownloaded, (bytesDownloaded + chunkSize) - 1);
                        using (var downloadResponse = await webRequest.GetResponseAsync())
                        using (var responseStream = downloadResponse.GetResponseStream())
                        {
                            // One range response can arrive over several reads; the inner loop
                            // drains it before the next range is requested.
                            while ((bytesRead = await responseStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await outputFileStream.WriteAsync(buffer, 0, bytesRead);
                                bytesDownloaded += bytesRead;

                                // Rounded to a whole percent: 3,145,728 of 10,485,760 bytes gives
                                // 30.
                                double percentage = Math.Round((double)bytesDownloaded * 100 / fileSize);

                                // The awaits above resume on the UI thread, so the direct Content
                                // assignments below work; this Dispatcher call runs synchronously
                                // on that same thread.
                                this.Dispatcher.Invoke(() =>
                                {
                                    progressBar.Value = percentage;
                                });
                                perc.Content = $" {percentage}%";
                                info_text.Content = "Триває завантаження...";

                                double bytesDownloadedInMB = Convert.ToDouble(bytesDownloaded) / 1048576.0;
                                text_2.Content = $"{bytesDownloadedInMB:0.00} МБ / {fileSizeInMB:0.00} МБ";
                            }
                        }
                    }
                }

                Logger.LogInfo("Game downloaded successfully. Starting extraction.");
                info_text.Content = "Розпаковуємо файли...";
                text_2.Content = "Розпакування гри може тривати до 30 хвилин.";
                // Awaiting briefly returns control to the dispatcher so the new status text can
                // render before extraction begins.
                await Task.Delay(100);

                // UnzipFile catches and reports its own errors, so the catch below only sees
                // failures from the size request or the download.
                await Task.Run(() =>
                {
                    UnzipFile(archivePath, folderGame);
                });
            }
            catch (Exception ex)
            {
                Logger.LogError("Error during download: " + ex.Message);
                MessageBox.Show("An error occurred while downloading the file: " + ex.Message);
                download.IsEnabled = true;
            }
        }

        /// <summary>
        /// Extracts every entry of archivePath under destinationPath, overwriting existing files,
        /// then calls SetDownloadComplete. Every caller here runs it through Task.Run, which is why
        /// SetDownloadComplete marshals its UI work through the dispatcher. On any failure it shows
        /// the error and deletes the archive.
        /// </summary>
        private void UnzipFile(string archivePath, string destinationPath)
        {
            try
            {
                // The root gets a trailing separator so the prefix test below cannot match a
                // sibling folder: "C:\L\game2\x" does not start with "C:\L\game\".
                string destinationRoot = Path.GetFullPath(destinationPath);
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    destinationRoot += Path.DirectorySeparatorChar;
                }

                using (ZipArchive archive = ZipFile.OpenRead(archivePath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // GetFullPath resolves ".." segments, so an entry named "../x.dll" becomes
                        // a path outside the root and is rejected before anything is written.
                        string destinationFilePath = Path.GetFullPath(Path.Combine(destinationRoot, entry.FullName));

                        if (!destinationFilePath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Archive entry is outside the destination folder: " + entry.FullName);
                        }

                        // Zip directory entries end with a slash and carry no data, so only the
                        // folder is created.
                        if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                        {
                            Directory.CreateDirectory(destinationFilePath);
                        }
                        else
                        {
                            // Parent folders are created first because an archive may list files
                            // before, or without, entries for their folders.
                            Directory.CreateDirectory(Path.GetDirectoryName(destinationFilePath));

                            using (var entryStream = entry.Open())
                            using (var fileStream = File.Create(destinationFilePath))
                            {
                                entryStream.CopyTo(fileStream);
                            }
                        }
                    }
                    Logger.LogInfo("Game extracted successfully.");
                    // Reached only after every entry was written; this creates the shortcut that
                    // marks the game as installed.
                    SetDownloadComplete();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error during extraction: " + ex.Message);
                MessageBox.Show("An error occurred while unzipping the archive: " + ex.Message);
                
                // Whichever archive was passed is removed after a failure: game.zip for installs,
                // game_update.zip for updates.
                if (File.Exists(archivePath))
                {
                    File.Delete(archivePath);
                }
            }
        }

        /// <summary>
        /// Extracts an archive left in the downloaded folder. The worker task is started without
        /// awaiting, so the status text is set at once while extraction runs; SetDownloadComplete
        /// overwrites it on success.
        /// </summary>
        private void Button_Unzip(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("Unzip button clicked.");
            string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "downloaded");
            string archivePath = Path.Combine(folderPath, "game.zip");
            string destinationPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game");

            if (File.Exists(archivePath))
            {
                Logger.LogInfo("Starting to unzip the game files.");
                Task.Run(() =>
                {
                    UnzipFile(archivePath, destinationPath);
                });
                info_text.Content = "Розпаковуємо файли...";
                text_3.Content = "Розпакування гри може тривати до 30 хвилин.";
                perc.Content = "...";
            }
            else
            {
                Logger.LogWarning("The game.zip file was not found in the 'downloaded' folder.");
                MessageBox.Show("Файл game.zip не знайдено у папці downloaded.");
            }
        }
        /// <summary>
        /// Called from UnzipFile's worker thread, so the body runs through Dispatcher.Invoke.
        /// Besides switching to the play button, it writes the shortcut to the game executable,
        /// which the constructor and Button_Play use as the install marker.
        /// </summary>
        private void SetDownloadComplete()
        {
            this.Dispatcher.Invoke(() =>
            {
                info_text.Content = "Готові до гри!";
                perc.Content = "100%";
                text_2.Content = "";

                download.Visibility = Visibility.Hidden;
                play.Visibility = Visibility.Visible;

                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string gameDirectory = Path.Combine(baseDirectory, "game");
                string targetPath = Path.Combine(gameDirectory, "Dranonix GTA.exe");
                string shortcutPath = gameDirectory;
                string shortcutName = "Dranonix";
                CreateShortcut(targetPath, shortcutPath, shortcutName);

                text_3.Content = "Приємної гри, з любов'ю Dranonix GTA (0_o)!";
                Logger.LogInfo("Game is ready to play.");
            });
        }

        /// <summary>
        /// Runs the update check and extraction, writes registry values pointing the client at the
        /// game folder, then starts the game through its shortcut with connection arguments. A
        /// failed registry step is reported but the launch still goes ahead.
        /// </summary>
        private async void Button_Play(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Play'.");
            info_text.Content = "Перевірка файлів на оновлення...";

            // When this returns true the update archive is extracted over the existing game
            // folder; awaiting it keeps the launch from starting on half-replaced files.
            if (await CheckForUpdatesAsync())
            {
                string downloadedFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "downloaded", "game_update.zip");
                string unpackGameDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game");
                Logger.LogInfo("Unpacking game updates.");
                info_text.Content = "Розпаковуємо файли...";
                text_2.Content = "Розпакування гри може тривати до 30 хвилин.";
                await Task.Run(() =>
                {
                    UnzipFile(downloadedFilePath, unpackGameDirectory);
                });
            }
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string gameDirectory = Path.Combine(baseDirectory, "game");

            // A missing shortcut means no completed install, so nothing is configured or started.
            if (File.Exists(Path.Combine(baseDirectory, "game", "Dranonix.lnk")))
            {
                try
                {
                    // Percent signs are doubled so cmd reads them as literal text in the batch
                    // file: a folder "D:\100%\game" is written as "D:\100%%\game".
                    string batGamePath = gameDirectory.Replace("%", "%%");
                    using (StreamWriter outputFile = File.CreateText(baseDirectory + "\\MTAInstall.bat"))
                    {
                        // HKEY_LOCAL_MACHINE keys are written only when elevated; the eight
                        // HKEY_CURRENT_USER lines below are written in every case. Each key tree
                        // gets the game path and a cache path under mods\deathmatch, in both the
                        // native and WOW6432Node views.
                        if (IsAdministrator())
                        {
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\Software\\WOW6432Node\\Multi Theft Auto: San Andreas All\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\Software\\WOW6432Node\\Multi Theft Auto: San Andreas All\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\Software\\Multi Theft Auto: San Andreas All\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\Software\\Multi Theft Auto: San Andreas All\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Dranonix GTA\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Dranonix GTA\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Dranonix GTA\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                            outputFile.WriteLine("REG ADD \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Dranonix GTA\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                        }

                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\WOW6432Node\\Multi Theft Auto: San Andreas All\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\WOW6432Node\\Multi Theft Auto: San Andreas All\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\Multi Theft Auto: San Andreas All\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\Multi Theft Auto: San Andreas All\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\WOW6432Node\\Dranonix GTA\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\WOW6432Node\\Dranonix GTA\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\Dranonix GTA\\Common\" /v \"GTA:SA Path\" /f /t REG_SZ /d \"" + batGamePath + "\"");
                        outputFile.WriteLine("REG ADD \"HKEY_CURRENT_USER\\Software\\Dranonix GTA\\Common\" /v \"File Cache Path\" /f /t REG_SZ /d \"" + batGamePath + "\\mods\\deathmatch\"");
                        outputFile.Close();
                    }
                    // The batch runs hidden; WaitForExit(4000) waits at most four seconds, and the
                    // launch continues even if the script is still running.
                    Process process = Process.Start(new ProcessStartInfo() { UseShellExecute = true, WindowStyle = ProcessWindowStyle.Hidden, FileName = baseDirectory + "\\MTAInstall.bat" });
                    process.WaitForExit(4000);
                    process.Close();
                } catch (Exception ex)
                {
                    Logger.LogError("Error during MTA configuration: " + ex.Message);
                    // Tells the user that automatic setup failed and to select the game folder by
                    // hand if the client asks for it.
                    MessageBox.Show("Нам не вдалося здійснити первинні налаштування МТА.:\n\nЯкщо під час запуску, гра запросить обрати шлях, вкажіть шлях до папки \"game\" яка знаходиться в папці з лаунчером::\n\n" + gameDirectory);
                }
                string setIP = "203.0.113.10";
                try
                {
                    Logger.LogInfo("Starting the game.");
                    // The shortcut is started through the shell with the executable path, host and
                    // port as its arguments.
                    Process.Start(new ProcessStartInfo(Path.Combine(gameDirectory, "Dranonix.lnk"), Path.Combine(gameDirectory, "gta_sa.exe") + $" -c -h {setIP} -p 22003") { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error starting the game: " + ex.Message);
                    MessageBox.Show("An error occurred: " + ex.Message);
                }
            }
            else
            {
                Logger.LogWarning("Game not installed. Play button clicked.");
                MessageBox.Show("Гра не встановлена.");
            }
        }
        /// <summary>
        /// Uses the Windows Script Host COM object to write a .lnk whose working folder is the
        /// target's folder; Save replaces an existing shortcut of the same name.
        /// </summary>
        private void CreateShortcut(string targetPath, string shortcutPath, string shortcutName)
        {
            Logger.LogInfo("Creating shortcut for " + targetPath);
            string shortcutFile = Path.Combine(shortcutPath, shortcutName + ".lnk");
            WshShell wshShell = new WshShell();
            IWshShortcut shortcut = (IWshShortcut)wshShell.CreateShortcut(shortcutFile);
            shortcut.Description = "Shortcut to Dranonix";
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
            shortcut.Save();
        }

        /// <summary>
        /// The three server buttons only record a choice ("1", "2" or "3") in server.txt,
        /// overwriting the previous one; only servers 2 and 3 confirm with a message.
        /// </summary>
        private void Button_Server1(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User selected Server 1.");
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.txt"), "1");
        }

        private void Button_Server2(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User selected Server 2.");
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.txt"), "2");
            MessageBox.Show("You have chosen Server 2.");
        }

        private void Button_Server3(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User selected Server 3.");
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.txt"), "3");
            MessageBox.Show("You have chosen Server 3.");
        }

        /// <summary>
        /// These link handlers open fixed web pages with the default handler; several of them share
        /// the same address.
        /// </summary>
        private void Button_Donate(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Donate'.");
            Process.Start(new ProcessStartInfo("https://portal.example/donate.php") { UseShellExecute = true });
        }

        private void Button_Site(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Site'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }

        private void Button_Forum(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Forum'.");
            Process.Start(new ProcessStartInfo("https://forum.portal.example") { UseShellExecute = true });
        }

        private void Button_Profile(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Profile'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }

        private void Soc_diskord(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Discord'.");
            Process.Start(new ProcessStartInfo("https://discord.gg/example") { UseShellExecute = true });
        }

        private void Soc_tg(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Telegram'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }

        private void Soc_inst(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'Instagram'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }

        private void Soc_youtube(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'YouTube'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }

        private void Soc_tiktok(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked 'TikTok'.");
            Process.Start(new ProcessStartInfo("https://portal.example") { UseShellExecute = true });
        }
       
        /// <summary>
        /// DragMove requires the left mouse button to be down, which holds inside this handler; it
        /// returns once the drag ends.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Logger.LogInfo("Launcher window moved by user.");
            DragMove();
        }

        /// <summary>
        /// Only logs the click.
        /// </summary>
        private void news_1_Click(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User clicked on news item 1.");
        }

        /// <summary>
        /// Keeps at most one settings window: an open one is brought to the front instead of
        /// opening a second, and a new one receives this launcher window.
        /// </summary>
        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.LogInfo("User opened settings.");

            foreach (Window window in Application.Current.Windows)
            {
                if (window is SettingsWindow)
                {
                    window.Activate(); // Якщо так, просто переносить його на перший план
                    return;
                }
            }

            SettingsWindow settingsWindow = new SettingsWindow(this);
            settingsWindow.Show();
        }
    }
}
