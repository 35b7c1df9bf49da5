/*
 * Downloads one file over plain HTTP into the app's persistent data folder, in pieces that a
 * caller pumps over time. The constructor does all the setup. It opens a TCP connection, sends a
 * GET request, reads the response header line by line, takes the body length from Content-Length
 * and creates the output file. The caller then calls GetNextBuffer repeatedly until it returns
 * true, reading progress and error between calls. A setup failure sets error and closes the
 * socket.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.IO;

public class Downloader
{
    public Downloader(string uRL, string filename)
    {
        Uri uri = new Uri(uRL);
        string sHost = uri.Host;
        // The path is everything after the host in the original string, so a URL ending in the
        // host plus "/files/a b.zip" sends "/files/a%20b.zip"; only spaces are escaped.
        string sPath = uRL.Substring(uRL.IndexOf(sHost) + sHost.Length);

        //Send Request
        string reqtxt = "GET " + sPath.Replace(" ","%20") + " HTTP/1.1\r\n" +
        "Host: " + sHost + "\r\n" +
        "User-Agent: undefined\r\n" +
        "Connection: close\r\n\r\n";

        client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            // The port is fixed at 80; the URL's scheme and port are not used.
            client.Connect(sHost, 80);
            networkStream = new System.Net.Sockets.NetworkStream(client);
            byte[] bytes = Encoding.Default.GetBytes(reqtxt);

            networkStream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("Connection Error:" + ex.Message);
            error = "Are you connected to the internet?";
            client.Close();
            return;
        }
        //Read Reply
        BinaryReader reader = new BinaryReader(networkStream, System.Text.Encoding.Default);
        const int maxHeaderLength = 65536;
        StringBuilder header = new StringBuilder();
        string headerStr;
        try
        {
            // Each pass reads one header line: characters up to '\r', then one more ReadChar
            // consumes the following '\n'. The loop stops at the empty line that ends an HTTP
            // header.
            do
            {
                StringBuilder line = new StringBuilder();
                char ch;
                while (true)
                {
                    ch = reader.ReadChar();
                    if (ch == '\r') {
                        break;
                    }
                    line.Append(ch);
                    // The limit counts the characters of all earlier lines plus the current one,
                    // so a header longer than 65536 characters is handled like a connection error.
                    if (header.Length + line.Length > maxHeaderLength)
                    {
                        throw new InvalidDataException("Response header too long");
                    }
                }
                ch = reader.ReadChar();
                headerStr = line.ToString();
                header.Append(headerStr).Append("\r\n");
            } while (headerStr.Length > 0);
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError("Connection Error:" + ex.Message);
            error = "Are you connected to the internet?";
            client.Close();
            return;
        }

        // The lookbehind keeps only the digits after "Content-Length:" and one whitespace
        // character, ignoring case, so "content-length: 2048" yields 2048. If the header is absent
        // or not a valid uint, setup stops here.
        System.Text.RegularExpressions.Regex re = new System.Text
    .RegularExpressions.Regex(@"(?<=Content\-Length:\s)\d+", System.Text.RegularExpressions
    .RegexOptions.IgnoreCase);

        System.Text.RegularExpressions.Match lengthMatch = re.Match(header.ToString());
        if (!lengthMatch.Success || !uint.TryParse(lengthMatch.Value, out contentLength))
        {
            UnityEngine.Debug.LogError("Connection Error: missing or invalid Content-Length");
            error = "Are you connected to the internet?";
            client.Close();
            return;
        }

        try
        {

            string destination = UnityEngine.Application.persistentDataPath + "/" + filename;


            // An earlier file with the same name is deleted first because FileMode.CreateNew
            // throws if the file exists.
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }

            fileStream = new System.IO.FileStream(destination, System.IO.FileMode.CreateNew);

        }
        catch (Exception Ex)
        {

            UnityEngine.Debug.LogError("fileStream exception:" + Ex.Message);
            error = Ex.Message;

            if (fileStream != null)
            {
                fileStream.Flush();
                fileStream.Close();
            }
            client.Close();

        }
    }

    /// <summary>
    /// contentLength is the body size from the header, bytesDownloaded counts body bytes received
    /// so far, and progress is their ratio from 0 to 1.
    /// </summary>
    private uint contentLength;
    private int bytesDownloaded;
    private int read;
    public float progress = 0;
    System.Net.Sockets.NetworkStream networkStream;
    FileStream fileStream;
    Socket client;
    public string error;


    /// <summary>
    /// Does at most one non-blocking step: if data is waiting, it reads up to kilobytes*1024 bytes
    /// (16 gives 16384) and appends them to the file. It returns true when the download has
    /// finished or failed, and error tells the two apart. It returns false while more data is
    /// expected.
    /// </summary>
    public bool GetNextBuffer(int kilobytes)
    {
        byte[] buffer = new byte[kilobytes*1024];
        if (bytesDownloaded < contentLength)
        {
            if (networkStream.DataAvailable)
            {
                read = networkStream.Read(buffer, 0, buffer.Length);
                bytesDownloaded += read;


                try
                {

                    fileStream.Write(buffer, 0, read);



                }
                catch (Exception Ex)
                {


                    UnityEngine.Debug.Log("-------------------------------------------------------------------------------------Exception while writing file:" + Ex.Message);
                    error = Ex.Message;
                    if (fileStream != null)
                    {
                        fileStream.Flush();
                        fileStream.Close();
                    }
                    client.Close();
                    return true;

                }
            }
            else if (client.Poll(0, SelectMode.SelectRead) && client.Available == 0)
            {
                // Readable with nothing to read: the server closed before sending it all.
                error = "Are you connected to the internet?";
                Close();
                return true;
            }
            // For example, 512 of 2048 bytes gives 0.25.
            progress = ((float)bytesDownloaded) / ((float)contentLength);
        }
        else
        {
            // Reached on the call after bytesDownloaded has reached contentLength; the file is
            // flushed, and the file and socket are closed.
            fileStream.Flush();
            fileStream.Close();
            client.Close();
            
            return true;
        }

        return false;
        
    }

    public void Close()
    {
        fileStream.Close();
        client.Close();
    }
}
