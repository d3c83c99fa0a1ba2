/*
 * Downloads the current user's Gravatar image into a local ProfileData folder and announces when a
 * new copy has arrived. Work begins in the constructor: if no file exists at the path derived from
 * the user's email, the folder is created and the download starts on a background task. The same
 * email-to-path mapping is public and static, so other code can find the saved image from an email
 * alone. On success the user's email is published as a NewUserProfileImageEvent. Any download
 * failure ends the task quietly with no event.
 */
using System;
using System.Net;
using System.ComponentModel.Composition;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Provisioning.Models;
using System.IO;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class GravatarRetrievalService
    {
        const string gravatarURL = "http://www.gravatar.com/avatar/";
        /// <summary>
        /// The folder name is relative, so GetFullPath resolves it against the process's current
        /// working directory.
        /// </summary>
        const string profileDataDirectory = "ProfileData";

        private User ItsUser;
        private IEventAggregator ItsEventAggregator;

        [ImportingConstructor]
        public GravatarRetrievalService(IEventAggregator ea, User user)
        {
            ItsEventAggregator = ea;
            ItsUser = user;

            // The check and download run during construction, so composing the instance is enough
            // to trigger them.
            RetrieveUserImageIfMissing();
        }

        private void RetrieveUserImageIfMissing()
        {
            if (!File.Exists(GetImageFilePathFromEmail(ItsUser.ItsEmail)))
            {
                CreateImageFolderIfNeeded();
                GetUserGravatarImage();
            }
        }

        private void CreateImageFolderIfNeeded()
        {
            string imageDirectory = System.IO.Path.GetFullPath(profileDataDirectory);

            if (!String.IsNullOrEmpty(imageDirectory))
            {
                try { 
                    Directory.CreateDirectory(imageDirectory);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error while creating profile directory: {0}", ex.Message);
                }
            }
        }
        private void GetUserGravatarImage()
        {
            // StartNew queues the download on the thread pool, so the constructor returns without
            // waiting for it.
            System.Threading.Tasks.Task.Factory.StartNew(RequestGravatarImage);
        }

        public static string GetImageFilePathFromEmail(string email)
        {
            // The file name is the 32-character hex hash plus ".png", so each distinct normalized
            // email maps to its own file.
            string filename = MD5HashForUserEmail(email) + ".png";
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(profileDataDirectory, filename));
        }

        private static string MD5HashForUserEmail(string userEmail)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] textToHash = Encoding.Default.GetBytes(userEmail.Trim().ToLower());
            byte[] result = md5.ComputeHash(textToHash);

            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // Each of MD5's 16 bytes becomes two lowercase hex digits, so the result is always
                // 32 characters long.
                strBuilder.Append(result[i].ToString("x2"));
            }

            return strBuilder.ToString();
        }

        private void RequestGravatarImage()
        {
            string MD5Hash = MD5HashForUserEmail(ItsUser.ItsEmail);
            WebClient client = new WebClient();
            NameValueCollection parameters = new NameValueCollection();

            // With d=404, Gravatar answers with HTTP 404 instead of a default picture when no
            // avatar exists. DownloadFile reports that as a WebException, which returns before the
            // event is published.
            parameters.Add("d", "404");
            client.QueryString = parameters;

            string path = gravatarURL + MD5Hash;
            try
            {
                client.DownloadFile(new Uri(path), GetImageFilePathFromEmail(ItsUser.ItsEmail));
            }
            catch (ArgumentNullException) { return; }
            catch (WebException) { return; }
            catch (NotSupportedException) { return; }

            // This runs on the background thread, and only after DownloadFile finished without one
            // of the caught exceptions.
            ItsEventAggregator.GetEvent<RalnoVan.Inssider.Windows.Events.NewUserProfileImageEvent>().Publish(ItsUser.ItsEmail);
        }
    }
}
