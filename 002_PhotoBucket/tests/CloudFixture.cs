/*
 * Builds one shared setup for the test classes in the "cloud" collection, once before the first
 * and disposed after the last. The key file is written first, then the server starts, then
 * STORAGE_EMULATOR_HOST is set, so any code that reads settings.json or the variable afterwards
 * finds both. Seed skips the HTTP API and writes files into the server's folder. Dispose stops the
 * server and deletes that folder with everything the tests made.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Xunit;

namespace PhotoBucket.Tests
{
    /// <summary>
    /// Starts the Cloud Storage stand-in on a free loopback port, points STORAGE_EMULATOR_HOST at
    /// it and writes settings.json beside the test binaries: a service-account key file with a key
    /// made here.
    /// </summary>
    public class CloudFixture : IDisposable
    {
        public const string ProjectId = "photobucket-tests";
        public const string ClientEmail = "tests@photobucket-tests.iam.gserviceaccount.com";

        private readonly StorageServer.Server _server;

        public CloudFixture()
        {
            using (var rsa = RSA.Create(2048))
            {
                File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"), JsonConvert.SerializeObject(new
                {
                    type = "service_account",
                    project_id = ProjectId,
                    private_key_id = "tests",
                    private_key = rsa.ExportPkcs8PrivateKeyPem(),
                    client_email = ClientEmail,
                    client_id = "1",
                    token_uri = "https://oauth2.googleapis.com/token"
                }));
            }
            // Port 0 lets the system pick an unused port; the probe is stopped at once so the
            // server's HttpListener can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A GUID-named temp folder gives each run an empty set of buckets, none left from a
            // former run.
            _server = new StorageServer.Server(port, Path.Combine(Path.GetTempPath(), "photobucket-tests-" + Guid.NewGuid().ToString("N")));
            _server.Start();
            // The trailing storage/v1/ matches the path prefix that the server's routes start
            // with.
            Environment.SetEnvironmentVariable("STORAGE_EMULATOR_HOST", $"http://127.0.0.1:{port}/storage/v1/");
        }

        /// <summary>
        /// Puts objects straight into the stand-in's folder, making the bucket where needed.
        /// </summary>
        public void Seed(string bucket, params string[] names)
        {
            Directory.CreateDirectory(Path.Combine(_server.Folder, bucket));
            foreach (var name in names)
            {
                var file = Path.Combine(_server.Folder, bucket, name);
                // A '/' in an object name becomes subfolders, as the server stores names.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Every seeded object holds these three bytes, so its listed size is 3.
                File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            }
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(_server.Folder, true);
        }
    }

    /// <summary>
    /// Binds CloudFixture to the classes marked [Collection("cloud")]; xUnit runs the classes of
    /// one collection one after another, never in parallel, so they share the one server safely.
    /// </summary>
    [CollectionDefinition("cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }
}
