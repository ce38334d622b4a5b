/*
 * Downloads one URL with WebClient, either saving it to the destination file, returning it as
 * text, or returning it as raw bytes. The URL and the path are set in the constructor. Each call
 * creates and disposes its own client and sends a no-cache header.
 */
using System.Net;
using System.Text;

public class Downloader
{
   private string _FileUrl;
   private string _DestinationFile;

   public void Download()
   {
        using (var client = new WebClient())
        {
            // The encoding is used to decode text in DownloadString; the file and byte downloads
            // keep the response bytes unchanged.
            client.Encoding = Encoding.UTF8;
            // get updated files
            client.Headers.Add("Cache-Control", "no-cache");
            client.DownloadFile(_FileUrl, _DestinationFile);
        }
   }       

   public string DownloadString()
   {
        string response;
        using (var client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            // get updated files
            client.Headers.Add("Cache-Control", "no-cache");
            // Only the URL is used here; the destination path is ignored.
            response = client.DownloadString(_FileUrl);
        }
        return response;
    }

    public byte[] DownloadData()
    {
        byte[] response;
        using (var client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            // get updated files
            client.Headers.Add("Cache-Control", "no-cache");
            response = client.DownloadData(_FileUrl);
        }
        return response;
    }

    private void DownloadAsync()
    {
    }

    public Downloader(string url,string destinationFile)
    {
        _DestinationFile = destinationFile;
        _FileUrl = url;
    }
}
