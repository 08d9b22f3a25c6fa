/*
 * Drives the built loader from tests and reads back what it stored. A run is used in this order:
 * construct it, which copies the build and resets the database; change Settings or write files;
 * call Run or RunWell, which writes the loader's configuration and starts it; inspect the database
 * with Stored or Sql; then dispose it to delete its folder. The assembly attribute turns off xUnit
 * parallel runs because every run drops the one shared entity table and sets the static
 * EntityStore connection string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using Fenlalio.CommonLibrary.Entities;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlneDex.DataBase.Loader.Tests
{
    /// <summary>
    /// Runs the built loader as users do, under mono, from a copy of its build folder placed two
    /// folders below a temporary folder that holds the run's XmlFiles, on an emptied database.
    /// </summary>
    public sealed class LoaderRun : IDisposable
    {
        /// <summary>
        /// The same string goes into the loader's configuration and onto EntityStore, so the
        /// loader's writes and the tests' reads reach the same database.
        /// </summary>
        public const string ConnectionString = "Host=localhost;Port=5432;Database=alnedex;Username=alnedex;Password=alnedex";

        /// <summary>
        /// Found once per test process by walking up from the tests' base folder.
        /// </summary>
        public static readonly string SourceFolder = FindSourceFolder();

        public LoaderRun()
        {
            // A fresh folder per run keeps files apart between runs, though the database is still
            // shared.
            Root = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
            ExeFolder = Path.Combine(Root, "bin", "Debug");
            // The build configuration is the name of the folder above the tests' output folder:
            // for a base directory ending in bin/Debug/net472/, trimming the final separator and
            // taking the parent gives Debug. Only top-level files of that folder are copied.
            string buildFolder = Path.Combine(SourceFolder, "bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name);
            Directory.CreateDirectory(ExeFolder);
            foreach (var file in Directory.GetFiles(buildFolder))
                File.Copy(file, Path.Combine(ExeFolder, Path.GetFileName(file)));
            // CopyFolder copies top-level files only, so any subfolders of XmlFiles are not
            // carried over.
            CopyFolder(Path.Combine(SourceFolder, "XmlFiles"), Path.Combine(Root, "XmlFiles"));
            // The bucket starts out empty; it only has to exist for the MagicBucket setting to
            // name a real folder.
            Directory.CreateDirectory(Path.Combine(Root, "bucket"));

            string data = Path.Combine(SourceFolder, "Data");
            // Folder settings end in a slash because a value may be joined by plain concatenation,
            // as ClientArchive does with MagicBucket and a file name.
            Settings = new Dictionary<string, string>
            {
                ["LoadStaticData"] = "true",
                ["LoadTestData"] = "false",
                ["LoadEvolutiveData"] = "false",
                ["SystemUserCode"] = "1000001",
                ["SystemCompanyCode"] = "100000001",
                ["ApplicationName"] = "AlneDex.DataBase.Loader.Tests",
                ["DocumentsConfigurationFilePath"] = Path.Combine(data, "DocumentsConfiguration.xml"),
                ["ProcedureTypeValidationConfigurationFilePath"] = Path.Combine(data, "ProcedureTypeValidation.xml"),
                ["ProcedureProfilesFolder"] = Path.Combine(data, "ProcedureProfiles") + "/",
                ["BusinessItemConfigurationsFolder"] = Path.Combine(data, "BusinessItems") + "/",
                ["ResourcesFolder"] = Path.Combine(Root, "Resources", "Loader") + "/",
                ["ResourcesFolderLoader"] = Path.Combine(data, "Resources") + "/",
                ["MagicBucket"] = Path.Combine(Root, "bucket") + "/",
                ["MarketplaceName"] = "MKT1",
                ["ArchiveFolder"] = Path.Combine(Root, "archive") + "/",
            };

            EntityStore.ConnectionString = ConnectionString;
            // Dropping the table gives each run an empty entity store before the References.sql
            // script from the Data folder runs; EntityStore.Open creates the table again if it is
            // still missing when the loader starts.
            Sql("drop table if exists entity; " + File.ReadAllText(Path.Combine(data, "References.sql")));
        }

        public string Root { get; }

        public string ExeFolder { get; }

        public Dictionary<string, string> Settings { get; }

        public string Output { get; private set; }

        /// <summary>Switches on only the named loads.</summary>
        public LoaderRun Loads(params string[] loads)
        {
            // All three switches are set each time, so a load switched on earlier does not stay
            // on: Loads("LoadEvolutiveData") also turns the static load off.
            foreach (var load in new[] { "LoadStaticData", "LoadTestData", "LoadEvolutiveData" })
                Settings[load] = loads.Contains(load) ? "true" : "false";
            return this;
        }

        /// <summary>Writes a file under the run's folder and returns its path.</summary>
        public string Write(string relativePath, string content)
        {
            string path = Path.Combine(Root, relativePath);
            // Parent folders are created first, so a path such as items/Broken.xml works even when
            // items does not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>Runs the loader and returns its exit code; its output is kept in Output.</summary>
        public int Run()
        {
            // Rebuilt from Settings on every call, so changes made between runs take effect.
            // Values are escaped so that characters like & or quotes in paths keep the XML valid;
            // keys and the connection string are written as they are.
            var config = "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><connectionStrings>" +
                         $"<add name=\"AlneDex\" connectionString=\"{ConnectionString}\" /></connectionStrings><appSettings>" +
                         string.Concat(Settings.Select(s => $"<add key=\"{s.Key}\" value=\"{SecurityElement.Escape(s.Value)}\" />")) +
                         "</appSettings></configuration>";
            File.WriteAllText(Path.Combine(ExeFolder, "AlneDex.DataBase.Loader.exe.config"), config);

            var start = new ProcessStartInfo("mono", "AlneDex.DataBase.Loader.exe")
            {
                WorkingDirectory = ExeFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // MONO_IOMAP=all makes mono tolerate differences in case and in backslashes within the
            // paths the loader uses.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to its end,
                // so neither pipe can fill and block the loader; the error text is appended after
                // the output rather than interleaved.
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                // 300000 ms is five minutes; a loader still running after that fails the test
                // instead of hanging it.
                Assert.True(process.WaitForExit(300000), "the loader did not end");
                return process.ExitCode;
            }
        }

        /// <summary>Runs the loader and fails the test unless it ends well.</summary>
        public void RunWell()
        {
            // The loader's output is the failure message, so a failing test shows what the loader
            // printed.
            Assert.True(Run() == 0, Output);
        }

        /// <summary>
        /// Each call opens its own connection; tests use it to edit stored rows directly between
        /// runs.
        /// </summary>
        public static void Sql(string sql, params NpgsqlParameter[] parameters)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    command.Parameters.AddRange(parameters);
                    command.ExecuteNonQuery();
                }
            }
        }

        public static List<T> Stored<T>() where T : BaseEntity
        {
            // Entities come back through the same store the loader writes to, deserialised from
            // their JSON and in id order.
            return new EntityRepository<T>().GetAll();
        }

        public void Dispose()
        {
            // An IOException, such as a file still in use, is ignored so cleanup never fails a
            // test; the database is left as it is until the next run's constructor drops the
            // table.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        private static string FindSourceFolder()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs parent folders until one holds src/AlneDex.DataBase.Loader.csproj, so the
            // tests can run from any depth of output folder inside the repository.
            while (!File.Exists(Path.Combine(folder.FullName, "src", "AlneDex.DataBase.Loader.csproj")))
                folder = folder.Parent;
            return Path.Combine(folder.FullName, "src");
        }
    }
}
