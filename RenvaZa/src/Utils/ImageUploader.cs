/*
 * Uploads an image file asynchronously and reports the outcome through two static events shared by
 * every upload. UploadImage attaches a completion handler, starts the upload and returns without
 * waiting. The handler decodes the response as UTF-8 XML and raises OnUploadSuccessful with the
 * text of the root's link element; cancellation, a transport error, a non-XML reply, an error root
 * or a missing link raise OnUploadError instead.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace RenvaZa.Utils
{
    /// <summary>
    ///     Class used to upload an image file to a URL
    /// </summary>
    internal class ImageUploader
    {
        public static event OnUploadSuccessfulEventHandler OnUploadSuccessful;

        public static event OnUploadErrorEventHandler OnUploadError;

        /// <summary>
        ///     Upload an image from file
        /// </summary>
        /// <param name="targetUrl">Target url endpoint</param>
        /// <param name="fileName">Full filename of the image</param>
        public static void UploadImage(string targetUrl, string fileName)
        {
            using (var webClient = new WebClient())
            {
                webClient.UploadFileCompleted +=
                    (sender, e) =>
                    {
                        if (!e.Cancelled)
                        {
                            if (e.Error == null)
                            {
                                XDocument xdoc;
                                try
                                {
                                    // e.Result is read only when the upload was neither cancelled
                                    // nor failed, since reading it otherwise throws.
                                    xdoc = XDocument.Parse(Encoding.UTF8.GetString(e.Result));
                                }
                                catch (System.Xml.XmlException ex)
                                {
                                    // A response that is not valid XML, such as an error page.
                                    OnUploadError?.Invoke(fileName, "Error occurred during upload", ex);
                                    return;
                                }
                                // An error root, a missing root or a root without a link element
                                // skips the success event and falls through to the general error
                                // below, where e.Error is null.
                                if (xdoc.Root != null && xdoc.Root.Name != "error")
                                {
                                    var resultLink = xdoc.Root.Element("link");
                                    if (resultLink != null)
                                    {
                                        var link = resultLink.Value;
                                        OnUploadSuccessful?.Invoke(fileName, link);
                                        return;
                                    }
                                }
                            }

                            OnUploadError?.Invoke(fileName, "Error occurred during upload", e.Error);
                        }
                        else OnUploadError?.Invoke(fileName, "Upload canceled", e.Error);
                    };

                // Upload it!
                webClient.UploadFileAsync(new Uri(targetUrl), fileName);
            }
        }

        /// <summary>
        /// The exception argument can be null, as when the server returns an error document.
        /// </summary>
        public delegate void OnUploadErrorEventHandler(string filename, string errorMessage, Exception exception);

        public delegate void OnUploadSuccessfulEventHandler(string filename, string url);
    }
}
