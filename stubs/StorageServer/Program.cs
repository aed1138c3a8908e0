// Stand-in for Google Cloud Storage, which can't be reached from here: a small server of its JSON
// API on 127.0.0.1. Start: dotnet run --project stubs/StorageServer -- PORT FOLDER
// then point the app at it with STORAGE_EMULATOR_HOST=http://127.0.0.1:PORT/storage/v1/
using System;
using System.Threading;

var server = new StorageServer.Server(int.Parse(args[0]), args[1]);
server.Start();
Console.WriteLine($"Cloud Storage stand-in on http://127.0.0.1:{args[0]}/storage/v1/, keeping its buckets in {server.Folder}");
Thread.Sleep(Timeout.Infinite);
