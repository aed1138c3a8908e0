// Stand-in for Google Cloud Storage, which can't be reached from here: the part of its JSON API
// that PhotoBucket's client sends. Each bucket is a folder under the folder given at the start,
// and each object a file in it, its name's '/' making subfolders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace StorageServer
{
    public class Server
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _address;
        private readonly Dictionary<string, (string Bucket, string Name, MemoryStream Data)> _uploads = new Dictionary<string, (string, string, MemoryStream)>();

        public Server(int port, string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            _address = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(_address);
        }

        public string Folder { get; }

        /// <summary>
        /// Answers requests one at a time, in the background, until Stop.
        /// </summary>
        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Handle(context);
                }
            });
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                var path = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                // The segment after "b" is the bucket's name.
                var route = request.HttpMethod + " " + string.Join("/", path.Select((part, i) => i > 0 && path[i - 1] == "b" ? "B" : part));
                switch (route)
                {
                    case "GET storage/v1/b":
                        // Real Cloud Storage lists only the buckets of the project named in the
                        // request's project parameter, a page at a time; here that parameter is
                        // ignored, and every folder is listed in one answer.
                        Answer(response, 200, new { kind = "storage#buckets", items = Directory.GetDirectories(Folder).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).Select(Bucket) });
                        break;
                    case "POST storage/v1/b":
                        CreateBucket(response, JsonDocument.Parse(ReadBody(request)).RootElement.GetProperty("name").GetString());
                        break;
                    case "GET storage/v1/b/B/o":
                        ListObjects(response, path[3], request.QueryString["prefix"] ?? string.Empty, request.QueryString["delimiter"]);
                        break;
                    case "POST upload/storage/v1/b/B/o":
                        var id = Guid.NewGuid().ToString("N");
                        var name = JsonDocument.Parse(ReadBody(request)).RootElement.GetProperty("name").GetString();
                        // The upload type isn't checked: real Cloud Storage stores a media or
                        // multipart upload at once, but here any POST on this route opens a
                        // resumable upload and reads its body as JSON holding the name.
                        _uploads[id] = (path[4], name, new MemoryStream());
                        response.AddHeader("Location", $"{_address}upload/storage/v1/b/{Uri.EscapeDataString(path[4])}/o?uploadType=resumable&upload_id={id}");
                        Answer(response, 200, null);
                        break;
                    case "PUT upload/storage/v1/b/B/o":
                        Upload(request, response, request.QueryString["upload_id"]);
                        break;
                    default:
                        // Routes the real service serves but this server doesn't, such as reading
                        // or deleting an object, are answered 404.
                        Error(response, 404, "Not found: " + route);
                        break;
                }
            }
            catch (Exception e)
            {
                Error(response, 500, e.Message);
            }
        }

        private void CreateBucket(HttpListenerResponse response, string bucket)
        {
            var folder = Path.Combine(Folder, bucket);
            if (Directory.Exists(folder))
            {
                Error(response, 409, "The bucket name is already taken: " + bucket);
                return;
            }
            Directory.CreateDirectory(folder);
            Answer(response, 200, Bucket(bucket));
        }

        /// <summary>
        /// The objects whose names start with the prefix, in name order. With a delimiter, a name
        /// that holds it again after the prefix is not listed; its folder is, in prefixes.
        /// </summary>
        private void ListObjects(HttpListenerResponse response, string bucket, string prefix, string delimiter)
        {
            var folder = Path.Combine(Folder, bucket);
            if (!Directory.Exists(folder))
            {
                Error(response, 404, "The bucket does not exist: " + bucket);
                return;
            }
            var names = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(file => Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/'))
                .Where(name => name.StartsWith(prefix, StringComparison.Ordinal))
                .OrderBy(name => name, StringComparer.Ordinal)
                .ToList();
            var prefixes = new SortedSet<string>(StringComparer.Ordinal);
            if (!string.IsNullOrEmpty(delimiter))
            {
                foreach (var name in names.ToArray())
                {
                    var end = name.IndexOf(delimiter, prefix.Length, StringComparison.Ordinal);
                    if (end >= 0)
                    {
                        prefixes.Add(name.Substring(0, end + delimiter.Length));
                        names.Remove(name);
                    }
                }
            }
            // Real Cloud Storage pages long listings with nextPageToken; here every match comes in
            // one answer.
            Answer(response, 200, new { kind = "storage#objects", prefixes, items = names.Select(name => Object(bucket, name)) });
        }

        /// <summary>
        /// One chunk of a resumable upload. The object is stored once its last byte has come;
        /// until then the answer is 308 with the range received.
        /// </summary>
        private void Upload(HttpListenerRequest request, HttpListenerResponse response, string id)
        {
            if (id == null || !_uploads.TryGetValue(id, out var upload))
            {
                Error(response, 404, "No such upload.");
                return;
            }
            using (var body = Body(request))
            {
                body.CopyTo(upload.Data);
            }
            var range = request.Headers["Content-Range"];
            var total = range?.Substring(range.LastIndexOf('/') + 1);
            if (total == "*" || (total != null && upload.Data.Length < long.Parse(total)))
            {
                if (upload.Data.Length > 0)
                {
                    response.AddHeader("Range", $"bytes=0-{upload.Data.Length - 1}");
                }
                Answer(response, 308, null);
                return;
            }
            var file = Path.Combine(Folder, upload.Bucket, upload.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, upload.Data.ToArray());
            _uploads.Remove(id);
            Answer(response, 200, Object(upload.Bucket, upload.Name));
        }

        private object Bucket(string name)
        {
            return new { kind = "storage#bucket", id = name, name };
        }

        private object Object(string bucket, string name)
        {
            var size = new FileInfo(Path.Combine(Folder, bucket, name)).Length;
            // A real object id also ends in the object's generation, and real metadata holds more
            // fields, such as generation and md5Hash; here there are only name, bucket and size.
            return new { kind = "storage#object", id = bucket + "/" + name, name, bucket, size = size.ToString() };
        }

        /// <summary>
        /// The request's body, unpacked where the client sent it gzip-compressed.
        /// </summary>
        private static Stream Body(HttpListenerRequest request)
        {
            return request.Headers["Content-Encoding"] == "gzip"
                ? new GZipStream(request.InputStream, CompressionMode.Decompress)
                : request.InputStream;
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(Body(request), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void Error(HttpListenerResponse response, int status, string message)
        {
            Answer(response, status, new { error = new { code = status, message, errors = new[] { new { message } } } });
        }

        private static void Answer(HttpListenerResponse response, int status, object body)
        {
            var bytes = body == null ? new byte[0] : JsonSerializer.SerializeToUtf8Bytes(body);
            response.StatusCode = status;
            response.ContentType = "application/json; charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
